/// <summary>
/// Holds column-name strings for user records: unique id, name, high score, pin total and
/// collection count.
/// </summary>
public class ParseColumnName
{
    public static string userUniqueId = "userUniqueId";
    public static string userName = "userName";
    public static string highScore="highScore";
    public static string pinSum = "pinSum";
    public static string collectionNum = "collectionNum";
}
