/*
 * Runs Yarn dialogue scripts for the game, one script at a time, inside a coroutine, and saves
 * progress as it goes. ChangeScript unloads the current script, saves the chapter and node, and
 * loads the new script from Resources. For scripts other than "Comeback" it first runs the CONFIG
 * node. When that node ends, RunDialogue sets isConfigFinished, and the next Update starts the
 * real start node, resuming at the saved step. While the dialogue runs, lines and options go to
 * dialogueUI, and commands go to attributed methods on scene objects, found by reflection. Some
 * steps ask for a switch to the "Comeback" script by setting triggerComebackChapterNow, which
 * Update reads on the next frame. Start registers the functions that scripts can call, and it must
 * run before any node uses them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Yarn;
using Persistence;
using System;
using UnityEngine.SceneManagement;
using HightechPrototypeCore;
using Facebook.Unity;

namespace Yarn.Unity {
	/// A component that loads, runs, and provides
	/// dialogue to a game.
	[AddComponentMenu("Scripts/Yarn Spinner/Dialogue Runner")]
	public class DialogueRunner : MonoBehaviour
	{
		// is there currently dialogue running?
		public bool isDialogueRunning { get; private set; }
	
		/// An object to be used for storing variables from Yarn
		/// scripts. 
		public VariableStorageBehaviour variableStorage;

		/// An object that will display certain kinds of output.
		public DialogueUIBehaviour dialogueUI;
		
		/// <summary>
		/// Node that Update starts once CONFIG has finished. ChangeScript overwrites it, and it may
		/// be redirected to "1" when the "Comeback" script is forced.
		/// </summary>
		private string startNode = "E_0";
		/// <summary>
		/// Name of the loaded script. Update compares it with "Comeback" and "Dead" to decide
		/// whether to resume at the saved step.
		/// </summary>
		private string scriptName;
		
		/// <summary>
		/// Created on first use of the dialogue property. It is bound to whatever variableStorage
		/// holds at that moment, and its debug and error logs go to the Unity console.
		/// </summary>
		private Dialogue _dialogue;
	
		public Dialogue dialogue {
			get {
				if (_dialogue == null) {
					_dialogue = new Dialogue (variableStorage);
					_dialogue.LogDebugMessage = Debug.Log;
					_dialogue.LogErrorMessage = Debug.LogError;
				}
				return _dialogue;
			}
		}
		
		// Whether execution is halted.
		bool executionPaused = false;

		/// <summary>
		/// isExecutingConfigNode is set by ChangeScript before CONFIG runs. RunDialogue clears it
		/// at the end and sets isConfigFinished, which Update reads and resets exactly once to
		/// start startNode.
		/// </summary>
		private bool isExecutingConfigNode = false;
		private bool isConfigFinished = false;
		private const string K_CONFIG_NODE_NAME = "CONFIG";
		/// <summary>
		/// Value from 0 to 99, drawn by the "randomize" function and tested by "checkRandomize".
		/// </summary>
		private int currentRandom;
		
		/// <summary>
		/// This class only ever sets this to true: when lines are shown normally, or when skipping
		/// stops.
		/// </summary>
		[HideInInspector]
		public bool allowFadeIn = false;

		/// <summary>
		/// While true, lines are passed to the UI silently and most commands are not dispatched.
		/// Skipping stops when an option set arrives or certain scene commands run.
		/// </summary>
		[HideInInspector]
		public bool skipUntilInteraction = false;

		/// <summary>
		/// Set inside the coroutine so that the script switch happens in Update, outside the
		/// running coroutine. showImBack chooses node "1" instead of "E_0" for that switch.
		/// </summary>
		private bool triggerComebackChapterNow = false;
		/// <summary>
		/// Set by a PlayInterludeScene command. The next ChangeScript call loads the "Comeback"
		/// script at node "1", whatever script it was asked for.
		/// </summary>
		private bool triggerComebackChapterAfterInterlude = false;

		private bool showImBack = false;

		/// <summary>
		/// Registers every script-callable function before any check, then verifies both references
		/// and resets the variable storage. The early returns skip the reset.
		/// </summary>
		void Start() {
			Debug.LogError("DialogueRunner Start");
			// Takes no arguments and returns nothing. For ints, Random.Range excludes the upper
			// bound, so the result is 0 to 99.
			dialogue.library.RegisterFunction("randomize", 0, delegate (Value[] parameters) {
				currentRandom = UnityEngine.Random.Range(0, 100);
			});
			// True when lo <= currentRandom < hi. For example, with currentRandom 42,
			// checkRandomize(40, 50) is true and checkRandomize(43, 50) is false.
			dialogue.library.RegisterFunction("checkRandomize", 2, delegate (Value[] parameters) {
				if(parameters[0].numberValue <= currentRandom && parameters[1].numberValue > currentRandom)
				{
					return true;
				}
				return false;
			});

			// Hands the id and the count, truncated to int, to RandomizationController. It returns
			// nothing to the script.
			dialogue.library.RegisterFunction("NaturalRandomize", 2, delegate (Value[] parameters) {
				RandomizationController.instance.AddIfNecessaryAndRandomize(parameters[0].stringValue, (int)parameters[1].numberValue);
			});

			// Compares the element stored for the id with the second argument, truncated to int.
			// For example, 2.0 matches a stored 2.
			dialogue.library.RegisterFunction("IsNaturalOption", 2, delegate (Value[] parameters) {
				int randomElement = RandomizationController.instance.GetNaturalElementForId(parameters[0].stringValue);
				return randomElement == (int)parameters[1].numberValue;
			});



			// Reads $UsingDevice from FlowController's storage, not from this component's
			// variableStorage.
			dialogue.library.RegisterFunction("IsDevice", 0, delegate (Value[] parameters) {
				bool usingDevice = FlowController.instance.variableStorage.GetValue("$UsingDevice").AsBool;
				return usingDevice;
			});

			// Gets the number from the saved chapter name, maps it to a group string, stores the
			// group in $ChapterType and returns it. For example, a number of 8 gives "2", and 13
			// gives "5". Numbers outside 1 to 24 keep the default "1".
			dialogue.library.RegisterFunction("RetrieveCurrentChapter", 0, delegate (Value[] parameters) {
				string currentChapter = PlayerPrefsUtils.RetrieveChapter();
				int numChapter = Utils.GetNumberOnString(currentChapter);
				string chapterType = "1";
				switch (numChapter)
				{
					case 1:
					case 2:
					case 3:
					case 4:
					case 5:
					case 6:
						chapterType = "1";
						break;
					case 7:
					case 8:
					case 9:
						chapterType = "2";
						break;
					case 10:
						chapterType = "3";
						break;
					case 11:
						chapterType = "4";
						break;
					case 12:
					case 13:
					case 14:
					case 15:
						chapterType = "5";
						break;
					case 16:
						chapterType = "6";
						break;
					case 17:
						chapterType = "7";
						break;
					case 18:
						chapterType = "8";
						break;
					case 19:
						chapterType = "9";
						break;
					case 20:
						chapterType = "10";
						break;
					case 21:
					case 22:
					case 23:
					case 24:
						chapterType = "11";
						break;
					default:
						break;
				}
				FlowController.instance.variableStorage.SetValue("$ChapterType", new Value(chapterType));
				return chapterType;
			});
			// True only when showThanksForPlaying is set and the saved chapter equals "Chapter"
			// plus maxChapters. For example, maxChapters 12 needs "Chapter12".
			dialogue.library.RegisterFunction("IsDebugEndSplash", 0, delegate (Value[] parameters) {
				bool isDebug = false;
				if (GameCompileProperties.instance.showThanksForPlaying)
				{
					string currentChapter = PlayerPrefsUtils.RetrieveChapter();
					string lastChapter = "Chapter" + GameCompileProperties.instance.maxChapters;
					if (lastChapter == currentChapter)
					{
						isDebug = true;
					}
				}
				else
				{
					isDebug = false;
				}
				return isDebug;
			});
			// Returns "LOW" when FlowController, the stored value or its string is missing, or
			// when the parsed history is -3. Any other number gives "OTHER". int.Parse throws on
			// non-numeric text.
			dialogue.library.RegisterFunction("RetrieveTrustLevel", 0, delegate (Value[] parameters) {
				if (FlowController.instance == null)
				{
					return "LOW";
				}
				if (FlowController.instance.variableStorage.GetValue("$currentTrustLevelHistory") == null)
					return "LOW";
				if (FlowController.instance.variableStorage.GetValue("$currentTrustLevelHistory").stringValue == null)
					return "LOW";
				int trustLevel = int.Parse(FlowController.instance.variableStorage.GetValue("$currentTrustLevelHistory").stringValue);
				string result;
				if (trustLevel == -3)
				{
					result = "LOW";
				} else
				{
					result = "OTHER";
				}
				return result;
			});

			// Marks the game finished and queues an ENDINGS trophy at the zero-based index
			// endingId - 1. It then grants the achievement chosen by $finalPunctuation, plus the
			// bonus achievements whose flags RetrieveFinalPunctuation set.
			dialogue.library.RegisterFunction("DoGameFinish", 1, delegate (Value[] parameters) {
				int endingId = (int)parameters[0].numberValue;
				PlayerPrefsUtils.StoreIsGameFinished(1);
				
				EventManager.Instance.QueueEvent(new GiveTrophyEvent("ENDINGS", endingId - 1));


				// The same value, 100, is passed to every UpdateAchievement call below.
				uint maxValue = 100;

				switch (FlowController.instance.variableStorage.GetValue("$finalPunctuation").stringValue)
				{
					case "1":
						AchievementsWrapper.Instance.UpdateAchievement(Achievement.AchievementID_Ending_1, maxValue);

						break;
					case "2":
						AchievementsWrapper.Instance.UpdateAchievement(Achievement.AchievementID_Ending_2, maxValue);

						break;
					case "3":
						AchievementsWrapper.Instance.UpdateAchievement(Achievement.AchievementID_Ending_3, maxValue);

						break;
					case "4":
						AchievementsWrapper.Instance.UpdateAchievement(Achievement.AchievementID_Ending_5, maxValue);

						break;
					case "5":
						AchievementsWrapper.Instance.UpdateAchievement(Achievement.AchievementID_Ending_4, maxValue);

						break;
					case "6":
						AchievementsWrapper.Instance.UpdateAchievement(Achievement.AchievementID_Ending_6, maxValue);

						break;
					case "7":
						AchievementsWrapper.Instance.UpdateAchievement(Achievement.AchievementID_Ending_7, maxValue);

						break;
					default:
						break;
				}
				// Each bonus flag holds "1" when RetrieveFinalPunctuation earned it. Granting the
				// achievement resets the flag to "0", so a second DoGameFinish does not grant it
				// again.
				if (FlowController.instance.variableStorage.GetValue("$finalTrustMaster").stringValue != null)
				{
					Debug.LogError("FINAL_TRUSTMASTER: " + (FlowController.instance.variableStorage.GetValue("$finalTrustMaster").stringValue));
					if (FlowController.instance.variableStorage.GetValue("$finalTrustMaster").stringValue == "1")
					{
						AchievementsWrapper.Instance.UpdateAchievement(Achievement.AchievementID_End_Game_Trust, maxValue);
						Debug.LogError("Damos el Achievement de Game Trust, "+ (FlowController.instance.variableStorage.GetValue("$finalTrustMaster").stringValue));
						FlowController.instance.variableStorage.SetValue("$finalTrustMaster", new Value("0"));
					}
				}
				else
                {
					Debug.LogError("No hay valor guardado para FINAL_TRUSTMASTER!");
                }

				if (FlowController.instance.variableStorage.GetValue("$finalBetterTogether").stringValue != null)
				{
					if (FlowController.instance.variableStorage.GetValue("$finalBetterTogether").stringValue == "1")
					{
						AchievementsWrapper.Instance.UpdateAchievement(Achievement.AchievementID_End_Game_Bonding, maxValue);
						FlowController.instance.variableStorage.SetValue("$finalBetterTogether", new Value("0"));
					}
				}

				if (FlowController.instance.variableStorage.GetValue("$finalStaying").stringValue != null)
				{
					if (FlowController.instance.variableStorage.GetValue("$finalStaying").stringValue == "1")
					{
						AchievementsWrapper.Instance.UpdateAchievement(Achievement.AchievementID_Time_Away_0, maxValue);
						FlowController.instance.variableStorage.SetValue("$finalStaying", new Value("0"));
					}
				}


			});

			// Adds the bonding and time scores into one total, records the three bonus flags,
			// buckets the total into an ending string, stores it in $finalPunctuation, queues the
			// matching trophy and returns the string.
			dialogue.library.RegisterFunction("RetrieveFinalPunctuation", 0, delegate (Value[] parameters) {
				uint maxValue = 100;

				int bonding = int.Parse(FlowController.instance.variableStorage.GetValue("$bonding").stringValue);
				int bondingPunc = BondingController.GetFinalPunctuation(bonding);
				// A bonding score of exactly 50 earns the $finalBetterTogether bonus, which
				// DoGameFinish reads.
				if (bondingPunc == 50)
				{
					FlowController.instance.variableStorage.SetValue("$finalBetterTogether", new Value("1"));
				}
				int timePunc = TimeController.GetFinalPunctuation();
				int TimeAway = PlayerPrefsUtils.RetrieveTotalTimeAway();
				// Zero total time away earns the $finalStaying bonus.
				if (TimeAway == 0)
				{
					FlowController.instance.variableStorage.SetValue("$finalStaying", new Value("1"));
				}

				string s = FlowController.instance.variableStorage.GetValue("$currentTrustLevelHistory").stringValue;

				int currentTrust;
				// A missing trust history counts as 0, which earns no trust bonus.
				if (s == null)
				{
					currentTrust = 0;
				} else
				{
					currentTrust = int.Parse(s);
				}
				Debug.LogError("currentTrust: "+ currentTrust);

				// A trust history of 3 or more sets $finalTrustMaster to "1".
				if (currentTrust >= 3)
				{
					FlowController.instance.variableStorage.SetValue("$finalTrustMaster", new Value("1"));
				}

				// Buckets close at 15, 20, 30, 45, 50, 55 and 75, with each lower bound exclusive
				// except 0. For example, 30 + 20 = 50 falls in (45, 50], giving "7". A total
				// outside 0 to 75 leaves "0".
				int finalPoints = bondingPunc + timePunc;
				string finalPunc = "0";
				int maxV6 = 15;
				int maxV5 = 20;
				int maxV3 = 30;
				int maxV4 = 45;
				int maxV7 = 50;
				int maxV2 = 55;
				int maxV1 = 75;

				if (finalPoints >= 0 && finalPoints <= maxV6) {
					finalPunc = "6";
				} else if (finalPoints > maxV6 && finalPoints <= maxV5) {
					finalPunc = "5";
				} else if (finalPoints > maxV5 && finalPoints <= maxV3) {
					finalPunc = "3";
				} else if (finalPoints > maxV3 && finalPoints <= maxV4) {
					finalPunc = "4";
				} else if (finalPoints > maxV4 && finalPoints <= maxV7) {
					finalPunc = "7";
				} else if (finalPoints > maxV7 && finalPoints <= maxV2) {
					finalPunc = "2";
				} else if (finalPoints > maxV2 && finalPoints <= maxV1) {
					finalPunc = "1";
				} 
				FlowController.instance.variableStorage.SetValue("$finalPunctuation", new Value(finalPunc));

				// Uses the same zero-based trophy index as DoGameFinish. For example, "7" queues
				// index 6.
				EventManager.Instance.QueueEvent(new GiveTrophyEvent("ENDINGS", int.Parse(finalPunc) - 1));
				return finalPunc;
			});

			// Loads the STAT_SENTENCES asset for the given id. Returns true if at least one of its
			// question ids has a saved $SpecialQuestion_ value that is not Value.NULL, and false
			// if none do.
			dialogue.library.RegisterFunction("HasStats", 1, delegate (Value[] parameters) {
				int statsId = (int)parameters[0].numberValue;
				ScriptableStatSentences scriptableStatSentences = (ScriptableStatSentences)Resources.Load("ScriptedData/Stats/STAT_SENTENCES_"+statsId);
				List<int> indexOfSentences = new List<int>();
				for (int i = 0; i < scriptableStatSentences.sentences.Length; i++)
				{
					string sentence = "$SpecialQuestion_" + scriptableStatSentences.sentences[i].questionId;
					Value savedId = FlowController.instance.variableStorage.GetValue(sentence);
					if (savedId != Value.NULL)
					{
						indexOfSentences.Add(i);
					}
				}
				if (indexOfSentences.Count == 0)
				{
					return false;
				} else
				{
					return true;
				}
			});
			// Check for some standard errors:
			if (dialogueUI == null) {
				Debug.LogError ("Implementation was not set! Can't run the dialogue!");
				return;
			}

			if (variableStorage == null) {
				Debug.LogError ("Variable storage was not set! Can't run the dialogue!");
				return;
			}
			variableStorage.ResetToDefaults();
		}
		/// <summary>
		/// Takes over the two hand-offs that the coroutine requests through flags: starting the
		/// real node after CONFIG, and switching to the "Comeback" script.
		/// </summary>
		void Update() {
			if (isConfigFinished) {
				isConfigFinished = false;
				int initialStep = 0;
				// The "Comeback" and "Dead" scripts always start from step 0. Other scripts
				// fast-forward to the persisted step.
				if (scriptName != "Comeback" && scriptName != "Dead") {
					initialStep = PlayerPrefsUtils.RetrieveCurrentStep();
				}
				StartDialogueFromNode(startNode, initialStep);
			}
			if (triggerComebackChapterNow == true)
			{
				triggerComebackChapterNow = false;
				string node = "E_0";
				// A request made after an option while skipping sets showImBack and starts at node
				// "1". Scene commands in skip mode clear it, so those start at "E_0".
				if (showImBack == true)
				{
					showImBack = false;
					node = "1";
				}
				string timeAState = variableStorage.GetValue("$TimeComeback").stringValue;
				ChangeScript("Comeback", node);
			}
		}

		public void ChangeComebackRoomViewScript()
		{
			
		}

		/// <summary>
		/// Stops and unloads the running dialogue, saves the chapter and node, and loads the new
		/// script. For scripts other than "Comeback" it only starts CONFIG and leaves startNode to
		/// Update. If such a script has no CONFIG node, this call starts no dialogue.
		/// </summary>
		public void ChangeScript(string currentScriptName, string currentNode, bool skipUntilInteraction = false)
		{
			Debug.Log("ChangeScript - Chapter = " + currentScriptName + " Node = " + currentNode + " skipUntilInteraction = "+ skipUntilInteraction);
			dialogue.Stop();
			dialogue.UnloadAll(true);
			scriptName = currentScriptName;
			PersistentDataController.instance.StoreChapter(scriptName);
			startNode = currentNode;
			// The node saved here is the one requested, before any "Comeback" redirect below.
			PersistentDataController.instance.StoreNode(scriptName, startNode);
			this.skipUntilInteraction = skipUntilInteraction;
			// The redirect comes after saving, so only the loaded script and startNode change.
			if (triggerComebackChapterAfterInterlude)
			{
				Debug.Log("Triggering Comeback Chapter after finishing Interlude");
				triggerComebackChapterAfterInterlude = false;
				scriptName = "Comeback";
				startNode = "1";
			}
			Debug.Log("Llamamos a LoadScriptName pasando sscriptName: " + scriptName);
			LoadScriptName(scriptName);

			if (scriptName != "Comeback")
			{
				if (NodeExists(K_CONFIG_NODE_NAME))
				{
					isExecutingConfigNode = true;
					isConfigFinished = false;
					StartDialogueFromNode(K_CONFIG_NODE_NAME);
				}

			} else
			{
				// The "Comeback" script skips CONFIG and starts directly at step 0.
				StartDialogueFromNode(startNode, 0);
			}
			
			
		}

		/// <summary>
		/// Stops this runner's coroutines and the UI's coroutines, so only one RunDialogue is ever
		/// active. It also clears any pause, so the new run is not held.
		/// </summary>
		void StartDialogueFromNode(string startNode, int initialStep = 0)
		{
			Debug.Log("StartDialogueFromNode startNode "+ startNode + " initialStep:" + initialStep);
			StopAllCoroutines();
			dialogueUI.StopAllCoroutines();
			executionPaused = false;
			StartCoroutine(RunDialogue(startNode, initialStep));
		}

		/// <summary>
		/// Walks every result that the dialogue yields. Lines and option sets count as steps, and
		/// so do the commands that are executed. Steps below initialStep are fast-forwarded, and
		/// only scene and state commands are replayed so the scene matches the save. Each shown
		/// line and executed command raises currentStep and is saved, so a reload resumes after it.
		/// </summary>
		IEnumerator RunDialogue(string startNode = "E_0", int initialStep = 0) {

			string _currentNode = startNode;
			isDialogueRunning = true;
			
			// Signal that we're starting
			yield return StartCoroutine(dialogueUI.DialogueStarted());
			Debug.Log("Entramos en RunDialogue! isExecutingConfigNode "+ isExecutingConfigNode);
			
			// Get all events on a particular node, and run them in order.
			bool hasWritten = false;
			// When resuming, hasWritten stays false until a line is shown, which holds back
			// PlayAnimation. The saved music is restored unless it is "Unset".
			if (initialStep == 0)
			{
				hasWritten = true;
			} else
			{
				if (isExecutingConfigNode == false)
				{
					string currentMusicName = variableStorage.GetValue("$CurrentMusicName").stringValue;
					if (currentMusicName != "Unset")
					{
						GeneralAudioHolder.instance.PlayMusic(currentMusicName, -0.7f, true, 3, 0f, false);
					}
				}
				
			}
			

			bool optionChosen = false;
			int currentStep = 0;
			bool addLineSilently = false;
			// The CONFIG node changes neither the silent flag nor the fade-in flag.
			if (isExecutingConfigNode == false)
			{
				if (skipUntilInteraction)
				{
					addLineSilently = true;
				} else
				{
					allowFadeIn = true;
				}
			}
			Debug.Log("executionPaused " + executionPaused);
			foreach (Dialogue.RunnerResult step in dialogue.Run(startNode))
			{
				// Pause(), or an internal pause before a "Comeback" switch, holds the loop here
				// one frame at a time.
				while (executionPaused)
				{
					yield return null;
				}
				if (step is Dialogue.LineResult)
				{
					// Lines that were already seen before the save are counted but not shown. Each
					// costs one frame.
					if (currentStep < initialStep)
					{
						currentStep++;
						yield return null;
						continue;
					}
					hasWritten = true;
					currentStep++;
					// The count is raised before saving, so the saved step points past this line.
					// For example, after the first line the save holds 1, and a resume skips step
					// 0.
					PersistentDataController.instance.DoSaveGameAndYarnState(scriptName, currentNodeName, currentStep, false, true);
					Dialogue.LineResult lineResult = step as Dialogue.LineResult;
					yield return StartCoroutine(dialogueUI.RunLine(lineResult.line, addLineSilently));
				}
				else if (step is Dialogue.OptionSetResult)
				{
					if (currentStep < initialStep)
					{
						currentStep++;
						yield return null;
						continue;
					}
					// The first option set ends silent display. skipUntilInteraction itself stays
					// true until a node completes or a scene command clears it.
					if (skipUntilInteraction)
					{
						addLineSilently = false;
						allowFadeIn = true;
					}
					Dialogue.OptionSetResult optionSetResult = step as Dialogue.OptionSetResult;
					yield return StartCoroutine(dialogueUI.RunOptions(optionSetResult.options, optionSetResult.setSelectedOptionDelegate));
					optionChosen = true;
				}
				else if (step is Dialogue.CommandResult)
				{
					Dialogue.CommandResult commandResult = step as Dialogue.CommandResult;
					// The first word of the command text is its name. The dispatchers read the
					// second word as the name of the target scene object.
					string commandName = commandResult.command.text.Split(' ')[0];
					Debug.Log("[[]] commandResult " + commandName);
					if (currentStep < initialStep)
					{
						// While fast-forwarding, scene coroutines are replayed and state commands
						// are dispatched synchronously. PlayInputName also ends skip mode. Every
						// other command is dropped, but each one still counts as a step.
						if (commandName == "PlayScreenScene" || commandName == "PlayStartChapterScene" || commandName == "PlayKillScene")
						{
							yield return DispatchCoroutine(commandResult.command.text);
						} else if (commandName == "SetCharacterAnimationSet" || commandName == "SetAnimationMood" || commandName == "InitializeStatus" || commandName == "ChangeStatus")
						{
							DispatchCommand(commandResult.command.text);
						} else if (commandName == "PlayInputName")
						{
							skipUntilInteraction = false;
							allowFadeIn = true;
							addLineSilently = false;
							yield return DispatchCoroutine(commandResult.command.text);
						}
						currentStep++;
						continue;
					}
					// Every command reached past the resume point is queued as an event, even in
					// skip mode.
					EventManager.Instance.QueueEvent(new YarnCommandEvent(commandResult.command.text));
					if (skipUntilInteraction == false)
					{
						bool saveBeforeExecution = false;
						// For these four scene commands the step is counted and saved before they
						// run, so a reload after the scene resumes beyond it instead of replaying
						// it.
						if (commandResult.command.text.StartsWith("Play") || commandResult.command.text.StartsWith("Pause"))
						{
							if (commandName == "PlayCutScene" || commandName == "PlayRoomScene" || commandName == "PlayScriptedRoomScene" || commandName == "PlayInputName")
							{
								saveBeforeExecution = true;
								currentStep++;
								if (isExecutingConfigNode == false)
								{
									PersistentDataController.instance.DoSaveGameAndYarnState(scriptName, currentNodeName, currentStep, false, true);
								}
							}
							if (commandName == "PlayInterludeScene")
							{
								triggerComebackChapterAfterInterlude = true;
							}
							// PlayAnimation runs only once a line has been shown or the run
							// started at step 0.
							if (commandName != "PlayAnimation" || hasWritten)

							{
								yield return DispatchCoroutine(commandResult.command.text);
							}
						}
						else
						{
							// Other commands go first to synchronous dispatch. When no attributed
							// method ran, the UI's RunCommand handles the command.
							if (DispatchCommand(commandResult.command.text))
							{

							}
							else
							{
								yield return StartCoroutine(dialogueUI.RunCommand(commandResult.command));
							}
						}

						// Commands that were not saved before running are counted and saved after
						// they finish. CONFIG runs never save.
						if (saveBeforeExecution == false)
						{
							currentStep++;
							if (isExecutingConfigNode == false)
							{
								PersistentDataController.instance.DoSaveGameAndYarnState(scriptName, currentNodeName, currentStep, false, true);
							}
						}
					}
					else
					{
						// In skip mode only Play/Pause commands and ChangeChapter are considered.
						// All others are ignored without counting a step.
						if (commandResult.command.text.StartsWith("Play") || commandResult.command.text.StartsWith("Pause") || commandName == "ChangeChapter")
						{
							if (commandName == "PlayScreenScene" || commandName == "PlayMusic" || commandName == "PlayStatScene")
							{
								currentStep++;
								yield return DispatchCoroutine(commandResult.command.text);
							}
							else if (commandName == "PlayWithWaitTimeForRoomScene" || commandName == "PlayRoomScene" || commandName == "PlayScriptedRoomScene" || commandName == "PlayCutScene")
							{
								// Saves the current step without raising it, pauses the loop, and
								// asks Update to switch to the "Comeback" script at node "E_0".
								PersistentDataController.instance.DoSaveGameAndYarnState(scriptName, currentNodeName, currentStep, false, true);
								executionPaused = true;
								triggerComebackChapterNow = true;
								Debug.LogError(">>> triggerComebackChapterNow = true, pero showImBack a false");
								showImBack = false;
							}
							else if (commandName == "PlayStartChapterScene" || commandName == "PlayInterludeScene" || commandName == "PlayKillScene" || commandName == "PlayScriptedKillScene" || commandName == "PlayPuzzleScene" || commandName == "PlayStatsScene" || commandName == "ChangeChapter")
							{
								skipUntilInteraction = false;
								allowFadeIn = true;
								addLineSilently = false;
								yield return DispatchCoroutine(commandResult.command.text);
							}
							else if (commandName == "PauseGiveItem")
							{
								allowFadeIn = true;
								string[] words = commandResult.command.text.Split(' ');
								string value = words[2];
								EventManager.Instance.QueueEvent(new GiveItemSilentEvent(value));
							}
							else if (commandName == "PlayAnimationWithSound")
                            {
								currentStep++;
							}
						}
						
					}
				}

				else if (step is Dialogue.NodeCompleteResult)
				{
					Debug.Log("[[]] STEP TYPE: NODE COMPLETE");
					// A completed node resets both step counters, so fast-forwarding applies only
					// to the first node of a run.
					Dialogue.NodeCompleteResult nodeResult = step as Dialogue.NodeCompleteResult;
					yield return StartCoroutine(dialogueUI.NodeComplete(nodeResult.nextNode));
					_currentNode = nodeResult.nextNode;
					currentStep = 0;
					initialStep = 0;

					if (isExecutingConfigNode == false)
					{
						if (optionChosen)
						{
							UserInterfaceController.instance.StoreLastSentenceInChat();
						}
						// Only a non-empty next node is counted toward the node limit and saved as
						// the resume point, with step 0.
						if (nodeResult.nextNode != null && nodeResult.nextNode.Length > 0)
						{
							DoConsumeNode();
							PersistentDataController.instance.DoSaveGameAndYarnState(scriptName, nodeResult.nextNode, currentStep, true, false);
						}
						// An option chosen while skipping pauses the loop and asks Update to
						// switch to the "Comeback" script at node "1".
						if (optionChosen && skipUntilInteraction == true)
						{
							executionPaused = true;
							triggerComebackChapterNow = true;
							showImBack = true;
							Debug.LogError("showImBack a TRUE y triggerComebackChapterNow = true");
						}
						optionChosen = false;
					}
				}
				
			}
			// The end of CONFIG hands control to Update. Any other run marks the chapter ended,
			// queues the completion event and waits for the UI.
			if (isExecutingConfigNode)
			{
				isExecutingConfigNode = false;
				isConfigFinished = true;
			} else
			{
				PersistentDataController.instance.FlagChapterEnded();

				// Signal that we've stopped.
				EventManager.Instance.QueueEvent(new ChapterCompleteEvent());

				yield return StartCoroutine(dialogueUI.DialogueComplete());
			}
			isDialogueRunning = false;
		}

		/// <summary>
		/// Counts completed nodes toward $MaxNodesToOverrideComeback. For example, with a limit of
		/// 3, the counter goes 1, then 2, and the third node resets the time away and both counters
		/// to 0. A limit of 0 or less disables counting.
		/// </summary>
		void DoConsumeNode()
		{
			float maxNodesToOverride = FlowController.instance.variableStorage.GetValue("$MaxNodesToOverrideComeback").numberValue;
			if (maxNodesToOverride > 0)
			{
				float currentNodesToOverride = FlowController.instance.variableStorage.GetValue("$CurrentNodesToOverrideComeback").numberValue;
				currentNodesToOverride += 1f;
				if (currentNodesToOverride >= maxNodesToOverride)
				{
					PersistentDataController.instance.ResetTimeAway();
					FlowController.instance.variableStorage.SetValue("$CurrentNodesToOverrideComeback", new Value(0f));
					FlowController.instance.variableStorage.SetValue("$MaxNodesToOverrideComeback", new Value(0f));
				} else
				{
					FlowController.instance.variableStorage.SetValue("$CurrentNodesToOverrideComeback", new Value(currentNodesToOverride));
				}
			}
		}

		/// <summary>
		/// Refuses while a run is active. Otherwise it unloads every loaded node.
		/// </summary>
		public void Clear ()
		{
			if (isDialogueRunning) {
				throw new System.InvalidOperationException ("You cannot clear the dialogue system while a dialogue is running.");
			}

			dialogue.UnloadAll (true);
		}

		/// Stops execution of the current dialogue.
		public void Pause() {
			executionPaused = true;
		}

		/// Resumes execution of the current dialogue.
		public void Resume() {
			executionPaused = false;
		}

		/// Stops the dialogue.
		public void Stop() {
			dialogue.Stop();
		}
		
		/// <summary>
		/// Answers from the loaded script only. It is false while nothing is loaded.
		/// </summary>
		public bool NodeExists(string nodeName) {
			return dialogue.NodeExists(nodeName);
		}

		// The name of the current node. Useful for passing to Visited(...).
		public string currentNodeName {
			get {
				// Comes from the dialogue's current node. RunDialogue saves it with each step.
				return dialogue.currentNode;
			}
		}
		//Yarn dispatcher for coroutines
		public IEnumerator DispatchCoroutine (string command)
		{
			
			// Split the command by spaces.
			string[] words = command.Split (' ');
			
			// Quit if we don't have at least 2 words.
			if (words.Length < 2) {
				// Commands need at least a name and a target object, as in "Cmd Obj a b", which
				// calls the method with ["a", "b"] on the object named "Obj".
				yield break;
			}

			string commandName = words [0];
			string objectName = words [1];

			// Try to find the object named on the command line.
			GameObject sceneObject = GameObject.Find (objectName);
			// An object missing from the scene ends the dispatch with no error logged.
			if (sceneObject == null) {
				yield break;
			}

			// Find all the parameters
			List<string> parameters;
			if (words.Length > 2) {
				// More than two words; extract the rest.
				parameters = new List<string> (words);
				parameters.RemoveRange (0, 2);
			} else {
				// No parameters.
				parameters = new List<string> ();
			}

			// Every MonoBehaviour on the object is searched, and every matching attributed method
			// is invoked, not just the first.
			int numberOfMethodsFound = 0;
			
			// Find components that are MonoBehaviours on the object, because only 
			// MonoBehaviours can have coroutines
			
			foreach (MonoBehaviour component in sceneObject.GetComponents<MonoBehaviour>()) {
				
				// Find methods that are marked with our Yarn Command attribute
				Type type = component.GetType ();

				foreach (MethodInfo method in type.GetMethods()) {

					// Is this marked with our attribute?
					YarnCommandAttribute[] attributes = (YarnCommandAttribute[])method.GetCustomAttributes (typeof(YarnCommandAttribute), true);

					foreach (YarnCommandAttribute attribute in attributes) {
						// Is this the command? (We might have multiple commands kept in one behaviour, or methods with shared names)
						if (attribute.commandString == commandName) {
							// The parameters list is shared across matches, so defaults padded in
							// for one method stay in it for the next.
							ParameterInfo[] methodParameters = method.GetParameters ();

							// too few parameters?
							if (parameters.Count < methodParameters.Length) {
								
								// add default parameters to the list
								for (int i = parameters.Count; i < methodParameters.Length; i++) {
									// Missing trailing arguments are filled from the method's
									// declared defaults, converted to strings.
									parameters.Add (methodParameters [i].DefaultValue.ToString ());
								} 

							} else if (methodParameters.Length != parameters.Count) {
								// the wrong number of parameters
								Debug.LogErrorFormat (sceneObject, "Method \"{0}\" wants to respond to Yarn command \"{1}\", but it has a different number of parameters ({2}) to those provided ({3})!", method.Name, commandName, methodParameters.Length, parameters.Count);
								// A count mismatch ends the whole dispatch, including matches not
								// yet reached.
								yield break;
							}
							
							// Can we convert all the parameters?
							foreach (ParameterInfo paramInfo in methodParameters) {
								// Only parameters that can take a string are accepted, because
								// every argument is passed as raw text.
								if (paramInfo.ParameterType.IsAssignableFrom (typeof(string)) == false) {
									// No. 
									Debug.LogErrorFormat (sceneObject, "Method \"{0}\" wants to respond to Yarn command \"{1}\", but not all of its parameters are strings!", method.Name, commandName);
									yield break;
								}
							}

							// Invoke with the parameters!
							yield return method.Invoke (component, parameters.ToArray ());
							// The invoked method's return value is yielded, so Unity's coroutine
							// scheduler waits for a method that returns an IEnumerator before the
							// search goes on.
							numberOfMethodsFound++;
						}
					}

				}

			}
			
			// Waits one more frame after all matches have run.
			yield return null;

		}

		//Yarn dispatcher for non-coroutine commands
		public bool DispatchCommand (string command)
		{
			
			// Split the command by spaces.
			string[] words = command.Split (' ');
			
			// Quit if we don't have at least 2 words.
			if (words.Length < 2) {
				// Same lookup rules as DispatchCoroutine, but each method is invoked synchronously
				// and the result is a bool.
				return false;
			}
			
			string commandName = words [0];
			string objectName = words [1];
			
			// Try to find the object named on the command line.
			GameObject sceneObject = GameObject.Find (objectName);
			if (sceneObject == null) {
				return false;
			}
			
			// Find all the parameters
			List<string> parameters;
			if (words.Length > 2) {
				// More than two words; extract the rest.
				parameters = new List<string> (words);
				parameters.RemoveRange (0, 2);
			} else {
				// No parameters.
				parameters = new List<string> ();
			}
			
			int numberOfMethodsFound = 0;
			
			// Find components that are MonoBehaviours on the object, because only 
			// MonoBehaviours can have coroutines
			
			foreach (MonoBehaviour component in sceneObject.GetComponents<MonoBehaviour>()) {
				
				// Find methods that are marked with our Yarn Command attribute
				Type type = component.GetType ();
				
				foreach (MethodInfo method in type.GetMethods()) {
					
					// Is this marked with our attribute?
					YarnCommandAttribute[] attributes = (YarnCommandAttribute[])method.GetCustomAttributes (typeof(YarnCommandAttribute), true);

					foreach (YarnCommandAttribute attribute in attributes) {
						// Is this the command? (We might have multiple commands kept in one behaviour, or methods with shared names)
						if (attribute.commandString == commandName) {
							ParameterInfo[] methodParameters = method.GetParameters ();
							
							// too few parameters?
							if (parameters.Count < methodParameters.Length) {
								
								// add default parameters to the list
								for (int i = parameters.Count; i < methodParameters.Length; i++) {
									parameters.Add (methodParameters [i].DefaultValue.ToString ());
								} 
								
							} else if (methodParameters.Length != parameters.Count) {
								// the wrong number of parameters
								Debug.LogErrorFormat (sceneObject, "Method \"{0}\" wants to respond to Yarn command \"{1}\", but it has a different number of parameters ({2}) to those provided ({3})!", method.Name, commandName, methodParameters.Length, parameters.Count);
								// Returns false at once, even if methods matched earlier have
								// already run.
								return false;
							}
							
							// Can we convert all the parameters?
							foreach (ParameterInfo paramInfo in methodParameters) {
								if (paramInfo.ParameterType.IsAssignableFrom (typeof(string)) == false) {
									// No. 
									Debug.LogErrorFormat (sceneObject, "Method \"{0}\" wants to respond to Yarn command \"{1}\", but not all of its parameters are strings!", method.Name, commandName);
									return false;
								}
							}
							
							// Invoke with the parameters!
							method.Invoke (component, parameters.ToArray ());
							numberOfMethodsFound++;
						}
					}
					
				}
				
			}

			// True when at least one method ran. RunDialogue uses this to decide whether to fall
			// back to the UI's RunCommand.
			return numberOfMethodsFound > 0;
		}

		void LoadScriptName(string currentScriptName)
		{	
			// Reads the script text from Resources under YarnScripts. On a miss the dialogue stays
			// empty after ChangeScript's unload, so NodeExists reports false.
			TextAsset scriptPrefab = Resources.Load("YarnScripts/" + currentScriptName) as TextAsset;
			if (scriptPrefab != null) {

				dialogue.LoadString(scriptPrefab.text, scriptPrefab.name);

			} else {
				Debug.LogError("Could not load script " + currentScriptName);
			}
		}
	}
}
