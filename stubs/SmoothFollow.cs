// Replaces Unity's standard asset SmoothFollow: keeps the camera behind and above its target,
// looking at it.
using UnityEngine;

namespace UnityStandardAssets.Utility
{
    public class SmoothFollow : MonoBehaviour
    {
        public Transform target;
        public float distance = 10f;
        public float height = 5f;

        void LateUpdate()
        {
            if (target == null) return;
            transform.position = target.position - Vector3.forward * distance + Vector3.up * height;
            transform.LookAt(target.position);
        }
    }
}
