/*
 * Moves the object by velocity times multiplier every frame, with no frame-time scaling.
 */
using UnityEngine;

public class ConstantMove : MonoBehaviour {
    public Vector3 velocity;
    public float multiplier = 1f;

    void Update () {
        transform.position += velocity * multiplier;
    }
}
