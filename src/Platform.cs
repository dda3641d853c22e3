/// <summary>
/// Target platforms; XBOX is zero and the default for unset values.
/// </summary>
public enum Platform
{
    XBOX,
    PS4,
    iOS,
    ANDROID,
    STEAM,
    SWITCH
}
