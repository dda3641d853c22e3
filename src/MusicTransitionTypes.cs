/// <summary>
/// Integer codes one to three for music transition styles; none uses zero.
/// </summary>
public static class MusicTransitionTypes
{
    public const int FADE_IN_FADE_OUT = 1;
    public const int CROSS_FADE = 2;
    public const int IMMEDIATE_CHANGE = 3;
}
