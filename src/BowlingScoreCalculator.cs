/*
 * Turns a stream of knocked-pin counts into ten-pin bowling frames and scores. frameList holds two
 * always-fixed sentinel frames (ids -1 and 0) ahead of frames 1 to 10, so the two look-backs that
 * bonuses need always find a frame. SetHitPinNum takes one ball at a time, advances currentFrame,
 * and fixes a frame's score once its bonus balls are known. GetScoreText and GetHitPinNumText read
 * the same frames for display, and IsGameOver reports when currentFrame passes 10.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

public class BowlingScoreCalculator:MonoBehaviour
{
	public List<Frame> frameList;
	private int currentFrame = 1;
	void Start()
	{
		// Sentinels hold zero balls, so they are neither strike nor spare, and they are marked
		// fixed so no bonus is ever written to them. Their score stays -1, but GetScoreText sums
		// only ids 1 and up.
		var frameM1 = new Frame ();
		frameM1.id = -1;
		frameM1.first = 0;
		frameM1.second = 0;
		frameM1.third = 0;
		frameM1.isScoreFixed = true;

		var frame0 = new Frame ();
		frame0.id = 0;
		frame0.first = 0;
		frame0.second = 0;
		frame0.third = 0;
		frame0.isScoreFixed = true;

		frameList.Add (frameM1);
		frameList.Add (frame0);

		for (int i = 1; i <= 10; i++) {
			var frame = new Frame ();
			frame.id = i;
			frameList.Add (frame);
		}
	}

	//ScoreTableで表示するテキストを返す
	public string GetScoreText (int frameId)
	{
		//なんか探す
		var frame = frameList.Find (n => n.id == frameId);
		//確定しているなら
		if (frame.isScoreFixed) {
			
			// Gives a running total of frames 1 to frameId. Example: frames scored 20, 16 and 6
			// make frame 3 show 42.
			return frameList.Where (n => 1 <= n.id && n.id <= frameId).Sum (n => n.GetScore ()).ToString ();
		}

		return string.Empty;
	}
	//ゲームが終了しているかどうか
	public bool IsGameOver(){
		if (currentFrame > 10) {
			return true;
		}
		return false;
	}
	public string GetHitPinNumText(int frameNo,int throwNo){
		//今のフレームを取得
		var frame = frameList.Find (n => n.id == frameNo);
		string text = string.Empty;
		if (throwNo == 1) {
			if (frame.IsStrike ()) {
				text = "St";
			} else {
				text = frame.first.ToString ();
			}
		} else if (throwNo == 2) {
			//ラスト限定
			if (frameNo == 10 && frame.second == 10 && frame.first == 10) {
				text = "St";
			} else if (frame.IsSpare () && !frame.IsStrike ()) {
				text = "Sp";
			} else {
				text = frame.second.ToString();
			}
		} else {
			// The third ball faces a full rack after two strikes or a spare; after a strike and an
			// open second ball it can only make a spare.
			bool isFullRack = frame.second == 10 || (!frame.IsStrike () && frame.IsSpare ());
			if (frame.third == 0) {
				text = "0";
			} else if (frame.third == 10 && isFullRack) {
				text = "St";
			} else if (frame.second + frame.third == 10 && !isFullRack) {
				text = "Sp";
			} else {
				text = frame.third.ToString ();
			}
		}
		// Balls not yet thrown still hold -1 and show blank. A strike in frames 1 to 9 leaves
		// second at -1, so its second box stays blank.
		if (text == "-1") {
			text = string.Empty;
		}
		return text;
	}
	public void SetHitPinNum(int pinNum){

		if (currentFrame > 10) {
			print ("Game is over");
			return;
		}
		// These are looked up before currentFrame changes, so they are the two frames behind this
		// ball's frame; in frames 1 and 2 they are the sentinels.
		var prev2Frame = frameList.Find(n=>n.id == currentFrame - 2);
		var prev1Frame = frameList.Find (n => n.id == currentFrame - 1);
		//現在のフレームを取得
		var frame = frameList.Find (n => n.id == currentFrame);
		if (frame.first==-1) {
			frame.first = pinNum;

			//ストライクが出たら
			if (pinNum==10){
				currentFrame++;
			}
			//スペアが確定したかどうかを確認
			if (prev1Frame.IsSpare ()) {
				prev1Frame.SetScore (10 + pinNum);
			}
			// A strike still unfixed two frames back means the frame between was also a strike, so
			// it scores 20 plus this ball. Example: three strikes in a row fix the first at 30.
			if (!prev2Frame.isScoreFixed && prev2Frame.IsStrike ()) {
				prev2Frame.SetScore (20 + pinNum);
			} 
			if (currentFrame == 11 && pinNum == 10) {
				currentFrame--;
			}
		} else if (frame.second==-1) {
			frame.second = pinNum;
			// A spare such as 6 + 4 stays unscored until the next ball fixes it at 10 + that ball; frame
			// 10 after a strike waits for its third ball.
			if (frame.first + frame.second == 10 || frame.IsStrike ()) {
				//スペア is waiting coming ball
			} else {
				//フレームを確定させる
				frame.SetScore (frame.first + frame.second);
			}

			//ストライクが確定したかどうかを確認
			if (!prev1Frame.isScoreFixed && prev1Frame.IsStrike ()) {
				prev1Frame.SetScore (10 + frame.first + frame.second);
			}

			//次のフレームへ
			currentFrame++;
			//最終フレームなら
			if (currentFrame == 11) {
				// Frame 10 allows a third ball after a spare or after a strike on either of its
				// first two balls.
				if (frame.first + frame.second == 10 ||frame.first == 10 || frame.second==10) {
					//ストライクとか、３投目がある
					currentFrame--;
				}
			}
		} else {
			// Only frame 10 gets here, since every other frame advances after at most two balls;
			// its score is the plain sum of three balls.
			frame.third = pinNum;
			frame.SetScore (frame.first + frame.second + frame.third);
			//次のフレームへ
			currentFrame++;
		}
	}

	void Test ()
	{
		Test2 ();
	}

	void Test2 ()
	{
		SetHitPinNum (10);
		SetHitPinNum (10);
		SetHitPinNum (10);
		SetHitPinNum (10);
		SetHitPinNum (10);
			
		print (GetScoreText (1));
		print (GetScoreText (2));
		print (GetScoreText (3));
		print (GetScoreText (4));
		print (GetScoreText (5));
		SetHitPinNum (10);
		SetHitPinNum (10);
		SetHitPinNum (10);
		SetHitPinNum (10);
		SetHitPinNum (10);
		SetHitPinNum (10);
		SetHitPinNum (10);
	}
	void Test1 ()
	{
		SetHitPinNum (1);
		SetHitPinNum (9);
		SetHitPinNum (10);
		SetHitPinNum (3);
		SetHitPinNum (3);
		SetHitPinNum (10);
		SetHitPinNum (1);
		SetHitPinNum (9);
		SetHitPinNum (4);
		SetHitPinNum (4);
		SetHitPinNum (1);
		SetHitPinNum (9);
		SetHitPinNum (5);
		SetHitPinNum (5);
		SetHitPinNum (5);
		SetHitPinNum (5);
		SetHitPinNum (5);
		SetHitPinNum (5);
		SetHitPinNum (5);
	}
}

[System.Serializable]
public class Frame{
	//得点が確定した前提で使う
	public bool isScoreFixed;
	public int id=-1;
	public int first = -1;
	public int second = -1;
	public int third = -1;
	[SerializeField]int score = -1;

	public bool IsStrike(){
		if (first == 10) {
			return true;
		}
		return false;
	}

	//updateが呼ばれたときに確定フレームとしないとちゃんと値が返ってこない
	public bool IsSpare(){
		if (first + second == 10) {
			return true;
		}
		return false;
	}

	public void SetScore(int v){
		//確定した得点をセット
		score = v;
		isScoreFixed = true;
	}

	public int GetScore(){
		return score;
	}
}
