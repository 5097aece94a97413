/*
 * Hands out Unity's device unique identifier through a static method.
 */
using UnityEngine;

public class SystemWrapper
{
    public static string GetDeviceUniqueIdentifier()
    {
        return SystemInfo.deviceUniqueIdentifier;
    }
}
