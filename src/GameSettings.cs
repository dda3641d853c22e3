using UnityEngine;

/// <summary>
/// The player's settings and the debug switches. Lives on the persistent GeneralController with
/// TrophyController beside it. The text speed is kept in the saved preferences.
/// </summary>
public class GameSettings : MonoBehaviour
{
	public enum TextSpeed
	{
		SLOWEST,
		SLOW,
		DEFAULT,
		FAST,
		FASTEST
	}

	public static GameSettings instance;

	public TextSpeed currentTextSpeed = TextSpeed.DEFAULT;
	public bool isDebugMode;
	public bool showDebugMenu;
	/// <summary>
	/// A time away chosen in the debug chapter loader; NO_TIME_AWAY lets the measured gap decide.
	/// </summary>
	[HideInInspector] public StartMenuItemID timeAwayForced = StartMenuItemID.NO_TIME_AWAY;

	/// <summary>
	/// In debug mode this key solves the puzzle on screen.
	/// </summary>
	public KeyCode bypassPuzzleKey = KeyCode.B;

	private void Awake()
	{
		if (FindObjectsOfType(typeof(GameSettings)).Length > 1 && instance != null)
		{
			if (instance != this)
			{
				Destroy(this.gameObject);
			}
			return;
		}

		instance = this;
		DontDestroyOnLoad(this.gameObject);

		currentTextSpeed = (TextSpeed)PlayerPrefsUtils.RetrieveTextSpeed((int)currentTextSpeed);
	}

	public void ChangeTextSpeed(TextSpeed textSpeed)
	{
		currentTextSpeed = textSpeed;
		PlayerPrefsUtils.StoreTextSpeed((int)textSpeed);
	}

	public void ToggleDebugMode()
	{
		isDebugMode = !isDebugMode;
		EventManager.Instance.QueueEvent(new DebugModeEvent(isDebugMode, showDebugMenu));
	}

	public void ToggleShowDebugMenu()
	{
		showDebugMenu = !showDebugMenu;
		EventManager.Instance.QueueEvent(new DebugModeEvent(isDebugMode, showDebugMenu));
	}

	/// <summary>
	/// Polled by the puzzles every frame: true on the frame the bypass key goes down in debug mode.
	/// </summary>
	public bool CheckBaypassPuzzle()
	{
		return isDebugMode && Input.GetKeyDown(bypassPuzzleKey);
	}
}
