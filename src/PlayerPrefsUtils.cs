using UnityEngine;

/// <summary>
/// Typed access to the saved preferences, under the names in PlayerPrefsKeys. A string never stored
/// reads "Unset" and a number never stored reads 0. Every store is written to disk at once, so a
/// crash keeps what was stored.
/// </summary>
public static class PlayerPrefsUtils
{
	/// <summary>
	/// Indexed keys (trophies "ENDINGS3", items "ItemState12") are looked for from 0 up to this
	/// bound when the preferences are copied into a save.
	/// </summary>
	private const int MAX_INDEXED_KEYS = 64;
	private static readonly string[] TROPHY_CATEGORIES = { "ENDINGS", "ROOMS", "OBJECTS" };

	private static readonly string[] STRING_KEYS = {
		PlayerPrefsKeys.LANGUAGE_KEY, PlayerPrefsKeys.GAME_START_DATE_KEY, PlayerPrefsKeys.CHAPTER_KEY,
		PlayerPrefsKeys.NODE_KEY, PlayerPrefsKeys.LAST_SESSION_END_DATE_KEY, PlayerPrefsKeys.DATE_CREATED };
	private static readonly string[] INT_KEYS = {
		PlayerPrefsKeys.TEXT_SPEED_KEY, PlayerPrefsKeys.IS_PLAYING, PlayerPrefsKeys.IS_LOGGED_IN,
		PlayerPrefsKeys.IS_GAME_FINISHED, PlayerPrefsKeys.STEP_KEY, PlayerPrefsKeys.TOTAL_TIME_STAYED_KEY,
		PlayerPrefsKeys.TOTAL_TIME_AWAY_KEY, PlayerPrefsKeys.NUM_SAVE_FILES_KEY };

	/// <summary>
	/// The progress of one playthrough. Settings (language, brightness, text speed), the login
	/// flag and the trophies outlive a full wipe.
	/// </summary>
	private static readonly string[] PROGRESS_KEYS = {
		PlayerPrefsKeys.GAME_START_DATE_KEY, PlayerPrefsKeys.IS_PLAYING, PlayerPrefsKeys.IS_GAME_FINISHED,
		PlayerPrefsKeys.CHAPTER_KEY, PlayerPrefsKeys.NODE_KEY, PlayerPrefsKeys.STEP_KEY,
		PlayerPrefsKeys.TOTAL_TIME_STAYED_KEY, PlayerPrefsKeys.LAST_SESSION_END_DATE_KEY,
		PlayerPrefsKeys.TOTAL_TIME_AWAY_KEY, PlayerPrefsKeys.NUM_SAVE_FILES_KEY, PlayerPrefsKeys.DATE_CREATED };

	#region Strings
	public static string RetrieveLanguage() { return GetString(PlayerPrefsKeys.LANGUAGE_KEY); }
	public static void StoreLanguage(string language) { SetString(PlayerPrefsKeys.LANGUAGE_KEY, language); }

	/// <summary>
	/// Dates are DateTime.ToBinary() values written as text.
	/// </summary>
	public static string RetrieveGameStartDate() { return GetString(PlayerPrefsKeys.GAME_START_DATE_KEY); }
	public static void StoreGameStartDate(string date) { SetString(PlayerPrefsKeys.GAME_START_DATE_KEY, date); }

	public static string RetrieveLastSessionEndDate() { return GetString(PlayerPrefsKeys.LAST_SESSION_END_DATE_KEY); }
	public static void StoreLastSessionEndDate(string date) { SetString(PlayerPrefsKeys.LAST_SESSION_END_DATE_KEY, date); }

	public static string RetrieveChapter() { return GetString(PlayerPrefsKeys.CHAPTER_KEY); }
	public static void StoreChapter(string chapter) { SetString(PlayerPrefsKeys.CHAPTER_KEY, chapter); }

	public static string RetrieveNode() { return GetString(PlayerPrefsKeys.NODE_KEY); }
	public static void StoreNode(string node) { SetString(PlayerPrefsKeys.NODE_KEY, node); }
	#endregion

	#region Numbers
	public static int RetrieveCurrentStep() { return GetInt(PlayerPrefsKeys.STEP_KEY); }
	public static void StoreCurrentStep(int step) { SetInt(PlayerPrefsKeys.STEP_KEY, step); }

	/// <summary>
	/// 1 while a session is being played; 0 while the player is away.
	/// </summary>
	public static int RetrieveFlagIsPlaying() { return GetInt(PlayerPrefsKeys.IS_PLAYING); }
	public static void StoreFlagIsPlaying(int isPlaying) { SetInt(PlayerPrefsKeys.IS_PLAYING, isPlaying); }

	public static int RetrieveIsGameFinished() { return GetInt(PlayerPrefsKeys.IS_GAME_FINISHED); }
	public static void StoreIsGameFinished(int isFinished) { SetInt(PlayerPrefsKeys.IS_GAME_FINISHED, isFinished); }

	/// <summary>
	/// Totals in seconds.
	/// </summary>
	public static int RetrieveTotalTimeAway() { return GetInt(PlayerPrefsKeys.TOTAL_TIME_AWAY_KEY); }
	public static void StoreTotalTimeAway(int seconds) { SetInt(PlayerPrefsKeys.TOTAL_TIME_AWAY_KEY, seconds); }

	public static int RetrieveTotalTimeStayed() { return GetInt(PlayerPrefsKeys.TOTAL_TIME_STAYED_KEY); }
	public static void StoreTotalTimeStayed(int seconds) { SetInt(PlayerPrefsKeys.TOTAL_TIME_STAYED_KEY, seconds); }

	/// <summary>
	/// The number of finished chapters, which is also the number of the last baseline files.
	/// </summary>
	public static int RetrieveSaveFileCount() { return GetInt(PlayerPrefsKeys.NUM_SAVE_FILES_KEY); }
	public static void StoreSaveFileCount(int count) { SetInt(PlayerPrefsKeys.NUM_SAVE_FILES_KEY, count); }

	/// <summary>
	/// An InventoryController.ItemState value; a stored item has been seen (HasSeen).
	/// </summary>
	public static int RetrieveItemSeen(int itemId) { return GetInt(PlayerPrefsKeys.ITEM_KEY + itemId); }
	public static void StoreItemSeen(int itemId) { SetInt(PlayerPrefsKeys.ITEM_KEY + itemId, 1); }

	/// <summary>
	/// Keys are the category plus the trophy number, e.g. "OBJECTS3"; 1 means owned.
	/// </summary>
	public static int RetrieveTrophy(string trophyKey) { return GetInt(trophyKey); }
	public static void StoreTrophy(string trophyKey) { SetInt(trophyKey, PlayerPrefsKeys.FLAG_KEY_SET); }

	public static int RetrieveTextSpeed(int defaultSpeed) { return PlayerPrefs.GetInt(PlayerPrefsKeys.TEXT_SPEED_KEY, defaultSpeed); }
	public static void StoreTextSpeed(int speed) { SetInt(PlayerPrefsKeys.TEXT_SPEED_KEY, speed); }

	/// <summary>
	/// The slider value; half way when never stored.
	/// </summary>
	public static float RetrieveBrightness() { return PlayerPrefs.GetFloat(PlayerPrefsKeys.BRIGHTNESS_KEY, 0.5f); }
	public static void StoreBrightness(float brightness) { PlayerPrefs.SetFloat(PlayerPrefsKeys.BRIGHTNESS_KEY, brightness); PlayerPrefs.Save(); }
	#endregion

	#region Erase
	/// <summary>
	/// Full wipe: the progress of the playthrough and the items seen. Settings and trophies stay.
	/// </summary>
	public static void ErasePlayerPrefs()
	{
		foreach (string key in PROGRESS_KEYS)
		{
			PlayerPrefs.DeleteKey(key);
		}
		EraseItems();
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Restarting a chapter: the place in the story (chapter, node, step) and the items seen,
	/// which the chapter's baseline brings back through its variables.
	/// </summary>
	public static void EraseChapterData()
	{
		PlayerPrefs.DeleteKey(PlayerPrefsKeys.CHAPTER_KEY);
		PlayerPrefs.DeleteKey(PlayerPrefsKeys.NODE_KEY);
		PlayerPrefs.DeleteKey(PlayerPrefsKeys.STEP_KEY);
		EraseItems();
		PlayerPrefs.Save();
	}

	private static void EraseItems()
	{
		for (int i = 0; i < MAX_INDEXED_KEYS; i++)
		{
			PlayerPrefs.DeleteKey(PlayerPrefsKeys.ITEM_KEY + i);
		}
	}
	#endregion

	#region Save copies
	/// <summary>
	/// Copies every stored preference into a save, values as text (the master save).
	/// </summary>
	public static SaveData ToSaveData(bool encrypted)
	{
		SaveData saveData = new SaveData();
		foreach (string key in STRING_KEYS)
		{
			if (PlayerPrefs.HasKey(key)) saveData.SetString(key, PlayerPrefs.GetString(key), encrypted);
		}
		foreach (string key in IndexedAndIntKeys())
		{
			if (PlayerPrefs.HasKey(key)) saveData.SetString(key, PlayerPrefs.GetInt(key).ToString(), encrypted);
		}
		if (PlayerPrefs.HasKey(PlayerPrefsKeys.BRIGHTNESS_KEY))
		{
			saveData.SetString(PlayerPrefsKeys.BRIGHTNESS_KEY, PlayerPrefs.GetFloat(PlayerPrefsKeys.BRIGHTNESS_KEY).ToString(System.Globalization.CultureInfo.InvariantCulture), encrypted);
		}
		return saveData;
	}

	/// <summary>
	/// Replaces the stored preferences by those of a save (a save brought from the cloud). Values
	/// missing from the save are erased.
	/// </summary>
	public static void FromSaveData(SaveData saveData, bool encrypted)
	{
		foreach (string key in STRING_KEYS)
		{
			if (saveData.HasKey(key, encrypted)) PlayerPrefs.SetString(key, saveData.GetString(key, encrypted));
			else PlayerPrefs.DeleteKey(key);
		}
		foreach (string key in IndexedAndIntKeys())
		{
			int value;
			if (saveData.HasKey(key, encrypted) && int.TryParse(saveData.GetString(key, encrypted), out value)) PlayerPrefs.SetInt(key, value);
			else PlayerPrefs.DeleteKey(key);
		}
		float brightness;
		if (saveData.HasKey(PlayerPrefsKeys.BRIGHTNESS_KEY, encrypted) && float.TryParse(saveData.GetString(PlayerPrefsKeys.BRIGHTNESS_KEY, encrypted), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out brightness))
		{
			PlayerPrefs.SetFloat(PlayerPrefsKeys.BRIGHTNESS_KEY, brightness);
		}
		PlayerPrefs.Save();
	}

	private static System.Collections.Generic.IEnumerable<string> IndexedAndIntKeys()
	{
		foreach (string key in INT_KEYS) yield return key;
		for (int i = 0; i < MAX_INDEXED_KEYS; i++)
		{
			yield return PlayerPrefsKeys.ITEM_KEY + i;
			foreach (string category in TROPHY_CATEGORIES) yield return category + i;
		}
	}
	#endregion

	private static string GetString(string key)
	{
		return PlayerPrefs.GetString(key, PlayerPrefsKeys.STRING_KEY_NOT_SET);
	}

	private static void SetString(string key, string value)
	{
		PlayerPrefs.SetString(key, value);
		PlayerPrefs.Save();
	}

	private static int GetInt(string key)
	{
		return PlayerPrefs.GetInt(key, PlayerPrefsKeys.FLAG_KEY_NOT_SET);
	}

	private static void SetInt(string key, int value)
	{
		PlayerPrefs.SetInt(key, value);
		PlayerPrefs.Save();
	}
}
