/// <summary>
/// Three greenhouse-relative placements for something that appears on screen.
/// </summary>
public enum OnScreenAppearingType
{
	RIGHT_GREENHOUSE,
	OUTSIDE_GREENHOUSE,
	EXTERNAL_LIMIT_GREENHOUSE
}
