/*
 * Drives a narrative game from a Yarn dialogue runner, as a singleton kept alive across scene
 * loads. Yarn commands switch Unity scenes, play character and webcam animations, cutscenes,
 * puzzles, interludes and kill scenes, and write state into the Yarn variable storage. Most scene
 * commands are coroutines that store pending data such as pendingSceneId, queue a
 * ChangeSceneEvent, clear playbackScene and then poll until an event handler or a public end
 * method sets it back to true, which lets the dialogue go on. OnSceneEvent reads that pending data
 * when the requested scene starts or reaches its interaction point. StartYarnScriptExecution
 * chooses the chapter and node to resume from saved prefs and Yarn variables.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using GAF.Core;
using I2.Loc;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Yarn.Unity;

/// <summary>
/// Every Yarn command below is reached through the YarnCommand attribute. Coroutine commands hold
/// the dialogue until they finish, so their wait loops decide when the script moves on.
/// </summary>
public class FlowController : MonoBehaviour
{
    /// <summary>
    /// Set in Awake. Other code and SetDeviceBroken reach the live controller through it.
    /// </summary>
    public static FlowController instance;

    /// <summary>
    /// Chapter script used on a first run with no saved chapter, or whenever startFromFixedNode is
    /// set.
    /// </summary>
    public string scriptName;
    public string startNode;
    /// <summary>
    /// When true, StartYarnScriptExecution ignores the saved chapter and node, uses scriptName and
    /// startNode, resets the stored step to 0 and turns off shuffling.
    /// </summary>
    public bool startFromFixedNode;
    public bool isDebug;
    /// <summary>
    /// Set to true only when StartYarnScriptExecution resumes a saved interlude. PlayInterludeScene
    /// then withholds the clear-time-interval achievement.
    /// </summary>
    public bool isInterludeSkipped;

    public GameObject debugButtonsGO;
    public DialogueRunner dialogRunner;
    /// <summary>
    /// Scene id that a Play* command stores before its scene loads. OnSceneEvent, LoadCutScene,
    /// LoadKillScene and the puzzle analytics call read it after the load.
    /// </summary>
    [HideInInspector] public string pendingSceneId;
    public GameObject screenCanvasObject;
    public CharacterAnimationSelector characterAnimator;
    public WebCamEffectsAnimationSelector webCamAnimator;
    public LiquidsController liquidsController;
    /// <summary>
    /// SetInitialAnimation and SetInitialAnimationForced write these three fields. Nothing in this
    /// class reads them back.
    /// </summary>
    [HideInInspector] public bool requestedInitialAnimation;
    [HideInInspector] public string initialAnimationId;
    [HideInInspector] public string initialAnimationSetId;
    [HideInInspector] public string statusString;
    public InputField nameInputField;
    /// <summary>
    /// True while PlayInputName is waiting. OnNameShownEvent clears it, and that ends the wait.
    /// </summary>
    [HideInInspector] public bool inputNameInProcess;
    /// <summary>
    /// Cast from dialogRunner.variableStorage in Start, so nothing may use it before Start has run.
    /// </summary>
    [HideInInspector] public FlowVariableStorage variableStorage;

    private string pendingEnvironmentPrefab;
    private GAFMovieClip currentMovieClip;
    private bool playbackScene;
    /// <summary>
    /// Set by PlayPuzzleScene and cleared by OnPuzzleEndEvent. While true, OnSceneEvent treats a
    /// scene id that matches none of its named scene types as the puzzle scene.
    /// </summary>
    private bool playingPuzzle;
    /// <summary>
    /// Only true during PlayKillScene. It makes OnEnd queue KillSceneStartEvent instead of ending
    /// the wait.
    /// </summary>
    private bool playingKillScene;
    [HideInInspector] private string pendingChapterId;
    private string pendingNodeId;
    /// <summary>
    /// Set by ChangeChapter and cleared by OnChapterCompleteEvent after the switch, so a repeated
    /// chapter-complete event does not reload the chapter.
    /// </summary>
    private bool playNextChapter;
    private string chapterTitle;
    private string chapterSubTitle;
    private float chapterTimeToShow;
    private TouchScreenKeyboard keyboard;
    private const float waitAfterName = 1.5f;

    /// <summary>
    /// Captured once in Awake. SetCameraToOrigin restores it at scene starts, because the
    /// controller survives scene loads.
    /// </summary>
    private Vector3 originalCameraPosition;

    /// <summary>
    /// Describes the interlude, room scene or kill scene in progress. It is a struct, so
    /// GetInterludeInfo hands out a copy, and changes made to that copy do not reach
    /// currentInterlude.
    /// </summary>
    public struct InterludeSceneInfo
    {
        public string sceneId;
        public InterludeType type;
        /// <summary>
        /// For interludes this is the total in seconds after the trust bonus and after
        /// PersistentDataController's start callback. Room scenes set it to 0.
        /// </summary>
        public int remainingSeconds;
        public int secondsElapsedSinceLastSesssion;
        public int originalInterludeTime;
    }
    public enum InterludeType
    {
        INTERLUDE = 0,
        ROOM_SCENE = 1,
        KILL_SCENE = 3
    }

    #region Unity methods
    /// <summary>
    /// Keeps one instance. A second controller is destroyed only when another one is already
    /// registered in instance.
    /// </summary>
    void Awake()
    {
        if (FindObjectsOfType(typeof(FlowController)).Length > 1 && instance != null)
        {
            Destroy(gameObject);
            return;
        }

        instance = this;

        if (isDebug)
        {
            Instantiate(Resources.Load("Prefabs/Debug/Music"));
            Instantiate(Resources.Load("Prefabs/Debug/GeneralController"));
        }

        // Camera.main must exist in the first scene, or this line throws.
        originalCameraPosition = Camera.main.transform.position;

        // Every achievement update in this class passes this value, so each one is reported as
        // fully complete.
        achievementCompletePercent = 100;
        cutscenesSoundFXController = new CutScenesSoundFXController();
        debugButtonsGO.SetActive(true);
        // Keeps the controller and its listeners alive through the scene changes it requests
        // itself.
        DontDestroyOnLoad(gameObject);
    }

    // Use this for initialization
    void Start()
    {
        // Each listener added here has a matching RemoveListener in OnDestroy. A new event type
        // needs an entry in both places.
        EventManager.Instance.AddListener<SceneEvent>(OnSceneEvent);
        EventManager.Instance.AddListener<PuzzleEndEvent>(OnPuzzleEndEvent);
        EventManager.Instance.AddListener<ChapterCompleteEvent>(OnChapterCompleteEvent);
        EventManager.Instance.AddListener<NameShownEvent>(OnNameShownEvent);
        EventManager.Instance.AddListener<MusicStartedEvent>(OnMusicStartedEvent);
        EventManager.Instance.AddListener<MusicStoppedEvent>(OnMusicStoppedEvent);
        EventManager.Instance.AddListener<TimeOverEvent>(OnTimeOverEvent);
        EventManager.Instance.AddListener<FullMoonShownEvent>(OnFullMoonShownEvent);

        variableStorage = (FlowVariableStorage)dialogRunner.variableStorage;

        // In debug mode the script starts at once with option shuffling off. Otherwise shuffling
        // is on and the script waits for the MAIN_SCENE start event.
        if (isDebug)
        {
            variableStorage.SetValue("$Yarn.ShuffleOptions", new Yarn.Value(false));
            StartYarnScriptExecution();
        }
        else
        {
            variableStorage.SetValue("$Yarn.ShuffleOptions", new Yarn.Value(true));
        }

        // Passes the completed-achievement count to the mogul achievement check once at startup.
        int achievementsCompleted = AchievementsWrapper.Instance.GetAchievementsCompleted();
        AchievementsWrapper.Instance.CheckMogulAchievement(achievementsCompleted);
    }
    private void OnDestroy()
    {
        // The event manager may already be destroyed during shutdown, so listeners are removed
        // only while it still exists.
        if (EventManager.Instance != null)
        {
            EventManager.Instance.RemoveListener<SceneEvent>(OnSceneEvent);
            EventManager.Instance.RemoveListener<PuzzleEndEvent>(OnPuzzleEndEvent);
            EventManager.Instance.RemoveListener<ChapterCompleteEvent>(OnChapterCompleteEvent);
            EventManager.Instance.RemoveListener<NameShownEvent>(OnNameShownEvent);
            EventManager.Instance.RemoveListener<MusicStartedEvent>(OnMusicStartedEvent);
            EventManager.Instance.RemoveListener<MusicStoppedEvent>(OnMusicStoppedEvent);
            EventManager.Instance.RemoveListener<TimeOverEvent>(OnTimeOverEvent);
            EventManager.Instance.RemoveListener<FullMoonShownEvent>(OnFullMoonShownEvent);
        }
    }
    #endregion Unity methods
    #region Events
    private void OnTimeOverEvent(TimeOverEvent e)
    {

    }
    private void OnMusicStartedEvent(MusicStartedEvent e)
    {
        // Keeps the Yarn variable in step with the music that is playing, so dialogue can branch
        // on it. The stop handler below resets it to "Unset".
        variableStorage.SetValue("$CurrentMusicName", new Yarn.Value(e.musicName));
    }
    private void OnMusicStoppedEvent(MusicStoppedEvent e)
    {
        variableStorage.SetValue("$CurrentMusicName", new Yarn.Value("Unset"));
    }
    private void OnNameShownEvent(NameShownEvent e)
    {
        inputNameInProcess = false;
    }
    private void OnSceneEvent(SceneEvent e)
    {
        // Each scene start except intro and ending resets the camera to the position captured in
        // Awake.
        if (e.type == (int)SceneEvent.SceneEventType.SCENE_START &&
            e.id != (int)SceneEvent.SceneType.INTRO_SCENE &&
            e.id != (int)SceneEvent.SceneType.ENDING_SCENE)
        {
            SetCameraToOrigin();
        }

        if (e.id == (int)SceneEvent.SceneType.MAIN_SCENE)
        {
            if (e.type == (int)SceneEvent.SceneEventType.SCENE_START)
            {
                // yarnScriptExecuted makes sure that only the first MAIN_SCENE start runs the
                // script. Later returns to the main scene leave the running dialogue alone.
                if (yarnScriptExecuted == false)
                {
                    yarnScriptExecuted = true;
                    StartYarnScriptExecution();
                }
            }
        }
        else if (e.id == (int)SceneEvent.SceneType.CUTSCENE_SCENE)
        {
            if (e.type == (int)SceneEvent.SceneEventType.SCENE_START)
            {
                // Builds the cutscene from pendingSceneId, which PlayCutScene stored before it
                // queued the scene change.
                LoadCutScene(pendingSceneId);
                FadeController.instance.DoFadeIn(false);
            }
            else if (e.type == (int)SceneEvent.SceneEventType.SCENE_INTERACTION)
            {
                // currentMovieClip was set by LoadCutScene at scene start. Playback is held until
                // the interaction event arrives.
                currentMovieClip.play();
            }
        }
        else if (e.id == (int)SceneEvent.SceneType.SPLITSCREEN_MAIN_SCENE)
        {
            if (e.type == (int)SceneEvent.SceneEventType.SCENE_END)
            {
                screenCanvasObject.SetActive(false);
            }
            if (e.type == (int)SceneEvent.SceneEventType.SCENE_START)
            {
                screenCanvasObject.SetActive(true);
                // When the runner is skipping ahead, the interaction event is queued at once. Its
                // handler sets playbackScene, so PlayScreenScene stops waiting without player
                // input.
                if (dialogRunner.skipUntilInteraction)
                {
                    EventManager.Instance.QueueEvent(new SceneEvent(
                        (int)SceneEvent.SceneEventType.SCENE_INTERACTION,
                        (int)SceneEvent.SceneType.SPLITSCREEN_MAIN_SCENE));
                }
            }
            else if (e.type == (int)SceneEvent.SceneEventType.SCENE_INTERACTION)
            {
                playbackScene = true;
            }
        }
        else if (e.id == (int)SceneEvent.SceneType.DEATH_SCENE)
        {
            if (e.type == (int)SceneEvent.SceneEventType.SCENE_START)
            {
                // Uses the id and environment prefab that PlayKillScene stored.
                LoadKillScene(pendingSceneId, pendingEnvironmentPrefab);
                FadeController.instance.DoFadeIn(false);
            }
            else if (e.type == (int)SceneEvent.SceneEventType.SCENE_INTERACTION)
            {
                // These two ids start no clip on interaction. Every other kill scene plays the
                // clip loaded in LoadKillScene.
                if (pendingSceneId != "ThanksForPlaying" && pendingSceneId != "TransmissionLost")
                {
                    currentMovieClip.play();
                }
            }
        }
        else if (e.id == (int)SceneEvent.SceneType.STATS_VIEW_SCENE)
        {
            if (e.type == (int)SceneEvent.SceneEventType.SCENE_START)
            {
                // chapterTitle here holds the raw chapter id that PlayStatsScene stored.
                StatsViewController.instance.PrepareStatsView(chapterTitle);
                FadeController.instance.DoFadeIn(false);
            }
        }
        else if (e.id == (int)SceneEvent.SceneType.PESSOA_SENTENCE_SCENE)
        {
            if (e.type == (int)SceneEvent.SceneEventType.SCENE_START)
            {
                FadeController.instance.DoFadeIn(false);
            }
        }
        else if (e.id == (int)SceneEvent.SceneType.CREDITS_SCENE)
        {
            if (e.type == (int)SceneEvent.SceneEventType.SCENE_START)
            {
                FadeController.instance.DoFadeIn(false);
            }
        }
        else if (e.id == (int)SceneEvent.SceneType.FINAL_SCENE)
        {
            if (e.type == (int)SceneEvent.SceneEventType.SCENE_START)
            {
                FadeController.instance.DoFadeIn(false);
            }
        }
        else if (e.id == (int)SceneEvent.SceneType.CHAPTER_SCENE)
        {
            if (e.type == (int)SceneEvent.SceneEventType.SCENE_START)
            {
                FadeController.instance.DoFadeIn(false);
            }
            else if (e.type == (int)SceneEvent.SceneEventType.SCENE_INTERACTION)
            {
                // Title text is the localized "chapter" word in upper case, a space and
                // chapterNum. With chapterNum 3 and an English term "Chapter", the result is
                // "CHAPTER 3".
                string chapter = I2.Loc.ScriptLocalization.Get("UI/[CHAPTER]");
                string titleText = chapter.ToUpper() + " " + chapterNum;
                ChapterTitleController.instance.SetChapterStart(titleText, chapterSubTitle, chapterTimeToShow);
            }
        }
        else if (e.id == (int)SceneEvent.SceneType.INTRO_SCENE)
        {
            if (e.type == (int)SceneEvent.SceneEventType.SCENE_START)
            {
                FadeController.instance.DoFadeIn(false);
            }
        }
        else if (playingPuzzle)
        {
            if (e.type == (int)SceneEvent.SceneEventType.SCENE_START)
            {
                FadeController.instance.DoFadeIn(false);
                // The pre-puzzle scene gets no exit warning or inactivity canvas. Every other
                // puzzle scene instantiates both and switches them into puzzle mode.
                if (pendingSceneId != "puzzle_03_pre")
                {
                    GameObject exitCanvasObj = Instantiate(Resources.Load("Prefabs/Exit/ExitCanvas")) as GameObject;
                    exitCanvasObj.SetActive(true);
                    exitCanvasObj.GetComponentInChildren<WarningExit>().ChangeToPuzzle();

                    GameObject inactivityCanvasObj = Instantiate(Resources.Load("Prefabs/Inactivity/CanvasInactivity")) as GameObject;
                    inactivityCanvasObj.SetActive(true);
                    inactivityCanvasObj.GetComponentInChildren<InactivityController>().AutomaticActivation();
                }
            }
            else if (e.type == (int)SceneEvent.SceneEventType.SCENE_INTERACTION)
            {

            }
        }
    }

    /// <summary>
    /// Runs as a trigger on the last frame of the current GAF clip. For a kill scene it only queues
    /// KillSceneStartEvent and leaves PlayKillScene waiting. For other clips it ends the wait.
    /// </summary>
    private void OnEnd(GAFInternal.Core.GAFBaseClip obj)
    {
        if (playingKillScene)
        {
            EventManager.Instance.QueueEvent(new KillSceneStartEvent());
        }
        else
        {
            playbackScene = true;
        }
    }

    private void OnFullMoonShownEvent(FullMoonShownEvent e)
    {
        AchievementsWrapper.Instance.UpdateAchievement(Achievement.AchievementID_See_Full_Moon, achievementCompletePercent);
    }

    /// <summary>
    /// Ends the puzzle wait, clears the puzzle flag and reports the end to analytics using
    /// pendingSceneId.
    /// </summary>
    private void OnPuzzleEndEvent(PuzzleEndEvent e)
    {
        playbackScene = true;
        playingPuzzle = false;
        AnalyticsController.instance.EndPuzzle(pendingSceneId);

        // Maps puzzle numbers to achievements. IDs not listed, such as 4, 5 or 8, grant nothing.
        switch (e.puzzleID)
        {

            case 1: AchievementsWrapper.Instance.UpdateAchievement(Achievement.AchievementID_Solve_Puzzle_Lights, achievementCompletePercent); break;
            case 2: AchievementsWrapper.Instance.UpdateAchievement(Achievement.AchievementID_Solve_Puzzle_Books, achievementCompletePercent); break;
            case 3: AchievementsWrapper.Instance.UpdateAchievement(Achievement.AchievementID_Solve_Puzzle_Plates, achievementCompletePercent); break;
            case 6: AchievementsWrapper.Instance.UpdateAchievement(Achievement.AchievementID_Solve_Puzzle_Wall, achievementCompletePercent); break;
            case 7: AchievementsWrapper.Instance.UpdateAchievement(Achievement.AchievementID_Solve_Puzzle_Box, achievementCompletePercent); break;
            case 9: AchievementsWrapper.Instance.UpdateAchievement(Achievement.AchievementID_Solve_Puzzle_Shaturanga, achievementCompletePercent); break;
            case 10: AchievementsWrapper.Instance.UpdateAchievement(Achievement.AchievementID_Solve_Puzzle_Spheres, achievementCompletePercent); break;
            case 11: AchievementsWrapper.Instance.UpdateAchievement(Achievement.AchievementID_Solve_Puzzle_TV, achievementCompletePercent); break;
            case 12: AchievementsWrapper.Instance.UpdateAchievement(Achievement.AchievementID_Solve_Puzzle_Maze, achievementCompletePercent); break;
            case 13: AchievementsWrapper.Instance.UpdateAchievement(Achievement.AchievementID_Solve_Puzzle_Map, achievementCompletePercent); break;
            case 14: AchievementsWrapper.Instance.UpdateAchievement(Achievement.AchievementID_Solve_Puzzle_Furnace, achievementCompletePercent); break;
            case 15: AchievementsWrapper.Instance.UpdateAchievement(Achievement.AchievementID_Solve_Puzzle_Photo, achievementCompletePercent); break;
            case 16: AchievementsWrapper.Instance.UpdateAchievement(Achievement.AchievementID_Solve_Puzzle_Cryptex, achievementCompletePercent); break;
            case 17: AchievementsWrapper.Instance.UpdateAchievement(Achievement.AchievementID_Solve_Puzzle_Battle, achievementCompletePercent); break;
        }


    }

    private void OnChapterCompleteEvent(ChapterCompleteEvent e)
    {
        // Every chapter completion resets $TimeComeback to "NO_TIME", even when no chapter change
        // is pending.
        variableStorage.SetValue("$TimeComeback", new Yarn.Value("NO_TIME"));
        if (playNextChapter)
        {
            Debug.LogError("Hacemos la llamada externa a ChangeScript de DialogueRunner por FIN DE CHAPTER con currentChapter: " + pendingChapterId);
            // The switch asked for by ChangeChapter happens only here, once the chapter-complete
            // event arrives. The ChangeScriptEvent that follows tells listeners which chapter is
            // now loaded.
            dialogRunner.ChangeScript(pendingChapterId, pendingNodeId, false);
            EventManager.Instance.QueueEvent(new ChangeScriptEvent(pendingChapterId));
            playNextChapter = false;
        }
    }

    #endregion Events

    #region Yarn commands

    /// <summary>
    /// The status is a localization key. If the lookup returns an empty string, the raw key is used
    /// as display text. The liquids controller always gets the raw key, and $CharacterStatus gets
    /// the display text.
    /// </summary>
    [YarnCommand("InitializeStatus")]
    public void InitializeStatus(string status)
    {
        statusString = I2.Loc.ScriptLocalization.Get(status);
        if (statusString == string.Empty)
        {
			statusString = status;
		}
		else
		{
		}

		if (liquidsController.isActiveAndEnabled)
        {
            liquidsController.SetStatus(status);
        }
        variableStorage.SetValue("$CharacterStatus", new Yarn.Value(statusString));
    }

    /// <summary>
    /// Same steps as InitializeStatus: localize with fallback to the key, pass the key to an active
    /// liquids controller and store the display text.
    /// </summary>
    [YarnCommand("ChangeStatus")]
    public void ChangeStatus(string status)
    {
        statusString = I2.Loc.ScriptLocalization.Get(status);
        if (statusString == string.Empty)
        {
			statusString = status;
		}
		else
		{
		}

		if (liquidsController.isActiveAndEnabled)
        {
            liquidsController.SetStatus(status);
        }
        variableStorage.SetValue("$CharacterStatus", new Yarn.Value(statusString));
    }

    [YarnCommand("PlayAskName")]
    public System.Collections.IEnumerator PlayAskName()
    {
        // Grants the ask-name achievement and then yields one frame, so the dialogue continues
        // right away.
        AchievementsWrapper.Instance.UpdateAchievement(Achievement.AchievementID_Ask_Quinn_Name, achievementCompletePercent);
        yield return null;
    }
    [YarnCommand("PlayInputName")]
    public System.Collections.IEnumerator PlayInputName()
    {
        inputNameInProcess = true;

        nameInputField.gameObject.SetActive(true);

        // Platforms that need a virtual keyboard get a request for its button. Elsewhere the field
        // is focused directly and the mobile input overlay is hidden.
        if (PlatformsWrapper.instance.platform.IsVirtualKeyboardNeeded())
        {
            EventManager.Instance.QueueEvent(new ShowVirtualKeyboardButtonEvent(true));
        }
        else
        {
            nameInputField.shouldHideMobileInput = true;
            EventSystem.current.SetSelectedGameObject(nameInputField.gameObject);
        }

        // Polls every frame until OnNameShownEvent clears inputNameInProcess, then holds for
        // waitAfterName (1.5 s) before the dialogue continues.
        while (inputNameInProcess)
        {
            yield return null;
        }
        yield return new WaitForSeconds(waitAfterName);
    }

    [YarnCommand("SetAnimationMood")]
    public void SetAnimationMood(string animationMoodId)
    {
        characterAnimator.SetAnimationMood(animationMoodId);
    }

    [YarnCommand("SetInitialAnimation")]
    public void SetInitialAnimation(string initialAnimationId, string initialAnimationSetId = "BASE")
    {
        requestedInitialAnimation = true;
        this.initialAnimationId = initialAnimationId;
        this.initialAnimationSetId = initialAnimationSetId;
    }

    [YarnCommand("SetInitialAnimationForced")]
    public void SetInitialAnimationForced(string initialAnimationId, string initialAnimationSetId = "BASE")
    {
        requestedInitialAnimation = true;
        this.initialAnimationId = initialAnimationId;
        this.initialAnimationSetId = initialAnimationSetId;
        // Same as SetInitialAnimation, and also tells the animator that the initial animation is
        // forced.
        characterAnimator.setInitialAnimationForced();
    }

    [YarnCommand("SetDeviceBroken")]
    public void SetDeviceBroken()
    {
        // Writes through the static instance rather than this object. It marks the device as
        // broken in Yarn and queues DeviceBrokenEvent.
        if (instance != null)
        {
            instance.variableStorage.SetValue("$deviceBroken", new Yarn.Value(true));
            EventManager.Instance.QueueEvent(new DeviceBrokenEvent());
        }
    }

    [YarnCommand("SetCharacterAnimationSet")]
    public void SetCharacterAnimationSet(string animationSetId)
    {
        // Switches the animator at once and saves the set in $CharacterWebcamAnimationSet, which
        // StartYarnScriptExecution reapplies on the next start.
        characterAnimator.ForceAnimationSetChange(animationSetId);
        variableStorage.SetValue("$CharacterWebcamAnimationSet", new Yarn.Value(animationSetId));
        EventManager.Instance.QueueEvent(new AnimationSetChangeEvent(animationSetId));
    }

    [YarnCommand("PlayAnimation")]
    public System.Collections.IEnumerator PlayAnimation(
        string animationId,
        string preDelay = "0.0",
        string postDelay = "0.0")
    {
        // Plain form of the play command, with looking up and looking down both enabled.
        yield return StartCoroutine(InternalPlayAnimation(animationId, preDelay, postDelay,
                                                          true, true));
    }

    [YarnCommand("PlayAnimationWithSound")]
    public System.Collections.IEnumerator PlayAnimationWithSound(
        string animationId,
        string preDelay = "0.0",
        string postDelay = "0.0",
        string soundFX = "none",
        string delay = "0")
    {
        // The sound coroutine is started but not awaited, so it runs beside the animation. With
        // delay "0.5" the effect plays half a second after the command starts, while the pre-delay
        // runs on its own timer.
        if (soundFX != "none")
        {
            // Parsing with en-US means "0.5" is read with a dot whatever the device culture is. A
            // value that is not a number throws.
            float delayPlayFx = float.Parse(delay, System.Globalization.CultureInfo.CreateSpecificCulture("en-US"));
            StartCoroutine(playSoundFX(soundFX, delayPlayFx));
        }
        yield return StartCoroutine(InternalPlayAnimation(animationId, preDelay, postDelay,
                                                           true, true));

    }

    [YarnCommand("PlayAnimationExtended")]
    public System.Collections.IEnumerator PlayAnimationExtended(
        string animationId,
        string preDelay = "0.0",
        string postDelay = "0.0",
        string lookUp = "0",
        string lookDown = "0")
    {
        // "0" turns the look off and any other integer turns it on. For example lookUp "1",
        // lookDown "0" gives true, false. Text that is not an integer throws.
        bool doLookUp = (int.Parse(lookUp, System.Globalization.CultureInfo.CreateSpecificCulture("en-US")) == 0 ? false : true);
        bool doLookDown = (int.Parse(lookDown, System.Globalization.CultureInfo.CreateSpecificCulture("en-US")) == 0 ? false : true);
        yield return StartCoroutine(InternalPlayAnimation(animationId, preDelay, postDelay, doLookUp, doLookDown));
    }

    /// <summary>
    /// Waits the pre-delay, starts the animation, polls each frame while the animator reports a
    /// synchronized animation, then waits the post-delay. With preDelay "0.5" and postDelay "1.0"
    /// it takes 1.5 s plus the animation itself.
    /// </summary>
    private System.Collections.IEnumerator InternalPlayAnimation(
        string animationId,
        string preDelay = "0.0",
        string postDelay = "0.0",
        bool doLookUp = false,
        bool doLookDown = false)
    {
        float preDelaySeconds = float.Parse(preDelay, System.Globalization.CultureInfo.CreateSpecificCulture("en-US"));
        yield return new WaitForSeconds(preDelaySeconds);
        characterAnimator.PlayAnimation(animationId, doLookUp, doLookDown);
        while (characterAnimator.synchronizedAnimationOngoing)
        {
            yield return null;
        }
        float postDelaySeconds = float.Parse(postDelay, System.Globalization.CultureInfo.CreateSpecificCulture("en-US"));
        yield return new WaitForSeconds(postDelaySeconds);
    }
    /// <summary>
    /// Fire-and-forget form with no delays and no look movement. The caller does not wait for the
    /// animation to finish.
    /// </summary>
    public void PlayAnimationFromComeback()
    {
        StartCoroutine(InternalPlayAnimation("SeatingFromLeft", "0", "0", false, false));
    }

    [YarnCommand("SetBackgroundWebcamImage")]
    public void SetBackgroundWebcamImage(string backgroundID)
    {
        // Saved in $BackImage as well as broadcast, so Yarn state records the current background.
        variableStorage.SetValue("$BackImage", new Yarn.Value(backgroundID));
        EventManager.Instance.QueueEvent(new BackgroundWebcamImageEvent(backgroundID));
    }

    [YarnCommand("SetBackAnimation")]
    public void SetBackAnimation(string animationId)
    {
        // Always stores the id and a request flag, even when the webcam animator is inactive. The
        // animation is applied right away only while that animator's object is active in the
        // hierarchy.
        variableStorage.SetValue("$BackAnimation", new Yarn.Value(animationId));
        variableStorage.SetValue("$FlagRequestedBackAnimation", new Yarn.Value(true));
        if (webCamAnimator.gameObject.activeInHierarchy)
        {
            webCamAnimator.SetBackgroundAnimation(animationId);
        }
        else
        {
        }
    }

    [YarnCommand("SetForeAnimation")]
    public void SetForeAnimation(string animationId)
    {
        // Same pattern as SetBackAnimation, for the foreground layer.
        variableStorage.SetValue("$ForeAnimation", new Yarn.Value(animationId));
        variableStorage.SetValue("$FlagRequestedForeAnimation", new Yarn.Value(true));
        if (webCamAnimator.gameObject.activeInHierarchy)
        {
            webCamAnimator.SetForegroundAnimation(animationId);
        }
        else
        {
        }
    }

    [YarnCommand("PlayStatsScene")]
    public System.Collections.IEnumerator PlayStatsScene(string chapterId)
    {
        // The id goes into chapterTitle, which the STATS_VIEW_SCENE start handler passes to
        // PrepareStatsView.
        chapterTitle = chapterId;
        EventManager.Instance.QueueEvent(new ChangeSceneEvent(10));
        playbackScene = false;
        // Polls every 0.25 s until TriggerStatsViewEnd or another end method sets playbackScene.
        while (!playbackScene)
        {
            yield return new WaitForSeconds(0.25f);
        }
    }

    [YarnCommand("PlayStartChapterScene")]
    public System.Collections.IEnumerator PlayStartChapterScene(
        string chapterTitle, string chapterSubTitle, string timeToShow = "6.5")
    {
        // chapterTitle must contain an underscore followed by an integer. "Chapter_3" gives
        // title[1] = "3" for analytics and a display title of "Chapter 3". Without an underscore
        // title[1] is out of range, and a non-numeric part makes int.Parse throw.
        var title = chapterTitle.Split('_');
        this.chapterTitle = chapterTitle.Replace("_", " ");
        this.chapterSubTitle = chapterSubTitle.Replace("_", " ");
        // Display time for the chapter title, 6.5 s by default, parsed with en-US. Debug mode
        // shortens it to 3 s. The coroutine waits that long and does not use playbackScene.
        chapterTimeToShow = float.Parse(timeToShow, System.Globalization.CultureInfo.CreateSpecificCulture("en-US"));
        chapterNum = Utils.GetNumberOnString(this.chapterTitle);

        EventManager.Instance.QueueEvent(new ChangeSceneEvent(11));
        if (GameSettings.instance.isDebugMode)
        {
            chapterTimeToShow = 3;
        }
        AnalyticsController.instance.StartChapter(int.Parse(title[1]));
        yield return new WaitForSeconds(chapterTimeToShow);
    }

    [YarnCommand("PlayScriptedRoomScene")]
    public System.Collections.IEnumerator PlayScriptedRoomScene(string roomSceneIndex)
    {
        DoHideCursor();

        EventManager.Instance.QueueEvent(new ChangeSceneEvent(12));

        // A room scene has no timer, so both the remaining and the original time are 0.
        currentInterlude.sceneId = roomSceneIndex;
        currentInterlude.type = InterludeType.ROOM_SCENE;
        currentInterlude.remainingSeconds = 0;
        currentInterlude.originalInterludeTime = currentInterlude.remainingSeconds;

        playbackScene = false;
        // Polls once per second, so the dialogue can resume up to a second after
        // TriggerInterludeEnd.
        while (!playbackScene)
        {
            yield return new WaitForSeconds(1);
        }
        playbackScene = true;
        DoShowCursor();

        yield return null;
    }

    [YarnCommand("PlayInterludeScene")]
    public System.Collections.IEnumerator PlayInterludeScene(
        string interludeIndex,
        string hours,
        string minutes,
        string seconds)
    {
        currentInterlude.sceneId = interludeIndex;
        currentInterlude.type = InterludeType.INTERLUDE;

        // Total seconds from the three parts. Hours "1", minutes "2", seconds "3" gives 3 + 120 +
        // 3600 = 3723. Each part must be an integer string or int.Parse throws.
        currentInterlude.remainingSeconds = int.Parse(seconds) + (int.Parse(minutes) * 60) +
                                            (int.Parse(hours) * 3600);

        //incrementem temps passejant en funció del trust level
        if (instance.variableStorage.GetValue("$currentTrustLevelHistory").stringValue != null)
        {
            string currentTrustLevelHistory = instance.variableStorage.GetValue("$currentTrustLevelHistory").stringValue;
            // An empty history counts as "0", which matches none of the bonus cases, so the time
            // stays unchanged.
            if (currentTrustLevelHistory == string.Empty)
            {
                currentTrustLevelHistory = "0";
            }
            switch (int.Parse(currentTrustLevelHistory))
            {
                case (int)TrustLevelHistoryType.HIGH:
                    // The bonus is truncated to an int. With 3723 s, HIGH adds (int)930.75 = 930
                    // for a total of 4653. VERY_HIGH adds 1861 and SUPER_HIGH adds 2792.
                    currentInterlude.remainingSeconds = currentInterlude.remainingSeconds +
                                                        (int)(currentInterlude.remainingSeconds * 0.25f);
                    break;
                case (int)TrustLevelHistoryType.VERY_HIGH:
                    currentInterlude.remainingSeconds = currentInterlude.remainingSeconds +
                                                        (int)(currentInterlude.remainingSeconds * 0.5f);
                    break;
                case (int)TrustLevelHistoryType.SUPER_HIGH:
                    currentInterlude.remainingSeconds = currentInterlude.remainingSeconds +
                                                        (int)(currentInterlude.remainingSeconds * 0.75f);
                    break;
            }
        }

        // originalInterludeTime keeps the time including the trust bonus, before
        // PersistentDataController replaces the remaining time with its own value.
        currentInterlude.originalInterludeTime = currentInterlude.remainingSeconds;

        currentInterlude.remainingSeconds = PersistentDataController.instance.
                                        InterludeStartCallback(currentInterlude.remainingSeconds);

        EventManager.Instance.QueueEvent(new ChangeSceneEvent(12));
        playbackScene = false;
        while (!playbackScene)
        {
            yield return new WaitForSeconds(1);
        }
        playbackScene = true;

        // A resumed interlude (isInterludeSkipped) ends without the clear-time-interval
        // achievement. The persistence end callback runs in both cases.
        if (isInterludeSkipped == false)
        {
            AchievementsWrapper.Instance.UpdateAchievement(Achievement.AchievementID_Clear_Time_Interval, achievementCompletePercent);
        }
        PersistentDataController.instance.InterludeEndCallback();

        yield return null;
    }

    [YarnCommand("PlayScriptedKillScene")]
    public System.Collections.IEnumerator PlayScriptedKillScene(string killSceneIndex)
    {
        //Hacemos aquí lo que se tendría que hacer al fianl de los kill escenes persistentes
        PersistentDataController.instance.KillSceneStartCallback();

        // Reports the kill to analytics. Unlike PlayKillScene, this command records its data in
        // currentInterlude with type KILL_SCENE and leaves pendingSceneId unchanged.
        AnalyticsController.instance.Kill(killSceneIndex);

        EventManager.Instance.QueueEvent(new ChangeSceneEvent(12));

        currentInterlude.sceneId = killSceneIndex;
        currentInterlude.type = InterludeType.KILL_SCENE;

        playbackScene = false;
        while (!playbackScene)
        {
            yield return null;
        }
    }

    [YarnCommand("PlayKillScene")]
    public System.Collections.IEnumerator PlayKillScene(string sceneId, string environmentPrefab)
    {
        //Hacemos aquí lo que se tendría que hacer al fianl de los kill escenes persistentes
        PersistentDataController.instance.KillSceneStartCallback();

        AnalyticsController.instance.Kill(sceneId);

        // pendingSceneId and pendingEnvironmentPrefab are read by the DEATH_SCENE start handler to
        // build the scene. playingKillScene makes the clip's end trigger queue
        // KillSceneStartEvent.
        EventManager.Instance.QueueEvent(new ChangeSceneEvent(9));
        pendingSceneId = sceneId;
        pendingEnvironmentPrefab = environmentPrefab;
        playingKillScene = true;

        playbackScene = false;
        while (!playbackScene)
        {
            yield return null;
        }
        // Cleared after the wait so that later clip endings release their waits again.
        playingKillScene = false;
    }

    [YarnCommand("PlayMenu")]
    public System.Collections.IEnumerator PlayMenu()
    {
        DoShowCursor();
        // Fades the music out and queues MusicStoppedEvent, whose handler here sets
        // $CurrentMusicName to "Unset".
        GeneralAudioHolder.instance.StopMusicWithTransition(1, 2f);
        EventManager.Instance.QueueEvent(new MusicStoppedEvent());
        EventManager.Instance.QueueEvent(new ChangeSceneEvent(3));
        playbackScene = false;
        while (!playbackScene)
        {
            yield return null;
        }
    }

    [YarnCommand("PlayPessoaSentence")]
    public System.Collections.IEnumerator PlayPessoaSentence(string sceneId, string sentenceID)
    {
        DoHideCursor();
        EventManager.Instance.QueueEvent(new ChangeSceneEvent(8));
        // pessoaSentenceID is a public field, so the sentence scene can read which sentence to
        // show. PessoaSentenceEnded releases the wait.
        pessoaSentenceID = sentenceID;
        pendingSceneId = sceneId;
        playbackScene = false;
        while (!playbackScene)
        {
            yield return null;
        }
        DoShowCursor();
    }

    [YarnCommand("PlayCredits")]
    public System.Collections.IEnumerator PlayCredits()
    {
        DoHideCursor();
        EventManager.Instance.QueueEvent(new ChangeSceneEvent(28));
        playbackScene = false;

        while (!playbackScene)
        {
            yield return null;
        }
        DoShowCursor();
    }

    [YarnCommand("PlayFinale")]
    public System.Collections.IEnumerator PlayFinale()
    {
        // The flag goes into global storage before the scene change. StartYarnScriptExecution
        // checks it in the same place on later runs.
        variableStorage.SetGlobalValue("$gameCompleted", new Yarn.Value("yes"));
        EventManager.Instance.QueueEvent(new ChangeSceneEvent(29));
        playbackScene = false;

        while (!playbackScene)
        {
            yield return null;
        }
    }

    [YarnCommand("PlayCutScene")]
    public System.Collections.IEnumerator PlayCutScene(string sceneId)
    {
        DoHideCursor();
        EventManager.Instance.QueueEvent(new ChangeSceneEvent(7));
        // LoadCutScene reads pendingSceneId when the cutscene scene starts. The clip's end trigger
        // in OnEnd releases this wait.
        pendingSceneId = sceneId;
        playbackScene = false;

        while (!playbackScene)
        {
            yield return null;
        }
        DoShowCursor();
    }

    [YarnCommand("PlayShowXboxControls")]
    public System.Collections.IEnumerator PlayShowXboxControls()
    {
        // Xbox and Android TV queue the same controls event. Other platforms do nothing, and the
        // command ends after one frame in every case.
        if (PlatformsWrapper.instance.IsXBOX())
        {
            EventManager.Instance.QueueEvent(new XboxShowChatControls());
        }
        else if (DetectAndroidTV.isAndroidTV())
        {
            EventManager.Instance.QueueEvent(new XboxShowChatControls());
        }
        yield return null;
    }

    [YarnCommand("PlayGiveAchievement")]
    public System.Collections.IEnumerator PlayGiveAchievement(string achievementID)
    {
        // Only "1", "2" and "3" grant an achievement. Any other id is ignored.
        switch (achievementID)
        {
            case "1":
                AchievementsWrapper.Instance.UpdateAchievement(Achievement.AchievementID_Ending_1, achievementCompletePercent);
                break;

            case "2":
                AchievementsWrapper.Instance.UpdateAchievement(Achievement.AchievementID_Solve_Puzzle_Lights, achievementCompletePercent);
                break;

            case "3":
                AchievementsWrapper.Instance.UpdateAchievement(Achievement.AchievementID_Solve_Puzzle_Books, achievementCompletePercent);
                break;
        }

        yield return null;
    }

    [YarnCommand("PlayScreenScene")]
    public System.Collections.IEnumerator PlayScreenScene()
    {
        // When the active build index is already 6, no scene change is queued and the command ends
        // after one frame. Otherwise it waits for the split-screen interaction or for an end
        // method.
        if (SceneManager.GetActiveScene().buildIndex != 6)
        {
            EventManager.Instance.QueueEvent(new ChangeSceneEvent(6));
            playbackScene = false;
            while (!playbackScene)
            {
                yield return null;
            }
        }
        else
        {
            yield return null;
        }
    }

    [YarnCommand("PlayPuzzleScene")]
    public System.Collections.IEnumerator PlayPuzzleScene(string puzzleSceneId)
    {
        int sceneForPuzzle = 0;
        if (puzzleSceneId != null)
        {
            // Built on first use and kept in a static field, so every controller shares the same
            // table. Each key maps to an ordinal that the switch below turns into a scene index.
            if (roomPuzzleSceneDictionary == null)
            {
                roomPuzzleSceneDictionary = new Dictionary<string, int>(15);
                roomPuzzleSceneDictionary.Add("puzzle_01", 0);
                roomPuzzleSceneDictionary.Add("puzzle_02", 1);
                roomPuzzleSceneDictionary.Add("puzzle_03", 2);
                roomPuzzleSceneDictionary.Add("puzzle_03_pre", 3);
                roomPuzzleSceneDictionary.Add("puzzle_06", 4);
                roomPuzzleSceneDictionary.Add("puzzle_07", 5);
                roomPuzzleSceneDictionary.Add("puzzle_09", 6);
                roomPuzzleSceneDictionary.Add("puzzle_10", 7);
                roomPuzzleSceneDictionary.Add("puzzle_12", 8);
                roomPuzzleSceneDictionary.Add("puzzle_16", 9);
                roomPuzzleSceneDictionary.Add("puzzle_11", 10);
                roomPuzzleSceneDictionary.Add("puzzle_13", 11);
                roomPuzzleSceneDictionary.Add("puzzle_14", 12);
                roomPuzzleSceneDictionary.Add("puzzle_15", 13);
                roomPuzzleSceneDictionary.Add("puzzle_17", 14);
            }


            if (roomPuzzleSceneDictionary.TryGetValue(puzzleSceneId, out int puzzleValue))
            {
                // The order is not monotonic. "puzzle_09" maps to 6 and then to scene 20, while
                // "puzzle_10" maps to 7 and then to scene 19. An unknown id leaves sceneForPuzzle
                // at 0.
                switch (puzzleValue)
                {
                    case 0:
                        sceneForPuzzle = 13;
                        break;

                    case 1:
                        sceneForPuzzle = 14;
                        break;

                    case 2:
                        sceneForPuzzle = 15;
                        break;

                    case 3:
                        sceneForPuzzle = 16;
                        break;

                    case 4:
                        sceneForPuzzle = 17;
                        break;

                    case 5:
                        sceneForPuzzle = 18;
                        break;

                    case 6:
                        sceneForPuzzle = 20;
                        break;

                    case 7:
                        sceneForPuzzle = 19;
                        break;

                    case 8:
                        sceneForPuzzle = 21;
                        break;

                    case 9:
                        sceneForPuzzle = 22;
                        break;

                    case 10:
                        sceneForPuzzle = 23;
                        break;

                    case 11:
                        sceneForPuzzle = 24;
                        break;

                    case 12:
                        sceneForPuzzle = 25;
                        break;

                    case 13:
                        sceneForPuzzle = 26;
                        break;

                    case 14:
                        sceneForPuzzle = 27;
                        break;
                }

            }
        }

        if (sceneForPuzzle == 0)
        {
            yield return null;
        }

        EventManager.Instance.QueueEvent(new ChangeSceneEvent(sceneForPuzzle));

        // Ids that contain "pre" are pre-puzzle scenes. They start no analytics puzzle timer and
        // raise no PuzzleStartEvent.
        if (!puzzleSceneId.Contains("pre"))
        {
            AnalyticsController.instance.StartPuzzle();

            EventManager.Instance.QueueEvent(new PuzzleStartEvent());
        }

        // OnSceneEvent's puzzle branch and OnPuzzleEndEvent's analytics call both read
        // pendingSceneId. playingPuzzle lets the fallback branch handle this scene's start.
        pendingSceneId = puzzleSceneId;
        playingPuzzle = true;
        playbackScene = false;

        while (!playbackScene)
        {
            yield return null;
        }
    }

    [YarnCommand("ChangeChapter")]
    public void ChangeChapter(string chapterId, string nodeId)
    {
        // The chapter and node are saved to Yarn variables at once, but the script only switches
        // when OnChapterCompleteEvent sees playNextChapter set.
        variableStorage.SetValue("$CurrentChapterFile", new Yarn.Value(chapterId));
        variableStorage.SetValue("$CurrentChapterStartNode", new Yarn.Value(nodeId));
        pendingChapterId = chapterId;
        pendingNodeId = nodeId;
        playNextChapter = true;
    }

    [YarnCommand("ContinueGame")]
    public void ContinueGame()
    {
        // Restarts the dialogue at the chapter and node stored in player prefs, without shuffling.
        ContinueYarnScriptExecution();
    }

    [YarnCommand("ContinueGameAfterComebackRoomView")]
    public void ContinueGameAfterComebackRoomView()
    {
        ContinueYarnScriptExecution();
    }
    #endregion Yarn commands

    #region Other public methods

    public void DebugPlaybackSceneEnded()
    {
        playbackScene = true;
    }

    /// <summary>
    /// Returns a copy of the struct. Changes made by the caller do not reach currentInterlude.
    /// </summary>
    public InterludeSceneInfo GetInterludeInfo()
    {
        return currentInterlude;
    }

    /// <summary>
    /// Ends the wait of PlayInterludeScene or PlayScriptedRoomScene, which check the flag once per
    /// second.
    /// </summary>
    public void TriggerInterludeEnd()
    {
        playbackScene = true;
    }

    public void PessoaSentenceEnded()
    {
        playbackScene = true;
    }

    public void CreditsEnded()
    {
        playbackScene = true;
    }

    public void FinaleEnded()
    {
        playbackScene = true;
    }

    /// <summary>
    /// Delays by one second through DOTween, then marks the photo puzzle as bypassed and saves the
    /// storage if it needs saving.
    /// </summary>
    public void SetAvoidFotoPuzzle()
    {
        DOVirtual.DelayedCall(1, () =>
        {
            DoSaveAvoidFotoPuzzle();
        });
    }

    private void DoSaveAvoidFotoPuzzle()
    {
        variableStorage.SetValue("$bypassFotoPuzzle", new Yarn.Value("yes"));
        variableStorage.SaveIfNeeded();
    }

    public void TriggerInterludePause()
    {
    }

    public void TriggerStatsViewEnd()
    {
        playbackScene = true;
    }

    #endregion Other public methods

    #region internal methods

    private void SetCameraToOrigin()
    {
        Camera.main.transform.position = originalCameraPosition;
    }

    /// <summary>
    /// Waits the given delay in seconds, then plays the effect by name. Started without being
    /// awaited, it runs beside the animation.
    /// </summary>
    System.Collections.IEnumerator playSoundFX(string soundFX, float delay)
    {
        yield return new WaitForSeconds(delay);
        GeneralAudioHolder.instance.PlayEffect(soundFX);
    }

    private void DoShowCursor()
    {
        if (PlatformsWrapper.instance != null)
        {
        }
    }

    private void DoHideCursor()
    {
        if (PlatformsWrapper.instance != null)
        {
        }
    }

    private bool HasLongTimeSinceLastPlayed()
    {
        double seconds = SecondsSinceLastPLayed();
        bool hasLongTimeSinceLastPlayed = (seconds > TimingValues.LONG_TIME_SINCE_LAST_PLAYED_SECONDS);

        return false;
    }

    private bool IsCharacterDead()
    {
        double seconds = SecondsSinceLastPLayed();
        bool isCharacterDead = (seconds > TimingValues.CHARACTER_DEAD_SECONDS);

        return false;
    }

    /// <summary>
    /// "Unset" means no session end was stored, and the result is then 0. Otherwise the stored
    /// string is an Int64 from DateTime.ToBinary, and the result is the seconds between it and
    /// TimeController's current time. A non-numeric string makes Convert.ToInt64 throw.
    /// </summary>
    private double SecondsSinceLastPLayed()
    {
        double totalSeconds = 0;

        string lastSessionEndDateBinary = PlayerPrefsUtils.RetrieveLastSessionEndDate();
        if (lastSessionEndDateBinary != "Unset")
        {
            Int64 lastSessionEndDateBinaryValue = Convert.ToInt64(lastSessionEndDateBinary);
            DateTime lastSessionEndDate = DateTime.FromBinary(lastSessionEndDateBinaryValue);
            TimeSpan timeSpan = TimeController.instance.GetSecureNow().Subtract(lastSessionEndDate);
            totalSeconds = timeSpan.TotalSeconds;
        }

        return totalSeconds;
    }

    private void ContinueYarnScriptExecution()
    {
        string currentChapter = PlayerPrefsUtils.RetrieveChapter();
        string currentNode = PlayerPrefsUtils.RetrieveNode();

        Debug.LogError("Hacemos la llamada externa a ChangeScript de DialogueRunner por CONTINUE YARN SCRIPT EXECUTION con currentChapter: " + currentChapter);
        dialogRunner.ChangeScript(currentChapter, currentNode, false);
    }

    /// <summary>
    /// Chooses where the dialogue starts. A first run seeds the trust and poem variables and starts
    /// at scriptName and startNode. A saved run resumes its chapter, or the "Dead" script if the
    /// comeback time was excessive. A saved interlude is resumed with its remaining time reduced by
    /// the time away.
    /// </summary>
    private void StartYarnScriptExecution()
    {
        isInterludeSkipped = false;

        bool hasCompleteGameOnce = TrophyController.instance.HasCompletedGameOnce();

        // A player who has finished the game once gets $gameCompleted set to "yes" in global
        // storage, if it is not already, and the Xbox chat info flag.
        if (hasCompleteGameOnce)
        {
            if (variableStorage.GetGlobalValue("$gameCompleted").AsString != "yes")
            {
                variableStorage.SetGlobalValue("$gameCompleted", new Yarn.Value("yes"));
            }
            variableStorage.SetValue("$CanShowXboxInfoInChat", new Yarn.Value(true));
        }

        TrophyController.instance.CheckAchievementsOnStart();

        PersistentDataController.instance.StartPlayingCallback();

        statusString = variableStorage.GetValue("$CharacterStatus").AsString;

        string characterWebcamAnimationSet = variableStorage.GetValue("$CharacterWebcamAnimationSet").AsString;

        // "null" is the text value that means no set was saved. Any other value is reapplied to
        // the animator before the script runs.
        if (characterWebcamAnimationSet != "null")
        {
            characterAnimator.ForceAnimationSetChange(characterWebcamAnimationSet);
        }

        string currentChapter = PlayerPrefsUtils.RetrieveChapter();
        string currentNode = PlayerPrefsUtils.RetrieveNode();

        Debug.Log(">>>>>>>>>> currentChapter: " + currentChapter + " currentNode :" + currentNode);

        if (startFromFixedNode)
        {
            currentChapter = scriptName;
            currentNode = startNode;
            PlayerPrefsUtils.StoreCurrentStep(0);
        }

        Debug.Log("FlowController - LoadSavedData currentChapter = " + currentChapter + " currentNode = " + currentNode);

        if (currentChapter != "Unset")
        {
            // A saved chapter without a saved node starts at "E_0".
            if (currentNode == "Unset")
            {
                currentNode = "E_0";
            }

            bool characterDead = false;

            string timeComeback = instance.variableStorage.GetValue("$TimeComeback").AsString;
            // Any of the three EXCESSIVE values sends the player to the "Dead" script at "E_0"
            // instead of the saved chapter.
            if(timeComeback == "EXCESSIVE_1" || timeComeback == "EXCESSIVE_2" || timeComeback == "EXCESSIVE_3")
            {
                characterDead = true;
            }

            Debug.Log("[StartYarnScriptExecution] timeComeback " + timeComeback +" characterDead:  "+characterDead);
            if (!characterDead)
            {
                bool isInterlude = instance.variableStorage.GetValue("$IsInterlude").boolValue;
                Debug.Log("[StartYarnScriptExecution] isInterlude " + isInterlude);

                if (!isInterlude)
                {
                    // Needs an object tagged DebugCanvas with a DebugMenuController in the scene.
                    // FindGameObjectWithTag returns null when none exists, and this line then
                    // throws.
                    bool configurationLoaded = GameObject.FindGameObjectWithTag("DebugCanvas").GetComponent<DebugMenuController>().configurationLoaded;
                    // Options are shuffled only when the start is neither fixed nor taken from a
                    // loaded debug configuration.
                    bool shuffle = (!startFromFixedNode && !configurationLoaded);

                    Debug.LogError("Hacemos la llamada externa a ChangeScript de DialogueRunner por STARTYARNSCRIPTEXECUTION con currentChapter: " + currentChapter);

                    dialogRunner.ChangeScript(currentChapter, currentNode, shuffle);

                }
                else
                {
                    isInterludeSkipped = true;

                    int timeAwayInSeconds = PersistentDataController.instance.GetTimeAwaySinceLastSession();
                    int interludeRemainingTime = PersistentDataController.instance.RetrieveInterludeRemainingTime();

                    // Time away is taken off the stored interlude time and clamped at zero. With
                    // 600 s left and 900 s away the result is -300, which is stored as 0.
                    int newRemainingTime = interludeRemainingTime - timeAwayInSeconds;
                    if (newRemainingTime < 0)
                    {
                        newRemainingTime = 0;
                    }

                    //NOTE: here we can "skip" a short interlude since time away would be greater than
                    //the remaining time of the stored one (interludeRemainingTime - timeAwayInSeconds < 0)
                    PersistentDataController.instance.StoreInterludeRemainingTime(newRemainingTime);

                    Debug.LogError("Hacemos la llamada externa a ChangeScript de DialogueRunner por INTERVALO con currentChapter: " + currentChapter);
                    Debug.Log("[StartYarnScriptExecution] dialogRunner.ChangeScript currentChapter " + currentChapter +" currentNode:  "+currentNode);
                    dialogRunner.ChangeScript(currentChapter, currentNode, false);
                }
            }
            else //character dead
            {
                dialogRunner.ChangeScript("Dead", "E_0", false);
            }

        }
        else
        {
            Debug.LogError("No chapter stored, might be first time you play!");

            // First-run defaults: bonding and both trust histories at "0", an empty poem list and
            // the poem block set to "Chapter0".
            instance.variableStorage.SetValue("$bonding", new Yarn.Value("0"));
            string trustLevelHistory = "0";
            instance.variableStorage.SetValue("$trustLevelHistory", new Yarn.Value(trustLevelHistory));
            instance.variableStorage.SetValue("$currentTrustLevelHistory", new Yarn.Value(trustLevelHistory));
            instance.variableStorage.SetValue("$poemSentences", new Yarn.Value(string.Empty));
            instance.variableStorage.SetValue("$poemBlockedChapter", new Yarn.Value("Chapter0"));

            Debug.LogError("Hacemos la llamada externa a ChangeScript de DialogueRunner por INICIO PARTIDA con currentChapter: " + currentChapter);

            // The start comes from the inspector fields, because currentChapter is "Unset" here.
            dialogRunner.ChangeScript(scriptName, startNode, false);
        }
    }

    void LoadKillScene(string sceneId, string environmentPrefab)
    {
        // Needs an object tagged "Holder" in the loaded scene. The environment prefab path is
        // built from the name passed to PlayKillScene.
        Transform holderTransform = GameObject.FindGameObjectWithTag("Holder").transform;
        GameObject environmentSceneObj = Instantiate(Resources.Load("Prefabs/DeathScenes/Environment/" + environmentPrefab)) as GameObject;
        environmentSceneObj.transform.SetParent(holderTransform, false);
        // The death plays from the environment's clip; its last frame starts the kill scene (OnEnd).
        currentMovieClip = environmentSceneObj.GetComponentInChildren<GAFMovieClip>();
        // A prefab without a GAF clip gets no end trigger, so nothing here ends the wait of
        // PlayKillScene.
        if (currentMovieClip != null) currentMovieClip.addTrigger(OnEnd, currentMovieClip.getFramesCount());
    }

    void LoadCutScene(string sceneId)
    {
        // Loads the prefab named exactly like the scene id from Resources/Prefabs/CutScenes.
        GameObject cutSceneObj = Instantiate(Resources.Load("Prefabs/CutScenes/" + sceneId)) as GameObject;
        if (cutSceneObj == null)
        {

        }

        GameObject holder = GameObject.FindGameObjectWithTag("Holder");
        Transform holderTransform = holder.transform;

        cutSceneObj.transform.parent = holderTransform;
        cutSceneObj.transform.localScale = new Vector3(1, 1, 1);

        float perfectPixelsValue = PerfectPixel.scale;

        float x, y, z;
        // The position scales with PerfectPixel.scale. With scale 2 the clip sits at (-190, 128,
        // 0).
        x = -(95.0f * perfectPixelsValue);
        y = 64 * perfectPixelsValue;
        z = 0;
        Vector3 pos = new Vector3(x, y, z);
        cutSceneObj.transform.position = pos;

        currentMovieClip = cutSceneObj.GetComponent<GAFMovieClip>();
        // The trigger on the final frame calls OnEnd. That ends the wait of PlayCutScene, because
        // playingKillScene is false there.
        currentMovieClip.addTrigger(OnEnd, currentMovieClip.getFramesCount());

        HaloController haloController = holder.GetComponent<HaloController>();
        haloController.SetCutScene(sceneId);

        string languageSufix = "en";
        // Only CS_1_1 gets a title overlay. Catalan, Spanish and Chinese keep their own code,
        // zh-tw uses the zh prefab, and every other language uses "en".
        if (sceneId == "CS_1_1")
        {
            switch (LocalizationManager.CurrentLanguageCode)
            {
                case "ca":
                case "es":
                case "zh":
                    languageSufix = LocalizationManager.CurrentLanguageCode;
                    break;
                case "zh-tw":
                    languageSufix = "zh";
                    break;
            }

            GameObject cutSceneObj2 = Instantiate(Resources.Load("Prefabs/CutScenes/CS_1_1_titles_" + languageSufix)) as GameObject;
            // The overlay is not parented, so its local position is its world position. With scale
            // 4 it gets scale (1, 1, 10) and position (-380, 256, 10), the same x and y as the
            // clip with z set to 10.
            float value = 1.0f * (perfectPixelsValue / 4f);
            cutSceneObj2.transform.localScale = new Vector3(value, value, 10);
            x = -(190.0f * perfectPixelsValue) / 2f;
            y = (128.0f * perfectPixelsValue) / 2f;
            Vector3 pos2 = new Vector3(x, y, 10);
            cutSceneObj2.transform.localPosition = pos2;
        }

        // Connects the cutscene's sound effects to the clip just loaded, keyed by scene id.
        cutscenesSoundFXController.SetUpCutScene(currentMovieClip, sceneId);
    }


    #endregion internal methods

    /// <summary>
    /// Written by the interlude, room and kill scene commands and read by other code through
    /// GetInterludeInfo or directly, since the field is public.
    /// </summary>
    public InterludeSceneInfo currentInterlude;

    private CutScenesSoundFXController cutscenesSoundFXController;
    /// <summary>
    /// Set by PlayStartChapterScene and shown in the chapter title when the CHAPTER_SCENE
    /// interaction event arrives.
    /// </summary>
    private int chapterNum;
    public string pessoaSentenceID;
    private uint achievementCompletePercent;
    /// <summary>
    /// Makes only the first MAIN_SCENE start run StartYarnScriptExecution.
    /// </summary>
    private bool yarnScriptExecuted;

    /// <summary>
    /// Static and built on first use by PlayPuzzleScene. Its capacity of 15 matches the fifteen
    /// puzzle ids it holds.
    /// </summary>
    private static Dictionary<string, int> roomPuzzleSceneDictionary;
}
