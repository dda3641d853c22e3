/*
 * Drives the character's Animator by state name. EnterState plays a clip named after the
 * AnimationState: Idle adds a variation number and a mood suffix, and Writing adds a variation
 * number. Outside requests arrive as strings and are parsed into a queue of EnqueuedAnimation
 * entries, and CheckQueueAndRun plays one entry per call while currentMode is CONTINUE. Animator
 * state behaviours report back through FlagPlayingAnimation and UnflagPlayingAnimation. The
 * playingAnimation flag they toggle gates both the queue and the per-frame variation timers, and
 * the unflag step also applies a deferred animation set change. Update swaps in weighted random
 * idle variations per mood and uniform random writing variations, both counting down the shared
 * nextVariationTime.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CharacterAnimationSelector : MonoBehaviour
{
    /// <summary>
    /// One pending request: the state to play, the mode currentMode takes once it is dequeued, and
    /// a sound effect played at that moment unless empty.
    /// </summary>
    public struct EnqueuedAnimation
    {
        public CharacterAnimationSelector.AnimationState animationState;
        public CharacterAnimationSelector.PlayMode playMode;
        public string soundEffect;
    }

    /// <summary>
    /// EnterState turns names other than NextPendingState into Animator state names; value 0 is
    /// also what currentSynchronizedAnimationState holds before any PlayAnimation call.
    /// </summary>
    public enum AnimationState
    {
        NextPendingState = 0,
        Idle,
        Writing,
        LookUp,
        LookDown,
        Standing,
        Seating,
        EmptyChair,
        DeepBreath,
        Tentacle,
        HeadSpin,
        Cat,
        CatOscar,
        CatMittens,
        RubbingEyes,
        Cough,
        HandHair,
        ScratchHead,
        LookAngleDown,
        Desperate,
        PinchChin,
        Reflecting,
        Sad,
        Thinking,
        BreathingNerviously,
        LookingSides,
        CrackingFingers,
        ScratchEyes,
        ScratchNose,
        Stretching,
        ScratchNoseSubtle1,
        ScratchNoseSubtle2,
        ScratchFaceSubtleLeft,
        ScratchHairSubtle,
        StandingToLeft,
        SeatingFromLeft,
        LookingLight,
        BloodStains,
        FishEye,
        BreakDish,
        HeadSpinInitial,
        HeadSpinFinal,
        ShowScrewdriver,
        ShowKey,
        HeadHand_Sleepy,
        ThinkingComeback,
        HeadSpinLeft,
        HeadSpinRight,
        HeadSpinBoth,
        No
    }

    /// <summary>
    /// The integer value indexes idleMoods, goes into the Idle clip suffix "_Mood&lt;n&gt;" and is
    /// sent as the Animator integer "moodType".
    /// </summary>
    public enum CharacterAnimationMood
    {
        NEUTRAL,
        HAPPY,
        SAD
    }

    /// <summary>
    /// ChangeAnimationSet maps each value to one of the controller fields below.
    /// </summary>
    public enum CharacterAnimationSet
    {
        BASE,
        ANGRY,
        SCARED,
        SAD,
        DEVICE,
        DEVICE_SCARED,
        DEVICE_ANGER,
        DEVICE_SAD
    }

    /// <summary>
    /// Weights for idle variations: entry i of animationProbabilities is the weight of clip
    /// variation i, and totalProbability is their sum, filled in Awake.
    /// </summary>
    [System.Serializable]
    public class AnimationsForMood
    {
        public int[] animationProbabilities;
        [HideInInspector]
        public int totalProbability;
    }

    /// <summary>
    /// UpdateIdle indexes this by (int)currentMood, so it needs an entry for every mood that gets
    /// set.
    /// </summary>
    [Header("Probabilities for Idle Variations ", order = 0)]
    [Space(-10, order = 1)]
    [Header("Set the probability of each", order = 2)]
    [Space(-10, order = 3)]
    [Header("variation for each mood.", order = 4)]
    [Space(10, order = 5)]    
    public AnimationsForMood[] idleMoods;

    public Animator currentCharacterAnimator;

    public RuntimeAnimatorController baseAnimationSet;
    public RuntimeAnimatorController angryAnimationSet;
    public RuntimeAnimatorController scaredAnimationSet;
    public RuntimeAnimatorController sadAnimationSet;
    public RuntimeAnimatorController deviceAnimationSet;
    public RuntimeAnimatorController deviceScaredAnimationSet;
    public RuntimeAnimatorController deviceAngryAnimationSet;
    public RuntimeAnimatorController deviceSadAnimationSet;

    /// <summary>
    /// Random.Range with ints excludes the upper bound, so writing variations run from 0 to 4.
    /// </summary>
    private int K_NUM_WRITING_VARIATIONS = 5;

    /// <summary>
    /// Idle countdown in seconds, drawn anew after each idle variation and after each unflag.
    /// </summary>
    public float K_MIN_IDLE_TIME = 2.5f;
    public float K_MAX_IDLE_TIME = 3.5f;

    /// <summary>
    /// Writing countdown, used the same way as the idle one.
    /// </summary>
    public float K_MIN_WRITING_TIME = 0.1f;
    public float K_MAX_WRITING_TIME = 0.5f;

    /// <summary>
    /// PlayAnimation sets this, and it is cleared only when the animator reports the end of that
    /// same state through UpdateSynchronizedAnimation, so other code can wait on it.
    /// </summary>
    [HideInInspector]
    public bool synchronizedAnimationOngoing;

    private AnimationState _currentState = AnimationState.Idle;

    private AnimationState currentSynchronizedAnimationState;

    /// <summary>
    /// True from FlagPlayingAnimation until UnflagPlayingAnimation. While it is set, both variation
    /// timers pause, and PlayAnimation leaves the queue to be run at completion unless the current
    /// state is interruptable.
    /// </summary>
    private bool playingAnimation;

    private string currentStateString;

    /// <summary>
    /// Shared by the idle and writing timers; -1 means no countdown is running, so the next Update
    /// draws a fresh time for whichever timer applies.
    /// </summary>
    private float nextVariationTime = -1;

    private bool animationIsInterruptable;

    /// <summary>
    /// Shared between Idle and Writing, so entering either reuses whatever number the last pick by
    /// either timer left.
    /// </summary>
    private int currentVariation = 0;

    private Queue<EnqueuedAnimation> animationQueue;

    /// <summary>
    /// CONTINUE lets CheckQueueAndRun dequeue; STOP makes it do nothing until EnqueueAnimation sets
    /// CONTINUE again.
    /// </summary>
    public enum PlayMode
    {
        CONTINUE,
        STOP
    }

    private PlayMode currentMode;
    private CharacterAnimationMood currentMood;

    /// <summary>
    /// PrepareAnimationSetChange sets this and UnflagPlayingAnimation consumes it, so the
    /// controller swap waits for the current animation to end.
    /// </summary>
    private bool pendingAnimationSetChange;

    private CharacterAnimationSet pendingAnimationSet;

    /// <summary>
    /// The setter also caches the enum name for EnterState; CharacterAnimatorStateEvents sets it on
    /// state entry, so it follows the Animator as well as this script.
    /// </summary>
    public AnimationState CurrentState
    {
        get
        {
            return _currentState;
        }
        set
        {
            _currentState = value;

            currentStateString = System.Enum.GetName(typeof(AnimationState), _currentState);
        }
    }

    /// <summary>
    /// PlayAnimation sets this when doLookDown is false, and the next LookDownCoroutine consumes
    /// it.
    /// </summary>
    private bool inhibitNextLookDown;

    /// <summary>
    /// Sums the idle weights before any Update uses totalProbability.
    /// </summary>
    void Awake()
    {
        ProcessAnimationProbabilities();
    }

    void OnEnable()
    {
        // Initial animation set

        if (FlowController.instance.requestedInitialAnimation)
        {
            // A requested initial animation restores both the animation set and the state; STOP
            // keeps CheckQueueAndRun from dequeuing or returning to Idle until something is
            // enqueued.
            ChangeAnimationSet(Utils.ParseEnum<CharacterAnimationSet>(FlowController.instance.initialAnimationSetId));

            currentMode = PlayMode.STOP;

            AnimationState initialAnimationId = Utils.ParseEnum<AnimationState>(FlowController.instance.initialAnimationId);

            SetOrKeepState(initialAnimationId);
        }
        else
        {
            SetOrKeepState(AnimationState.Idle);
        }

        // Created anew on every enable, so entries queued before a disable are dropped.
        animationQueue = new Queue<EnqueuedAnimation>();            
    }

    /// <summary>
    /// The two updaters act on disjoint states (Idle/LookUp versus Writing/LookDown), so at most
    /// one does anything per frame.
    /// </summary>
    void Update()
    {
        UpdateIdle();
        UpdateWriting();
    }

    /// <summary>
    /// Called when an animator state ends. Resetting nextVariationTime to -1 makes the idle or
    /// writing timer start a fresh countdown afterwards.
    /// </summary>
    public void UnflagPlayingAnimation()
    {
        playingAnimation = false;

        animationIsInterruptable = false;

        // Used when ending standing or seating animations

        nextVariationTime = -1.0f;

        // Applying the deferred set here places the controller swap between animations rather than
        // in the middle of a clip.
        if (pendingAnimationSetChange)
        {
            pendingAnimationSetChange = false;

            ChangeAnimationSet(pendingAnimationSet);
        }
    }

    /// <summary>
    /// An interruptable state lets PlayAnimation start queued entries at once instead of waiting
    /// for this state to end.
    /// </summary>
    public void FlagPlayingAnimation(bool isInterruptable)
    {
        playingAnimation = true; // Might not be true, this Animation State Behaviour is called at the beggining, because the new state is set from the script.

        animationIsInterruptable = isInterruptable;
    }

    /// <summary>
    /// Only the completion of the state last requested through PlayAnimation clears the flag;
    /// completions of other states, such as an inserted LookUp, leave it set.
    /// </summary>
    public void UpdateSynchronizedAnimation(AnimationState animationState)
    {
        // Ugly but it should work
        if (animationState == currentSynchronizedAnimationState)
        {
            synchronizedAnimationOngoing = false;
        }
    }
        
    // Animation methods

    public void PlayAnimation(string animationId, bool doLookUp = false, bool doLookDown = false)
    {
        // Queues the state with CONTINUE, preceded by LookUp when the character is writing. It
        // starts the queue now only if nothing is playing or the current state can be interrupted;
        // otherwise the state behaviour runs the queue when the current state ends.
        inhibitNextLookDown = !doLookDown;

        currentSynchronizedAnimationState = Utils.ParseEnum<AnimationState>(animationId);

        synchronizedAnimationOngoing = true;

        if (doLookUp && (CurrentState == AnimationState.Writing))
        {
            EnqueueAnimation("LookUp", "CONTINUE", string.Empty);
        }

        EnqueueAnimation(animationId, "CONTINUE", string.Empty);

        if (!playingAnimation || animationIsInterruptable)
        {
            CheckQueueAndRun();
        }
    }

    /// <summary>
    /// Same initial restore as in OnEnable, without touching the animation set.
    /// </summary>
    public void setInitialAnimationForced()
    {
        currentMode = PlayMode.STOP;
        AnimationState initialAnimationId = Utils.ParseEnum<AnimationState>(FlowController.instance.initialAnimationId);

        SetOrKeepState(initialAnimationId);
    }

    /// <summary>
    /// Starts at most one entry per call; the state behaviour makes the next call when that entry
    /// finishes. Example: after EnqueueAnimation("Cough", "STOP"), a call plays Cough and sets
    /// STOP, so entries already behind it wait until another EnqueueAnimation.
    /// </summary>
    public void CheckQueueAndRun()
    {
        if (currentMode == PlayMode.CONTINUE)
        {
            if (animationQueue.Count > 0)
            {
                EnqueuedAnimation enqueuedAnimation = animationQueue.Dequeue();

                SetOrKeepState(enqueuedAnimation.animationState);

                currentMode = enqueuedAnimation.playMode;

                // Play sound effect if pending
                
                if (enqueuedAnimation.soundEffect != string.Empty)
                {
                    GeneralAudioHolder.instance.PlayEffect(enqueuedAnimation.soundEffect);
                }
            }
            else
            {
                // We've just finished the custom animation and we're in a dialogue line that wants to restore
                // the idle animation. This is a hack!

                if (FlowController.instance.requestedInitialAnimation)
                {
                    FlowController.instance.requestedInitialAnimation = false;

                    SetOrKeepState(AnimationState.Idle);
                }
            }
        }
    }

    /// <summary>
    /// Sets CONTINUE at once, before parsing either id, which also lifts a STOP left by an earlier
    /// entry.
    /// </summary>
    public void EnqueueAnimation(string animationId, string modeId, string soundEffect = "")
    {
        currentMode = PlayMode.CONTINUE;
        AnimationState animationState = Utils.ParseEnum<AnimationState>(animationId);
        PlayMode playMode = Utils.ParseEnum<PlayMode>(modeId);

        EnqueuedAnimation enqueuedAnimation = new EnqueuedAnimation();
        enqueuedAnimation.animationState = animationState;
        enqueuedAnimation.playMode = playMode;
        enqueuedAnimation.soundEffect = soundEffect;

        animationQueue.Enqueue(enqueuedAnimation);
    }        

    // Character Mood methods

    public void SetAnimationMood(string animationMoodId)
    {
        currentMood = Utils.ParseEnum<CharacterAnimationMood>(animationMoodId);
        currentCharacterAnimator.SetInteger("moodType", (int)currentMood);
    }

    /// <summary>
    /// Only records the set; UnflagPlayingAnimation applies it.
    /// </summary>
    public void PrepareAnimationSetChange(string animationSetId)
    {
        pendingAnimationSetChange = true;
        pendingAnimationSet = Utils.ParseEnum<CharacterAnimationSet>(animationSetId);
    }

    public void ForceAnimationSetChange(string animationSetId)
    {
        // Applies the set immediately, even while an animation is playing.
        ChangeAnimationSet(Utils.ParseEnum<CharacterAnimationSet>(animationSetId));
    }

    // Animation set

    // Used to avoid missing a change of animation set that's been set for later.

    public CharacterAnimationSet GetCurrentAnimationSet()
    {
        // Returns the last set passed to PrepareAnimationSetChange, even after it has been
        // applied; sets applied through ForceAnimationSetChange or OnEnable do not update it.
        return pendingAnimationSet;
    }

    public void ChangeAnimationSet(CharacterAnimationSet animationSet)
    {
        // Values outside the enum fall to default and leave the controller unchanged.
        switch (animationSet)
        {
            case CharacterAnimationSet.BASE:
                {
                    currentCharacterAnimator.runtimeAnimatorController = baseAnimationSet;
                    break;
                }
            case CharacterAnimationSet.ANGRY:
                {
                    currentCharacterAnimator.runtimeAnimatorController = angryAnimationSet;
                    break;
                }
            case CharacterAnimationSet.SCARED:
                {
                    currentCharacterAnimator.runtimeAnimatorController = scaredAnimationSet;
                    break;
                }
            case CharacterAnimationSet.SAD:
                {
                    currentCharacterAnimator.runtimeAnimatorController = sadAnimationSet;
                    break;
                }
            case CharacterAnimationSet.DEVICE:
                {
                    currentCharacterAnimator.runtimeAnimatorController = deviceAnimationSet;
                    break;
                }
            case CharacterAnimationSet.DEVICE_SCARED:
                {
                    currentCharacterAnimator.runtimeAnimatorController = deviceScaredAnimationSet;
                    break;
                }
            case CharacterAnimationSet.DEVICE_ANGER:
                {
                    currentCharacterAnimator.runtimeAnimatorController = deviceAngryAnimationSet;
                    break;
                }
            case CharacterAnimationSet.DEVICE_SAD:
                {
                    currentCharacterAnimator.runtimeAnimatorController = deviceSadAnimationSet;
                    break;
                }
            default:
                break;
        }
    }

    public void LookUp()
    {
        // Does nothing if already in LookUp or Idle. Otherwise it plays LookUp, except from
        // HeadHand_Sleepy or ThinkingComeback, which go straight to Idle.
        if (CurrentState != AnimationState.LookUp && CurrentState != AnimationState.Idle)
        {
            if (CurrentState == AnimationState.HeadHand_Sleepy || CurrentState == AnimationState.ThinkingComeback)
            {
                // Needed for "Look up" after sleepy mood and for ThinkingComeback, it shouldn't go back to writing.
                SetOrKeepState(AnimationState.Idle, true);
            } else {
                SetOrKeepState(AnimationState.LookUp);
            }
        }        
    }

    /// <summary>
    /// Yielded by a coroutine to wait until the character is writing again. If the last
    /// PlayAnimation asked not to look down, the flag is consumed and Writing starts at once.
    /// Otherwise LookDown plays and the loop waits until CurrentState becomes Writing, which a
    /// state behaviour or UpdateWriting sets. From LookDown or Writing it ends immediately.
    /// </summary>
    public System.Collections.IEnumerator LookDownCoroutine()
    {
        // Inhibit "Look down" command after "Look down_continue" command.

        if (inhibitNextLookDown)
        {
            inhibitNextLookDown = false;

            SetOrKeepState(AnimationState.Writing);
        }
        else if (CurrentState != AnimationState.LookDown && CurrentState != AnimationState.Writing)
        {
            SetOrKeepState(AnimationState.LookDown);

            // Yield until can start looking down

            while (CurrentState != AnimationState.Writing)
            {
                yield return null;
            }
        }
    }

    /////////////////////////////////////////////////////////////////////////////////////////
    // Idle

    private void ProcessAnimationProbabilities()
    {
        // Example: weights {5, 3, 2} give totalProbability 10.
        for (int i = 0; i < idleMoods.Length; i++)
        {
            int sum = 0;

            for (int j = 0; j < idleMoods[i].animationProbabilities.Length; j++)
            {
                sum += idleMoods[i].animationProbabilities[j];
            }
            idleMoods[i].totalProbability = sum;
        }
    }

    void UpdateIdle()
    {
        // Also runs in LookUp, so once LookUp has finished, the timer replaces it with an Idle
        // variation.
        if ((CurrentState == AnimationState.Idle || CurrentState == AnimationState.LookUp))
        {
            if (!playingAnimation)
            {
                // Check if it's the initial countdown

                if (nextVariationTime == -1.0f)
                {
                    nextVariationTime = Random.Range(K_MIN_IDLE_TIME, K_MAX_IDLE_TIME);
                }
                else if (nextVariationTime <= 0.0f)
                {
                    // Weighted pick: with weights {5, 3, 2} and selector 6, the accumulator
                    // reaches 5 (6 is not below it) and then 8, so variation 1 is chosen. With a
                    // zero total, Random.Range(0, 0) returns 0, no accumulated sum exceeds it, and
                    // the previous variation stays.
                    int[] probabilities = idleMoods[(int)currentMood].animationProbabilities;
                    int totalProbability = idleMoods[(int)currentMood].totalProbability;

                    int selector = Random.Range(0, totalProbability);

                    int accumulator = 0;

                    for (int i = 0; i < probabilities.Length; i++)
                    {
                        accumulator += probabilities[i];

                        if (selector < accumulator)
                        {
                            currentVariation = i;

                            break;
                        }
                    }

                    // Forcing replays from the start even when already Idle, so the newly picked
                    // variation clip plays.
                    SetOrKeepState(AnimationState.Idle, true);

                    nextVariationTime = Random.Range(K_MIN_IDLE_TIME, K_MAX_IDLE_TIME);
                }
                else
                {
                    // Counts down by frame time; the pick happens on the first frame at or below
                    // zero.
                    nextVariationTime -= Time.deltaTime;
                }
            }
        }
    }

    /////////////////////////////////////////////////////////////////////////////////////////
    // Writing
    private void UpdateWriting()
    {
        // Also runs during LookDown, so when its countdown ends the character moves into a Writing
        // variation.
        if ((CurrentState == AnimationState.Writing || CurrentState == AnimationState.LookDown) && !playingAnimation)
        {
            // Check if it's the initial countdown

            if (nextVariationTime == -1.0f)
            {
                nextVariationTime = Random.Range(K_MIN_WRITING_TIME, K_MAX_WRITING_TIME);
            }
            else if (nextVariationTime <= 0.0f)
            {
                currentVariation = Random.Range(0, K_NUM_WRITING_VARIATIONS);

                // Forced for the same reason as the idle replay: the same state restarts with the
                // new variation.
                SetOrKeepState(AnimationState.Writing, true);

                nextVariationTime = Random.Range(K_MIN_WRITING_TIME, K_MAX_WRITING_TIME);
            }
            else
            {
                nextVariationTime -= Time.deltaTime;
            }
        }
    }

    /// <summary>
    /// Skips replaying when already in the state unless forced, so repeated requests do not restart
    /// a running clip.
    /// </summary>
    private void SetOrKeepState(AnimationState state, bool overrideState = false)
    {
        if (CurrentState == state && !overrideState)
        {
            return;
        }

        EnterState(state);
    }

    /// <summary>
    /// Example: Idle with variation 2 and mood HAPPY plays "Idle2_Mood1", Writing with variation 3
    /// plays "Writing3", and Cough plays "Cough". Layer -1 with time 0 restarts the clip from its
    /// beginning.
    /// </summary>
    private void EnterState(AnimationState state)
    {
        CurrentState = state;

        if (CurrentState == AnimationState.Idle)
        {
            currentCharacterAnimator.Play(currentStateString + currentVariation + "_Mood" + (int)currentMood, -1, 0f);
        }
        else if (CurrentState == AnimationState.Writing)
        {
            currentCharacterAnimator.Play(currentStateString + currentVariation, -1, 0f);

        } 
        else
        {
            currentCharacterAnimator.Play(currentStateString, -1, 0f);
        }
    }
}
