using UnityEngine;

public static class Vector3Extension
{
    // Vector3 is a struct, so the copy is the value itself.
    public static Vector3 Clone(this Vector3 v)
    {
        return v;
    }
}
