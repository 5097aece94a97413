/*
 * Orbits the target around the world vertical axis at rotateSpeed degrees per second while always
 * facing it.
 */
using UnityEngine;

public class RotatingCamera : MonoBehaviour {
    public Transform target;
    public float rotateSpeed=1f;
    public float radius = 10f;
	void Update () {
        transform.RotateAround(target.position, Vector3.up, rotateSpeed * Time.deltaTime);
        transform.LookAt(target.position);
    }
}
