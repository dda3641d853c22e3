/*
 * Plays cat animator states and reports when a clip ends. Animation events arrive through
 * EventManager as InterludeCatAnimationEvent. FINISHED raises AnimationFinishedCallback.
 * SAVE_END_POSITION stores the current element's end transform position and also finishes, and a
 * later CHECK_END_POSITION moves the cat there once. Every clip start picks a random animator
 * speed.
 */
using UnityEngine;

public class CatAnimation : MonoBehaviour
{
    public Animator catAnimator;

    /// <summary>
    /// Set to Other after a by-name play, so the next Idle1, Idle2, Walk or Run call always
    /// restarts its state.
    /// </summary>
    public InterludeCatAnimation currentAnimation;
    /// <summary>
    /// Bounds for the random animator speed set on every clip start; for example, 1.3 plays 30%
    /// faster.
    /// </summary>
    private const float MIN_SPEED = 1.0f;
    private const float MAX_SPEED = 1.6f;

    /// <summary>
    /// Set by SaveEndPosition and consumed by one CheckEndPositionFlag.
    /// </summary>
    private bool endPositionFlag;
    private Vector3 endPosition;

    private static readonly int hashedIdle1 = Animator.StringToHash("Idle1");
    private static readonly int hashedIdle2 = Animator.StringToHash("Idle2");
    private static readonly int hashedWalk = Animator.StringToHash("Walk");
    private static readonly int hashedRun = Animator.StringToHash("Run");

    private BaseElement currentElement;

    public delegate void AnimationFinished();
    public event AnimationFinished AnimationFinishedCallback;

    // Use this for initialization
    void Start()
    {
        EventManager.Instance.AddListener<InterludeCatAnimationEvent>(OnAnimationEvent);
    }

    void OnDestroy()
    {
        if (EventManager.Instance != null)
        {
            EventManager.Instance.RemoveListener<InterludeCatAnimationEvent>(OnAnimationEvent);
        }
    }

    void OnAnimationEvent(InterludeCatAnimationEvent e)
    {
        switch (e.eventID)
        {
            case InterludeAnimationEvent.EventID.FINISHED:
                {
                    FinishedAnimation();
                }
                break;

            case InterludeAnimationEvent.EventID.CHECK_END_POSITION:
                {
                    CheckEndPositionFlag();
                }
                break;

            case InterludeAnimationEvent.EventID.SAVE_END_POSITION:
                {
                    SaveEndPosition();
                    FinishedAnimation();
                }
                break;
        }
    }

    // RANDOMIZE ANIMATION SPEEDS
    private void RandomizeAnimationSpeed()
    {
        float newAnimationSpeed = UnityEngine.Random.Range(MIN_SPEED, MAX_SPEED);
        catAnimator.speed = newAnimationSpeed;
    }

    // PLAY SPECIFIC ANIMATIONS

    public void PlayAnimation(string animationName)
    {
        currentAnimation = InterludeCatAnimation.Other;
        RandomizeAnimationSpeed();
        // Restarts the named state from normalized time 0 on every call, even if it is already
        // playing.
        catAnimator.Play(animationName, -1, 0f);
    }

    public void Idle1()
    {
        // Plays only on a change of state, so repeated calls neither restart the loop nor reroll
        // the speed.
        if (currentAnimation != InterludeCatAnimation.Idle1)
        {
            currentAnimation = InterludeCatAnimation.Idle1;
            RandomizeAnimationSpeed();
            catAnimator.Play(hashedIdle1, -1, 0f);
        }
    }

    public void Idle2()
    {
        if (currentAnimation != InterludeCatAnimation.Idle2)
        {
            currentAnimation = InterludeCatAnimation.Idle2;
            RandomizeAnimationSpeed();
            catAnimator.Play(hashedIdle2, -1, 0f);
        }
    }

    public void Walk()
    {
        if (currentAnimation != InterludeCatAnimation.Walk)
        {
            currentAnimation = InterludeCatAnimation.Walk;

            RandomizeAnimationSpeed();
            catAnimator.Play(hashedWalk, -1, 0f);
        }
    }

    public void Run()
    {
        if (currentAnimation != InterludeCatAnimation.Run)
        {
            currentAnimation = InterludeCatAnimation.Run;

            RandomizeAnimationSpeed();
            catAnimator.Play(hashedRun, -1, 0f);
        }
    }

    private void SaveEndPosition()
    {
        // Only TriggerElementWithEndPosition elements provide a position; any other element leaves
        // the flag unchanged.
        TriggerElementWithEndPosition tmp = currentElement as TriggerElementWithEndPosition;
        if (tmp != null)
        {
            endPosition = tmp.endTransform.position;
            endPositionFlag = true;
        }
    }

    private void CheckEndPositionFlag()
    {
        if (endPositionFlag)
        {
            // Moves this transform in world space.
            this.transform.position = endPosition;
            endPositionFlag = false;
        }
    }

    private void FinishedAnimation()
    {
        // With no listener, the finish signal is dropped.
        if (AnimationFinishedCallback != null)
        {
            AnimationFinishedCallback();
        }
    }

    public void SetEndPositionElement(BaseElement element)
    {
        currentElement = element;
    }
}
