/*
 * Handles a leg animation event by ending the step's animation phase in StairsGameplay, but only
 * once the obstacle for this step is finished.
 */
using UnityEngine;

namespace Puzzle5
{
    public class LegAnimationEvents : MonoBehaviour
    {
        public void ShowResult()
        {
            if (StairsGameplay.instance.finishedObstacleThisStep)
            {
                StairsGameplay.instance.FinishAnimateStepPhase();
            }
        }
    }
}
