/// <summary>
/// A shared mood count of 38 and one $-prefixed variable name, inlined wherever referenced.
/// </summary>
public static class MoodConstants
{
    public const int NUMBER_OF_MOODS = 38;
    public const string BONDING_OPENED = "$bondingOpened";
}
