/*
 * Fills a bowling score sheet: pin marks for each throw, a score for each frame, and a shaking
 * number for the frame in play.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class ScorePanel : MonoBehaviour {

    public List<Text> pinTextList;
    public List<Text> scoreTextList;
    public List<MusicShakeScale> frameNumberList;

    public void SetPinText(int frameNo, int throwNo, string text)
    {
        // インデックス
        int index;

        // フレーム数が1~9のとき
        if (frameNo != 10)
            index = 2 * (frameNo - 1) + (throwNo - 1);
        else
            index = 17 + throwNo;
            
        // Frames 1-9 use two slots each, at indices 0-17 (e.g. frame 9, throw 2 is 17), and frame
        // 10 has three throws at 18-20.
        pinTextList[index].text = text;
    }

    public void SetScoreText(int frameNo, string text)
    {
        scoreTextList[frameNo - 1].text = text;
    }

    // 文字をリセット
    public void ResetText()
    {
        foreach (var t in pinTextList)
            t.text = string.Empty;

        foreach (var t in scoreTextList)
            t.text = string.Empty;
    }

    // 現在のフレーム番号をシェイクする
    public void ShakeCurrentFrame(int frame)
    {
        // Out-of-range frames return early and leave the current shake as it is.
        if (frame < 1) return;
        if (frame > 10) return;

        int index = frame - 1;

        foreach (var m in frameNumberList)
            m.enabled = false;

        frameNumberList[index].enabled = true;
    }
}
