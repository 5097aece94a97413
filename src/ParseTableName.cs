/// <summary>
/// Holds the name string of the table that stores user records.
/// </summary>
public class ParseTableName
{
    public static string UserData = "UserData";
}
