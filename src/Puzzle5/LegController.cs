/*
 * Snaps a leg sideways to one of three marker transforms, changing only its x and keeping its own
 * y and z.
 */
using UnityEngine;

namespace Puzzle5
{
    public class LegController : MonoBehaviour
    {
        public Transform leftPosition;
        public Transform centerPosition;
        public Transform rightPosition;

        /// <summary>
        /// Example: with a leg at (0, 2, 1) and the Right marker at x 3, the leg moves to (3, 2,
        /// 1). A value outside Left, Center and Right leaves the leg where it is.
        /// </summary>
        public void SetLegToPosition(LegPosition position)
        {
            switch (position)
            {
                case LegPosition.Left:
                    transform.position = new Vector3(leftPosition.position.x, transform.position.y, transform.position.z);
                    break;
                case LegPosition.Center:
                    transform.position = new Vector3(centerPosition.position.x, transform.position.y, transform.position.z);
                    break;
                case LegPosition.Right:
                    transform.position = new Vector3(rightPosition.position.x, transform.position.y, transform.position.z);
                    break;
                default:
                    break;
            }
        }
    }
}
