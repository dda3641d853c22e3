/*
 * Sets up each scene of the house from the FlowController's current interlude info. Room and kill
 * scenes load an ActionSequence asset that configures the house, camera, character, firefly and
 * cat, and kill scenes also get a death canvas and scene-specific death props. Other types load an
 * InterludeConfiguration, hand its animator controller to interludeMachine, and count
 * remainingSeconds down in Update until InterludeEnded hands control back to the FlowController. A
 * static instance keeps a single controller, and without a FlowController Awake runs a fixed room
 * scene followed by a garbage death scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class InterludeController : MonoBehaviour {
    /// <summary>
    /// Set by the first controller to pass the Awake check; any later copy destroys its own
    /// GameObject.
    /// </summary>
    public static InterludeController instance;

    [HideInInspector]
    public bool isInterlude;

    [Header("Entities in Scene")]
    public CharacterActionSelector characterActionSelector;
    public CharacterMovement characterMovement;
    public CatActionSelector catActionSelector;
    public CatAnimation catAnimation;
    public CatMovement catMovement;
    public HouseController houseController;
    public ElementsController elementsController;
    public GameObject fireFlyGameObject;
    public Canvas warningMessageCanvas;


    [Header("Interlude State")]
    public HouseId currentHouseId;
    /// <summary>
    /// Seconds left in a timed interlude, decremented once per elapsed second while
    /// countingInterludeTime is true.
    /// </summary>
    public int remainingSeconds;

    [Header("Death Scene variables")]
    public GameObject deathCanvasPrefab;

    [Header("Interlude")]
    public Animator interludeMachine;
    public SpriteRenderer skyImage;
    public GameObject holder;

    #region Internal

    private FlowController.InterludeSceneInfo currentInterludeInfo;
    /// <summary>
    /// True only while a timed interlude with time left is running.
    /// </summary>
    private bool countingInterludeTime = false;
    /// <summary>
    /// Carries fractional seconds across frames for the countdown.
    /// </summary>
    private float currentSecondStayed = 0;

    private ActionSequence actionSequence;
    private InterludeConfiguration interludeConfig;

    private DeathScript deathScript;

    private const float DEATH_UI_DELAY = 1f;
    private string SKY_NO_COLOR = "#000000";
    private string SKY_COLOR = "#070218";
    #endregion

    #region Monobehaviour methods

    // Use this for initialization
    void Awake() {
        // If another controller is already registered, this one removes its own GameObject.
        if (FindObjectsOfType(typeof(InterludeController)).Length > 1 && instance != null) {
            if (instance != this) {
                Destroy(gameObject);
            }
        } else {
            instance = this;

            EventManager.Instance.AddListener<InterludeAnimationEvent>(
                OnInterludeAnimationEvent);

			if (FlowController.instance) {
                Initialize();
            } else {
                // Fallback used without a FlowController: it plays a fixed room scene and then a
                // fixed death scene.
                string roomID = "";
                string deathId = "";

                roomID = "RS_PeelingWallpaper";
				currentInterludeInfo.type = FlowController.InterludeType.ROOM_SCENE;
                // The death-scene load below reconfigures the same house, camera, character and
                // cat, so its settings are the ones left in place.
                LoadActionSequence(roomID);

                deathId = "DS_DeathByGarbage";
                currentInterludeInfo.type = FlowController.InterludeType.KILL_SCENE;


                // The type was set to KILL_SCENE just above, so the death canvas is always created
                // here.
                if (currentInterludeInfo.type == FlowController.InterludeType.KILL_SCENE) {
                    GameObject deathCanvas = Instantiate(deathCanvasPrefab);
                    deathScript = deathCanvas.GetComponent<DeathScript>();
                }

                LoadDeathComponents(deathId);
                LoadActionSequence(deathId);
            }
        }
    }
	void OnDestroy(){
		if (EventManager.Instance != null) {
			EventManager.Instance.RemoveListener<InterludeAnimationEvent>(
				OnInterludeAnimationEvent);
		}
	}

    private void OnInterludeAnimationEvent(InterludeAnimationEvent e) {
        if (e.eventID == InterludeAnimationEvent.EventID.ABYSS_SHOW) {
            // Uses the same abyss placement as the "DS_DeathByAbyss" case in LoadDeathComponents,
            // and also sets a maximum duration of 100. The firefly is sent toward the greenhouse
            // right away, and the interlude ends three seconds later.
            GameObject abyss = Instantiate(Resources.Load("Prefabs/DeathScenes/Abyss/PrefabAbyss")) as GameObject;
            abyss.transform.SetParent(holder.transform);
            abyss.transform.localPosition = new Vector3(-422, 168, 0);
            abyss.transform.localScale = new Vector3(1, 1, 0);
            abyss.GetComponent<DeathAbyss>().character = characterActionSelector.gameObject;
            abyss.GetComponent<DeathAbyss>().ChangeMaxDuraction(100f);

            // wait 3 seconds
            DG.Tweening.DOVirtual.DelayedCall(3f, () => {
                // Then end the interlude.
                InterludeEnded();
            });
			fireFlyGameObject.GetComponent<SteeringBehavior>().MoveToGreenhouseFromAttic();
        }
    }

    private void LoadDeathComponents(string actionSequenceId) {
        // Spawns the props a death scene needs, and ids not listed here spawn nothing. The abyss
        // and garbage prefabs go under holder at fixed local positions, while the arcade and
        // fire-statue prefabs are created inactive with no parent set.
        switch (actionSequenceId) {
            case "DS_DeathByAbyss":
                GameObject abyss = Instantiate(Resources.Load("Prefabs/DeathScenes/Abyss/PrefabAbyss")) as GameObject;
                abyss.transform.SetParent(holder.transform);
                abyss.transform.localPosition = new Vector3(-422, 168, 0);
                abyss.transform.localScale = new Vector3(1, 1, 0);
                abyss.GetComponent<DeathAbyss>().character = characterActionSelector.gameObject;
                break;
            case "DS_DeathByGarbage":
                GameObject garbage = Instantiate(Resources.Load("Prefabs/DeathScenes/Garbage/GarbageDeath")) as GameObject;
                garbage.transform.SetParent(holder.transform);
                garbage.transform.localPosition = new Vector3(-31.5f, -965, 0);
                garbage.transform.localScale = new Vector3(1, 1, 0);
                break;
            case "DS_DeathByArcade":
                GameObject dBArcade = Instantiate(Resources.Load("Prefabs/DeathScenes/Arcade/DeathByArcade")) as GameObject;
                dBArcade.SetActive(false);
                break;
            case "DS_DeathByFireStatues":
                GameObject dBStatues = Instantiate(Resources.Load("Prefabs/DeathScenes/FireStatues/DeathByFireStatues")) as GameObject;
                dBStatues.SetActive(false);
                break;

        }
    }

    private void OnSceneEvent(SceneEvent e) {
    }

    // Update is called once per frame
    void Update () {
        if (countingInterludeTime) {
            currentSecondStayed += Time.deltaTime;
            // Subtracting one instead of zeroing keeps the remainder: frames adding up to 1.02 s
            // decrement once and carry 0.02. At most one second is taken per frame, so a 2.5 s
            // frame decrements once and carries 1.5 s into the next frame, which decrements again.
            if (currentSecondStayed >= 1f) {
                currentSecondStayed -= 1;
                remainingSeconds--;
               if (remainingSeconds <= 0) {
                   // Counting stops before InterludeEnded is called, so it is called only once.
                   countingInterludeTime = false;
                   InterludeEnded();
               }
            }
        } else {
        }

    }

    #endregion

    #region Internal

    private void Initialize() {

        currentInterludeInfo = FlowController.instance.GetInterludeInfo();

        // Room and kill scenes use scripted action sequences; every other interlude type uses a
        // timed interlude configuration.
        if (currentInterludeInfo.type == FlowController.InterludeType.ROOM_SCENE ||
            currentInterludeInfo.type == FlowController.InterludeType.KILL_SCENE) {

            if (currentInterludeInfo.type == FlowController.InterludeType.KILL_SCENE) {
                // The death canvas and props are created before the action sequence is loaded.
                GameObject deathCanvas = Instantiate(deathCanvasPrefab);
                deathScript = deathCanvas.GetComponent<DeathScript>();
                
                LoadDeathComponents(currentInterludeInfo.sceneId);
            }

            LoadActionSequence(currentInterludeInfo.sceneId);
            EventManager.Instance.QueueEvent(new SceneEvent((int)SceneEvent.SceneEventType.SCENE_START, (int)SceneEvent.SceneType.INTERLUDE_SCENE));
        } else {
            // Done-once dialogue variables are reset only when a timed interlude starts.
            FlowController.instance.variableStorage.ResetDoneOnceVariables();

            LoadInterludeConfiguration(
                currentInterludeInfo.sceneId,
                currentInterludeInfo.remainingSeconds);
        }
    }

    /// <summary>
    /// Announces the scene id and turns interlude timing off. It then sets up the firefly, house,
    /// elements, camera, character, scripted actions and cat from the ActionSequence asset, and
    /// finally queues SCENE_START.
    /// </summary>
    private void LoadActionSequence(string actionSequenceId) {

		//With interludes, we don't need a warning
        warningMessageCanvas.gameObject.SetActive(false);
    
        // FountainController listens for this event and destroys itself on "RS_FountainExit".
        EventManager.Instance.QueueEvent(new ScriptedRoomSceneStartsEvent(actionSequenceId));

        isInterlude = false;
        countingInterludeTime = false;

        // The asset path depends on the type. For example, kill scene "DS_DeathByGarbage" loads
        // "ScriptedData/DeathScenes/DS_DeathByGarbage_ACTION_SEQUENCE", while room scenes read
        // from "ScriptedData/RoomScenes/".
        if (currentInterludeInfo.type == FlowController.InterludeType.ROOM_SCENE) {
            actionSequence =
            (ActionSequence)Resources.Load("ScriptedData/RoomScenes/" +
                actionSequenceId + "_ACTION_SEQUENCE");
        } else {
            actionSequence =
            (ActionSequence)Resources.Load("ScriptedData/DeathScenes/" +
                actionSequenceId + "_ACTION_SEQUENCE");
        }


		fireFlyGameObject.GetComponent<SteeringBehavior>().SetupInitialBehaviour(actionSequence.fireflyBehaviour);
        houseController.ConfigureHouse(
            actionSequence.house.houseId,
            actionSequence.house.usePathfinding,
            actionSequence.house.pathfindingConfiguration,
			actionSequence.house.onlyRoomIfNotPathfinding);
        elementsController.ConfigureElementsForSequenceID(actionSequenceId);
        SimpleCameraEventsController.instance.SetupCameraForId(actionSequenceId, isInterlude);
        currentHouseId = actionSequence.house.houseId;

        characterMovement.SetInitialOrientation(actionSequence.initialCharacterOrientation);
        characterMovement.SetInitialPosition(actionSequence.initialCharLocalPosition);
		characterMovement.SetMovementType(actionSequence.charMovementType);

		// A hidden firefly is deactivated; any other behaviour starts the firefly at the
		// character's initial position.
		if (actionSequence.fireflyBehaviour == FIREFLY_BEHAVIOURS.FIREFLY_HIDDEN) {
			fireFlyGameObject.SetActive(false);
		} else {
			fireFlyGameObject.GetComponent<SteeringBehavior>().SetInitialPosition(actionSequence.initialCharLocalPosition);
		}

        // Splits each sequence entry into three parallel arrays of equal length and the same
        // order, as ConfigureScriptedActionSequence takes them.
        ScriptableActionConfiguration[] sactions =
            new ScriptableActionConfiguration[actionSequence.sequence.Length];
        float[] sdurations = new float[actionSequence.sequence.Length];
        bool[] playInmediately = new bool[actionSequence.sequence.Length];
        for (int i = 0; i < actionSequence.sequence.Length; ++i) {
            sactions[i] = actionSequence.sequence[i].actionConfiguration;
            sdurations[i] = actionSequence.sequence[i].duration;
            playInmediately[i] = actionSequence.sequence[i].playInmediately;
        }
        characterActionSelector.ConfigureScriptedActionSequence(
            sactions, sdurations, actionSequence.house.houseId, playInmediately);

        catActionSelector.SetRoom(actionSequence.catRoom);
        // A scripted cat config replaces the automatic behaviour: the cat is placed, and 0.1 s
        // later it plays the configured animation, which is also recorded as prevAnimation.
        // Without a config, automatic behaviour restarts only if the cat selector is active and
        // enabled.
        if (actionSequence.cat != null) {
            ScriptableCatConfiguration c = actionSequence.cat;
            catActionSelector.StopAutomaticBehavior();
            catMovement.SetInitialPosition(c.initialCatLocalPosition);

            DG.Tweening.DOVirtual.DelayedCall(0.1f, () => {
                catActionSelector.prevAnimation = c.animationToRun;
                catAnimation.PlayAnimation(c.animationToRun);
            });
        } else if (catActionSelector.isActiveAndEnabled) {
            catActionSelector.StartAutomaticBehavior();
        }

        EventManager.Instance.QueueEvent(new SceneEvent((int)SceneEvent.SceneEventType.SCENE_START, (int)SceneEvent.SceneType.INTERLUDE_SCENE));
    }

    private void SetupSkyColor() {
        var chapterString = PlayerPrefsUtils.RetrieveChapter();
        var exteriorSkyColor = SKY_NO_COLOR;
        // Chapters 1 to 8 keep SKY_NO_COLOR; any other stored chapter string, including
        // unrecognised ones, gets SKY_COLOR.
        switch (chapterString) {
            case "Chapter1":
            case "Chapter2":
            case "Chapter3":
            case "Chapter4":
            case "Chapter5":
            case "Chapter6":
            case "Chapter7":
            case "Chapter8":
                break;
            default:
                exteriorSkyColor = SKY_COLOR;
                break;
        }
        ChangeSkyColor(exteriorSkyColor);
    }

    private void ChangeSkyColor(string skyColor) {
        skyImage.color = HexUtility.hexToColor(skyColor);
    }

    /// <summary>
    /// Configures a timed interlude. With remainingSeconds at zero it loads the "_END" variant and
    /// does not count down; otherwise it counts down and shows an exit canvas in time-interval
    /// mode.
    /// </summary>
    private void LoadInterludeConfiguration(string interludeConfigId, int remainingSeconds) {
        warningMessageCanvas.gameObject.SetActive(true);
        isInterlude = true;
        countingInterludeTime = true;
        this.remainingSeconds = remainingSeconds;
        if (this.remainingSeconds == 0 ) {
            // For example, "INTERLUDE_4_5" with 0 seconds loads
            // "ScriptedData/InterludeScenes/INTERLUDE_4_5_END_CONFIG", and the camera is also set
            // up for the suffixed id.
            interludeConfigId += "_END";
            countingInterludeTime = false;
        } else {
            GameObject exitCanvas = Instantiate(Resources.Load("Prefabs/Exit/ExitCanvas")) as GameObject;
            exitCanvas.GetComponentInChildren<WarningExit>().ChangeToTimeInterval();
            exitCanvas.SetActive(true);
        }
        interludeConfig =
            (InterludeConfiguration)Resources.Load("ScriptedData/InterludeScenes/" +
                interludeConfigId + "_CONFIG");

        houseController.ConfigureHouse(
            interludeConfig.house.houseId,
            interludeConfig.house.usePathfinding,
            interludeConfig.house.pathfindingConfiguration,
            interludeConfig.house.onlyRoomIfNotPathfinding);
        SimpleCameraEventsController.instance.SetupCameraForId(interludeConfigId, isInterlude);
        currentHouseId = interludeConfig.house.houseId;

        catActionSelector.SetRoom(interludeConfig.catRoom);
        if (catActionSelector.isActiveAndEnabled) {
            catActionSelector.StartAutomaticBehavior();
        }


        // The configuration's animator controller drives the interlude, and the RandomIndex
        // integer and StartExecution trigger set below choose what it plays.
        interludeMachine.runtimeAnimatorController = interludeConfig.interludeModel;

        if (!countingInterludeTime) {
            int numberOfEndingVaritations = interludeConfig.numberOfAlternativeStarts;
            // Random.Range with ints excludes the upper bound, so 3 alternatives give 0, 1 or 2,
            // and 0 alternatives give 0.
            int indexToPlay = Random.Range(0, numberOfEndingVaritations);
            interludeMachine.SetInteger("RandomIndex", indexToPlay);

            if (interludeConfigId == "INTERLUDE_4_5_END") {
                elementsController.HideMainDesk();
            }

        }
        else {
            bool runNormalSequence = true;
            if (FlowController.instance) {
                // A disruption recorded in the dialogue variables overrides the normal start. A
                // non-zero transition id becomes RandomIndex, switches on the character's
                // forced-interval flag and places the character at the stored X/Y. InterludeEnded
                // overwrites these variables.
                if (FlowController.instance.variableStorage.GetValue("$InterludeDisruptionTransitionID") != Yarn.Value.NULL) {
                    var transitionID = FlowController.instance.variableStorage.GetValue("$InterludeDisruptionTransitionID").AsNumber;
                    if (transitionID != 0) {
                        characterActionSelector.isIntervalForced = true;
                        interludeMachine.SetInteger("RandomIndex", (int)transitionID);
                        float disruptionX = FlowController.instance.variableStorage.GetValue("$InterludeDisruptionPositionX").AsNumber;
                        float disruptionY = FlowController.instance.variableStorage.GetValue("$InterludeDisruptionPositionY").AsNumber;
                        characterMovement.SetInitialPosition(new Vector3(disruptionX, disruptionY, 0));
                        runNormalSequence = false;
                    }
                } else {
                }
            } else {
            }

            if (runNormalSequence) {
                // When the remaining time differs from the original interlude time, the interlude
                // is resuming, so a random alternative start is chosen if any exist. A fresh
                // interlude, or one with no alternatives, fires StartExecution instead.
                if (currentInterludeInfo.originalInterludeTime != this.remainingSeconds && interludeConfig.numberOfAlternativeStarts > 0) {
                    int numberOfStartVariations = interludeConfig.numberOfAlternativeStarts;
                    int indexToPlay = Random.Range(0, numberOfStartVariations);
                    interludeMachine.SetInteger("RandomIndex", indexToPlay);
                } else {
                    interludeMachine.SetTrigger("StartExecution");
                    if (interludeConfigId == "INTERLUDE_4_5") {
                        elementsController.HideMainDesk();
                    }
                }
            }
        }
    }

    #endregion

    public bool GetCountingInterludeTime() {
        return countingInterludeTime;
    }

    public void InterludeEnded() {
        // Kill scenes, and runs without a FlowController, do nothing here. Otherwise the interlude
        // UI and chat tab are shown, and the FlowController is told the interlude ended. The three
        // disruption variables are then overwritten with a default Yarn.Value.
        if (currentInterludeInfo.type != FlowController.InterludeType.KILL_SCENE && FlowController.instance != null) {
            ShowInterlude.DoShowInterlude();
            UserInterfaceController.instance.ShowChatTab();
			FlowController.instance.TriggerInterludeEnd();

            FlowController.instance.variableStorage.SetValue("$InterludeDisruptionPositionX", new Yarn.Value());
            FlowController.instance.variableStorage.SetValue("$InterludeDisruptionPositionY", new Yarn.Value());
            FlowController.instance.variableStorage.SetValue("$InterludeDisruptionTransitionID", new Yarn.Value());

        }
    }

    public void ShowDeathSceneUserInterface() {
        // The kill buttons appear after DEATH_UI_DELAY, which is 1 s. deathScript is assigned only
        // for kill scenes.
        StartCoroutine(ShowDeathSceneUserInterfaceDelayed(DEATH_UI_DELAY));
    }

    private IEnumerator ShowDeathSceneUserInterfaceDelayed(float delay) {
        yield return new WaitForSeconds(delay);
        deathScript.ShowKillButtons();
    }
}
