/*
 * When the ball enters the gutter, it loses steering and falls under gravity. If no pin was hit
 * this throw, the gutter sound and animation play and the next button appears after one second; if
 * pins were hit, the ball's own timer shows that button.
 */
using UnityEngine;
using System.Collections;

public class GutterBox : MonoBehaviour {
	public Animator gutterAnimator;
	public bool isShowGutterAnimation = true;
	void OnTriggerEnter(Collider collider){
		if (collider.tag == "Ball") {
			//コントロール不能
			collider.GetComponent<Rigidbody>().useGravity = true;
			//ピンが倒れてないならガーターと判定する
			if (!GameScene.Instance.isPinHit) {
				SoundManager.Instance.PlaySE (SE.OH);
				if (isShowGutterAnimation) {
					gutterAnimator.SetTrigger ("GutterStart");
				}
				StartCoroutine (ShowNextButton ());
			}
			collider.GetComponent<FuguBall> ().enabled = false;
		}
	}

	IEnumerator ShowNextButton(){
		yield return new WaitForSeconds (1f);
		GameScene.Instance.ShowNextButton ();
	}
}
