/*
 * When the ball enters this trigger, the shot moves to a side camera: ball steering and the follow
 * camera turn off, and the main camera jumps to x -4 or 4 at random (y 7.5, z 45). Its
 * LookAtCamera then tracks the ball.
 */
using UnityEngine;
using UnityStandardAssets.Utility;

public class CameraChangeBox : MonoBehaviour {
    private void OnTriggerEnter(Collider collider)
    {
        if (collider.tag == "Ball")
        {
            collider.GetComponent<FuguBall>().enabled = false;
            Camera.main.GetComponent<SmoothFollow>().enabled = false;
            float x;
            if (Random.value > 0.5f)
            {
                x = -4;
            }
            else
            {
                x = 4;
            }
            Camera.main.transform.position = new Vector3(x, 7.5f, 45f);
            var lookAtCamera = Camera.main.gameObject.GetComponent<LookAtCamera>();
            lookAtCamera.enabled = true;
            lookAtCamera.targetTransform = collider.transform;
        }
    }
}
