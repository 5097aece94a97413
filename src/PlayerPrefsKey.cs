/// <summary>
/// Keys of the values saved in PlayerPrefs.
/// </summary>
public class PlayerPrefsKey
{
    public static string score = "score";
    public static string releasedLevelAt = "releasedLevelAt";
}
