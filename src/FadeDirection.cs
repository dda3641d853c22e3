/// <summary>
/// FADE_IN brings the faded image or group in (clear to black, alpha 0 to 1); FADE_OUT takes it
/// away again.
/// </summary>
public enum FadeDirection
{
    FADE_IN,
    FADE_OUT
}
