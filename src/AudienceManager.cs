/*
 * Launches every child straight up with gravity on, at a random speed between minSpeed and
 * maxSpeed, and puts them back through each child's Resettable. Every child must carry both a
 * Rigidbody and a Resettable.
 */
using UnityEngine;

/// <summary>
/// 子の観客を吹き飛ばす・元に戻す
/// </summary>
public class AudienceManager : MonoBehaviour {
    public float minSpeed = 5f;
    public float maxSpeed = 10f;

    public void FlyingOut () {
        foreach (Transform audience in transform) {
            var body = audience.GetComponent<Rigidbody>();
            body.useGravity = true;
            body.velocity = Vector3.up * Random.Range(minSpeed, maxSpeed);
        }
    }

    public void Reset () {
        foreach (Transform audience in transform) {
            audience.GetComponent<Resettable>().Reset();
        }
    }
}
