/*
 * Moves the cat horizontally to a target x in whole-unit steps and signals CatActionSelector when
 * it arrives. MoveTo picks a speed from movementType and a direction, and Move sets the target
 * speed and the matching CatAnimation state. Update eases the current speed toward the target,
 * carries sub-unit motion between frames, flips facing, drops a run to a walk near the end and
 * snaps to the target on arrival. Every move ends through Stop and ArrivedAtPosition.
 */
using DG.Tweening;
using UnityEngine;

public class CatMovement : MonoBehaviour
{
    public CatAnimation catAnimation;

    [HideInInspector]
    public MovementType movementType;

    // Transform
    private Transform mTransform;

    // Movement Speeds
    private float K_SPEED_WALK = 35.0f;
    private float K_SPEED_WALK_FAST = 60.0f;
    private float K_SPEED_RUN = 120.0f;
    /// <summary>
    /// Eased toward targetSpeed only for runs; walks copy targetSpeed directly.
    /// </summary>
    private float currentSpeed = 0.1f;
    private float targetSpeed;
    private float K_SPEED_PRE_RUN = 60.0f;
    /// <summary>
    /// Rate per second in the speed Lerp; at 60 fps each frame closes about 4.7% of the remaining
    /// gap.
    /// </summary>
    private float K_TARGET_SPEED_LERP = 2.8f;

    // Movement Direction
    private bool movingInDirection;
    /// <summary>
    /// +1 when moving right, -1 when moving left; it also sets facing through localScale.
    /// </summary>
    private float currentDirection;
    private Vector3 currentEndPosition;
    private float K_RUN_DISTANCE_THRESHOLD = 40.0f;
    private float scaledRunDistanceThreshold;

    //Movement Initial Position
    private bool pendingInitialPosition;
    private Vector3 initialPosition;

    //Sub-pixel Movement Handler
    private float speedCounterX;
    private int h;

    private RunState runState;

	///////////////////////
	// Audio
	//

	private AudioSource audioSource;

	/// <summary>
	/// While active, CheckCatSound starts no new random clip until minTimeCatSoundFX seconds have
	/// passed.
	/// </summary>
	private bool isCatSoundFXActive;
	private float minTimeCatSoundFX = 3;
	private float currentTimeCatSound;

    void Awake()
    {
        mTransform = transform;
		audioSource = gameObject.GetComponent<AudioSource>();
        movementType = MovementType.Walk;
    }

    // Use this for initialization
    void Start()
    {
        scaledRunDistanceThreshold = K_RUN_DISTANCE_THRESHOLD * PerfectPixel.scale;

        if (pendingInitialPosition)
        {
            pendingInitialPosition = false;
            mTransform.localPosition = initialPosition;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (movingInDirection)
        {
            // Caps the step time at 0.048 s, so one long frame cannot jump the cat far past its
            // target.
            float dT = Mathf.Min(Time.deltaTime, 0.048f);

            // Ease currenSpeed towards targetSpeed
            currentSpeed = Mathf.Lerp(currentSpeed, targetSpeed, K_TARGET_SPEED_LERP * Time.deltaTime);

            int newPosX = (int)mTransform.localPosition.x;
            // Only whole units are applied and the remainder carries over. At walk speed 35 and 60
            // fps that is 0.58 per frame, so x moves about 1 unit every second frame. The int cast
            // truncates toward zero, so leftward motion accumulates the same way.
            speedCounterX += currentSpeed * dT;
            h = (int)(speedCounterX);
            speedCounterX -= h;
            newPosX += h;

            // Writes z as 0.
            mTransform.localPosition = new Vector3(newPosX, mTransform.localPosition.y, 0.0f);

            // Check if Is Running and transition to last part of a walking movement
            if (movementType == MovementType.Run)
            {
                // Compares world x, while the step above works in local x.
                float distanceFromTarget = Mathf.Abs(mTransform.position.x - currentEndPosition.x);

                // Check if is close enough to target
                if (distanceFromTarget < scaledRunDistanceThreshold)
                {
                    // Near the target the run becomes a walk in the same direction; currentSpeed
                    // still eases down toward the walk speed.
                    movementType = MovementType.Walk;
                    targetSpeed = K_SPEED_WALK * currentDirection;
                    catAnimation.Walk();
                }
            }

            // Check if Arrived At Current Position
            if ((targetSpeed > 0 && mTransform.position.x >= currentEndPosition.x) ||
                (targetSpeed < 0 && mTransform.position.x <= currentEndPosition.x))
            {
                // Whole-unit steps can overshoot; snapping to the rounded target x, with z 0,
                // makes the end position exact.
                mTransform.position = new Vector3(Mathf.Round(currentEndPosition.x), mTransform.position.y, 0);

                // Notify finished
                ArrivedAtPosition();

                return;
            }
            // Face the movement direction
            if (currentSpeed != 0)
            {
                // Facing follows the direction's sign: moving right gives scale -1.
                mTransform.localScale = new Vector3(-currentDirection, 1.0f, 1.0f);
            }
        }
    }

    public void MoveTo(Vector3 position)
    {
        movingInDirection = true;
        currentEndPosition = position;

        // Local speed before the direction is applied; the targetSpeed field is written only in
        // Move.
        float targetSpeed;
        bool animationIsLerped = false;

        switch (movementType)
        {
            case MovementType.Walk:

                targetSpeed = K_SPEED_WALK;
                break;

            case MovementType.WalkFast:

                targetSpeed = K_SPEED_WALK_FAST;
                break;

            case MovementType.Run:

                targetSpeed = K_SPEED_RUN;
                animationIsLerped = true;
                runState = RunState.PRE_RUNNING;
                break;

            default:
                targetSpeed = K_SPEED_WALK;
                break;
        }

        // A target at the current x finishes immediately, so the selector still gets its finished
        // signal.
        if (Mathf.Approximately(mTransform.position.x, position.x))
        {
            ArrivedAtPosition();
        }
        else
        {
            // Example: cat at 300, target 120, walking gives direction -1 and speed -35.
            currentDirection = position.x - mTransform.position.x > 0 ? 1 : -1;
            targetSpeed *= currentDirection;

            Move(targetSpeed, animationIsLerped);
        }
    }

    private void Move(float speed, bool isAnimationLerped)
    {
        targetSpeed = speed;

        // Immediate change for small cat movements
        if (!isAnimationLerped)
        {
            // Walks start at full speed; runs keep currentSpeed (0 after Stop) and ease up in
            // Update.
            currentSpeed = targetSpeed;
        }

        if (targetSpeed == 0)
        {
            speedCounterX = 0.0f;
            catAnimation.Idle1();
        }
        else
        {
            switch (movementType)
            {
                case MovementType.Walk:
                    catAnimation.Walk();
                    break;
                case MovementType.Run:
                    catAnimation.Run();
                    break;
                default:
                    catAnimation.Walk();
                    break;
            }
        }
    }

    public void SetInitialPosition(Vector3 newPosition)
    {
        pendingInitialPosition = true;
        initialPosition = newPosition;
    }

    # region Non Moving

    public void Stop()
    {
        // Stop
        targetSpeed = 0.0f;
        currentSpeed = 0.0f;
        speedCounterX = 0.0f;
        catAnimation.Idle1();
        movingInDirection = false;

		// Rounds local x and y and zeroes z, so the cat rests on whole units.
		mTransform.localPosition = new Vector3(Mathf.Round(mTransform.localPosition.x), Mathf.Round(mTransform.localPosition.y), 0.0f);
    }

    #endregion

    public int GetWorldXPosition()
    {
        return (int)mTransform.position.x;
    }

    public void ResetScale()
    {
        mTransform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
    }

    public void SetMovementType(MovementType type)
    {
        movementType = type;
    }

    public void DoMeow()
    {
        string key = "cat_speaks_5";
        audioSource.clip = GeneralAudioHolder.instance.GetAudioClip(key);

        audioSource.Play();
    }

    private void CheckCatSound()
    {
        if (isCatSoundFXActive)
        {
            if (currentTimeCatSound >= minTimeCatSoundFX)
            {
                isCatSoundFXActive = false;
            }
            currentTimeCatSound += Time.deltaTime;
        }
        else
        {
            float randomSoundFx = UnityEngine.Random.value;


            // 1% chance per call to start a clip from cat_speaks_1 to cat_speaks_7; the integer
            // Range excludes its max.
            if (randomSoundFx < 0.01f)
            {
                string key = "cat_speaks_" + UnityEngine.Random.Range(1, 8);
                audioSource.clip = GeneralAudioHolder.instance.GetAudioClip(key);

                audioSource.Play();

                isCatSoundFXActive = true;
                currentTimeCatSound = 0;
            }
        }
    }
    /// <summary>
    /// Single exit for every move: stop, then tell the selector singleton the task is done.
    /// </summary>
    private void ArrivedAtPosition()
    {
        // Stop Movement
        Stop();

        // Notify CatActionSelector, could do via event
        CatActionSelector.instance.TriggerActionTaskFinished();
    }
}
