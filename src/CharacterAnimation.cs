/*
 * Plays the character's Animator states and passes animation events on to the action selector.
 * PlayAnimation restarts any named state from its first frame, while each locomotion method
 * restarts its state only when the state changes, giving every real start a random speed.
 * Animation events arrive through EventManager: finish events raise AnimationFinishedCallback, and
 * end-position events move the character to the current element's end transform, either at once or
 * at the next PlayAnimation. Position events from the attic and abyss scenes queue a position and
 * scale that the next PlayAnimation applies instead.
 */
using UnityEngine;

public class CharacterAnimation : MonoBehaviour
{
    public Animator charAnimator;
    public Transform attichFinishEntersPosition;
    public Transform abyssFinalStartAnimationPosition;
    public SpriteRenderer sacredBookOnTable;

    // Animation Hashes
    private static readonly int hashedIdle = Animator.StringToHash("Idle");
    private static readonly int hashedWalk = Animator.StringToHash("Walk");
    private static readonly int hashedWalkWithBook = Animator.StringToHash("WalkWithBook");
    private static readonly int hashedCrawl = Animator.StringToHash("Crawl");
    private static readonly int hashedRun = Animator.StringToHash("Run");
    private static readonly int hashedWalkStealth = Animator.StringToHash("WalkStealth");
    private static readonly int hashedWalkHard = Animator.StringToHash("WalkHard");
    private static readonly int hashedWalkFast = Animator.StringToHash("WalkFast");
    private static readonly int hashedSlowWalk1 = Animator.StringToHash("SlowWalk1");
    private static readonly int hashedSlowWalk2 = Animator.StringToHash("SlowWalk2");
    private static readonly int hashedWalkFreeze = Animator.StringToHash("WalkFreeze");
    private static readonly int hashedRunFinal = Animator.StringToHash("RunFinal");
    private static readonly int hashedWalkMirrors = Animator.StringToHash("WalkMirror");
    private static readonly int hashedWalkWithRemote = Animator.StringToHash("WalkWithRemote");
    private static readonly int hashedWalkLookAround = Animator.StringToHash("WalkLookAround");

    public delegate void AnimationFinished();          // What function are we calling when the animation finishes

    /// <summary>
    /// Raised for each finish event; CharacterActionSelector uses it to mark its current task done.
    /// </summary>
    public event AnimationFinished AnimationFinishedCallback;

    private bool endPositionFlag;                       // The animation will tell the character via events whether the character will end the action in a different position
    private Vector3 endPosition;                        // The position where the character will end the action
    private BaseElement currentElement;                 // The current element in which the character is *if* it has an exception in the animation for the end position

    /// <summary>
    /// Set by position events and consumed by the next PlayAnimation, which applies positionForced
    /// and scaleForced and then clears it.
    /// </summary>
    private bool forcePosition;
    private Vector3 positionForced;
    private Vector3 scaleForced;

    /// <summary>
    /// Records the locomotion state last started, so repeated calls don't restart it. PlayAnimation
    /// sets it to Other, so the next locomotion call restarts its state.
    /// </summary>
    public InterludeCharacterAnimation currentAnimation;

    // Animation speed
    private float MIN_SPEED        = 0.85f;
    private float MAX_SPEED        = 1.2f;

    void Start()
    {
        EventManager.Instance.AddListener<InterludeAnimationEvent>(OnAnimationEvent);
        EventManager.Instance.AddListener<InterludeCharacterPositionEvent>(OnInterludeCharacterPositionEvent);
    }

    private void OnDestroy()
    {
        if (EventManager.Instance != null)
        {
            EventManager.Instance.RemoveListener<InterludeAnimationEvent>(OnAnimationEvent);
            EventManager.Instance.RemoveListener<InterludeCharacterPositionEvent>(OnInterludeCharacterPositionEvent);
        }
    }

    #region Events

    private void OnAnimationEvent(InterludeAnimationEvent e)
    {
        switch (e.eventID)
        {
            case (InterludeAnimationEvent.EventID.FINISHED):
                FinishedAnimation();
                break;
            case (InterludeAnimationEvent.EventID.CHECK_END_POSITION):
                // Applies a saved end position now, if one is pending.
                CheckEndPositionFlag();
                break;
            // The saved position is not applied here; the next PlayAnimation or CHECK_END_POSITION
            // event applies it.
            case (InterludeAnimationEvent.EventID.FINISHED_SAVE_END_POSITION):
                // Save the endPosition before
                SaveEndPosition();
                // Change the current room
                FinishedAnimation();
                break;
            case (InterludeAnimationEvent.EventID.SAVE_END_POSITION):
                // Save the current position so we can change the room to the output of that position
                SaveEndPosition();
                break;
            // The callback only sets flags in CharacterActionSelector, so the move still happens
            // before the selector reacts in its next Update.
            case (InterludeAnimationEvent.EventID.FINISHED_AND_FORCE_END_POSITION):
                // Save the endPosition before
                SaveEndPosition();
                // Change the current room
                FinishedAnimation();
                // Apply the end position if required
                CheckEndPositionFlag();
                break;
            case (InterludeAnimationEvent.EventID.BOOK_TABLE_OVER_CHARACTER):
                // These sorting layer names must exist in the project; the book is drawn in front
                // of the character or behind it.
                sacredBookOnTable.sortingLayerName = "Foreground";
                break;

            case (InterludeAnimationEvent.EventID.BOOK_TABLE_UNDER_CHARACTER):
                sacredBookOnTable.sortingLayerName = "Environment";
                break;

        }
    }

    private void OnInterludeCharacterPositionEvent(InterludeCharacterPositionEvent e)
    {
        switch(e.eventID)
        {
            case (InterludeCharacterPositionEvent.CharacterPositionEventID.ATTIC_FINISH_ENTERS):
                // Position and scale are read from the scene transform when the event arrives and
                // are applied at the next PlayAnimation.
                forcePosition = true;
                positionForced = attichFinishEntersPosition.position;
                scaleForced = attichFinishEntersPosition.localScale;
                break;

            case (InterludeCharacterPositionEvent.CharacterPositionEventID.ABYSS_FINISH_FIRST_ANIMATION):
                forcePosition = true;
                positionForced = abyssFinalStartAnimationPosition.position;
                scaleForced = abyssFinalStartAnimationPosition.localScale;
                break;
        }
    }
    #endregion Events

    #region Animations

    private void RandomizeAnimationSpeed()
    {
        float animationSpeed = Random.Range(MIN_SPEED, MAX_SPEED);
        charAnimator.speed = animationSpeed;
    }
    /// <summary>
    /// Layer -1 plays the first state with this name on any layer, and normalized time 0 restarts
    /// it even when it is already playing. The Animator speed stays as the last locomotion call set
    /// it.
    /// </summary>
    public void PlayAnimation(string animationName)
    {
        currentAnimation = InterludeCharacterAnimation.Other;
        charAnimator.Play(animationName, -1, 0f);

        // A queued forced position takes precedence over a pending end position, which stays
        // pending for a later check.
        if (forcePosition)
        {
            this.transform.position = positionForced;
            this.transform.localScale = scaleForced;
        }
        else
        {
            CheckEndPositionFlag();
        }
        forcePosition = false;
    }

    /// <summary>
    /// Only an element that is a TriggerElementWithEndPosition gives SaveEndPosition anything to
    /// record.
    /// </summary>
    public void SetEndPositionElement(BaseElement element) // Called from the CharacterActionSelector as soon as it knows the target of the action
    {
        currentElement = element;
    }

    public void Idle()
    {
        // The guard keeps a looping state from restarting when this is called repeatedly, and the
        // speed is rolled only on a real change.
        if (currentAnimation != InterludeCharacterAnimation.Idle)
        {
            currentAnimation = InterludeCharacterAnimation.Idle;
            RandomizeAnimationSpeed();
            charAnimator.Play(hashedIdle, -1, 0f);
        }
    }

    public void Walk()
    {
        if (currentAnimation != InterludeCharacterAnimation.Walk)
        {
            currentAnimation = InterludeCharacterAnimation.Walk;
            RandomizeAnimationSpeed();
            charAnimator.Play(hashedWalk, -1, 0f);
        }
    }

    public void WalkWithBook()
    {
        if (currentAnimation != InterludeCharacterAnimation.WalkWithBook)
        {
            currentAnimation = InterludeCharacterAnimation.WalkWithBook;
            RandomizeAnimationSpeed();
            charAnimator.Play(hashedWalkWithBook, -1, 0f);
        }
    }

    public void Crawl()
    {
        if (currentAnimation != InterludeCharacterAnimation.Crawl)
        {
            currentAnimation = InterludeCharacterAnimation.Crawl;
            RandomizeAnimationSpeed();
            charAnimator.Play(hashedCrawl, -1, 0f);
        }
    }

    public void Run()
    {
        if (currentAnimation != InterludeCharacterAnimation.Run)
        {
            currentAnimation = InterludeCharacterAnimation.Run;
            RandomizeAnimationSpeed();
            charAnimator.Play(hashedRun, -1, 0f);
        }
    }

    public void WalkStealth()
    {
        if (currentAnimation != InterludeCharacterAnimation.WalkStealth)
        {
            currentAnimation = InterludeCharacterAnimation.WalkStealth;
            RandomizeAnimationSpeed();
            charAnimator.Play(hashedWalkStealth, -1, 0f);
        }
    }

    public void WalkHard()
    {
        if (currentAnimation != InterludeCharacterAnimation.WalkHard)
        {
            currentAnimation = InterludeCharacterAnimation.WalkHard;
            RandomizeAnimationSpeed();
            charAnimator.Play(hashedWalkHard, -1, 0f);
        }
    }

    public void WalkFast()
    {
        if (currentAnimation != InterludeCharacterAnimation.WalkFast)
        {
            currentAnimation = InterludeCharacterAnimation.WalkFast;
            RandomizeAnimationSpeed();
            charAnimator.Play(hashedWalkFast, -1, 0f);
        }
    }

    public void SlowWalk1()
    {
        if (currentAnimation != InterludeCharacterAnimation.SlowWalk_1)
        {
            currentAnimation = InterludeCharacterAnimation.SlowWalk_1;
            RandomizeAnimationSpeed();
            charAnimator.Play(hashedSlowWalk1, -1, 0f);
        }
    }

    public void SlowWalk2()
    {
        if (currentAnimation != InterludeCharacterAnimation.SlowWalk_2)
        {
            currentAnimation = InterludeCharacterAnimation.SlowWalk_2;
            RandomizeAnimationSpeed();
            charAnimator.Play(hashedSlowWalk2, -1, 0f);
        }
    }

    public void WalkFreeze()
    {
        if (currentAnimation != InterludeCharacterAnimation.WalkFreeze)
        {
            currentAnimation = InterludeCharacterAnimation.WalkFreeze;
            RandomizeAnimationSpeed();
            charAnimator.Play(hashedWalkFreeze, -1, 0f);
        }
    }

    public void RunFinal()
    {
        if (currentAnimation != InterludeCharacterAnimation.RunFinal)
        {
            currentAnimation = InterludeCharacterAnimation.RunFinal;
            RandomizeAnimationSpeed();
            charAnimator.Play(hashedRunFinal, -1, 0f);
        }
    }

    public void WalkMirrors()
    {
        if (currentAnimation != InterludeCharacterAnimation.WalkMirrors)
        {
            currentAnimation = InterludeCharacterAnimation.WalkMirrors;
            RandomizeAnimationSpeed();
            charAnimator.Play(hashedWalkMirrors, -1, 0f);
        }
    }
    public void WalkWithRemote()
    {
        if (currentAnimation != InterludeCharacterAnimation.WalkWithRemote)
        {
            currentAnimation = InterludeCharacterAnimation.WalkWithRemote;
            RandomizeAnimationSpeed();
            charAnimator.Play(hashedWalkWithRemote, -1, 0f);
        }
    }
    public void WalkLookAround()
    {
        if (currentAnimation != InterludeCharacterAnimation.WalkLookAround)
        {
            currentAnimation = InterludeCharacterAnimation.WalkLookAround;
            RandomizeAnimationSpeed();
            charAnimator.Play(hashedWalkLookAround, -1, 0f);
        }
    }

    private void SaveEndPosition()
    {
        // Records the end transform's position without moving the character; nothing is recorded
        // for elements of other types.
        TriggerElementWithEndPosition element = currentElement as TriggerElementWithEndPosition;

        // If we are in an exception remember the position after the animation
        if (element != null)
        {
            endPosition = element.endTransform.position;
            endPositionFlag = true;
        }
    }

    private void CheckEndPositionFlag()
    {
        // If we are in an exception move the character
        if (endPositionFlag)
        {
            // The flag is cleared first, so a saved position is applied by one check only; scale
            // is left unchanged.
            endPositionFlag = false;
            this.transform.position = endPosition;
        }
    }

    private void FinishedAnimation()
    {
        // With no subscriber the event is null, hence the check.
        if (AnimationFinishedCallback != null)
        {
            AnimationFinishedCallback();
        }
    }

    #endregion Animations
}
