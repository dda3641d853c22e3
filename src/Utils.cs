using System;

/// <summary>
/// Small helpers: chances, numbers in text, enum names, times as text.
/// </summary>
public static class Utils
{
	/// <summary>
	/// True with the given chance in percent: 0 never, 100 always.
	/// </summary>
	public static bool ChancePercent(float percent)
	{
		return UnityEngine.Random.Range(0f, 100f) < percent;
	}

	/// <summary>
	/// A random int in [min, max) other than except, e.g. the next idle clip unlike the last one.
	/// When except is the only value left, it is returned.
	/// </summary>
	public static int RandomRangeExcept(int min, int max, int except)
	{
		if (except < min || except >= max || max - min < 2)
		{
			return UnityEngine.Random.Range(min, max);
		}
		int value = UnityEngine.Random.Range(min, max - 1);
		return value >= except ? value + 1 : value;
	}

	/// <summary>
	/// The digits of a text as a number: "Chapter8" gives 8; no digits give 0.
	/// </summary>
	public static int GetNumberOnString(string text)
	{
		int result = 0;
		if (text == null)
		{
			return result;
		}
		foreach (char c in text)
		{
			if (c >= '0' && c <= '9')
			{
				result = result * 10 + (c - '0');
			}
		}
		return result;
	}

	/// <summary>
	/// Parses a plain number ("12", "-3") without culture rules; other characters are skipped.
	/// </summary>
	public static int IntParseFast(string value)
	{
		int result = 0;
		bool negative = false;
		foreach (char c in value.Trim())
		{
			if (c == '-')
			{
				negative = true;
			}
			else if (c >= '0' && c <= '9')
			{
				result = 10 * result + (c - '0');
			}
		}
		return negative ? -result : result;
	}

	/// <summary>
	/// The enum value of a name, any case; an unknown name throws.
	/// </summary>
	public static T ParseEnum<T>(string value)
	{
		return (T)Enum.Parse(typeof(T), value, true);
	}

	/// <summary>
	/// Seconds as hours, minutes and seconds: 3725 gives "01:02:05".
	/// </summary>
	public static string TotalSecondsToFormattedTime(int totalSeconds)
	{
		return string.Format("{0:00}:{1:00}:{2:00}", totalSeconds / 3600, (totalSeconds % 3600) / 60, totalSeconds % 60);
	}
}
