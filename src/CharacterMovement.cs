/*
 * Moves a character horizontally toward a target x each frame, choosing a speed and animation from
 * its MovementType and flipping the sprite by setting scale x to the travel direction. MoveTo
 * stores the target and direction and calls Move, which stores the signed speed, queues a started
 * or stopped event and plays the matching CharacterAnimation. Update then advances localPosition,
 * snaps back any overshoot and, for Run, drops to Walk near the target. Interlude movement events
 * can resume the last target or override the speed, and Stop clears motion, rounds the position
 * and queues a stop event. Initial orientation is applied in Awake and a deferred initial position
 * in Start, so their setters must run before those.
 */
using UnityEngine;

public class CharacterMovement : MonoBehaviour
{
    /// <summary>
    /// Base speeds in local units per second, since Update multiplies them by frame time; MoveTo
    /// and the event handler give them a sign from currentDirection.
    /// </summary>
    private float K_SPEED_WALK                                = 60f;
    private float K_SPEED_WALK_STEALTH                        = 22f;
    private float K_SPEED_WALK_FAST                           = 90f;
    private float K_SPEED_RUN                                 = 130f;
    private float K_SPEED_CRAWL                               = 40f;
    private float K_SPEED_SLOW_WALK_1                         = 20f;
    private float K_SPEED_SLOW_WALK_2                         = 0.01f;
    private float K_SPEED_WALK_FREEZE                         = 0.01f;
    private float K_SPEED_RUNFINAL                            = 120f;
    private float K_SPEED_WALK_MIRRORS                        = 15f;
    private float K_SPEED_WALK_WITH_REMOTE                    = 25f;
    private float K_SPEED_WALK_LOOK_AROUND                    = 15f;

    /// <summary>
    /// Distance from the target below which running turns into walking; Start multiplies it by
    /// PerfectPixel.scale, e.g. 60 at scale 2 gives 120.
    /// </summary>
    private float K_RUN_DISTANCE_THRESHOLD                    = 60f;
    /// <summary>
    /// Read only in Awake, so SetInitialOrientation changes the starting facing only if it runs
    /// before this component's Awake.
    /// </summary>
    private int initialOrientation = 1;

    public CharacterAnimation charAnimation;

    [HideInInspector] public MovementType movementType;

    /// <summary>
    /// Only Stop clears this; while it is set, Update keeps moving and clamping even after the
    /// target is reached.
    /// </summary>
    private bool movingInDirection;
    [HideInInspector] public float currentSpeed;
    /// <summary>
    /// Becomes +1 or -1 once MoveTo picks a direction and is 0 before that; it signs every speed
    /// and is written into localScale.x to face the sprite.
    /// </summary>
    private float currentDirection;
    private Vector3 currentEndPosition;
    private float scaledRunDistanceThreshold;
    /// <summary>
    /// Set when Run has been swapped to Walk near the target, so Update keeps checking the distance
    /// and can switch back to Run if it grows again.
    /// </summary>
    private bool wasRunning;
    private bool pendingInitialPosition;

    private Vector3 initialPosition;

    // Private to class
    private Transform mTransform;

    private float speedCounterX;

    private int h;

    void Awake()
    {
        mTransform = transform;
        mTransform.localScale = new Vector3( initialOrientation, 1f, 1f );
    }

    void Start()
    {
        // Computed once here, so later changes to PerfectPixel.scale do not affect the run
        // threshold.
        scaledRunDistanceThreshold = K_RUN_DISTANCE_THRESHOLD * PerfectPixel.scale;
        // Applies a position stored by SetInitialPosition; a call to that setter after Start is
        // never applied, because only this step reads the flag.
        if (pendingInitialPosition)
        {
            pendingInitialPosition = false;
            mTransform.localPosition = initialPosition;
        }
        EventManager.Instance.AddListener<InterludeMovementEvent>( OnMovementEvent );
    }

    private void OnDestroy()
    {
        // Removal is skipped when no EventManager instance exists anymore.
        if ( EventManager.Instance != null )
        {
            EventManager.Instance.RemoveListener<InterludeMovementEvent>( OnMovementEvent );
        }
    }

    void Update()
    {
        if( movingInDirection )
        {
            float preciseDt = Mathf.Min( Time.deltaTime, 0.048f );
            preciseDt = Time.deltaTime;
            float newXPos = mTransform.localPosition.x;
            // The speed carries its sign, so a negative speed moves left; e.g. -130 over a 0.02 s
            // frame moves 2.6 units left.
            newXPos += (currentSpeed * preciseDt);
            // z is forced to 0 every frame.
            mTransform.localPosition = new Vector3( newXPos, mTransform.localPosition.y, 0 );

            // The distance below uses world position while the step above uses localPosition.
            // Example: running right with threshold 60, at 50 units from the target it becomes
            // Walk at 60 and wasRunning becomes true; if the target then moves 200 away it goes
            // back to Run at 130.
            if (movementType == MovementType.Run || wasRunning)
            {
                float distanceToEndPosition = Mathf.Abs(mTransform.position.x - currentEndPosition.x);
                if (distanceToEndPosition < scaledRunDistanceThreshold)
                {
                    movementType = MovementType.Walk;
                    currentSpeed = K_SPEED_WALK * currentDirection;
                    charAnimation.Walk();
                    wasRunning = true;
                }
                else
                {
                    movementType = MovementType.Run;
                    currentSpeed = K_SPEED_RUN * currentDirection;
                    charAnimation.Run();
                    wasRunning = false;
                }
            }

            // A zero speed keeps the current facing; any other speed rewrites the scale from
            // currentDirection.
            if( currentSpeed != 0.0 )
            {
                mTransform.localScale = new Vector3( currentDirection, 1, 1 );
            }

            // Overshoot is snapped to the target x rather than stopping the move; with direction 0
            // (no MoveTo yet) the left-moving branch is used.
            if( currentDirection == 1.0f )
            {
                if( mTransform.position.x > currentEndPosition.x )
                {
                    mTransform.position = new Vector3( currentEndPosition.x, mTransform.position.y, mTransform.position.z );
                }
            }
            else
            {
                if (mTransform.position.x < currentEndPosition.x)
                {
                    mTransform.position = new Vector3( currentEndPosition.x, mTransform.position.y, mTransform.position.z );
                }
            }
        }
    }

    private void OnMovementEvent( InterludeMovementEvent e )
    {
        // Each override changes only currentSpeed, leaving animation, movement type and target
        // untouched; unlisted IDs are ignored.
        switch( e.eventID ) 
        {
            case InterludeMovementEvent.EventID.RESUME_MOVEMENT_TO_TARGET:
                ResumeMovingInLastEndPosition();
                break;
            
            case InterludeMovementEvent.EventID.STOP_SPEED :
                // A tiny non-zero speed keeps the character creeping in the current direction, so
                // Update still treats it as moving.
                float speed2 = K_SPEED_SLOW_WALK_2;
                speed2 *= currentDirection;
                currentSpeed = speed2;
                break;
            
            case InterludeMovementEvent.EventID.SPEED_TO_30 :
                float speed1 = K_SPEED_SLOW_WALK_1;
                speed1 *= currentDirection;
                currentSpeed = speed1;
                break;
        }
    }

    public void MoveTo( Vector3 position )
    {
        // Set even when the target is too close for the new move below to start.
        movingInDirection = true;

        currentEndPosition = position;
        float speed;
        // Types without their own case fall back to walking speed.
        switch( movementType )
        {
            default:
            case MovementType.Walk:
             case MovementType.WalkHard:
             case MovementType.WalkWithBook:
                speed = K_SPEED_WALK;
                break;
            case MovementType.WalkStealth:
                speed = K_SPEED_WALK_STEALTH;
                break;
            case MovementType.WalkFast:
                speed = K_SPEED_WALK_FAST;
                break;
            case MovementType.Run:
                speed = K_SPEED_RUN;
                break;
            case MovementType.Crawl:
                speed = K_SPEED_CRAWL;
                break;
            case MovementType.SlowWalk_1:
                speed = K_SPEED_SLOW_WALK_1;
                break;
            case MovementType.SlowWalk_2:
                speed = K_SPEED_SLOW_WALK_2;
                break;
            case MovementType.WalkFreeze:
                speed = K_SPEED_WALK_FREEZE;
                break;
            case MovementType.RunFinal:
                speed = K_SPEED_RUNFINAL;
                break;
            case MovementType.WalkMirrors:
                speed = K_SPEED_WALK_MIRRORS;
                break;
             case MovementType.WalkWithRemote:
                speed = K_SPEED_WALK_WITH_REMOTE;
                break;
            case MovementType.WalkLookAround:
                speed = K_SPEED_WALK_LOOK_AROUND;
                break;
        }

        // Within 10 world units nothing else happens: currentSpeed, direction, facing and
        // animation stay as they were, though the new target is stored. E.g. from x 100 to 105,
        // whatever speed was running continues and Update clamps at 105.
        if (Mathf.Abs( mTransform.position.x - position.x ) < 10)
        {
        }
        else if( !Mathf.Approximately( mTransform.position.x, position.x ) )
        {
            // From x 100 to a target at 200 gives +1 and, for Walk, Move(60); a target at 40 gives
            // -1 and Move(-60).
            currentDirection = position.x - mTransform.position.x > 0 ? 1 : -1;
            speed *= currentDirection;

            mTransform.localScale = new Vector3( currentDirection, 1, 1 );

            Move( speed );
        }
    }

    public void Stop()
    {
        // The animation is not changed here, unlike Move(0), which plays Idle.
        currentSpeed = 0.0f;
        movingInDirection = false;
        speedCounterX = 0.0f;
        
        // Snaps local x and y to whole units and z to 0, e.g. 103.6 becomes 104.
        mTransform.localPosition = new Vector3(Mathf.Round(mTransform.localPosition.x), Mathf.Round(mTransform.localPosition.y),0);

        EventManager.Instance.QueueEvent( new CharacterStoppedMovingEvent() );
    }

    public void ResetScale()
    {
        mTransform.localScale = new Vector3(1f, 1f, 1f);
    }

    public void SetInitialPosition( Vector3 newPosition )
    {
        // Deferred until Start; ForcedInitialPosition moves the character immediately instead.
        pendingInitialPosition = true;
        initialPosition = newPosition;
    }
    public void ForcedInitialPosition(Vector3 initialCharLocalPosition)
    {
        mTransform.localPosition = initialCharLocalPosition;
    }
    public void SetInitialOrientation(int initialCharacterOrientation)
    {
        // Any value other than -1 or 1, such as 0 or 2, is treated as 1.
        if(initialCharacterOrientation != -1 && initialCharacterOrientation != 1)
            initialCharacterOrientation = 1;

        initialOrientation = initialCharacterOrientation;
    }
    public void SetMovementType( MovementType type )
    {
        movementType = type;
        // Cleared so Update's run and walk switching does not override a newly chosen non-run
        // type.
        wasRunning = false;
    }

    private void ResumeMovingInLastEndPosition()
    {
        // Recomputes speed and direction from the current movementType, so a type changed since
        // the last move applies on resume.
        MoveTo( currentEndPosition );
    }

    public void Move( float speed )
    {
        // Only sets the speed and plays an animation; movingInDirection is left as it is, so Move
        // alone does not start Update's motion.
        currentSpeed = speed;

        // Zero plays Idle and queues a stop event without clearing movingInDirection.
        if( currentSpeed == 0 )
        {
            speedCounterX = 0.0f;

            charAnimation.Idle();
            EventManager.Instance.QueueEvent( new CharacterStoppedMovingEvent() );
        }
        else
        {
            EventManager.Instance.QueueEvent( new CharacterStartedMovingEvent() );
            // Types without a case here play the plain walk animation.
            switch( movementType )
            {
                case MovementType.Walk:
                    charAnimation.Walk();
                    break;
                case MovementType.WalkWithBook:
                    charAnimation.WalkWithBook();
                    break;
                case MovementType.WalkHard:
                    charAnimation.WalkHard();
                    break;
                case MovementType.WalkStealth:
                    charAnimation.WalkStealth();
                    break;
                case MovementType.WalkFast:
                    charAnimation.WalkFast();
                    break;
                case MovementType.Run:
                    charAnimation.Run();
                    break;
                case MovementType.Crawl:
                    charAnimation.Crawl();
                    break;
                case MovementType.SlowWalk_1:
                    charAnimation.SlowWalk1();
                    break;
                case MovementType.SlowWalk_2:
                    charAnimation.SlowWalk2();
                    break;
                case MovementType.WalkFreeze:
                    charAnimation.WalkFreeze();
                    break;
                case MovementType.RunFinal:
                    charAnimation.RunFinal();
                    break;                
                case MovementType.WalkMirrors:
                    charAnimation.WalkMirrors();
                    break;
                case MovementType.WalkWithRemote:
                    charAnimation.WalkWithRemote();
                    break;
                case MovementType.WalkLookAround:
                    charAnimation.WalkLookAround();
                    break;
                default:
                    charAnimation.Walk();
                    break;
            }
        }
    }
}
