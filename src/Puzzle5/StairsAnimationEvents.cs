/*
 * Handles the stairs animation events. A step is forwarded to StairsGameplay once the game has
 * started. When StairsGameplay asks for an obstacle, this class spawns prefabs from a six-slot
 * configuration, marks the first spawned obstacle as master, resets every animation and updates
 * StairsGameplay's obstacle state.
 */
using UnityEngine;

namespace Puzzle5
{
    public class StairsAnimationEvents : MonoBehaviour
    {
        public GameObject doubleObstacleLeftLeft;
        public GameObject doubleObstacleLeftRight;
        public GameObject doubleObstacleRightLeft;
        public GameObject doubleObstacleRightRight;
        public GameObject[] singleObstacles;
        /// <summary>
        /// This is false at the start of each batch and true once the batch's first obstacle
        /// exists, so only that obstacle becomes master.
        /// </summary>
        private bool masterObstacleSet;

		// Triggered by animation event, frame with LegStep as child
		public void TriggerStep()
		{
			// Step events that arrive before the game has started are ignored.
			if (StairsGameplay.instance.gameStarted) {
				StairsGameplay.instance.DoStep ();
			}
		}

		// Triggered by animation event, frame with LegStep as child
        public void CheckIfShouldCreateObstacle()
        {
            if (StairsGameplay.instance.shouldCreateObstacle)
            {
                // At least six slots are read. Slots 0 to 2 and slots 3 to 5 are resolved as two
                // separate groups.
                bool[] obstacleRows = StairsGameplay.instance.configurationForCurrentObstacle;
                GameObject obstaclePrefab;

                // A double prefab takes precedence over singles. Example: slots 0, 1 and 2 all
                // true spawn only doubleObstacleLeftLeft, and slot 2 is not spawned. Slots 0 and 2
                // true with 1 false spawn singles 0 and 2.
                if (obstacleRows[0] && obstacleRows[1])
                {
                    obstaclePrefab = doubleObstacleLeftLeft;
                    CreateObstacleFromPrefab(obstaclePrefab);
                }
                else if (obstacleRows[1] && obstacleRows[2])
                {
                    obstaclePrefab = doubleObstacleLeftRight;
                    CreateObstacleFromPrefab(obstaclePrefab);
                }
                else
                {
                    for (int i = 0; i < 3; i++)
                    {
                        if (obstacleRows[i])
                        {
                            CreateObstacleFromPrefab(singleObstacles[i]);
                        }
                    }
                }

                // This follows the same rules for slots 3 to 5: 3 and 4 together give
                // doubleObstacleRightLeft, otherwise 4 and 5 give doubleObstacleRightRight,
                // otherwise each true slot gets a single.
                if (obstacleRows[3] && obstacleRows[4])
                {
                    obstaclePrefab = doubleObstacleRightLeft;
                    CreateObstacleFromPrefab(obstaclePrefab);
                }
                else if (obstacleRows[4] && obstacleRows[5])
                {
                    obstaclePrefab = doubleObstacleRightRight;
                    CreateObstacleFromPrefab(obstaclePrefab);
                }
                else
                {
                    for (int i = 3; i < 6; i++)
                    {
                        if (obstacleRows[i])
                        {
                            CreateObstacleFromPrefab(singleObstacles[i]);
                        }
                    }
                }

                // The reset runs after spawning, so obstacles that are already subscribed snap to
                // the same step boundary as the stairs and legs.
                StairsAnimationController.instance.ResetAllAnimations();
                // Clearing the request stops the next animation event from spawning the same batch
                // again.
                StairsGameplay.instance.shouldCreateObstacle = false;
                StairsGameplay.instance.obstacleThisStep = true;
                // The counter rises by one per batch, not per obstacle.
                StairsGameplay.instance.pendingObstacleCounter += 1;

                // This reset lets the first obstacle of the next batch become its master.
                masterObstacleSet = false;
            }
        }

        private void CreateObstacleFromPrefab(GameObject obstaclePrefab)
        {
            GameObject newObstacle = GameObject.Instantiate(obstaclePrefab);
            // Passing false keeps the prefab's local position, rotation and scale under the new
            // parent.
            newObstacle.transform.SetParent(transform.parent, false);

            ObstacleController obstacleController = newObstacle.GetComponentInChildren<ObstacleController>();
            // Only the master obstacle forwards TriggerStep, so a batch with two singles still
            // produces one OnStep call.
            if (!masterObstacleSet)
            {
                obstacleController.isMasterObstacle = true;
                masterObstacleSet = true;
            }

            obstacleController.Show();
            Animator obstacleAnimator = newObstacle.GetComponentInChildren<Animator>();
            // Every new obstacle starts its animation from normalized time 0.
            obstacleAnimator.Play("ObstacleAnimate", -1, 0);
        }
    }
}
