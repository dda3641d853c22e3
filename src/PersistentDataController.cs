/*
 * Saves and restores a story game's progress: Yarn dialogue variables, global variables, the chat
 * transcript and timing data, kept in text files under the persistence folder and in player prefs.
 * StartPlayingCallback loads that state when play begins, and QuitPlayingCallback saves it when
 * play stops. In between, dialogue lines are buffered and appended to the transcript on each
 * DoSaveGame. At each chapter end, the current save and transcript files are copied into numbered
 * baseline files, and restarting a chapter copies a baseline back over them. On resume, the time
 * the player was away is sorted into comeback categories and written into Yarn variables for the
 * dialogue.
 */
using Facebook.Unity;
using I2.Loc;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PersistentDataController : MonoBehaviour
{
	/// <summary>
	/// Singleton set by the first Awake; later copies destroy themselves, and the rest of the class
	/// reads FlowController and friends through similar singletons.
	/// </summary>
	public static PersistentDataController instance;
	/// <summary>
	/// While true, pausing the app does not trigger a save, so a pause during the first load cannot
	/// write half-loaded state.
	/// </summary>
	public bool isInitialGameLoading;

	/// <summary>
	/// Buffer of transcript lines not yet written; CommitSentencesToScriptPersistentFile appends it
	/// to CURRENT_SCRIPT.txt and empties it.
	/// </summary>
	private StringBuilder sb;
	/// <summary>
	/// Handle of the running EnableQuit coroutine, kept so a new quit can stop the old timer before
	/// starting another.
	/// </summary>
	private Coroutine queuedSavingOperation;
	/// <summary>
	/// Debounce flag: QuitPlayingCallback clears it and EnableQuit sets it again 10 seconds later,
	/// so several quit signals in a row save only once.
	/// </summary>
	private bool isQuitEnabled = true;
	/// <summary>
	/// Whole seconds between the last session end and this start, set by StartPlayingCallback; it
	/// stays 0 when no end date was stored or the away time is forced.
	/// </summary>
	private int timeSinceLastSession = 0;

	#region Unity and OS callbacks
	private void Awake()
	{
		// A second controller arriving with a later scene is destroyed, so the first one, with its
		// unsaved sentence buffer, survives scene loads.
		if (FindObjectsOfType(typeof(PersistentDataController)).Length > 1 && instance != null)
		{
			if (instance != this)
			{
				Destroy(this.gameObject);
			}
		}
		else
		{
			instance = this;
			DontDestroyOnLoad(this.gameObject);

			// The buffer exists only on the surviving instance, so the sentence methods must be
			// called through instance.
			sb = new StringBuilder();
			StartAwayTimeCounter();
		}
	}

	private void OnDestroy()
	{
		// A duplicate that destroyed itself in Awake never started playing, so it has nothing to save.
		if (instance == this)
		{
			SafeQuit();
		}
	}

	private void OnApplicationQuit()
	{
		SafeQuit();
	}

	private void OnApplicationPause(bool pause)
	{
		// Pausing the app saves only in the chat, interlude and puzzle scenes; in other scenes
		// play is not running, so there is nothing to save.
		if (!isInitialGameLoading)
		{
			if (pause)
			{
				string activeSceneName = SceneManager.GetActiveScene().name;
				// Scene names are compared exactly, except that any scene whose name contains
				// "puzzle" also counts.
				if (activeSceneName == "5_ScreenView" ||
					activeSceneName == "11_InterludeView" ||
					activeSceneName.IndexOf("puzzle") != -1)
				{
					SafeQuit();
				}
			}
		}
	}

	public int GetTimeAwaySinceLastSession()
	{
		return timeSinceLastSession;
	}

	#endregion

	public void GameCleanup()
	{
		if (Camera.main != null)
		{
		}

		DestroyImmediate(GameObject.FindGameObjectWithTag("GameController"));
		DestroyImmediate(GameObject.FindGameObjectWithTag("ScreenController"));
	}

	public void SafeQuit()
	{
		QuitPlayingCallback();
	}

	public void StartPlayingCallback()
	{
		// Called when play begins; the dialogue variables must be loaded before the player name,
		// inventory and away-time logic read them.
		GameCore.Log("Start Playing Callback");

		// Store initial time
		if (PlayerPrefsUtils.RetrieveGameStartDate() == "Unset")
		{
			// The start date is written only once, as a DateTime.ToBinary value in text form;
			// "Unset" is the marker for never written.
			PlayerPrefsUtils.StoreGameStartDate(TimeController.instance.GetSecureNow().ToBinary().ToString());
		}

		// The transcript is rebuilt from CURRENT_SCRIPT.txt; the list length is refreshed only
		// when the file existed.
		bool loadedTexts = LoadScriptFromPersistentData(UserInterfaceController.instance.sentenceList);

		if (loadedTexts)
		{
			UserInterfaceController.instance.UpdateSentenceListLength(true);
		}

		LoadYarnVariablesFromPersistentData(FlowController.instance.variableStorage);
		// Global variables are applied after the chapter variables, so on a shared name the global
		// file's value is set last.
		LoadGlobalVariablesFromPersistentData(FlowController.instance.variableStorage);

		// Needed for issue-16091: Evidence compendium comments: "Sorry; I'm not home right now." instead of player give her the name
		FlowController.instance.variableStorage.variablesReady = true;

		// Check for player name in case has been overwritten
		if (FlowController.instance.variableStorage.GetValue("$PlayerName").stringValue == null)
		{
			string playerName = ScriptLocalization.Get("Yarn/[PLAYER_NAME_DEFAULT]");
			FlowController.instance.variableStorage.SetValue("$PlayerName", new Yarn.Value(playerName));
		}

		// The inventory loads after the variables, and the playing flag is set to 1 after both, so
		// a later quit knows there is a session worth saving.
		InventoryController.instance.LoadInventoryData();

		// Notify we are back again in the app
		PlayerPrefsUtils.StoreFlagIsPlaying(1);

		TimeController.instance.ResumeTimeStayed();

		// A forced away time from the start menu skips the clock and picks the category directly;
		// the EXCESSIVE choices leave the max-nodes variable unchanged.
		if (GameSettings.instance.timeAwayForced != StartMenuItemID.NO_TIME_AWAY)
		{
			string newEmotion = string.Empty;

			switch (GameSettings.instance.timeAwayForced)
			{
				case StartMenuItemID.TIME_AWAY_SHORT:
					newEmotion = "SHORT";
					FlowController.instance.variableStorage.SetValue("$MaxNodesToOverrideComeback", new Yarn.Value(TimeComeback.SHORT_TIME_MAX_NODES));
					break;
				case StartMenuItemID.TIME_AWAY_MEDIUM:
					newEmotion = "MEDIUM";
					FlowController.instance.variableStorage.SetValue("$MaxNodesToOverrideComeback", new Yarn.Value(TimeComeback.MEDIUM_TIME_MAX_NODES));
					break;
				case StartMenuItemID.TIME_AWAY_LONG:
					newEmotion = "LONG";
					FlowController.instance.variableStorage.SetValue("$MaxNodesToOverrideComeback", new Yarn.Value(TimeComeback.LONG_TIME_MAX_NODES));
					break;
				case StartMenuItemID.TIME_AWAY_EXCESSIVE_1:
					newEmotion = "EXCESSIVE_1";
					break;
				case StartMenuItemID.TIME_AWAY_EXCESSIVE_2:
					newEmotion = "EXCESSIVE_2";
					break;
				case StartMenuItemID.TIME_AWAY_EXCESSIVE_3:
					newEmotion = "EXCESSIVE_3";
					break;
			}

			FlowController.instance.variableStorage.SetValue("$TimeComeback", new Yarn.Value(newEmotion));

			// Each completed chapter leaves one baseline, so the save file count plus one is the
			// chapter now being played: with two baselines, chapter 3.
			int currentChapter = PlayerPrefsUtils.RetrieveSaveFileCount() + 1;

			RelationModifier.ChangeRelationAfterAwayTime(currentChapter, newEmotion,
				FlowController.instance.variableStorage.GetValue("$CharacterStatus").AsString);


			FlowController.instance.variableStorage.SetValue("$CurrentNodesToOverrideComeback", new Yarn.Value(0f));

		}
		else
		{
			string lastSessionEndDateString = PlayerPrefsUtils.RetrieveLastSessionEndDate();

			// With no stored session end (first run, or after a full reset), there is no absence
			// to measure, so the comeback is NO_TIME.
			if (lastSessionEndDateString != "Unset")
			{
				DateTime now = TimeController.instance.GetSecureNow();
				// The end date is stored as a ToBinary value in text form, so it is parsed as a
				// long and decoded with FromBinary.
				long lastSessionEndLongDate = Convert.ToInt64(lastSessionEndDateString);
				DateTime lastSessionEndDate = DateTime.FromBinary(lastSessionEndLongDate);

				TimeSpan timeSpan = now.Subtract(lastSessionEndDate);
				// Both values are cut to whole seconds; a clock set back before the stored end
				// gives a negative span, which lands in NO_TIME.
				float timeInSeconds = (int)timeSpan.TotalSeconds;
				int timeSinceLastSessionSeconds = (int)timeSpan.TotalSeconds;

				EventManager.Instance.QueueEvent(new TimeSinceLastsessionEvent(timeSinceLastSessionSeconds));

				// The running total of time away across all sessions grows by this absence and is
				// saved straight away.
				int totalTimeAway = PlayerPrefsUtils.RetrieveTotalTimeAway();
				totalTimeAway += timeSinceLastSessionSeconds;
				PlayerPrefsUtils.StoreTotalTimeAway(totalTimeAway);

				timeSinceLastSession = timeSinceLastSessionSeconds;

				string emotion = "LONG";
				float shortTimeSinceLastSeconds = TimingValues.SHORT_TIME_SINCE_LAST_PLAYED_SECONDS;
				float mediumTimeSinceLastSeconds = TimingValues.MEDIUM_TIME_SINCE_LAST_PLAYED_SECONDS;
				float longTimeSinceLastSeconds = TimingValues.LONG_TIME_SINCE_LAST_PLAYED_SECONDS;
				float excessiveTime1SinceLastSeconds = TimingValues.EXCESSIVE_TIME_1_SINCE_LAST_PLAYED_SECONDS;
				float excessiveTime2SinceLastSeconds = TimingValues.EXCESSIVE_TIME_2_SINCE_LAST_PLAYED_SECONDS;
				float excessiveTime3SinceLastSeconds = TimingValues.EXCESSIVE_TIME_3_SINCE_LAST_PLAYED_SECONDS;

				// Apply current trust score modifier
				string trustLevelString = FlowController.instance.variableStorage.GetValue("$currentTrustLevelHistory").stringValue;
				// A missing trust value counts as level 1; a non-numeric string would make
				// int.Parse throw.
				int currentTrust = (trustLevelString == null) ? 1 : int.Parse(trustLevelString);
				float currentTrustModifier = GetTrustModifier(currentTrust);

				// Every threshold is scaled by the trust modifier: at level -3 (0.5) each category
				// is reached after half the base time, and at level 3 (1.25) after a quarter
				// longer.
				shortTimeSinceLastSeconds = shortTimeSinceLastSeconds * currentTrustModifier;
				mediumTimeSinceLastSeconds = mediumTimeSinceLastSeconds * currentTrustModifier;
				longTimeSinceLastSeconds = longTimeSinceLastSeconds * currentTrustModifier;
				excessiveTime1SinceLastSeconds = excessiveTime1SinceLastSeconds * currentTrustModifier;
				excessiveTime2SinceLastSeconds = excessiveTime2SinceLastSeconds * currentTrustModifier;
				excessiveTime3SinceLastSeconds = excessiveTime3SinceLastSeconds * currentTrustModifier;

				// Thresholds are checked in rising order, and each band is closed at its lower end
				// and open at its upper end: a time equal to the medium threshold is MEDIUM, not
				// SHORT.
				if (timeInSeconds < shortTimeSinceLastSeconds)
				{
					emotion = "NO_TIME";
				}
				else if (timeInSeconds >= shortTimeSinceLastSeconds && timeInSeconds < mediumTimeSinceLastSeconds)
				{
					emotion = "SHORT";
				}
				else if (timeInSeconds >= mediumTimeSinceLastSeconds && timeInSeconds < longTimeSinceLastSeconds)
				{
					emotion = "MEDIUM";
				}
				else if (timeInSeconds >= longTimeSinceLastSeconds && timeInSeconds < excessiveTime1SinceLastSeconds)
				{
					emotion = "LONG";
				}
				else if (timeInSeconds >= excessiveTime1SinceLastSeconds && timeInSeconds < excessiveTime2SinceLastSeconds)
				{
					emotion = "EXCESSIVE_1";
				}
				else if (timeInSeconds >= excessiveTime2SinceLastSeconds && timeInSeconds < excessiveTime3SinceLastSeconds)
				{
					emotion = "EXCESSIVE_2";
				}
				else if (timeInSeconds >= excessiveTime3SinceLastSeconds)
				{
					emotion = "EXCESSIVE_3";
				}

				// The chapter and category are passed with the current character status so the
				// relation change can depend on all three.
				int currentChapter = PlayerPrefsUtils.RetrieveSaveFileCount() + 1;

				RelationModifier.ChangeRelationAfterAwayTime(currentChapter, emotion, FlowController.instance.variableStorage.GetValue("$CharacterStatus").AsString);

				Debug.Log("[***] COMEBACK TIME: " + emotion +" y estamos en el chapter: "+ currentChapter);
				FlowController.instance.variableStorage.SetValue("$TimeComeback", new Yarn.Value(emotion));
				string currentTimeComeback = FlowController.instance.variableStorage.GetValue("$TimeComeback").AsString;
				int currentTimeComebackAsInt = GetComebackToInt(currentTimeComeback);
				int emotionAsInt = GetComebackToInt(emotion);

				if (emotionAsInt > currentTimeComebackAsInt)
				{
					FlowController.instance.variableStorage.SetValue("$TimeComeback", new Yarn.Value(emotion));

					switch(emotion)
                    {
						case "SHORT":
							FlowController.instance.variableStorage.SetValue("$MaxNodesToOverrideComeback", new Yarn.Value(TimeComeback.SHORT_TIME_MAX_NODES));
							break;
						case "MEDIUM":
							FlowController.instance.variableStorage.SetValue("$MaxNodesToOverrideComeback", new Yarn.Value(TimeComeback.MEDIUM_TIME_MAX_NODES));
							break;
						case "LONG":
							FlowController.instance.variableStorage.SetValue("$MaxNodesToOverrideComeback", new Yarn.Value(TimeComeback.LONG_TIME_MAX_NODES));
							break;
					}

					FlowController.instance.variableStorage.SetValue("$CurrentNodesToOverrideComeback", new Yarn.Value(0f));
				}
			}
			else
			{
				FlowController.instance.variableStorage.SetValue("$TimeComeback", new Yarn.Value("NO_TIME"));
			}
		}
	}

	private float GetTrustModifier(int currentTrust)
	{
		// Levels 1 to 3 raise the thresholds, -1 to -3 lower them, and 0 or any level outside -3
		// to 3 gives 1.
		float result = 1f;

		// postive
		switch (currentTrust)
		{
			case 3: result = 1.25f; break;
			case 2: result = 1.15f; break;
			case 1: result = 1.2f; break;
		}

		// negative
		switch (currentTrust)
		{
			case 0: result = 1f; break;
			case -1: result = 0.8f; break;
			case -2: result = 0.7f; break;
			case -3: result = 0.5f; break;
		}

		return result;
	}

    public void ResetTimeAway()
	{
		FlowController.instance.variableStorage.SetValue("$TimeComeback", new Yarn.Value("NO_TIME"));
	}

	private int GetComebackToInt(string currentComebackTime)
	{
		// Ranks comeback categories so they can be compared; EXCESSIVE values and unknown strings
		// get 0, the same rank as NO_TIME.
		int result = 0;

		switch (currentComebackTime)
		{
			case "NO_TIME":
				result = 0;
				break;
			case "SHORT":
				result = 1;
				break;
			case "MEDIUM":
				result = 2;
				break;
			case "LONG":
				result = 3;
				break;
		}

		return result;
	}

	private void SetupQuitEnablerCorutine()
	{
		if (queuedSavingOperation != null)
		{
			// Coroutines run on the PlatformsWrapper object, so that object is also used to stop
			// the earlier one; only the latest timer then re-enables quitting.
			PlatformsWrapper.instance.StopCoroutine(queuedSavingOperation);
		}

		queuedSavingOperation = PlatformsWrapper.instance.StartCoroutine(EnableQuit());
	}

	private IEnumerator EnableQuit()
	{
		// Quit signals inside this 10 second window are ignored.
		yield return new WaitForSeconds(10f);
		isQuitEnabled = true;
	}

	public void QuitPlayingCallback()
	{
		// Handles every way a session ends: back button, app quit, destroy and pause in play
		// scenes, all reached through SafeQuit.
		GameCore.Log("Back Button Pressed!");

		if (!isQuitEnabled)
		{
			return;
		}

		isQuitEnabled = false;
		SetupQuitEnablerCorutine();

		if (FlowController.instance && FlowController.instance.dialogRunner)
		{
			// The dialogue is paused first so no new lines or variable changes arrive while the
			// state is being written.
			FlowController.instance.dialogRunner.Pause();
		}

		// Only when the app was still alive we will save
		bool shouldSave = (PlayerPrefsUtils.RetrieveFlagIsPlaying() == 1);
		// The flag is 1 only between StartPlayingCallback and the next quit, so a second quit
		// after the debounce does not save an idle session again.
		if (shouldSave)
		{
			TimeController.instance.StopCountingTimeStayed();
			// Time stayed is added up in seconds: 1 hour, 2 minutes and 5 seconds gives 3600 + 120
			// + 5 = 3725.
			int totalTimeStayed = TimeController.instance.stayedSeconds + (TimeController.instance.stayedMinutes * 60) + (TimeController.instance.stayedHours * 3600);
			PlayerPrefsUtils.StoreTotalTimeStayed(totalTimeStayed);
			// This end date is what the next StartPlayingCallback subtracts from the current time
			// to measure the absence.
			PlayerPrefsUtils.StoreLastSessionEndDate(TimeController.instance.GetSecureNow().ToBinary().ToString());

			if (RetrieveIsInterlude())
			{
				// The interlude's remaining seconds go into a Yarn variable before the save, so
				// InterludeStartCallback can resume from that number.
				StoreInterludeRemainingTime(InterludeController.instance.remainingSeconds);
				FlowController.instance.TriggerInterludePause();
			}

			DoSaveGame(fullSave: true, enqueueOperation: false);

		}

		// Cleared whether or not a save happened, so the time away is counted from here on.
		PlayerPrefsUtils.StoreFlagIsPlaying(0);

		TimeController.instance.InitializeTimeAway();

		EventManager.Instance.QueueEvent(new ChangeSceneEvent(2));

		GeneralAudioHolder.instance.StopMusicWithTransition(1, 1f);

		GameCore.Log("End Playing Callback");
	}

	public void FlagChapterEnded()
	{
		// The music variable is cleared before the save so a restore from this baseline starts
		// with no music carried over.
		FlowController.instance.variableStorage.SetValue("$CurrentMusicName", new Yarn.Value(string.Empty));
		ResetStep();
		// Written first, so the baseline holds the chapter's end (the music cleared, the last lines).
		DoSaveGame(fullSave: false, enqueueOperation: false);
		// Copies the current files into the next numbered baseline and raises the save file count,
		// so the following full save already sees the new chapter number.
		CommitCurrentDataToBaseline();
		DoSaveGame(fullSave: true, enqueueOperation: false);
	}

	public void KillSceneStartCallback()
	{
		// The playing flag goes to 0 before the save so a later QuitPlayingCallback will not save
		// again.
		PlayerPrefsUtils.StoreFlagIsPlaying(0);
		DoSaveGame(fullSave: true, enqueueOperation:false);
	}

	public int InterludeStartCallback(int interludeRemainingTime)
	{
		// Resuming an interlude returns the stored remaining time and ignores the argument; a new
		// interlude records the given time as its start.
		int result = interludeRemainingTime;

		if (RetrieveIsInterlude())
		{
			result = instance.RetrieveInterludeRemainingTime();
		}
		else
		{
			StoreIsInterlude(true);
			StoreInterludeRemainingTime(interludeRemainingTime);
		}

		return result;
	}

	public void InterludeEndCallback()
	{
		StoreIsInterlude(false);
	}

	public bool RetrieveIsInterlude()
	{
		return FlowController.instance.variableStorage.GetValue("$IsInterlude").boolValue;
	}

	public void StoreChapter(string scriptName)
	{
		// Comeback and Dead scripts are side scenes, so they never become the stored resume
		// chapter.
		if (scriptName != "Comeback" && scriptName != "Dead")
		{
			PlayerPrefsUtils.StoreChapter(scriptName);
		}
	}

	public void StoreNode(string scriptName, string nodeName)
	{
		// The same side scenes are kept out of the stored node, as is an empty node name, so the
		// resume point stays in the main story.
		if (scriptName != "Comeback" && scriptName != "Dead" && nodeName != string.Empty)
		{
			GameCore.Log("Store node " + scriptName + " - " + nodeName);
			PlayerPrefsUtils.StoreNode(nodeName);
		}
		else
		{
			GameCore.Log("Avoid store node " + scriptName + " - " + nodeName);
		}
	}

	public int RetrieveInterludeRemainingTime()
	{
		// Yarn numbers are floats, so the stored time is cut back to whole seconds.
		return (int)FlowController.instance.variableStorage.GetValue("$InterludeTime").numberValue;
	}

	private void StoreIsInterlude(bool isInterlude)
	{
		FlowController.instance.variableStorage.SetValue("$IsInterlude", new Yarn.Value(isInterlude));
	}
	public void StoreInterludeRemainingTime(int remainingTime)
	{
		FlowController.instance.variableStorage.SetValue("$InterludeTime", new Yarn.Value((float)remainingTime));
	}

	private void ResetStep()
	{
		PlayerPrefsUtils.StoreCurrentStep(0);
	}

	public void StoreStep(string scriptName, int step)
	{
		// Side scenes keep the main story's step unchanged.
		if (scriptName != "Comeback" && scriptName != "Dead")
		{
			PlayerPrefsUtils.StoreCurrentStep(step);
		}
	}

	public void GENERAL_StoreItemSeen (int itemId)
	{
		// Store that the object has been seen
		PlayerPrefsUtils.StoreItemSeen(itemId);
	}

	/// <summary>
	/// Deletes every chapter baseline from 1 up to the save file count, then the current save,
	/// script, randomization and master files; GLOBAL_SAVE.txt is kept and is only removed by
	/// DeleteGlobalData.
	/// </summary>
	public static void DoDeleteAllPersistentData()
	{
		// Remove all the baseline chapters files
		int saveFileCount = PlayerPrefsUtils.RetrieveSaveFileCount();

		// Only numbers up to the stored count are visited, so baseline files beyond it are not
		// removed.
		for (int i = 1; i <= saveFileCount; i++)
		{
			string fileName = PersistenceWrapper.PersistenceFilesPath() + "/" + i + "_BASELINE_SAVE.txt";

			if (File.Exists(fileName))
			{
				File.Delete(fileName);
			}

			fileName = PersistenceWrapper.PersistenceFilesPath() + "/" + i + "_BASELINE_SCRIPT.txt";

			if (File.Exists(fileName))
			{
				File.Delete(fileName);
			}
		}

		// The count goes to 0 so the next chapter end writes baseline 1 again.
		PlayerPrefsUtils.StoreSaveFileCount(0);

		//Remove the current files
		string localFileName = PersistenceWrapper.PersistenceFilesPath() + "/CURRENT_SAVE.txt";

		if (File.Exists(localFileName))
		{
			File.Delete(localFileName);
		}

		localFileName = PersistenceWrapper.PersistenceFilesPath() + "/CURRENT_SCRIPT.txt";

		if (File.Exists(localFileName))
		{
			File.Delete(localFileName);
		}

		localFileName = PersistenceWrapper.PersistenceFilesPath() + "/RANDOMIZATION.txt";

		if (File.Exists(localFileName))
		{
			File.Delete(localFileName);
		}

		localFileName = PersistenceWrapper.PersistenceFilesPath() + "/master_save.txt";

		if (File.Exists(localFileName))
		{
			File.Delete(localFileName);
		}
	}

	public static void DeleteGlobalData()
	{
		string localFileName = PersistenceWrapper.PersistenceFilesPath() + "/GLOBAL_SAVE.txt";

		if (File.Exists(localFileName))
		{
			File.Delete(localFileName);
		}
	}

	private static void DoDeleteCurrentPersistentData()
	{
		// Removes only the current save and script, leaving baselines and the count as they are.
		string localFileName = PersistenceWrapper.PersistenceFilesPath() + "/CURRENT_SAVE.txt";

		if (File.Exists(localFileName))
		{
			File.Delete(localFileName);
		}

		localFileName = PersistenceWrapper.PersistenceFilesPath() + "/CURRENT_SCRIPT.txt";

		if (File.Exists(localFileName))
		{
			File.Delete(localFileName);
		}
	}

	/// <summary>
	/// Restores the state saved at the end of a given chapter: with five baselines and chapter 3,
	/// the 3_BASELINE files become the current files, baselines 4 and 5 are deleted, and the count
	/// becomes 3.
	/// </summary>
	private static void CopyBaselineDataToCurrent(int chapterNumber)
	{
		//Remove the current files
		string localFileName = PersistenceWrapper.PersistenceFilesPath() + "/CURRENT_SAVE.txt";

		// The current file is deleted before the copy because File.Copy without overwrite fails
		// when the target exists; if the baseline is missing, no current file remains.
		if (File.Exists(localFileName))
		{
			File.Delete(localFileName);
		}

		string baselineFileName = PersistenceWrapper.PersistenceFilesPath() + "/" + chapterNumber + "_BASELINE_SAVE.txt";

		// Copy the selected baseline file to the current file
		if (File.Exists(baselineFileName))
		{
			File.Copy(baselineFileName, localFileName);
		}
		else
		{
			GameCore.Log("[CopyBaselineDataToCurrent()] Error: " + baselineFileName + " does not exit!");
		}

		//Remove the current script file
		localFileName = PersistenceWrapper.PersistenceFilesPath() + "/CURRENT_SCRIPT.txt";

		if (File.Exists(localFileName))
		{
			File.Delete(localFileName);
		}

		baselineFileName = PersistenceWrapper.PersistenceFilesPath() + "/" + chapterNumber + "_BASELINE_SCRIPT.txt";

		// Copy the selected baseline script file to the current file
		if (File.Exists(baselineFileName))
		{
			File.Copy(baselineFileName, localFileName);
		}
		else
		{
			GameCore.Log("[CopyBaselineDataToCurrent()] Error: " + baselineFileName + " does not exit!");
		}

		// Remove all the subsequent chapters files
		int saveFileCount = PlayerPrefsUtils.RetrieveSaveFileCount();

		for (int i = chapterNumber + 1; i <= saveFileCount; i++)
		{
			baselineFileName = PersistenceWrapper.PersistenceFilesPath() + "/" + i + "_BASELINE_SAVE.txt";

			if (File.Exists(baselineFileName))
			{
				File.Delete(baselineFileName);
				GameCore.Log(baselineFileName + " deleted!");
			}

			baselineFileName = PersistenceWrapper.PersistenceFilesPath() + "/" + i + "_BASELINE_SCRIPT.txt";

			if (File.Exists(baselineFileName))
			{
				File.Delete(baselineFileName);
				GameCore.Log(baselineFileName + " deleted!");
			}
		}

		PlayerPrefsUtils.StoreSaveFileCount(chapterNumber);
	}

	/// <summary>
	/// Saves the current files as the next baseline: with a count of 2 they go to
	/// 3_BASELINE_SAVE.txt and 3_BASELINE_SCRIPT.txt, and the count becomes 3.
	/// </summary>
	private static void CopyCurrentDataToBaseline()
	{
		int chapterNumber = PlayerPrefsUtils.RetrieveSaveFileCount();
		chapterNumber++;

		string baselineFileName = PersistenceWrapper.PersistenceFilesPath() + "/" + chapterNumber + "_BASELINE_SAVE.txt";

		string currentFileName = PersistenceWrapper.PersistenceFilesPath() + "/CURRENT_SAVE.txt";

		if (File.Exists(currentFileName))
		{
			// Overwrite is allowed so a leftover baseline with the same number is replaced, and
			// the count rises even if a current file is missing.
			File.Copy(currentFileName, baselineFileName, true);
		}

		// Also for the script file
		baselineFileName = PersistenceWrapper.PersistenceFilesPath() + "/" + chapterNumber + "_BASELINE_SCRIPT.txt";

		currentFileName = PersistenceWrapper.PersistenceFilesPath() + "/CURRENT_SCRIPT.txt";

		if (File.Exists(currentFileName))
		{
			File.Copy(currentFileName, baselineFileName, true);
		}

		PlayerPrefsUtils.StoreSaveFileCount(chapterNumber);
	}

	#region Global save data
	public void SaveGlobalVariablesInPersistentData(Dictionary<string, Yarn.Value> variables)
	{
		string fileName = PersistenceWrapper.PersistenceFilesPath() + "/GLOBAL_SAVE.txt";

		// Each variable becomes one "name=serialized value" line, the format
		// LoadGlobalVariablesFromPersistentData reads back.
		StringBuilder sb = new StringBuilder();

		foreach (var item in variables)
		{
			sb.AppendLine(string.Format("{0}={1}", item.Key, item.Value.SerializedValue()));
		}

		// FileMode.Create truncates, so each save replaces the whole file; WriteLine adds one more
		// line break, leaving a blank last line that the loader skips.
		FileStream stream = File.Open(fileName, FileMode.Create, FileAccess.Write, FileShare.ReadWrite);
		StreamWriter writer = new StreamWriter(stream);
		writer.WriteLine(sb.ToString());
		writer.Close();
		stream.Close();

		GameCore.Log("[GLOBAL_SAVE] Data saved");
	}

	public void LoadGlobalVariablesFromPersistentData(FlowVariableStorage variableStorage)
	{
		string fileName = PersistenceWrapper.PersistenceFilesPath() + "/GLOBAL_SAVE.txt";

		if (File.Exists(fileName))
		{
			FileStream stream = File.Open(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
			StreamReader reader = new StreamReader(stream);

			string line;
			string varName;
			int numVarsLoaded = 0;
			int index;
			int equalsIndex;

			while (!reader.EndOfStream)
			{
				line = reader.ReadLine();

				// The name runs from the first '$' to the first '=', and the whole line goes to
				// Yarn.Value.ToValue; lines lacking either character, such as the blank last line,
				// are skipped.
				index = line.IndexOf('$');

				equalsIndex = line.IndexOf('=');

				if (index != -1 && equalsIndex != -1)
				{
					varName = line.Substring(index, equalsIndex - index);

					// Values are set without saving, so loading does not mark them as changed and
					// trigger another write.
					variableStorage.SetGlobalValueWithoutSaving(varName, Yarn.Value.ToValue(line));

					numVarsLoaded ++;
				}
			}

			reader.Close();
			stream.Close();

			GameCore.Log("[CURRENT_SAVE_GLOBAL] Data loaded - " + (numVarsLoaded) + " vars");
		}
		else
		{
			GameCore.Log("[CURRENT_SAVE_GLOBAL] This should never happen");
		}
	}
	#endregion

	#region Yarn
	public void SaveYarnVariablesInPersistentData(Dictionary<string, Yarn.Value> variables)
	{
		// Same line format as the global file, written to the current-chapter save that baselines
		// are copied from.
		string fileName = PersistenceWrapper.PersistenceFilesPath() + "/CURRENT_SAVE.txt";

		StringBuilder sb = new StringBuilder();

		foreach (var item in variables)
		{
			sb.AppendLine(string.Format("{0}={1}", item.Key, item.Value.SerializedValue()));
		}

		// The file is replaced on each save, not appended, so variables removed from the
		// dictionary drop out of the file.
		FileStream stream = File.Open(fileName, FileMode.Create, FileAccess.Write, FileShare.ReadWrite);
		StreamWriter writer = new StreamWriter(stream);
		writer.WriteLine(sb.ToString());
		writer.Close();
		stream.Close();
	}

	public void LoadYarnVariablesFromPersistentData(FlowVariableStorage variableStorage)
	{
		string fileName = PersistenceWrapper.PersistenceFilesPath() + "/CURRENT_SAVE.txt";

		if (File.Exists(fileName))
		{
			FileStream stream = File.Open(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
			StreamReader reader = new StreamReader(stream);

			string line;
			string varName;
			int numVarsLoaded = 0;
			int index;
			int equalsIndex;

			while (!reader.EndOfStream)
			{
				line = reader.ReadLine();

				index = line.IndexOf('$');

				equalsIndex = line.IndexOf('=');

				if (index != -1 && equalsIndex != -1)
				{
					varName = line.Substring(index, equalsIndex - index);

					// Loaded chapter variables are set without saving, just like the global ones.
					variableStorage.SetValueWithoutSaving(varName, Yarn.Value.ToValue(line));

					numVarsLoaded ++;
				}
			}

			reader.Close();
			stream.Close();

			GameCore.Log("[CURRENT_SAVE] Data loaded - " + (numVarsLoaded) + " vars");
		}
		else
		{
			GameCore.Log("[CURRENT_SAVE] This should never happen");
		}
	}
	#endregion

	public bool LoadScriptFromPersistentData(List<Sentence> sentenceList)
	{
		string fileName = PersistenceWrapper.PersistenceFilesPath() + "/CURRENT_SCRIPT.txt";

		bool hasLoadedData = false;

		if (File.Exists(fileName))
		{
			// The list is emptied only when the file exists; with no file, the transcript already
			// in memory stays as it is.
			sentenceList.Clear();

			FileStream stream = File.Open(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
			StreamReader reader = new StreamReader(stream);

			while (!reader.EndOfStream)
			{
				string line = reader.ReadLine();
				// Each line holds the text, then optionally ID_SEPARATOR and an id; a line without
				// the separator gets the id "[]".
				string[] strSplit = line.Split(new string[] { UserInterfaceController.ID_SEPARATOR }, StringSplitOptions.None);
				line = strSplit[0];
				string xmlId = "[]";
				if (strSplit.Length > 1)
					xmlId = strSplit[1];

				// Empty text lines are skipped, so blank lines in the file do not become
				// sentences.
				if (line.Length > 0)
				{
					// A marker at the start of the line sets the sentence type and is cut off
					// using one shared length, so every marker must have
					// SPECIAL_SENTENCE_MARKER_LENGTH characters; unmarked lines are character
					// lines.
					if (line.StartsWith(UserInterfaceController.PLAYER_SENTENCE_MARKER))
					{
						line = line.Substring(UserInterfaceController.SPECIAL_SENTENCE_MARKER_LENGTH);

						sentenceList.Add(new Sentence(line, Sentence.K_PLAYER_SENTENCE, xmlId));
					}
					else if (line.StartsWith(UserInterfaceController.HACKER_SENTENCE_MARKER))
					{
						line = line.Substring(UserInterfaceController.SPECIAL_SENTENCE_MARKER_LENGTH);

						sentenceList.Add(new Sentence(line, Sentence.K_HACKER_SENTENCE, xmlId));
					}
					else if (line.StartsWith(UserInterfaceController.CHAPTER_SENTENCE_MARKER))
					{
						line = line.Substring(UserInterfaceController.SPECIAL_SENTENCE_MARKER_LENGTH);

						sentenceList.Add(new Sentence(line, Sentence.K_CHAPTER_TITLE, xmlId));
					}
					else if (line.StartsWith(UserInterfaceController.ITEM_SENTENCE_MARKER))
					{
						line = line.Substring(UserInterfaceController.SPECIAL_SENTENCE_MARKER_LENGTH);

						sentenceList.Add(new Sentence(line, Sentence.K_ITEM_SENTENCE, xmlId));
					}
					else
					{
						sentenceList.Add(new Sentence(line, Sentence.K_CHARACTER_SENTENCE, xmlId));
					}
				}
			}

			reader.Close();
			stream.Close();

			GameCore.Log("[CURRENT_SCRIPT] Data loaded");

			hasLoadedData = true;
		}
		else
		{
			GameCore.Log("[CURRENT_SCRIPT] This should never happen");
		}

		return hasLoadedData;
	}

	public void SaveSentence(string line)
	{
		// Lines stay only in memory until the next DoSaveGame appends them to CURRENT_SCRIPT.txt.
		sb.AppendLine(line);
	}

	public void SaveSentenceWithList(string line, List<Sentence> sentenceList)
	{
		sb.AppendLine(line);
		// Besides buffering the line, adds it to the list shown on screen as a character sentence
		// with the id "NOTIFICATION".
		sentenceList.Add(new Sentence(line, Sentence.K_CHARACTER_SENTENCE, "NOTIFICATION"));
	}

	#region Clear save data considering degrees
	public void ClearAllPersistentData()
	{
		DoDeleteAllPersistentData();
		PlayerPrefsUtils.ErasePlayerPrefs();
		// After the wipe, a full save is persisted at once so the empty state is stored.
		PersistenceWrapper.Instance.PersistSaveGame(fullSave:true, enqueueOperation:false);
	}

	public void ClearPersistentDataFromCurrentChapter(OnClearPersistentData callback)
	{
		// The save file count is the number of finished chapters, so restoring that baseline
		// restarts the chapter being played; with no baseline, the whole game is reset.
		int chapterToClear = PlayerPrefsUtils.RetrieveSaveFileCount();

		if (chapterToClear == 0)
		{
			ClearAllPersistentData();
			callback(true);
		}
		else
		{
			ClearPersistentDataFromChapter(chapterToClear, callback);
		}
	}

	public void ClearPersistentDataFromChapter(int chapterNumber, OnClearPersistentData callback)
	{
		Debug.Log("[[]] PersistentDataController - ClearPersistentDataFromChapter = " + chapterNumber);
		// The restart begins a new session: the absence counted when the last one began is not counted again.
		PlayerPrefsUtils.StoreLastSessionEndDate(TimeController.instance.GetSecureNow().ToBinary().ToString());

		if(chapterNumber == 0)
		{
			// Chapter 0 means a restart from the beginning: all local files and chapter prefs are
			// erased and the chapter is set back to "Unset".
			AnalyticsController.instance.RestartGame();

			// Erase external saves
			DoDeleteAllPersistentData();
			PlayerPrefsUtils.EraseChapterData();
			PlayerPrefsUtils.StoreChapter("Unset");

			callback(true);
		}
		else
		{
			// Analytics gets a one-based chapter name: restoring baseline 2 restarts "Chapter3".
			AnalyticsController.instance.RestartChapter("Chapter" + (chapterNumber + 1));
			// Load files on the cloud
			PersistenceWrapper.Instance.RetrieveChapterBaselineFiles(chapterNumber, (bool success, SaveData saveData, ArrayList retrieveFilenames, bool fromCloud) =>
			{
				// On a failed retrieval the local files are left untouched and the caller gets
				// false.
				if (!success)
				{
					callback(false);
					return;
				}

				CopyBaselineDataToCurrent(chapterNumber);

				// Reload variables and current data to sync game variables (uses descriptive Yarn variables)
				FlowController.instance.variableStorage.ResetToDefaults();
				LoadYarnVariablesFromPersistentData(FlowController.instance.variableStorage);

				string currentChapterFile = FlowController.instance.variableStorage.GetValue("$CurrentChapterFile").stringValue;
				string currentChapterStartNode = FlowController.instance.variableStorage.GetValue("$CurrentChapterStartNode").stringValue;

				// Clean player preferences (deprecated variables and restore values)
				PlayerPrefsUtils.EraseChapterData();

				// Store default start chapter to avoid override starting point wrongly (using deprecated variables)
				currentChapterFile = FlowController.instance.variableStorage.GetValue("$CurrentChapterFile").stringValue;
				currentChapterStartNode = FlowController.instance.variableStorage.GetValue("$CurrentChapterStartNode").stringValue;
				UpdatePlayerPrefsAfterChapterClear();

				// The comeback is reset so the restarted chapter does not open with away-time
				// dialogue.
				ResetTimeAway();

				callback(true);
			});
		}
	}
	#endregion

	private void StartAwayTimeCounter()
	{
		// If it's the first execution, don't do this
		bool isFirstCommit =
			PlayerPrefsUtils.RetrieveChapter() == "Unset";

		bool gameFinished = (PlayerPrefsUtils.RetrieveIsGameFinished() == 1);

		// If it's the first execution, don't do this
		bool goodToStop = !isFirstCommit && !gameFinished;

		if (goodToStop)
		{
			// Set playing flag to false to start counting time away from now
			PlayerPrefsUtils.StoreFlagIsPlaying(0);

			// This runs from Awake, so TimeController may not exist yet; in that case, only the
			// flag is set.
			if (TimeController.instance != null)
			{
				TimeController.instance.InitializeTimeAway();
			}
		}
	}

	void QuitApplicationCallback()
	{
	}

	private void UpdatePlayerPrefsAfterChapterClear()
	{
		// The chapter file and start node come from the Yarn variables just loaded from the
		// restored baseline.
		string currentChapterFile = FlowController.instance.variableStorage.GetValue("$CurrentChapterFile").stringValue;
		string currentChapterStartNode = FlowController.instance.variableStorage.GetValue("$CurrentChapterStartNode").stringValue;

		StoreChapter(currentChapterFile);
		StoreNode(currentChapterFile, currentChapterStartNode);
	}

	#region Save methods
	private void CommitSentencesToScriptPersistentFile()
	{
		// Appends the buffered lines so the transcript file grows across saves, and empties the
		// buffer so a line is written only once.
		if (sb.Length > 0)
		{
			string fileName = PersistenceWrapper.PersistenceFilesPath() + "/CURRENT_SCRIPT.txt";

			FileStream stream = File.Open(fileName, FileMode.Append, FileAccess.Write, FileShare.ReadWrite);
			StreamWriter writer = new StreamWriter(stream);
			writer.Write(sb.ToString());
			writer.Flush();
			sb.Length = 0;
			writer.Close();
			stream.Close();
		}
	}

	private void CommitCurrentDataToBaseline()
	{
		CopyCurrentDataToBaseline();
	}

	// Does plat and local save, also saves yarn state
	public void DoSaveGameAndYarnState(string chapterName, string nodeName, int stepNumber, bool fullSave, bool enqueueOperation)
	{
		// Side scenes store no node or step and also skip the save.
		if (chapterName != "Comeback" && chapterName != "Dead")
		{
			PlayerPrefsUtils.StoreNode(nodeName);

			PlayerPrefsUtils.StoreCurrentStep(stepNumber);

			DoSaveGame(fullSave, enqueueOperation);
		}
	}

	private void DoSaveGame(bool fullSave, bool enqueueOperation)
	{
		// Commit Yarn vars
		FlowController.instance.variableStorage.SaveIfNeeded();

		// Commit sentences
		CommitSentencesToScriptPersistentFile();

		// Store total time
		int totalTimeStayed = TimeController.instance.stayedSeconds + (TimeController.instance.stayedMinutes * 60) + (TimeController.instance.stayedHours * 3600);
		PlayerPrefsUtils.StoreTotalTimeStayed(totalTimeStayed);

		PersistenceWrapper.Instance.PersistSaveGame(fullSave, enqueueOperation);
	}
	#endregion
}
