/*
 * Collects timing values in seconds: thresholds for time since last played, a character-dead
 * period, and speed presets from slowest to debug. The presets cover pauses after lines and
 * options and the typewriter's character delay, maximum delay, spinner delay and reading-time
 * factor.
 */
using UnityEngine;


public static class TimingValues
{
    /// <summary>
    /// The thresholds here are static fields and can be changed at runtime. The values declared
    /// const below are inlined into the code that uses them.
    /// </summary>
    public static float NO_TIME_SINCE_LAST_PLAYED_SECONDS = 0;
    /// <summary>
    /// Each product is computed in int and then stored as float. 28 days is 2,419,200 s, 48 h is
    /// 172,800 s, 24 h is 86,400 s, 8 h is 28,800 s, 2 h is 7,200 s and 30 min is 1,800 s.
    /// </summary>
    public static float EXCESSIVE_TIME_3_SINCE_LAST_PLAYED_SECONDS = 28*24*60*60;
    public static float EXCESSIVE_TIME_2_SINCE_LAST_PLAYED_SECONDS = 48*60*60;
    public static float EXCESSIVE_TIME_1_SINCE_LAST_PLAYED_SECONDS = 24*60*60;
    public static float LONG_TIME_SINCE_LAST_PLAYED_SECONDS = 8 * 60 * 60;
    public static float MEDIUM_TIME_SINCE_LAST_PLAYED_SECONDS = 2 * 60 * 60;
    public static float SHORT_TIME_SINCE_LAST_PLAYED_SECONDS = 30 * 60;

    /// <summary>
    /// 48 hours is 172,800 seconds, the same length as EXCESSIVE_TIME_2_SINCE_LAST_PLAYED_SECONDS.
    /// </summary>
    public static int CHARACTER_DEAD_SECONDS = (48*60*60);

    //add sentence waiting times
    public const float GIVE_ITEM_PAUSE_AFTER_SOUND = 1.5f;

    /// <summary>
    /// Both DEBUG values are separate from the speed presets below.
    /// </summary>
    public const float DEBUG_introDelay = 0.0f;
    public const float DEBUG_chapterTimeToShow = 3.0f;


    /// <summary>
    /// Each group below runs from the slowest preset to the debug preset, with values shrinking as
    /// the speed rises.
    /// </summary>
    public const float SLOWEST_waitAfterLine = 1.25f;
    public const float SLOW_waitAfterLine = 1.0f;
    public const float DEFAULT_waitAfterLine = 0.75f;
    public const float FAST_waitAfterLine = 0.6f;
    public const float FASTEST_waitAfterLine = 0.5f;
    public const float DEBUG_waitAfterLine = 0.2f;

	/// <summary>
	/// SLOWEST and SLOW are both 1.65, so these two presets pause equally after an option.
	/// </summary>
	public const float SLOWEST_waitAfterOption = 1.65f;
	public const float SLOW_waitAfterOption = 1.65f;
	public const float DEFAULT_waitAfterOption = 1.5f;
	public const float FAST_waitAfterOption = 1.25f;
	public const float FASTEST_waitAfterOption = 1.0f;
	public const float DEBUG_waitAfterOption = 0.2f;

    //---typewriter delay
    public const float SLOWEST_K_CHARACTER_DELAY = 0.06f;
    /// <summary>
    /// The per-character delay spans 0.06 s at SLOWEST down to 0.001 s at DEBUG.
    /// </summary>
    public const float SLOW_K_CHARACTER_DELAY = 0.05f;
    public const float DEFAULT_K_CHARACTER_DELAY = 0.04f;
    public const float FAST_K_CHARACTER_DELAY = 0.015f;
    public const float FASTEST_K_CHARACTER_DELAY = 0.002f;
    public const float DEBUG_K_CHARACTER_DELAY = 0.001f;

    //---typewriter max delay
    public const float SLOWEST_K_MAX_DELAY = 3.75f;
    /// <summary>
    /// The maximum delay spans 3.75 s at SLOWEST down to 0.05 s at DEBUG.
    /// </summary>
    public const float SLOW_K_MAX_DELAY = 3.5f;
    public const float DEFAULT_K_MAX_DELAY = 3.0f;
    public const float FAST_K_MAX_DELAY = 1.8f;
    public const float FASTEST_K_MAX_DELAY = 1.0f;
    public const float DEBUG_K_MAX_DELAY = 0.05f;

    //---typewriter fixed spinner delay
    public const float SLOWEST_K_FIXED_SPINNER_DELAY = 1.5f;
    public const float SLOW_K_FIXED_SPINNER_DELAY = 1.25f;
    public const float DEFAULT_K_FIXED_SPINNER_DELAY = 1.0f;
    public const float FAST_K_FIXED_SPINNER_DELAY = 0.75f;
    /// <summary>
    /// FASTEST and DEBUG share the same 0.1 s spinner delay.
    /// </summary>
    public const float FASTEST_K_FIXED_SPINNER_DELAY = 0.1f;
    public const float DEBUG_K_FIXED_SPINNER_DELAY = 0.1f;

    //---typewriter reading time factor
    public const float SLOWEST_K_READING_TIME_FACTOR = 0.8f;
    /// <summary>
    /// The reading-time factor is a plain multiplier, not a time in seconds, and it falls from 0.8
    /// at SLOWEST to 0.1 at DEBUG.
    /// </summary>
    public const float SLOW_K_READING_TIME_FACTOR = 0.65f;
    public const float DEFAULT_K_READING_TIME_FACTOR = 0.5f;
    public const float FAST_K_READING_TIME_FACTOR = 0.35f;
    public const float FASTEST_K_READING_TIME_FACTOR = 0.25f;
    public const float DEBUG_K_READING_TIME_FACTOR = 0.1f;
}
