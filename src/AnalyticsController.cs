/*
 * Turns game moments into DeltaDNA analytics events. A single persistent instance starts the SDK
 * in Awake and subscribes to room-unlock and time-since-last-session events on EventManager. Its
 * public methods are called directly by other scripts. Each one builds a GameEvent with named
 * parameters and hands it to DDNA.Instance.RecordEvent. StartPuzzle and EndPuzzle share
 * puzzleStartTime, so they are meant to be called as a pair.
 */
using DeltaDNA;
using UnityEngine;

public class AnalyticsController : MonoBehaviour {

	/// <summary>
	/// Real-time stamp set by StartPuzzle and read by EndPuzzle; it stays 0 until StartPuzzle runs.
	/// </summary>
	private float puzzleStartTime;

	public static AnalyticsController instance;

	private string DEVELOPMENT_KEY = "YOUR_DEVELOPMENT_KEY";
	private string PRODUCTION_KEY = "YOUR_PRODUCTION_KEY";

	void Awake()
    {
        // A copy is destroyed only when another AnalyticsController exists and instance is already
        // set. Otherwise this object becomes instance, survives scene loads, and starts the SDK
        // and listeners, so a later duplicate never registers listeners a second time.
        if(FindObjectsOfType(typeof(AnalyticsController)).Length > 1 && instance != null) {
            Destroy(gameObject);
        } else {
			instance = this;
            DontDestroyOnLoad(gameObject);
			Initialization();
        }      
    }

	void Initialization()
	{
		// The SDK is started before the listeners are added, so any handler can record as soon as
		// it fires.
		DDNA.Instance.StartSDK(PRODUCTION_KEY, "https://collect-your-environment.deltadna.net/collect/api", "https://engage-your-environment.deltadna.net");

		EventManager.Instance.AddListener<UnlockRoomEvent> (OnUnlockRoom);
		EventManager.Instance.AddListener<TimeSinceLastsessionEvent> (OnTimeSinceLastSession);
	}

	void OnTimeSinceLastSession(TimeSinceLastsessionEvent e)
	{
		int sessionTime = e.timeSinceLastSession;
		GameEvent gameEvent = new GameEvent ("onTimeSinceLastSession").AddParam ("timeSinceLastSession", sessionTime);

		DDNA.Instance.RecordEvent(gameEvent);
	}

	void OnUnlockRoom(UnlockRoomEvent e)
	{
		int roomID = e.roomID;
		GameEvent gameEvent = new GameEvent ("onRoomUnlocked").AddParam ("roomID", roomID);

		DDNA.Instance.RecordEvent(gameEvent);
	}

	public void ReportError(string condition, string stackTrace)
	{
		// Records and logs only when DDNA.Instance is available; otherwise the error is dropped.
		if(DDNA.Instance != null)
		{
			GameEvent gameEvent = new GameEvent ("onError").AddParam ("condition", condition).AddParam ("stackTrace", stackTrace);
			DDNA.Instance.RecordEvent (gameEvent);

			Debug.LogError ("[AnalyticsController] Reporting error: " + condition);
		}
	}

	public void KeyDecision(int chapterNum, int answer)
	{
		// The answer is sent in string form under answerIDString, while chapterNumber stays an
		// int.
		GameEvent gameEvent = new GameEvent ("onKeyDecision").AddParam ("chapterNumber", chapterNum)
			.AddParam ("answerIDString", answer.ToString ());

		DDNA.Instance.RecordEvent (gameEvent);
	}

	public void StartChapter(int chapterNum)
	{
		GameEvent gameEvent = new GameEvent ("onChapterReached").AddParam ("chapterNumber", chapterNum);

		DDNA.Instance.RecordEvent (gameEvent);
	}

	public void StartPuzzle()
	{
		// realtimeSinceStartup is not affected by Time.timeScale, so slowing or pausing time does
		// not stop the puzzle clock.
		puzzleStartTime = Time.realtimeSinceStartup;
	}

	public void EndPuzzle(string puzzleID)
	{
		// Elapsed seconds since the last StartPuzzle; for example, a start of 120.5 and an end of
		// 185.0 give 64.5. Without any StartPuzzle, this is the time since the app started.
		float puzzleStartEnd = Time.realtimeSinceStartup - puzzleStartTime;
		GameEvent puzzleCompletedEvent = new GameEvent ("onPuzzleCompleted").AddParam ("puzzleIDString", puzzleID)
			.AddParam("puzzleTime", puzzleStartEnd);

		DDNA.Instance.RecordEvent (puzzleCompletedEvent);
	}
	public void PuzzlePlateCompleted (string plateID)
	{
	}

	public void RestartGame()
	{
		// Reads the node and chapter currently saved, so this has to run before they are
		// overwritten to report where the player was.
		GameEvent gameEvent = new GameEvent ("onRestartGame").AddParam ("lastNodeString", PlayerPrefsUtils.RetrieveNode ())
			.AddParam ("lastChapterString", PlayerPrefsUtils.RetrieveChapter ());

		DDNA.Instance.RecordEvent (gameEvent);
	}

	public void RestartChapter(string newChapter)
	{
		GameEvent gameEvent = new GameEvent ("onRestartChapter").AddParam ("newChapterString", newChapter)
			.AddParam("lastNodeString", PlayerPrefsUtils.RetrieveNode ())
			.AddParam ("lastChapterString", PlayerPrefsUtils.RetrieveChapter ());

		DDNA.Instance.RecordEvent (gameEvent);
	}

	public void Kill(object sceneID)
	{
		GameEvent gameEvent = new GameEvent ("onDeath").AddParam ("deathNodeIDString", sceneID);

		DDNA.Instance.RecordEvent (gameEvent);
	}

	public void NewInventoryItemAcquired(string itemId)
	{
		GameEvent gameEvent = new GameEvent ("onNewInventoryItemAcquired").AddParam ("itemIDString", itemId);

		DDNA.Instance.RecordEvent (gameEvent);
	}
}
