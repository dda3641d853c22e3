public static class EasingUtils
{
	/// <summary>
	/// Slow start and end: 0 gives 0, 0.5 gives 0.5, 1 gives 1.
	/// </summary>
	public static float EaseInOutQuad(float t)
	{
		return t < 0.5f ? 2f * t * t : -1f + (4f - 2f * t) * t;
	}
}
