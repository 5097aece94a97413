// Plain stand-in for the share plug-in: no share service here, so it prints what would be shared.
using System;
using UnityEngine;

public static class UM_ShareUtility
{
    public static void TwitterShare(string text, Texture2D texture) =>
        Console.WriteLine($"[share] Twitter: {text} ({texture.width}x{texture.height} image)");
}
