/*
 * Drives a single character through one of two modes, chosen each frame: a scripted room sequence
 * that plays actionArray in order with fixed hold times, and an interlude that picks actions from
 * a pool, with optional idle breaks, until a count is reached or a last action is requested. Each
 * target action becomes a task list that runs one task at a time: a stand-up or static animation,
 * room-to-room traversal from pathfinding, then the room's own action tasks. A task ends when
 * currentActionTaskFinished is set by the animation-finished callback or by
 * TriggerActionTaskFinished. Once the list is done, the action is held for a timed duration before
 * the next list is filled. Start with ConfigureActionPool or ConfigureScriptedActionSequence, and
 * set up the random-chance idle pool after ConfigureIdleSystem, because every idle reset zeroes
 * its probability.
 */
using System.Collections.Generic;

using UnityEngine;

public class CharacterActionSelector : MonoBehaviour
{
    //Unity objects
    public static CharacterActionSelector instance;

    [Header("Interface")]
    public CharacterMovement charMovement;
    public CharacterAnimation charAnimation;
    public HouseController house;
    /// <summary>
    /// When set, ConfigureActionPool goes through ForceInitialState instead of filling a task list,
    /// whatever its startExecution argument says.
    /// </summary>
    public bool isIntervalForced;

    [Header("State")]
    public bool runningScriptedSequence;       // True if we are in the room scene, where the character repeats the same actions in sequence each time
    /// <summary>
    /// Gates both Update paths. It is false before configuration, while the initial animation from
    /// ForceInitialState plays, and after the sequence or interlude has ended.
    /// </summary>
    private bool isExecutingActionList;
    public CharacterStateAfterAnim currentAnimState;
    /// <summary>
    /// Selects the entry of actionPoolSettings, scriptedSequenceDurations and playInmediatelyArray
    /// as well as actionArray, so those arrays must run parallel to actionArray.
    /// </summary>
    public int actionArrayIndex;

    public ScriptableActionConfiguration[] actionArray;

    [Header("Scripted Room Scene Configuration")]
    public float[] scriptedSequenceDurations;

    [Header("Interlude Scene Configuration")]
    public bool endedBlockExecution;
    public int numberExecutedActions;
    /// <summary>
    /// ConfigureActionPool defaults this to int.MaxValue, so a block configured without a count
    /// never ends through CheckIfInterludeBlockEnded.
    /// </summary>
    public int totalActionsToExecute;
    public ActionSettings[] actionPoolSettings;
    private float actionDuration;
    /// <summary>
    /// Grows by Time.deltaTime only while the task list is exhausted; the current action ends once
    /// it passes actionDuration.
    /// </summary>
    private float actionTimeCounter;

    [Header("Debug")]
    public ScriptableActionConfiguration currentAction;
    public RoomEnum currentRoomNode;
    public ScriptableActionConfiguration targetAction;
    /// <summary>
    /// Ordered tasks that bring the character to targetAction and perform it. taskListIndex points
    /// at the running task, and reaching Count means every task has run.
    /// </summary>
    public List<ActionTask> taskListToReachTarget;
    private ActionTask currentActionTask;
    private int taskListIndex;
    /// <summary>
    /// Set by the animation callback or TriggerActionTaskFinished, and cleared whenever a task or
    /// animation is started; every stage of both modes advances only when it is true.
    /// </summary>
    private bool currentActionTaskFinished;
    private bool lastActionRequested;
    private bool waitingForLastAction;
    /// <summary>
    /// True when the character is already seated in the target's end state. Only the target's start
    /// animation is queued then, and it is not replayed on arrival.
    /// </summary>
    private bool isStaticAnimation;
    /// <summary>
    /// Marks the extra step in which the target's own start animation plays after the list is done;
    /// see the index decrement in both task-finished handlers.
    /// </summary>
    private bool isPlayingTargetAnimation;
    private bool isPlayingInitialAnimation;
    /// <summary>
    /// Key under which RandomizationController keeps the random order for the current pool.
    /// </summary>
    private string randomArrayName;

    //Idle system:
    private bool useIdleSystem;
    private float idleProbability;
    private float idleMinDuration;
    private float idleMaxDuration;
    private ScriptableActionConfiguration[] idleArray;
    public ActionSettings[] idlePoolSettings;

    private bool idleSystemSetupDone;
    private bool isRunningIdle;
    /// <summary>
    /// Total length of the current idle break, rolled between idleMinDuration and idleMaxDuration
    /// and compared against idleTimeCounter.
    /// </summary>
    private float currentIdleDuration;
    private float idleTimeCounter;
    private bool playingIdleAnimation;
    private float idleActionTimeCounter;
    /// <summary>
    /// Hold time of the current idle clip. Its counter only grows once the clip has reported
    /// finished.
    /// </summary>
    private float idleActionDuration;

    //Truth received
    private HouseId houseID;
    /// <summary>
    /// Per-action flags for the scripted sequence. While null, FillActionListForActionIndex skips
    /// the play-at-once branch.
    /// </summary>
    private bool[] playInmediatelyArray;
    private bool isPoolRandom;

    //DNC animation (segundo ltimo draw, tercer y ltimo anuncio)
    private bool taskEndAnimationplayed;
    private bool taskEndAnimationRunning;

    //TV and Mirror system: 
    private bool characterIsSeated;
    private bool idleHasEndAnimation;
    private bool idleEndAnimationFinished;
    private bool idleEndAnimationRunning;
    //Random Chance Idle system: 
    private ScriptableActionConfiguration[] idleRandomChanceArray;
    private ActionSettings[] idleRandomChancePoolSettings;
    /// <summary>
    /// Percentage chance that an idle pick is replaced from the random-chance pool. Zero disables
    /// it, and ResetIdleSystem sets it back to zero.
    /// </summary>
    private float idleRandomChanceProbability;

    // MonoBehaviour Methods
    void Awake()
    {
        // A second instance that wakes while instance is already set destroys itself. The first to
        // wake becomes the instance and is the only one wired to the animation callback and the
        // camera event.
        if (FindObjectsOfType(typeof(CharacterActionSelector)).Length > 1 && instance != null)
        {
            if (CharacterActionSelector.instance != this)
            {
                Destroy(gameObject);
            }
        }
        else
        {
            instance = this;

            charAnimation.AnimationFinishedCallback += CharacterAnimationFinished;
            EventManager.Instance.AddListener<InterludeCameraEvent>(OnCameraEvent);
        }
    }

    private void OnDestroy()
    {
        if (EventManager.Instance != null)
        {
            EventManager.Instance.RemoveListener<InterludeCameraEvent>(OnCameraEvent);
        }
    }

    void Update()
    {
        // ConfigureScriptedActionSequence sets this mode flag and ConfigureActionPool clears it.
        if (runningScriptedSequence)
        {
            RunScriptedSequence();
        }
        else
        {
            RunInterlude();
        }
    }

    private void OnCameraEvent(InterludeCameraEvent e)
    {
        switch (e.eventID)
        {
            case (InterludeCameraEvent.EventID.RS_ABYSS_FALLING):
                // Expects a CharacterFalling component on the same GameObject.
                CharacterFalling charFalling = gameObject.GetComponent<CharacterFalling>();
                charFalling.doFalling();
                break;
        }
    }

    #region ScriptedSequence

    // Running the scripted sequence (in a repetitive action list without randomization)
    void RunScriptedSequence()
    {
        if (!isExecutingActionList)
        {
            return;
        }

        // With more than one action, the hold timer starts once every task has run. A one-action
        // sequence keeps an empty list, so it waits for currentActionTaskFinished instead. For
        // example, with three actions, action 0 is held for scriptedSequenceDurations[0] straight
        // away because its list is empty, then actions 1 and 2 are walked to and held in turn.
        if ((taskListIndex >= taskListToReachTarget.Count && actionArray.Length > 1) ||
            (currentActionTaskFinished && actionArray.Length == 1))
        {
            actionTimeCounter += Time.deltaTime;

            if (actionTimeCounter > actionDuration)
            {
                DoScriptedSequenceEnded();
            }
        }
        else if (currentActionTaskFinished)
        {
            DoScriptedTaskFinished();
        }
    }

    void DoScriptedSequenceEnded()
    {
        // Past the last action, the sequence stops and InterludeController is told the interlude
        // ended.
        actionArrayIndex++;

        if (actionArrayIndex < actionArray.Length)
        {
            targetAction = actionArray[actionArrayIndex];

            FillActionListForActionIndex(actionArrayIndex);
        }
        else
        {
            isExecutingActionList = false;

            InterludeController.instance.InterludeEnded();
        }
    }

    void DoScriptedTaskFinished()
    {
        taskListIndex++;

        if (taskListIndex < taskListToReachTarget.Count)
        {
            ExecuteTaskFromList();
        }
        else if (!isPlayingTargetAnimation)
        {
            currentAction = targetAction;
            // A NO_ROOM target counts as the CORE room for later pathfinding.
            currentRoomNode = (currentAction.roomNode == RoomEnum.NO_ROOM) ? RoomEnum.CORE : currentAction.roomNode;
            currentAnimState = targetAction.endState;

            if (!isStaticAnimation && currentAction.startAnimation != "NoAnimation")
            {
                charAnimation.PlayAnimation(currentAction.startAnimation);

                // These two names do not wait for a finished flag, so their hold time starts here.
                if (currentAction.startAnimation != "Idle" && currentAction.startAnimation != "AtDesk")
                {
                    currentActionTaskFinished = false;
                    // With N tasks, taskListIndex is N at this point. Dropping it to N-1 keeps
                    // RunScriptedSequence off the hold timer and sends the next finished flag back
                    // into this method. There ++ makes it N again, the last branch runs and leaves
                    // it at N+1, and the timer starts.
                    taskListIndex--;

                    isPlayingTargetAnimation = true;
                }
                else
                {
                    // Needs a duration entry for every action position.
                    actionDuration = scriptedSequenceDurations[actionArrayIndex];
                    actionTimeCounter = 0.0f;
                }
            }
        }
        else if (currentActionTaskFinished)
        {
            isPlayingTargetAnimation = false;
            taskListIndex++;

            actionDuration = scriptedSequenceDurations[actionArrayIndex];
            actionTimeCounter = 0.0f;
        }
    }

    #endregion ScriptedSequence

    #region Interlude

    // Playing the Interlude character actions
    void RunInterlude()
    {
        if (!isExecutingActionList)
        {
            // ForceInitialState leaves execution off until its animation reports finished; from
            // the next frame the regular loop takes over.
            if (isPlayingInitialAnimation && currentActionTaskFinished)
            {
                isPlayingInitialAnimation = false;
                isExecutingActionList = true;
            }

            return;
        }

        if (taskEndAnimationRunning)
        {
            return;
        }

        if (taskListIndex >= taskListToReachTarget.Count)
        {
            // After the hold expires, this block repeats every frame until something refills the
            // list, which is how RunIdleSystem gets its per-frame ticks. With endedBlockExecution
            // set, it does nothing and the character stays put.
            actionTimeCounter += Time.deltaTime;

            if (actionTimeCounter > actionDuration)
            {
                bool shouldFinish = true;

                // targetAction can be null here because ForceInitialState never sets it. The end
                // animation plays at most once per target, since taskEndAnimationplayed is cleared
                // only when a new list is filled, and seated end states skip it. Its finished
                // callback clears taskEndAnimationRunning, and a later frame reaches the target.
                if (targetAction != null && targetAction.endAnimation != "NoAnimation" && !taskEndAnimationplayed && currentAction.endState != CharacterStateAfterAnim.AT_DESK)
                {
                    shouldFinish = false;
                    taskEndAnimationplayed = true;
                    taskEndAnimationRunning = true;
                    charAnimation.PlayAnimation(currentAction.endAnimation);
                }
                if (shouldFinish)
                {
                    InterludeTargetReached();
                }
            }
        }
        else if (currentActionTaskFinished)
        {
            InterludeTaskFinished();
        }
    }

    void InterludeTargetReached()
    {
        // A pending last-action request takes priority over both the idle system and the block
        // count.
        if (lastActionRequested)
        {
            lastActionRequested = false;

            FillActionListForLastActionInPool();
        }
        else if (!endedBlockExecution)
        {
            if (useIdleSystem)
            {
                RunIdleSystem();
            }
            else
            {
                CheckIfInterludeBlockEnded();
            }
        }
    }

    /// <summary>
    /// Called each frame once the hold has expired. The first call for a target rolls
    /// idleProbability once; if that roll fails, the else branch runs in the same call and the
    /// block count advances at once.
    /// </summary>
    private void RunIdleSystem()
    {
        if (!idleSystemSetupDone)
        {
            if (Utils.ChancePercent(idleProbability))
            {
                currentIdleDuration = Random.Range(idleMinDuration, idleMaxDuration);
                idleTimeCounter = 0f;
                isRunningIdle = true;
            }
            else
            {
                isRunningIdle = false;
            }

            idleSystemSetupDone = true;
        }

        if (isRunningIdle)
        {
            if (currentActionTaskFinished)
            {
                //Check if we have an animation
                if (playingIdleAnimation)
                {
                    // The clip's hold only counts after the clip reports finished, so
                    // idleActionDuration is extra time on top of the clip. A 2 s clip with a 3 s
                    // hold occupies about 5 s.
                    idleActionTimeCounter += Time.deltaTime;

                    //Check if the animation ended
                    if (idleActionTimeCounter > idleActionDuration)
                    {
                        //When the animation ends, the task is finished and we either end the idle, or trigger a new one (or continue the end animation)

                        //Idle ended if required:
                        if (idleTimeCounter > currentIdleDuration)
                        {
                            // The break only ends between clips, so it can overrun
                            // currentIdleDuration by up to one clip plus its hold.
                            isRunningIdle = false;

                            //Play end animation, if required:
                            if (idleHasEndAnimation)
                            {
                                idleEndAnimationRunning = true;

                                // Plays the end animation of the last idle pick. The finished
                                // callback clears idleEndAnimationRunning, which releases the else
                                // branch below.
                                charAnimation.PlayAnimation(currentAction.endAnimation);
                            }
                        }
                        else //Play next animation:
                        {
                            TriggerIdleAnimation();
                        }
                    }
                }
                else //Start the animation:
                {
                    TriggerIdleAnimation();
                }
            }

            //Calculate the character state:
            idleTimeCounter += Time.deltaTime;
        }
        //Once the idle has finished, it can either have an end animation playing or not:
        else
        {
            // The test means that no end animation is pending: either the last pick had none, or
            // it has finished. The reset that follows also zeroes the random-chance probability,
            // so that pool stays off for later breaks until it is configured again.
            if (idleHasEndAnimation == false || (idleHasEndAnimation && !idleEndAnimationRunning))
            {
                ResetIdleSystem();

                CheckIfInterludeBlockEnded();
            }
        }
    }

    private void TriggerIdleAnimation()
    {
        //Choose a random action from the idle pool
        int randomIndex = Random.Range(0, idleArray.Length);

        //Get settings for the idle action
        float minTime = idlePoolSettings[randomIndex].minRandomTime;
        // The same index reads the pool and its settings, so idlePoolSettings needs at least as
        // many entries as idleArray, and both must be non-empty, since int Random.Range(0, 0)
        // returns 0.
        float maxTime = idlePoolSettings[randomIndex].maxRandomTime;
        // Float Random.Range includes both ends, so baseDuration 2 with minRandomTime 0.5 and
        // maxRandomTime 1.5 gives a hold of 2.5 to 3.5 s.
        idleActionDuration = idlePoolSettings[randomIndex].baseDuration + Random.Range(minTime, maxTime);

        //Choose a random scriptableaction from the idle pool
        currentAction = idleArray[randomIndex];

        //Random chance idle action:
        if (idleRandomChanceProbability != 0 && Utils.ChancePercent(idleRandomChanceProbability))
        {
            // A successful roll replaces the normal pick entirely; the random-chance settings must
            // run parallel to their pool in the same way.
            randomIndex = Random.Range(0, idleRandomChanceArray.Length);

            //Get settings for the idle action
            minTime = idleRandomChancePoolSettings[randomIndex].minRandomTime;
            maxTime = idleRandomChancePoolSettings[randomIndex].maxRandomTime;
            idleActionDuration = idleRandomChancePoolSettings[randomIndex].baseDuration + Random.Range(minTime, maxTime);

            //Choose a random scriptableaction from the idle pool
            currentAction = idleRandomChanceArray[randomIndex];
        }

        //Play the randomly chosen animation clip and dialog text
        currentActionTaskFinished = false;
        charAnimation.PlayAnimation(currentAction.startAnimation);

        playingIdleAnimation = true;
        idleActionTimeCounter = 0f;

        // These flags decide whether RunIdleSystem plays this pick's end animation when the break
        // ends, before counting the block.
        if (currentAction.endAnimation != "NoAnimation")
        {
            idleEndAnimationRunning = false;
            idleHasEndAnimation = true;
            idleEndAnimationFinished = false;
        }
        else
        {
            idleHasEndAnimation = false;
        }
    }

    void CheckIfInterludeBlockEnded()
    {
        // With totalActionsToExecute 3, the first pooled action counts as 1 when its target is
        // reached, so the third reached target sets endedBlockExecution and no fourth list is
        // filled.
        numberExecutedActions++;

        if (numberExecutedActions >= totalActionsToExecute)
        {
            if (!endedBlockExecution)
            {
                endedBlockExecution = true;
            }
        }
        else
        {
            // Below the count, the next action is picked and its list filled straight away, with
            // no gap.
            FillActionListForRandomizedActionFromPool();
        }
    }

    void InterludeTaskFinished()
    {
        taskListIndex++;

        if (taskListIndex < taskListToReachTarget.Count)
        {
            ExecuteTaskFromList();
        }
        else if (!isPlayingTargetAnimation)
        {
            // characterIsSeated is true only when both the previous and the target action end at
            // the desk.
            if (currentAction.endState == targetAction.endState && targetAction.endState == CharacterStateAfterAnim.AT_DESK)
            {
                characterIsSeated = true; //DNC
            }
            else
            {
                characterIsSeated = false; //DNC
            }

            currentAction = targetAction;
            // Unlike the scripted path, NO_ROOM is kept as the current room here.
            currentRoomNode = currentAction.roomNode;
            currentAnimState = targetAction.endState;
            if (!isStaticAnimation && currentAction.startAnimation != "NoAnimation")
            {
                charAnimation.PlayAnimation(currentAction.startAnimation);

                if (currentAction.startAnimation != "Idle" && currentAction.startAnimation != "AtDesk")
                {
                    currentActionTaskFinished = false;
                    // Same index step as the scripted handler: the target's start animation must
                    // report finished before the hold begins.
                    taskListIndex--;

                    isPlayingTargetAnimation = true;
                }
                else
                {
                    // Idle and AtDesk loop without an end event, so the pool's duration starts at
                    // once.
                    actionDuration = actionPoolSettings[actionArrayIndex].baseDuration +
                        Random.Range(actionPoolSettings[actionArrayIndex].minRandomTime, actionPoolSettings[actionArrayIndex].maxRandomTime);
                    actionTimeCounter = 0.0f;
                }
            }
        }
        else if (currentActionTaskFinished)
        {
            isPlayingTargetAnimation = false;
            taskListIndex++;

            // Ends the interlude after the target animation in two cases: the forced last action
            // was filled, or a last-action request is pending and the pool's final action is the
            // one just played.
            if (waitingForLastAction || (lastActionRequested && currentAction == actionArray[actionArray.Length - 1]))
            {
                waitingForLastAction = false;
                isExecutingActionList = false;

                InterludeController.instance.InterludeEnded();
            }
            else
            {
                // The hold time is rolled from the settings at actionArrayIndex; a base of 4 with
                // a range of 1 to 2 gives 5 to 6 s.
                actionDuration = actionPoolSettings[actionArrayIndex].baseDuration +
                    Random.Range(actionPoolSettings[actionArrayIndex].minRandomTime, actionPoolSettings[actionArrayIndex].maxRandomTime);

                actionTimeCounter = 0.0f;
            }
        }
    }

    /// <summary>
    /// Returns true when no walking is needed: the character is seated and the previous action ends
    /// in the same state as the target, so only the target's start animation is queued. Otherwise,
    /// a seated previous action with an end animation gets that animation queued first, when the
    /// target's end state is the enum's default value. That test reads the targetAction field,
    /// which is the same object the only caller passes in.
    /// </summary>
    bool AddEndAnimationForTargetAction(ScriptableActionConfiguration currentTargetAction)
    {
        bool returnValue = false;

        if (currentAnimState == CharacterStateAfterAnim.AT_DESK && currentAction.endState == currentTargetAction.endState)
        {
            AnimationTask idleAnimationTask = new AnimationTask(currentTargetAction.startAnimation);
            taskListToReachTarget.Add(idleAnimationTask);

            isStaticAnimation = true;
            returnValue = true;
        }
        else
        {
            isStaticAnimation = false;

            if (currentAction.endAnimation != "NoAnimation" &&
                currentAction.endState == CharacterStateAfterAnim.AT_DESK && targetAction.endState == default(CharacterStateAfterAnim))
            {
                AnimationTask endAnimationTask = new AnimationTask(currentAction.endAnimation);
                taskListToReachTarget.Add(endAnimationTask);
            }
        }

        return returnValue;
    }

    /// <summary>
    /// Queues the target's end animation after its start animation, for scripted actions that play
    /// at once.
    /// </summary>
    void AddEndAnimationForTargetAction()
    {
        if (targetAction != null && targetAction.endAnimation != "NoAnimation")
        {
            AnimationTask endAnimationTask = new AnimationTask(targetAction.endAnimation);
            taskListToReachTarget.Add(endAnimationTask);
        }
    }

    /// <summary>
    /// Starts the interlude in place: the chosen action's start animation plays where the character
    /// stands, with no task list, and RunInterlude turns execution on once it reports finished. The
    /// hold time is rolled here for use after that animation.
    /// </summary>
    void ForceInitialState()
    {
        int randomActionIndex = RandomizeActionFromPool();
        actionArrayIndex = randomActionIndex;

        currentAction = actionArray[actionArrayIndex];
        currentRoomNode = currentAction.roomNode;
        currentActionTaskFinished = false;

        CheckMovementType();

        charAnimation.PlayAnimation(currentAction.startAnimation);
        currentAnimState = actionArray[actionArrayIndex].endState;

        actionDuration = actionPoolSettings[actionArrayIndex].baseDuration +
            Random.Range(actionPoolSettings[actionArrayIndex].minRandomTime, actionPoolSettings[actionArrayIndex].maxRandomTime);

        actionTimeCounter = 0.0f;

        isPlayingInitialAnimation = true;
        isExecutingActionList = false;
    }

    /// <summary>
    /// Reads actionArrayIndex, not the index being filled, so FillActionListForLastActionInPool
    /// applies the walking cycle of the previously chosen action. MovementType.None leaves the
    /// current cycle as it is.
    /// </summary>
    void CheckMovementType()
    {
        if (actionPoolSettings != null && actionPoolSettings.Length > 0)
        {
            if (actionPoolSettings[actionArrayIndex].walkingCycle != MovementType.None)
            {
                charMovement.SetMovementType(actionPoolSettings[actionArrayIndex].walkingCycle);
            }
        }
    }

    #endregion Interlude

    //Events
    public void ForceAnimation(string animationID)
    {
        charAnimation.PlayAnimation(animationID);
    }

    /// <summary>
    /// Lets other components end the current task through the same flag that the animation callback
    /// sets.
    /// </summary>
    public void TriggerActionTaskFinished()
    {
        currentActionTaskFinished = true;
    }

    /// <summary>
    /// Subscribed to AnimationFinishedCallback in Awake. It only sets flags, so the next step
    /// happens in the following Update.
    /// </summary>
    void CharacterAnimationFinished()
    {
        taskEndAnimationRunning = false;
        currentActionTaskFinished = true;


        if (idleEndAnimationRunning)
        {
            idleEndAnimationRunning = false;
        }
    }

    //Idle system
    public void ConfigureIdleSystem(ScriptableActionConfiguration[] actionPool, ActionSettings[] idleSettingsArray, float idleProbability, float idleMinDuration, float idleMaxDuration)
    {
        // Resetting first drops any idle break in progress, along with its random-chance
        // probability.
        ResetIdleSystem();

        idleArray = actionPool;
        idlePoolSettings = idleSettingsArray;
        this.idleProbability = idleProbability;
        this.idleMinDuration = idleMinDuration;
        this.idleMaxDuration = idleMaxDuration;

        useIdleSystem = true;
    }

    /// <summary>
    /// Call after ConfigureIdleSystem, whose reset zeroes the probability; the setting then lasts
    /// only until the next idle reset. The settings must run parallel to the pool.
    /// </summary>
    public void ConfigureRandomChanceIdleSystem(ScriptableActionConfiguration[] currentRandomChanceIdlePool, ActionSettings[] currentRandomChanceIdleSettings, float idleRandomChanceProbabibility)
    {
        idleRandomChanceArray = currentRandomChanceIdlePool;
        idleRandomChancePoolSettings = currentRandomChanceIdleSettings;
        idleRandomChanceProbability = idleRandomChanceProbabibility;
    }

    public void DisableIdleSystem()
    {
        // Later reached targets go straight to the block count.
        ResetIdleSystem();

        useIdleSystem = false;
    }

    private void ResetIdleSystem()
    {
        idleSystemSetupDone = false;
        isRunningIdle = false;
        currentIdleDuration = 0f;
        idleTimeCounter = 0f;
        playingIdleAnimation = false;

        idleRandomChanceProbability = 0f;
    }

    //Character actions
    public void ConfigureActionPool(ScriptableActionConfiguration[] actionPool, ActionSettings[] actionSettingsArray, int hashId, int actionsToExecute = int.MaxValue, bool startExecution = true, bool isPoolRandom = true)
    {
        actionArray = actionPool;
        actionPoolSettings = actionSettingsArray;
        this.isPoolRandom = isPoolRandom;

        // Starts at -1 so that a sequential pool's first ++ in RandomizeActionFromPool yields
        // index 0.
        actionArrayIndex = -1;
        runningScriptedSequence = false;

        //Enable the interlude if this is being called from the game
        endedBlockExecution = false;
        numberExecutedActions = 0;
        totalActionsToExecute = actionsToExecute;

        InterludeController.instance.GetCountingInterludeTime();

        // The key uses the absolute hash, so hashIds 42 and -42 both give DONT_SAVEanimation42 and
        // share one randomization state.
        randomArrayName = "DONT_SAVEanimation" + Mathf.Abs(hashId);
        RandomizationController.instance.ForceReset(randomArrayName, actionArray.Length);

        // isIntervalForced overrides the startExecution argument.
        if (isIntervalForced)
        {
            startExecution = false;
        }

        if (startExecution)
        {
            FillActionListForRandomizedActionFromPool();
        }
        else
        {
            ForceInitialState();
        }
    }

    //Room scene
    public void ConfigureScriptedActionSequence(ScriptableActionConfiguration[] actionSequence, float[] actionDurationArray, HouseId houseID, bool[] playInmediately)
    {
        //Make sure we have all the rooms enabled
        house.ResetAvailableRooms();

        actionArray = actionSequence;
        scriptedSequenceDurations = actionDurationArray;
        playInmediatelyArray = playInmediately;

        runningScriptedSequence = true;
        this.houseID = houseID;
        // Action 0 plays in place without a task list; the empty list lets the hold timer run from
        // the next frame.
        actionArrayIndex = 0;

        currentAction = actionArray[actionArrayIndex];
        currentRoomNode = (currentAction.roomNode == RoomEnum.NO_ROOM) ? RoomEnum.CORE : currentAction.roomNode;

        charAnimation.PlayAnimation(currentAction.startAnimation);
        currentAnimState = actionArray[0].endState;

        actionDuration = scriptedSequenceDurations[actionArrayIndex];
        actionTimeCounter = 0.0f;

        taskListIndex = 0;
        taskListToReachTarget.Clear();

        isExecutingActionList = true;
    }

    /// <summary>
    /// Rebuilds taskListToReachTarget for actionArray[actionIndex] and, unless the action plays at
    /// once, starts its first task. It sets targetAction but not actionArrayIndex, which each
    /// caller manages itself.
    /// </summary>
    void FillActionListForActionIndex(int actionIndex)
    {
        //Make sure we have all the rooms enabled
        house.ResetAvailableRooms();

        taskListIndex = 0;
        taskListToReachTarget.Clear();
        taskEndAnimationplayed = false;

        //Find the index of the next random action from the pool and fill the task list
        int randomActionIndex = actionIndex;
        targetAction = actionArray[randomActionIndex];

        CheckMovementType();

        //Adding the idle end animation (or fixing the start one if we are standing in an object and need to start from the idle animation)
        bool targetReached = AddEndAnimationForTargetAction(targetAction);

        if (!targetReached)
        {
            //Reach next room:
            if (currentRoomNode != targetAction.roomNode || targetAction.roomNode != RoomEnum.NO_ROOM)
            {
                //Auto-pathfinding
                List<int> path = PathfindingController.instance.FindPath((int)currentRoomNode, (int)targetAction.roomNode);

                // Starting at 1 pairs each room with the one before it on the path, so a
                // one-element path adds no traversal tasks.
                for (int i = 1; i < path.Count; i++)
                {
                    house.allRooms[path[i]].AddTraversalTasksToActionList(taskListToReachTarget, path[i - 1], houseID);
                }
            }

            // The target room's own tasks for this action come after the route.
            house.allRooms[(int)targetAction.roomNode].AddTargetActionTasksToActionList(taskListToReachTarget, targetAction.roomConfiguration);
        }

        //Check if the action should be reproduced from the beginning without ending the last one
        if (playInmediatelyArray != null)
        {
            // This branch queues the start and end animations after the route but starts no task
            // itself; the list moves on when RunScriptedSequence next sees the finished flag.
            if (playInmediatelyArray[actionIndex])
            {
                //Play action
                AnimationTask animationTask = new AnimationTask(targetAction.startAnimation);
                GetComponent<CharacterMovement>().ResetScale();
                taskListToReachTarget.Add(animationTask);

                //Sit down
                AddEndAnimationForTargetAction();
            }
            else
            {
                ExecuteTaskFromList();
            }
        }
        else
        {
            ExecuteTaskFromList();
        }

    }

    void FillActionListForRandomizedActionFromPool()
    {
        int randomActionIndex = RandomizeActionFromPool();

        actionArrayIndex = randomActionIndex;

        FillActionListForActionIndex(actionArrayIndex);
    }

    void FillActionListForLastActionInPool()
    {
        waitingForLastAction = true;

        int actionIndex = actionArray.Length - 1;

        FillActionListForActionIndex(actionIndex);
    }

    void ExecuteTaskFromList()
    {
        // Expects taskListIndex to lie inside the list. The flag is cleared before the task starts
        // so that an earlier completion cannot advance past it.
        currentActionTask = taskListToReachTarget[taskListIndex];
        currentActionTaskFinished = false;

        switch (currentActionTask.type)
        {
            case ActionType.Move:
                MovementTask movementTask = (MovementTask)currentActionTask;
                charMovement.MoveTo(movementTask.endPosition);
                break;
            case ActionType.PlayAnimationAndContinue:
                AnimationTask animationTask = (AnimationTask)currentActionTask;
                charAnimation.PlayAnimation(animationTask.animationName);
                break;
        }
    }

    public void TriggerLastActionInPool()
    {
        // Takes effect when the current target is reached: InterludeTargetReached then fills the
        // list for the pool's last action instead of the next pick.
        lastActionRequested = true;
    }

    /// <summary>
    /// Sequential pools advance actionArrayIndex itself here and return the new value. Random pools
    /// ask RandomizationController for the next element under the key built in ConfigureActionPool.
    /// </summary>
    int RandomizeActionFromPool()
    {
        int randomActionIndex;

        //Always randomized pools
        if (isPoolRandom)
        {
            RandomizationController.instance.AddIfNecessaryAndRandomize(randomArrayName, actionArray.Length);
            randomActionIndex = RandomizationController.instance.GetNaturalElementForId(randomArrayName);
        }
        else //Not randomized pools:
        {
            randomActionIndex = ++actionArrayIndex;
        }

        return randomActionIndex;
    }
}
