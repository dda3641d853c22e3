/*
 * Handles animation events on a spawned obstacle. A step is forwarded to StairsGameplay only from
 * the master obstacle, so a batch produces one step call, and hiding destroys the parent object.
 */
using UnityEngine;

namespace Puzzle5
{
    public class ObstacleAnimationEvents : MonoBehaviour
    {
        public ObstacleController obstacleController;

        public void TriggerStep()
        {
            if (obstacleController.isMasterObstacle)
            {
                StairsGameplay.instance.OnStep();
            }
        }

        public void HideObstacle()
        {
            // This destroys the parent of this object, which also removes this object and its
            // siblings.
            GameObject.Destroy(transform.parent.gameObject);
        }
    }
}
