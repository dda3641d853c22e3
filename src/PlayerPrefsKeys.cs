/*
 * Names the PlayerPrefs keys used for saved settings and progress, plus the sentinel values stored
 * under them.
 */
using UnityEngine;

public static class PlayerPrefsKeys
{
	/// <summary>
	/// The value to compare against when a string key holds nothing meaningful. It is not itself a
	/// key.
	/// </summary>
	public const string STRING_KEY_NOT_SET = "Unset";
	/// <summary>
	/// Flags are stored as 0 or 1 because PlayerPrefs holds ints, floats and strings but not bools.
	/// </summary>
	public const int FLAG_KEY_NOT_SET = 0;
	public const int FLAG_KEY_SET = 1;
	/// <summary>
	/// Unlike the constants around it, this is a static field and can be reassigned at runtime.
	/// </summary>
	public static bool SET = true;
	public const string LANGUAGE_KEY = "Language";
	public const string BRIGHTNESS_KEY = "Brightness";
	public const string TEXT_SPEED_KEY = "TextSpeed";
	public const string GAME_START_DATE_KEY = "GameStartDate";
	public const string IS_PLAYING = "IsPlaying";
	public const string IS_LOGGED_IN = "IsLoggedIn";
	public const string IS_GAME_FINISHED = "IsGameFinished";
	public const string CHAPTER_KEY = "Chapter";
	public const string NODE_KEY = "Node";
	public const string STEP_KEY = "Step";
	public const string TOTAL_TIME_STAYED_KEY = "TotalTimeStayed";
	public const string LAST_SESSION_END_DATE_KEY = "LastSessionEndDate";
	public const string TOTAL_TIME_AWAY_KEY = "TotalTimeAway";
	public const string NUM_SAVE_FILES_KEY = "NumSaveFiles";
	public const string DATE_CREATED = "DateCreated";
	public const string ITEM_KEY = "ItemState";
}
