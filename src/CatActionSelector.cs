/*
 * Drives an autonomous cat: it picks a target x inside the current room's markers, pairs it with
 * the next action name from a shuffled pass over actionPool, and builds a short task list of moves
 * and animation plays. Update runs that list one task at a time. CatMovement (on arrival) and
 * CatAnimation (on clip finish) raise the shared currentActionTaskFinished flag, and once the list
 * ends the cat idles for a random duration before choosing again. A heater detour, a scared run
 * away from the character or a scripted run can replace the next choice. Nothing runs until
 * StartAutomaticBehavior is called, and SetRoom swaps the bounds.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class CatActionSelector : MonoBehaviour
{
    /// <summary>
    /// Singleton set in Awake; CatMovement calls back through it when a move ends.
    /// </summary>
    public static CatActionSelector instance;

    [Header("Configuration")]
    public float MIN_TIME_ACTION_DURATION;
    public float MAX_TIME_ACTION_DURATION;
    public int MIN_DELTA_MOVEMENT;
    public int MAX_DELTA_MOVEMENT;
    public int AWARENESS_DISTANCE;

    /// <summary>
    /// Seconds the character must stay close, and on the qualifying side, before the cat runs away;
    /// see CheckCatAwareness.
    /// </summary>
    private float TOGETHER_THRESHOLD = 0.5f;

    [Header("Interface")]
    public CatMovement catMovement;
    public CatAnimation catAnimation;

    [Header("Rooms")]
    [Header("[Main Room]")]
    public Transform mainRoomLeftMarker;
    public Transform mainRoomRightMarker;
    [Header("[Office]")]
    public Transform officeLeftMarker;
    public Transform officeRightMarker;
    [Header("[Attic]")]
    public Transform atticLeftMarker;
    public Transform atticRightMarker;
    [Header("[Greenhouse]")]
    public Transform greenhouseLeftMarker;
    public Transform greenhouseRightMarker;

    [Header("[Kitchen]")]
    public Transform kitchenLeftMarker;
    public Transform kitchenRightMarker;

    public Transform characterTransform;

    [Header("Interlude Scene Configuration")]
    public string[] actionPool;

    [Header("Set Of Actions by trigger")]
    public ScriptableActionConfiguration[] catActions;

    [Header("Debug")]
    public string targetAction;
    public int currentActionFromPoolIndex;
    /// <summary>
    /// Tasks for the current action, consumed in order from currentActionTaskIndex; each Fill
    /// method clears and rebuilds it.
    /// </summary>
    public List<ActionTask> taskListToReachTarget;
    /// <summary>
    /// Permutation of indices into actionPool, walked by PickNextAction and reshuffled after each
    /// full pass, so every pool entry is chosen once per pass.
    /// </summary>
    public int[] shuffledActionOrder;
    public BaseElement heaterElement;

    private CatActionConfiguration currentActionConfiguration;
    /// <summary>
    /// Gate for Update; StartAutomaticBehavior and ConfigureActionPool set it, and
    /// StopAutomaticBehavior clears it.
    /// </summary>
    private bool executingActions;
    /// <summary>
    /// Random idle time after a task list completes, before the next action is chosen; it stays 0
    /// until the first list finishes.
    /// </summary>
    private float actionDuration;
    private float actionTimeCounter;
    private int targetActionIndex;

    private ActionTask currentActionTask;
    private int currentActionTaskIndex;
    /// <summary>
    /// Set by CatAnimationFinished or TriggerActionTaskFinished, and acted on in the next Update.
    /// </summary>
    private bool currentActionTaskFinished;

    private int numShuffledActions;
    private int currentShuffledActionIndex;

    private int scaledMinDeltaMovement;

    [HideInInspector]
    public bool isAboveHeater;

    /// <summary>
    /// While true, the randomized picker skips the heater check, so a heater detour is never
    /// followed directly by another one; it is cleared when the end-heater animation is queued or
    /// when running scared.
    /// </summary>
    private bool doingHeater;

    // AWARENESS
    private bool runIfNearCharacter;
    /// <summary>
    /// True from the start of a scared run until its task list is exhausted (cleared in Update);
    /// this blocks a second scared run mid-flight.
    /// </summary>
    private bool isRunningScared;
    private int scaledAwarenessDistance;
    private float togetherCounter;

    private int scaledMaxDeltaMovement;

    private Transform rightRoomMarker;
    private Transform leftRoomMarker;

    /// <summary>
    /// Name of the last animation task started; together with the previous targetAction it decides
    /// whether GetUp is queued.
    /// </summary>
    public string prevAnimation;

    void Awake()
    {
        // Becomes the instance only when it is the sole selector or none is registered yet. A
        // duplicate that is not the instance destroys its GameObject and skips all setup below.
        if (FindObjectsOfType(typeof(CatActionSelector)).Length > 1 && instance != null)
        {
            // Another instance exists, lets destroy ourselves
            if (instance != this)
            {
                Destroy(gameObject);
            }
        }
        else
        {
            // There is no other instace, be nice and bestow ourselves as instance
            instance = this;

            // Listen to animation events
            catAnimation.AnimationFinishedCallback += CatAnimationFinished;

            // Reset Action Task List
            taskListToReachTarget = new List<ActionTask>();

            // Scale Movement Config
            scaledMinDeltaMovement = MIN_DELTA_MOVEMENT * PerfectPixel.scale;
            // Config values are unscaled; multiplying by PerfectPixel.scale lets them be compared
            // directly with transform x positions.
            scaledMaxDeltaMovement = MAX_DELTA_MOVEMENT * PerfectPixel.scale;

            // Scale Awareness Distance
            scaledAwarenessDistance = AWARENESS_DISTANCE * PerfectPixel.scale;

            // Set initial (default) room
            leftRoomMarker = mainRoomLeftMarker;
            rightRoomMarker = mainRoomRightMarker;

            // Initialize Shuffle
            numShuffledActions = actionPool.Length;
            // Identity order 0..n-1 over actionPool, then shuffled; actionPool needs at least one
            // entry before PickNextAction runs, since it indexes this array.
            shuffledActionOrder = new int[numShuffledActions];

            for (int i = 0; i < shuffledActionOrder.Length; i++)
            {
                shuffledActionOrder[i] = i;
            }
            ArrayUtils.Shuffle(shuffledActionOrder);
        }
    }

    // Use this for initialization
    void Start()
    {
        EventManager.Instance.AddListener<ScareCatIfNearEvent>(ShouldRunIfNear);
        EventManager.Instance.AddListener<InterludeCatScriptedEvent>(OnScriptedEvent);
    }

    void OnDestroy()
    {
        // Listeners are added in Start and removed here only while EventManager still exists.
        if (EventManager.Instance != null)
        {
            EventManager.Instance.RemoveListener<InterludeCatScriptedEvent>(OnScriptedEvent);
            EventManager.Instance.RemoveListener<ScareCatIfNearEvent>(ShouldRunIfNear);
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Per frame: run the awareness check, then either count idle time after the list is done
        // or advance once the current task reports finished.
        if (!executingActions)
        {
            return;
        }

        // Check if cat is going to far away
        CheckCatAwareness();

        // Current Actions Finished
        if (currentActionTaskIndex >= taskListToReachTarget.Count)
        {
            // Run scared ended
            isRunningScared = false;

            // Count Action Time
            actionTimeCounter += Time.deltaTime;

            // Action Time Expired
            if (actionTimeCounter > actionDuration)
            {
                // Idle time is up. Building a new list resets the index to 0, so this waiting
                // branch stops until that list ends too.
                FillActionListForRandomizedActionFromPool();
            }
        }
        // Current Action Task is finished
        else if (currentActionTaskFinished)
        {
            // Move on to next task
            currentActionTaskIndex++;

            if (currentActionTaskIndex < taskListToReachTarget.Count)
            {
                // Starting the task clears the finished flag, so each task is executed once.
                ExecuteActionTaskFromList();
            }
            else
            {
                // The last task just finished, so start the idle wait. Example: with min 2 and max
                // 5, the cat holds its final animation for a random time in [2, 5] seconds before
                // the next pick.
                actionDuration = UnityEngine.Random.Range(MIN_TIME_ACTION_DURATION, MAX_TIME_ACTION_DURATION);
                actionTimeCounter = 0;
            }
        }
    }

    /// <summary>
    /// Builds the first task list immediately rather than waiting out an idle period.
    /// </summary>
    public void StartAutomaticBehavior()
    {
        executingActions = true;
        FillActionListForRandomizedActionFromPool();
    }

    public void StopAutomaticBehavior()
    {
        executingActions = false;
    }

    private void ShouldRunIfNear(ScareCatIfNearEvent e)
    {
        runIfNearCharacter = e.shouldScare;
    }

    private void OnScriptedEvent(InterludeCatScriptedEvent e)
    {
        switch (e.eventID)
        {
            case InterludeCatScriptedEvent.EventID.RUN_RIGHT:

                catMovement.SetMovementType(MovementType.Run);
                // Scripted runs set Run, so CatMovement eases up to run speed and drops to a walk
                // near the target. The target is inset by half the minimum delta: right marker at
                // 500 with scaledMinDeltaMovement 40 gives 480.
                int runXPositionRight = (int)rightRoomMarker.position.x - (int)(scaledMinDeltaMovement / 2f);
                currentActionConfiguration = PickNextAction(runXPositionRight); 
                FillActionListForAction(currentActionConfiguration);
                break;

            case InterludeCatScriptedEvent.EventID.RUN_LEFT:

                catMovement.SetMovementType(MovementType.Run);
                int runXPositionLeft = (int)leftRoomMarker.position.x + (int)(scaledMinDeltaMovement / 2f);
                currentActionConfiguration = PickNextAction(runXPositionLeft);
                FillActionListForAction(currentActionConfiguration);
                break;

            case InterludeCatScriptedEvent.EventID.RUN_CENTER:

                catMovement.SetMovementType(MovementType.Run);
                // Target is 800 units left of the selector's own x, with no clamp to the room
                // markers.
                int runCenterXPosition = (int)this.gameObject.transform.position.x - 800;

                currentActionConfiguration = PickNextAction(runCenterXPosition);
                FillActionListForAction(currentActionConfiguration);
                break;
            default:
                break;
        }
    }

    private void ConfigureActionPool(String[] actionPool, Vector3 position)
    {
        // The position is applied in CatMovement's Start; this then replaces the pool and starts
        // behaviour at once.
        catMovement.SetInitialPosition(position);
        this.actionPool = actionPool;
        executingActions = true;
        FillActionListForRandomizedActionFromPool();
    }

    /// <summary>
    /// Scared run: targets the room edge farther from the character, turns the heater off and
    /// queues the next pooled action there; isRunningScared blocks re-triggering until the list
    /// ends.
    /// </summary>
    private void FillActionListForRunFarActionFromPool()
    {
        catMovement.SetMovementType(MovementType.Walk);

        isRunningScared = true;
        doingHeater = false;
        int positionForAction = ChooseEdgeXPosition();

        heaterElement.DeactivateElement();

        currentActionConfiguration = PickNextAction(positionForAction);
        FillActionListForAction(currentActionConfiguration);
    }

    private void FillActionListForRandomizedActionFromPool()
    {
        catMovement.SetMovementType(MovementType.Walk);

        int positionForAction = ChooseRandomXPosition();

        bool shouldDoHeater = false;
        // A heater detour is considered only when the cat would cross the heater leftward and no
        // detour is active. The roll passes for any nonzero result, so nearly every such crossing
        // becomes a detour.
        if (!doingHeater && WillCrossHeater(positionForAction))
        {
            if (UnityEngine.Random.Range(0f, 1f) > 0)
            {
                shouldDoHeater = true;
            }
        }

        // A detour only moves the cat to the chosen x; its action animation and the end-heater
        // step come with the next pooled action.
        if (shouldDoHeater)
        {
            // Activate Heater
            heaterElement.ActivateElement();

            // Do Heater Action
            FillActionListForHeaterAction(positionForAction);
        }
        else
        {
            // Deactivate Heater
            heaterElement.DeactivateElement();

            // Do Random Action
            currentActionConfiguration = PickNextAction(positionForAction);
            FillActionListForAction(currentActionConfiguration);
        }
    }

    private CatActionConfiguration PickNextAction(int positionForAction)
    {
        // Backup shuffle if we finished a loop around
        if (currentShuffledActionIndex >= numShuffledActions)
        {
            ArrayUtils.Shuffle(shuffledActionOrder);
            currentShuffledActionIndex = 0;
        }

        int actionIndex = shuffledActionOrder[currentShuffledActionIndex];
        currentShuffledActionIndex++;

        // Pairs the pool index with the target x; FillActionListForAction reads both.
        CatActionConfiguration actionConfiguration = new CatActionConfiguration(actionIndex, positionForAction);

        return actionConfiguration;
    }

    private int ChooseEdgeXPosition()
    {
        int dLeft = (int)Mathf.Abs(leftRoomMarker.position.x - characterTransform.position.x);
        int dRight = (int)Mathf.Abs(rightRoomMarker.position.x - characterTransform.position.x);

        // Goes to the edge farther from the character, inset by half the minimum delta. Example:
        // left 0, right 600, character at 450, scaledMin 40 gives dLeft 450 > dRight 150, so the
        // target is 20. A tie picks the right edge.
        if (dLeft > dRight)
        {
            return (int)leftRoomMarker.position.x + (int)(scaledMinDeltaMovement / 2f);
        }
        else
        {
            return (int)rightRoomMarker.position.x - (int)(scaledMinDeltaMovement / 2f);
        }
    }

    private int ChooseRandomXPosition()
    {
        int positionForAction = (int)UnityEngine.Random.Range(leftRoomMarker.position.x, rightRoomMarker.position.x);

        // Check if distance between random position and current position is more than allowed minimum
        int distance = (int)Mathf.Abs(positionForAction - transform.position.x);

        // Forces the move length into [min, max]. Too short pushes the target out by the
        // shortfall; too long pulls it back to exactly min. Example with the cat at 100, min 20,
        // max 200: a roll of 110 becomes 120, and a roll of 350 (distance 250) also becomes 120.
        if (distance < scaledMinDeltaMovement)
        {
            int extra = scaledMinDeltaMovement - distance;

            if (positionForAction > transform.position.x)
            {
                positionForAction += extra;
            }
            else
            {
                positionForAction -= extra;
            }
        }
        else if (distance > scaledMaxDeltaMovement)
        {
            int reduce = distance - scaledMinDeltaMovement;

            if (positionForAction > transform.position.x)
            {
                positionForAction -= reduce;
            }
            else
            {
                positionForAction += reduce;
            }
        }

        // Check if is outside bounds
        if (positionForAction < leftRoomMarker.position.x)
        {
            // If the adjustment left the room, step min the other way from the cat instead; this
            // result is not checked against the bounds again.
            positionForAction = (int)transform.position.x + scaledMinDeltaMovement;
        }
        else if (positionForAction > rightRoomMarker.position.x)
        {
            positionForAction = (int)transform.position.x - scaledMinDeltaMovement;
        }

        return positionForAction;
    }

    private bool WillCrossHeater(int positionForAction)
    {
        int catX = catMovement.GetWorldXPosition();
        int heaterX = (int)heaterElement.gameObject.transform.position.x;

        // Only a leftward crossing counts: the cat strictly right of the heater and the target
        // strictly left of it.
        if ((catX > heaterX && positionForAction < heaterX))
        {
            return true;
        }
        return false;
    }

    private void CheckCatAwareness()
    {
        // Skip if: already is doing heater, is moving away, or just shouldnt scare if someone is close.
        if (isAboveHeater || isRunningScared || !runIfNearCharacter)
        {
            // Every skip also resets the closeness timer, so time spent while skipped never
            // counts.
            togetherCounter = 0;
            return;
        }

        int distance = (int)Mathf.Abs(characterTransform.position.x - transform.position.x);

        // Qualifies when the character's horizontal scale is positive and it stands left of the
        // cat, or when the scale is negative and it stands right of the cat; a zero scale or an
        // equal x never qualifies.
        if ((characterTransform.lossyScale.x > 0 && (characterTransform.position.x < transform.position.x)) ||
            (characterTransform.lossyScale.x < 0 && (characterTransform.position.x > transform.position.x)))
        {
            // Closeness must hold over consecutive frames. At 60 fps, about 31 frames within
            // scaledAwarenessDistance exceed 0.5 s, and one frame out of range or on the other
            // side resets the timer.
            if (distance < scaledAwarenessDistance)
            {
                // The cat is close to the character, wait a sec to see if cat realizes they're being followed
                togetherCounter += Time.deltaTime;

                // If they're still there after a time, then start running 
                if (togetherCounter > TOGETHER_THRESHOLD)
                {
                    togetherCounter = 0.0f;
                    FillActionListForRunFarActionFromPool();
                }
                return; // keep excluding the else
            }
        }
        // else if the cat / dude are not close enough to notice each other, reset the counter
        togetherCounter = 0;
    }


    public void SetRoom(RoomEnum catRoom)
    {
        // Swaps the room bounds and moves the selector to a random local x between the room's
        // markers, at that room's fixed local y. BATHROOM and WALL reuse the main room markers; a
        // value outside these cases keeps the old markers and uses y 0.
        int initialYposition = 0;
        switch (catRoom)
        {
            case RoomEnum.MAIN_ROOM:
                leftRoomMarker = mainRoomLeftMarker;
                rightRoomMarker = mainRoomRightMarker;
                initialYposition = -22;
                break;
            case RoomEnum.BATHROOM:
                leftRoomMarker = mainRoomLeftMarker;
                rightRoomMarker = mainRoomRightMarker;
                initialYposition = -22;
                break;
            case RoomEnum.ATTIC:
                leftRoomMarker = atticLeftMarker;
                rightRoomMarker = atticRightMarker;
                initialYposition = 121;
                break;
            case RoomEnum.OFFICE:
                leftRoomMarker = officeLeftMarker;
                rightRoomMarker = officeRightMarker;
                initialYposition = -22;
                break;
            case RoomEnum.GREENHOUSE:
                leftRoomMarker = greenhouseLeftMarker;
                rightRoomMarker = greenhouseRightMarker;
                initialYposition = 103;
                break;
            case RoomEnum.WALL:
                leftRoomMarker = mainRoomLeftMarker;
                rightRoomMarker = mainRoomRightMarker;
                initialYposition = -156;
                break;
            case RoomEnum.KITCHEN:
                initialYposition = -308;
                leftRoomMarker = kitchenLeftMarker;
                rightRoomMarker = kitchenRightMarker;
                break;
        }
        ChooseRandomInitialPosition(initialYposition);
    }

    private void ChooseRandomInitialPosition(int initialYPosition)
    {
        // Uses the markers' local x and sets the selector's local position, keeping its z.
        float xLeft = leftRoomMarker.localPosition.x;
        float xRight = rightRoomMarker.localPosition.x;

        float initialXposition = UnityEngine.Random.Range(xLeft, xRight);

        float currentZposition = transform.localPosition.z;

        Vector3 newPosition = new Vector3(initialXposition, initialYPosition, currentZposition);

        transform.localPosition = newPosition;


    }

    ///////////////////////////
    // ACTION CONFIGURATIONS //
    ///////////////////////////

    private void FillActionListForHeaterAction(int positionForAction)
    {
        // Lets the following FillActionListForAction queue the end-heater animation once the
        // animation has raised isAboveHeater.
        doingHeater = true;

        // Reset List
        currentActionTaskIndex = 0;
        // Restarting at index 0 replaces whatever list was running.
        taskListToReachTarget.Clear();

        // Traverse to X position in the room
        AddTraversalTasksToActionList(taskListToReachTarget, positionForAction);

        // Execute First Action
        ExecuteActionTaskFromList();
    }

    private void FillActionListForAction(CatActionConfiguration actionConfiguration)
    {
        // Captured before targetAction is overwritten; used below to detect a lick that needs
        // GetUp.
        string lastAction = targetAction; // (Butt hacky: get last action, and if it's lick stand up)

        // Reset List
        currentActionTaskIndex = 0;
        taskListToReachTarget.Clear();

        // Pick next action
        targetActionIndex = actionConfiguration.catActionIndex;
        // The action name is also the animation state name that CatAnimation plays at the
        // destination.
        targetAction = actionPool[targetActionIndex];

        // Stop only if cat is doing heater

        if (doingHeater && isAboveHeater)
        {
            doingHeater = false;
            // The end animation comes from the first catActions entry and runs before any
            // movement.
            AnimationTask endHeaterAction = new AnimationTask(catActions[0].endAnimation);

            // Play the end heater animation first
            taskListToReachTarget.Add(endHeaterAction);
        }

        // Stand up if she was lickin'
        if (prevAnimation == "Licking" || lastAction == "Licking") // hacky again, changes to get past animation, good for now
        {
            // Queued before the move, so the cat gets up first when the previous animation or
            // action was Licking.
            AddTargetActionTasksToActionList(taskListToReachTarget, "GetUp");
        }
        // Traverse to X position in room
        AddTraversalTasksToActionList(taskListToReachTarget, actionConfiguration.actionHorizontalPosition);

        // Do target action animation
        AddTargetActionTasksToActionList(taskListToReachTarget, targetAction);

        // Execute First Action
        ExecuteActionTaskFromList();
    }

    private void ExecuteActionTaskFromList()
    {
        // Starts the task at currentActionTaskIndex, which must be inside the list. Moves finish
        // through CatMovement.ArrivedAtPosition and animations through CatAnimation's finished
        // event; both set the flag cleared here.
        currentActionTask = taskListToReachTarget[currentActionTaskIndex];
        currentActionTaskFinished = false;

        switch (currentActionTask.type)
        {
            case ActionType.Move:
                
                MovementTask movementTask = (MovementTask)currentActionTask;
                catMovement.MoveTo(movementTask.endPosition);
                break;

            case ActionType.PlayAnimationAndContinue:

                AnimationTask animationTask = (AnimationTask)currentActionTask;

                // Recorded when the animation starts, not when it ends.
                prevAnimation = animationTask.animationName;

                catAnimation.PlayAnimation(animationTask.animationName);
                break;
        }
    }

    private void AddTraversalTasksToActionList(List<ActionTask> actionList, int horizontalPosition)
    {
        // CatMovement compares only x, so y and z here have no effect.
        MovementTask cleanMovementTask = new MovementTask(new Vector3(horizontalPosition, 0, 0));
        actionList.Add(cleanMovementTask);
    }

    private void AddTargetActionTasksToActionList(List<ActionTask> actionList, String actionAnimationName)
    {
        AnimationTask animationTask = new AnimationTask(actionAnimationName);
        actionList.Add(animationTask);
    }

    /////////////
    // EVENTS  //
    /////////////

    private void CatAnimationFinished()
    {
        // Subscribed in Awake to CatAnimation.AnimationFinishedCallback.
        currentActionTaskFinished = true;
    }

    public void TriggerActionTaskFinished()
    {
        // Called by CatMovement when a move ends, including a zero-length move.
        currentActionTaskFinished = true;
    }
}
