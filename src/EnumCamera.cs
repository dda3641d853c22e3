/// <summary>
/// Define all the possible Camera Event ids.
/// </summary>
public enum CameraEventId {
    RS_INTERLUDE_2_EVENT_1
}


/// <summary>
/// FIXED is 0, so an unset mode reads as FIXED.
/// </summary>
public enum CameraMode
{
    FIXED,
    CHARACTER_FOLLOW
}

public enum CameraFocusControlledEase
{
    NO_EASE,
    EASE
}
