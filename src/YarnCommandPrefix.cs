/// <summary>
/// Two command words, Play and Pause, kept as shared constants.
/// </summary>
public static class YarnCommandPrefix
{
    public const string PLAY_COMMAND = "Play";
    public const string PAUSE_COMMAND = "Pause";
}
