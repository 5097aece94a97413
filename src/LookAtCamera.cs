/*
 * Turns this object every frame to face the target transform's position.
 */
using UnityEngine;

/// <summary>
/// カメラを見つめ続ける
/// </summary>
public class LookAtCamera : MonoBehaviour {

    public Transform targetTransform;

	void Update ()
    {
        transform.LookAt(targetTransform.position);
	}
}
