using UnityEngine;

/// <summary>
/// Sits on animator states. It mirrors the entered state into the selector and reports when the
/// state finishes.
/// </summary>
public class CharacterAnimatorStateEvents : StateMachineBehaviour
{
    public CharacterAnimationSelector.AnimationState currentState;
    public bool isInterruptable;
    public bool useOnStateExit;

    private CharacterAnimationSelector animationSelector;

    private bool pendingEvents;

    void Awake()
    {
        // The object tagged "ScreenCanvas" must carry the CharacterAnimationSelector.
        animationSelector = GameObject.FindGameObjectWithTag("ScreenCanvas").GetComponent<CharacterAnimationSelector>();
    }

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Keeps the selector in step when the animator moves on by itself, such as LookDown into
        // Writing.
        if (animationSelector.CurrentState != currentState)
        {
            animationSelector.CurrentState = currentState;
        }

        pendingEvents = true;

        animationSelector.FlagPlayingAnimation(isInterruptable);
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (pendingEvents)
        {
            // Reports once, when the first full loop ends. pendingEvents blocks repeats on later
            // loops.
            if (stateInfo.normalizedTime >= 1.0f)
            {
                pendingEvents = false;

                CheckPendingEvents();
            }
        }
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // For states left before a full loop, the exit reports instead.
        if (useOnStateExit)
        {
            if (pendingEvents)
            {
                pendingEvents = false;

                CheckPendingEvents();
            }
        }
    }

    private void CheckPendingEvents()
    {
        animationSelector.UnflagPlayingAnimation();

        animationSelector.UpdateSynchronizedAnimation(currentState);

        // Necessary for custom animations, so that it can proceed to next animation when the animation is over.
        // Instantaneously it would call for custom animation "Park car" again (there are two actually to match
        // the synuchronized).

        animationSelector.CheckQueueAndRun();
    }
}
