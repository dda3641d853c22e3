/*
 * Coordinates the stairs animation as a singleton. A speed change or reset is applied to the
 * stairs and both legs, then broadcast through two events that each live ObstacleController
 * subscribes to. This keeps every obstacle at the same speed and on the same step boundary.
 */
using UnityEngine;

namespace Puzzle5
{
    public class StairsAnimationController : MonoBehaviour
    {
        /// <summary>
        /// This is set by the first instance to run Awake. Obstacles reach the controller through
        /// it.
        /// </summary>
        public static StairsAnimationController instance;

        public delegate void ChangeAnimationSpeedCallback(float animationSpeed);

        public event ChangeAnimationSpeedCallback ChangeAnimationSpeed;

        public delegate void ResetAnimationCallback(float currentAnimationSpeed);

        public event ResetAnimationCallback ResetAnimation;

        public Animator stairsAnimator;
        public Animator rightLegAnimator;
        public Animator leftLegAnimator;
        private float currentAnimationSpeed = 1.0f;

        void Awake()
        {
            // The first instance to run Awake takes the slot. Any later one finds more than one
            // controller and a slot already filled, so it destroys its GameObject.
            if (FindObjectsOfType(typeof(StairsAnimationController)).Length > 1 && instance != null)
            {
                Debug.LogWarning("More than one StairsAnimationController in scene. Destroying one!");
                Destroy(gameObject);
            }
            else
            {
                instance = this;
            }
        }

        public void ChangeAllAnimationSpeeds(float animationSpeed)
        {
            // If the speed is unchanged, nothing happens, so neither the animators nor the
            // subscribers see repeated calls.
            if (currentAnimationSpeed != animationSpeed)
            {
                currentAnimationSpeed = animationSpeed;
                stairsAnimator.speed = currentAnimationSpeed;
                // Only the left leg is checked, so rightLegAnimator must be assigned whenever
                // leftLegAnimator is.
                if (leftLegAnimator != null)
                {
                    rightLegAnimator.speed = currentAnimationSpeed;
                    leftLegAnimator.speed = currentAnimationSpeed;
                }

                // A C# event with no subscribers is null, so it must be checked before it is
                // raised.
                if (ChangeAnimationSpeed != null)
                {
                    ChangeAnimationSpeed(currentAnimationSpeed);
                }
            }
        }

        public void ResetAllAnimations()
        {
            // The stairs restart from the beginning, while the legs keep their phase and drop back
            // to the start of their current twelfth. Example: a leg at 0.5 is at step 6 and
            // replays from 6/12 plus 0.000001.
            stairsAnimator.Play("Stairs", -1, 0);
            stairsAnimator.speed = currentAnimationSpeed;
            if (leftLegAnimator != null)
            {
                float normalizedTime = leftLegAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime % 1;
                float normalizedStepDuration = (1 / 12f); //0.0833f
                int currentStep = (int)(normalizedTime / normalizedStepDuration);
                float time = currentStep * normalizedStepDuration + 0.000001f;
                leftLegAnimator.Play("LeftLeg", -1, time);
                leftLegAnimator.speed = currentAnimationSpeed;

                normalizedTime = rightLegAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime % 1;
                currentStep = (int)(normalizedTime / normalizedStepDuration);
                time = currentStep * normalizedStepDuration + 0.000001f;
                rightLegAnimator.Play("RightLeg", -1, time);
                rightLegAnimator.speed = currentAnimationSpeed;
            }

            // Each subscribed obstacle applies the same twelfth-step snap to its own Animator.
            if (ResetAnimation != null)
            {
                ResetAnimation(currentAnimationSpeed);
            }
        }
    }
}
