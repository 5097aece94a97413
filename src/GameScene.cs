/*
 * Runs throw after throw in the game scene, reachable as a singleton from the ball and the gutter.
 * Go launches the ball, and a pin hit or a gutter ball shows the Next button. Next counts fallen
 * pins, feeds them to BowlingScoreCalculator, redraws the board, and resets ball, camera, audience
 * and pins before showing Go or the result button. Buttons hide by tweening 1000 units above their
 * anchor and show by tweening back to zero. frame and throwNo track the next throw apart from the
 * calculator.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

using DG.Tweening;

using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityStandardAssets.Utility;
public class GameScene : SingletonMonoBehaviour<GameScene> {
	/// <summary>
	/// The ball sets this on its first pin contact, and it is cleared before each throw; the gutter
	/// reads it to tell a gutter ball from one that already hit pins.
	/// </summary>
	public bool isPinHit;
	public FuguBall fuguBall;
	public RectTransform goButton;
	public RectTransform nextButton;
	private AudioSource BGMAudioSource;
	public ScorePanel scorePanel;
	public BowlingScoreCalculator bowlingScoreCalculator;

	public RectTransform resultButton;
	Vector2 invisibleAnchoredPosition;

	public float outTweenTime = 0.5f;
	public float inTweenTime = 0.5f;
	private Ease outEase;
	private Ease inEase;
	Vector3 cameraInitialPosition;
	Vector3 cameraInitialRotation;



	//フレーム数
	int frame = 1;
	//投球回数
	int throwNo = 1;

    public PinManager pinManager;
    [Serializable]
    public class DebugMode {
        public bool isSpeedUp;
    }
    public DebugMode debugMode;
    void Start () {
        
        // Captured here so each Go press can tween the camera back to its starting pose.
        cameraInitialPosition = Camera.main.transform.position.Clone();
        cameraInitialRotation = Camera.main.transform.rotation.eulerAngles.Clone();
        invisibleAnchoredPosition = Vector2.up * 1000f;
        outEase = Ease.InOutElastic;
        inEase = Ease.InOutElastic;

        Music.CurrentSource.Play();
        BGMAudioSource = Music.CurrentSource;
        nextButton.anchoredPosition = invisibleAnchoredPosition;
        resultButton.anchoredPosition = invisibleAnchoredPosition;
        goButton.anchoredPosition = invisibleAnchoredPosition;
        ShowGoButton();

        scorePanel.ShakeCurrentFrame(frame);

        if (debugMode.isSpeedUp)
        {
            fuguBall.accerelateIntensity = 10*fuguBall.accerelateIntensity;
            fuguBall.waitTimeForNextButton = 0.1f;
        }
	}
	
	[Serializable]
	public class Oni{
		public RandomColor eye1;
		public RandomColor eye2;
	}
	public Oni oni;

	[Serializable]
	public class Reset{
		public GameObject panel;
		public TweenShowButton resetButton;
		public TweenShowButton topButton;
	}
	public Reset reset;

	public void OnHitAllPin(){
		oni.eye1.On ();
		oni.eye2.On ();

		SoundManager.Instance.PlaySE (SE.CLAP);
	}
	private void ResetOniEye(){
		oni.eye1.Off ();
		oni.eye2.Off ();

		SoundManager.Instance.StopSE ();
	}

	public void OnClickShowResetPanelButton(){
		reset.panel.SetActive(true);
		reset.resetButton.Invisible ();
		reset.resetButton.Show ();
		reset.topButton.Invisible ();
		reset.topButton.Show ();
	}
	public void OnClickResetButton(){
		SoundManager.Instance.PlaySE (SE.PLAY);
		Application.LoadLevel (Application.loadedLevelName);
	}
	public void OnClickTopButton(){
		SoundManager.Instance.PlaySE (SE.PLAY);
		Application.LoadLevel ("Top");
	}
	public void OnClickCancelResetPanelButton(){
		reset.panel.SetActive (false);
	}

	private void UpdateScoreBoard ()
	{
		// Redraws each frame's first two ball boxes and running total, then frame 10's third box.
		for (int i = 1; i <= 10; i++) {
			for (int j = 1; j <= 2; j++) {
				var hitPinNumText = bowlingScoreCalculator.GetHitPinNumText(i,j);
				scorePanel.SetPinText(i,j,hitPinNumText);

				var scoreText = bowlingScoreCalculator.GetScoreText(i);
				scorePanel.SetScoreText(i,scoreText);
			}
		}
		var thirdHitPinNumText = bowlingScoreCalculator.GetHitPinNumText(10,3);
		scorePanel.SetPinText(10,3,thirdHitPinNumText);
	}

	public void OnClickGoButton(){
		bool isTweenCamera = true;
		if (isTweenCamera) {
			var duration = 0.5f;
			Camera.main.transform.DOMove (cameraInitialPosition, duration);
			Camera.main.transform.DORotate (cameraInitialRotation, duration);
		}else{
			Camera.main.transform.position = cameraInitialPosition;
			Camera.main.transform.rotation = Quaternion.Euler(cameraInitialRotation);
		}
		Camera.main.gameObject.GetComponent<RotatingCamera> ().enabled = false;
		Camera.main.gameObject.GetComponent<SmoothFollow> ().enabled = true;
		goButton.DOAnchorPos (invisibleAnchoredPosition, outTweenTime).SetEase(outEase);
			
		fuguBall.Go();
	}



	public void ShowNextButton(){
		nextButton.DOAnchorPos (Vector2.zero, inTweenTime).SetEase(inEase);
	}
	//投球終了
	void FixScore(){
		bool isFirstThrow = true;
		if (throwNo != 1) {
			isFirstThrow = false;
		} 
		// throwNo still names the throw just made, because InitializeForNextThrow advances it only
		// afterwards.
		int pinNum = pinManager.GetHitPinNum (isFirstThrow);

		//スコア計算
		bowlingScoreCalculator.SetHitPinNum(pinNum);
		//スコア表更新
		UpdateScoreBoard();
	}
	public void OnClickNextButton(){
		//スコアを確定させる
		FixScore();

		nextButton.DOAnchorPos (invisibleAnchoredPosition, outTweenTime).SetEase(outEase);
		InitializeForNextThrow ();
	}
	public void ShowGoButton(){
		goButton.DOAnchorPos (Vector2.zero, inTweenTime).SetEase(inEase);
	}
	public void ShowResultButton(){
		resultButton.DOAnchorPos (Vector2.zero, inTweenTime).SetEase(inEase);
		BGMAudioSource.pitch = 1f;
	}
	public void OnClickResultButton(){
		//最終スコアを記録する
		var lastScore = bowlingScoreCalculator.GetScoreText (10);
		// Only reached from the result button, which appears once the game is over and frame 10 is
		// fixed; a blank total would make int.Parse throw.
		var lastScoreInt = int.Parse(lastScore);
		PlayerPrefs.SetInt (PlayerPrefsKey.score, lastScoreInt);
	
		Application.LoadLevel ("Result");
	}

	void InitializeForNextThrow(){
		//次の投球準備
		isPinHit = false;
		// Each throw raises BGM pitch by 0.01; ShowResultButton puts it back to 1.
		BGMAudioSource.pitch += 0.01f;
		Camera.main.GetComponent<SmoothFollow> ().enabled = false;
		Camera.main.GetComponent<RotatingCamera> ().enabled = true;
		Camera.main.GetComponent<Resettable> ().Reset ();
		fuguBall.Reset ();
		GameObject.Find ("AudienceManager").GetComponent<AudienceManager> ().Reset ();

		// Must run before the pins are reset, because it counts the pins left standing by this
		// throw.
		UpdateFrame ();
		ResetOniEye ();
		//２回目投球
		if (throwNo == 2) {
			// throwNo was just advanced, so 2 means a second ball comes next: fallen pins are
			// hidden and standing ones stay. Otherwise the full rack is restored.
			pinManager.ClearHitPin ();
		}
		//１回目投球
		else {
			pinManager.Reset ();
		}
		//ゲームが終了しているかどうか
		if (bowlingScoreCalculator.IsGameOver ()) {
			ShowResultButton ();
		} else {
			ShowGoButton ();
		}
	}
	void UpdateFrame(){
		throwNo++;
		// A first ball that leaves no pins standing skips the second throw. Example: a strike
		// moves throwNo 1, 2, 3, which wraps to 1 and advances the frame.
		if (pinManager.GetRestPinNum () == 0) {
			throwNo++;
		}
		if (throwNo > 2) {
			throwNo = 1;
			//フレーム進行
			frame++;
		}
		scorePanel.ShakeCurrentFrame (frame);
	}
}
