/*
 * Drives the thrown ball. Go launches it with initialVelocity; from then on, Update turns joystick
 * input into sideways and forward forces. The first pin contact of a throw, shared through
 * GameScene.isPinHit, plays the hit sound and points the camera at a drifting marker. It also
 * pushes every pin when isStrike is set, sends the audience out, and shows the next button after
 * waitTimeForNextButton. Reset re-arms the ball for the next throw.
 */
using UnityEngine;
using System.Collections;

public class FuguBall : MonoBehaviour {
	public Vector3 initialVelocity;
	Rigidbody rigidBody;
	public Punicon punicon;
	public Vector2 accerelateIntensity;
	public Vector3 visibleVelocity;
	bool isThrowed;

    RotateAroundAxis rotateAroundAxis;
    public bool isStrike;
	public float waitTimeForNextButton = 3f;
	public float velocityCapMinZ = 5f;
    void Start () {
        rotateAroundAxis = GetComponent<RotateAroundAxis>();
	}
	public void Go(){
		enabled = true;

		//開始
		isThrowed = true;
		// The rigidbody is first fetched here, so Update must not see isThrowed true before Go has
		// run.
		rigidBody = GetComponent<Rigidbody>();
		rigidBody.velocity = initialVelocity;
	}
	public void Reset(){
		GetComponent<FuguBall> ().enabled = true;
		GetComponent<Resettable> ().Reset ();
		isThrowed = false;
	}
	void Update () {
		//投げていなければ何もしない
		if (!isThrowed) {
			return;
		}

		//パニコンの入力がある場合
		if (punicon.HasInput()) {
            
            //フリック方向を左右の加速成分にする
            var direction = punicon.GetDirection();

            rigidBody.AddForce(Vector3.right * direction.x * accerelateIntensity.x);
            //フギ画像を回転させる
            transform.Rotate(Vector3.forward * direction.x);
            rigidBody.AddForce((-1)  *Vector3.forward * direction.y * accerelateIntensity.y);

            // Spin follows the flick: a rightward flick makes the spin speed negative, any other
            // flick makes it positive, and the magnitude is kept.
            if (direction.x > 0)
            {
                rotateAroundAxis.speed = -1 * Mathf.Abs(rotateAroundAxis.speed);
                
            }
            else
            {
                rotateAroundAxis.speed = Mathf.Abs(rotateAroundAxis.speed);
            }
            
		}
			
		// Forward speed never stays under velocityCapMinZ, so flicks can't stop or reverse the ball.
		if (rigidBody.velocity.z <velocityCapMinZ) {
			var v = rigidBody.velocity;
			v.z = velocityCapMinZ;
			rigidBody.velocity = v;
		}
		visibleVelocity = rigidBody.velocity;
	}

	void OnCollisionEnter(Collision collision){
		//ピンに当たったら
		if (collision.gameObject.tag == "Pin" && !GameScene.Instance.isPinHit) {
			SoundManager.Instance.PlaySE(SE.BOWLING_HIT);
			GameScene.Instance.isPinHit = true;
			//ピンがバラけた地点を注視する
			var go = new GameObject ();
			go.name = "go";
			go.transform.position = collision.transform.position;
			var move = go.AddComponent<ConstantMove> ();
			move.velocity = Vector3.forward;
			move.multiplier = 0.0001f;
			Camera.main.GetComponent<LookAtCamera> ().targetTransform = go.transform;
			StartCoroutine (ShowNextButton());
			if (isStrike){
				GameObject.Find("PinManager").GetComponent<PinManager>().HitAllPin();
			}
			GameObject.Find ("AudienceManager").GetComponent<AudienceManager> ().FlyingOut ();

		}
	}
	IEnumerator ShowNextButton(){
		yield return new WaitForSeconds (waitTimeForNextButton);
		GameScene.Instance.ShowNextButton ();
	}
}
