/*
 * Each frame, turns the object by speed × deltaTime degrees around each selected local axis, in
 * the order X, Y, Z. At speed 90 and a 0.02 s frame that is 1.8 degrees.
 */
using UnityEngine;

/// <summary>
/// speed は毎秒の角度
/// </summary>
public class RotateAroundAxis : MonoBehaviour {
    public float speed = 90f;
    public bool isAroundX;
    public bool isAroundY;
    public bool isAroundZ;

    void Update () {
        var angle = speed * Time.deltaTime;
        if (isAroundX) transform.Rotate(Vector3.right * angle);
        if (isAroundY) transform.Rotate(Vector3.up * angle);
        if (isAroundZ) transform.Rotate(Vector3.forward * angle);
    }
}
