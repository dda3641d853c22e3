/// <summary>
/// Three stat category keys whose values match their upper-case names.
/// </summary>
public static class Stats
{
    public const string ENDINGS = "ENDINGS";
    public const string OBJECTS = "OBJECTS";
    public const string ROOMS = "ROOMS";
}
