/*
 * Keeps one obstacle's Animator in step with the stairs. It subscribes to
 * StairsAnimationController's speed and reset events in Awake, unsubscribes in OnDestroy, and
 * snaps to a twelfth-of-cycle boundary on reset.
 */
using UnityEngine;

namespace Puzzle5
{
    public class ObstacleController : MonoBehaviour
    {
        public Animator myAnimator;
        public SpriteRenderer spriteRenderer;
        public bool isMasterObstacle;

        void Awake()
        {
            // StairsAnimationController.instance must already be set, which happens in that
            // class's Awake.
            StairsAnimationController.instance.ChangeAnimationSpeed += ChangeAnimationSpeed;
            StairsAnimationController.instance.ResetAnimation += ResetAnimation;
        }

        void OnDestroy()
        {
            StairsAnimationController.instance.ChangeAnimationSpeed -= ChangeAnimationSpeed;
            StairsAnimationController.instance.ResetAnimation -= ResetAnimation;
        }

        public void Show()
        {
            spriteRenderer.enabled = true;
        }

        private void ChangeAnimationSpeed(float animationSpeed)
        {
            myAnimator.speed = animationSpeed;
        }

        private void ResetAnimation(float currentAnimationSpeed)
        {
            // Example: a normalizedTime of 2.37 wraps to 0.37. 0.37 / (1/12) = 4.44 truncates to
            // step 4, so playback restarts at 4/12 ≈ 0.3333 plus 0.000001.
            float normalizedTime = myAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime % 1;
            float normalizedStepDuration = (1 / 12f); //0.0833f
            int currentStep = (int)(normalizedTime / normalizedStepDuration);
            float time = currentStep * normalizedStepDuration + 0.000001f;
            myAnimator.Play("ObstacleAnimate", -1, time);
            myAnimator.speed = currentAnimationSpeed;
        }
    }
}
