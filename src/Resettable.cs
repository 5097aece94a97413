/*
 * Records position, rotation and, where there is a Rigidbody, its gravity setting at Start. Reset
 * puts them back and zeroes the body's velocity. Reset only restores anything meaningful after
 * Start has recorded the values.
 */
using UnityEngine;

/// <summary>
/// Start時の位置と回転（とRigidbodyの重力）を覚えておき、Resetで戻す
/// </summary>
public class Resettable : MonoBehaviour {
    Vector3 initialPosition;
    Quaternion initialRotation;
    bool initialUseGravity;

    void Start () {
        initialPosition = transform.position;
        initialRotation = transform.rotation;
        var body = GetComponent<Rigidbody>();
        if (body != null) initialUseGravity = body.useGravity;
    }

    public void Reset () {
        transform.position = initialPosition;
        transform.rotation = initialRotation;
        var body = GetComponent<Rigidbody>();
        if (body != null) {
            body.velocity = Vector3.zero;
            body.useGravity = initialUseGravity;
        }
    }
}
