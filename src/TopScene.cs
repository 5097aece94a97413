/*
 * Title screen: the title and the PLAY button are hidden instantly, then tweened in, and the music
 * starts. PLAY hides both with a tween, and the Game scene loads from OnCompletePlayButtonHide;
 * the other buttons load their scenes directly. A hidden menu panel toggles between resting at the
 * bottom and moving off the top.
 */
using UnityEngine;
using DG.Tweening;

public class TopScene : MonoBehaviour {

    // PLAYボタン制御
    public TweenUI titleText;
    public TweenUI playButton;

    // 出入り口
    [System.Serializable]
    public class HideMenu
    {
        public RectTransform panel;
    }

    public HideMenu hideMenu;

    private bool isHideMenuShown;

    void Start ()
    {
        titleText.Initialize();
        titleText.HideInstantly();
        titleText.Show();

        playButton.Initialize();
        playButton.HideInstantly();
        playButton.Show();

        Music.CurrentSource.Play();
    }

    // play
    public void OnClickPLAY()
    {
        SoundManager.Instance.PlaySE(SE.PLAY);

        // ShowからOnComplete側で遷移する
        titleText.Hide();
        playButton.Hide();
    }

    // play開始
    public void OnCompletePlayButtonHide()
    {
        Application.LoadLevel("Game");
    }

    // collection
    public void OnClickCollectionButton()
    {
        SoundManager.Instance.PlaySE(SE.PLAY);
        Application.LoadLevel("Collection");
    }

    // ranking
    public void OnClickRankingButton()
    {
        SoundManager.Instance.PlaySE(SE.PLAY);
        Application.LoadLevel("Ranking");
    }

    public void OnClickHideMenuShowButton()
    {
        SoundManager.Instance.PlaySE(SE.SWIPE);

        // When shown, the panel is anchored to the top edge and tweened 2000 units up, out of
        // view; when hidden, it is anchored to the bottom and tweened to 0. The flag starts false,
        // so the first click shows it.
        if (isHideMenuShown)
        {
            hideMenu.panel.anchorMax = new Vector2(0.5f, 1);
            hideMenu.panel.anchorMin = new Vector2(0.5f, 1);
            hideMenu.panel.pivot     = new Vector2(0.5f, 1);
            hideMenu.panel.DOAnchorPos(new Vector2(0, 2000), 0.5f);
        }
        else
        {
            hideMenu.panel.anchorMax = new Vector2(0.5f, 0);
            hideMenu.panel.anchorMin = new Vector2(0.5f, 0);
            hideMenu.panel.pivot     = new Vector2(0.5f, 0);
            hideMenu.panel.DOAnchorPos(new Vector2(0, 0), 0.5f);
        }

        isHideMenuShown = !isHideMenuShown;
    }
}
