/*
 * Finds a collider in a chosen direction from a piece by casting a fan of 2D raycasts. The
 * direction comes either from InputController as one of four axis directions or from the raw stick
 * vector. Each ray starts startRaycastOffcast units from the centre along that direction. The
 * piece is moved to the Ignore Raycast layer during the search so its own collider is skipped,
 * then its layer is restored.
 */
using UnityEngine;

public class LookForCollider2D : MonoBehaviour
{
    public LayerMask layersMask;

    [HideInInspector]
    public int ignorePieceLayer; //The blocking layer ignores the square search raycast
    string ignorePieceLayerName = "Ignore Raycast";

    public bool raycastDebug;

    public int startRaycastOffcast = 100;
    /// <summary>
    /// Sets the number of angle steps: rays go out at 0, +1, -1, +2, -2 degrees and so on up to
    /// ±(raycastAngleRange - 1). For example, 30 covers ±29 degrees.
    /// </summary>
    public int raycastAngleRange = 30;

    //Global=(absolute axes disregarding from which side of the screen the piece is coming in from) 
    //Local=(relative axes depending on which side of the screen the piece is coming in from)
    [Header("Looks at absolute directions up/down/right/left", order = 0)]
    [Space(-10, order = 1)]
    [Header("instead of 360 degrees")]
    [Space(10, order = 2)]
    public bool absoluteDirections = true;

    void Start()
    {
        ignorePieceLayer = LayerMask.NameToLayer(ignorePieceLayerName);
    }

    //returns the closest piece in line of sight to the centre
    public Collider2D LookAroundForAPiece(GameObject from, Vector3 centerPosition, bool checkLeftStickOrRightStick = false)
    {
        if (from == null) {
            return null;
        }
        int fromLayer = from.gameObject.layer;
        from.gameObject.layer = ignorePieceLayer;

        int lineSize = Screen.width * 2; // ray size, to make sure it touches the end of the screen

        Vector3 direction;
        if (absoluteDirections) {
            var direction2 = InputController.instance.WasPressedDirection(checkLeftStickOrRightStick);

            switch (direction2) {
                case InputController.Direction.Up:
                    direction = Vector3.up;
                    break;
                case InputController.Direction.Down:
                    direction = Vector3.down;
                    break;

                case InputController.Direction.Left:
                    direction = Vector3.left;
                    break;
                case InputController.Direction.Right:
                    direction = Vector3.right;
                    break;

                default:
                    direction = Vector3.zero;
                    break;
            }
        }
        else {
            // True selects the left stick and false the right, matching WasPressedDirection.
            var stick = (checkLeftStickOrRightStick ? InputController.instance.GetDevice().LeftStick : InputController.instance.GetDevice().RightStick);
            direction = stick.Value.normalized;
        }

        //store these two here so that we don't overwrite their values, particularly for raycasting angles
        Vector3 centerPositionHere = centerPosition;
        Vector3 realLineHere = from.transform.TransformDirection(direction) * lineSize;

        Collider2D hitCollider = null;
        // Rays alternate between positive and negative rotation about the z axis, moving out one
        // degree per step, and the first hit ends the search. The result is therefore the hit
        // closest in angle to the look direction, not the closest in distance. At i = 0, both
        // casts use the same ray.
        for (int i = 0; i < raycastAngleRange; i++) {
            if (raycastDebug) {
                Vector3 position = centerPositionHere + direction * startRaycastOffcast;
                Debug.DrawRay(position, realLineHere, Color.blue);
            }

            hitCollider = ThrowRaycast(from, centerPositionHere, direction, lineSize, i, Color.green);
            if (hitCollider != null) {
                break;
            }

            hitCollider = ThrowRaycast(from, centerPositionHere, direction, lineSize, -i, Color.cyan);
            if (hitCollider != null) {
                break;
            }
        }



        from.gameObject.layer = fromLayer;
        Debug.Log("hitCollider " + hitCollider);
        return hitCollider;
    }

    Collider2D ThrowRaycast(GameObject from, Vector3 originPosition, Vector3 direction, int lineSize, int degrees, Color color)
    {
        // Rotates the direction by degrees about the z axis, then applies from's rotation. The
        // origin is shifted along the unrotated direction, so every ray in the fan shares one
        // start point.
        var rotatedDirection = (Quaternion.AngleAxis(degrees, Vector3.forward) * direction);
        var rotatedDirection2 = from.transform.TransformDirection(rotatedDirection) * lineSize;

        var rotatedOriginPosition = (originPosition + direction * startRaycastOffcast);

        if (raycastDebug) {
            Debug.DrawRay(rotatedOriginPosition, rotatedDirection2, color);
        }

        // Returns the first collider on layersMask along the ray within lineSize, or null.
        RaycastHit2D hit = Physics2D.Raycast((Vector2)rotatedOriginPosition, (Vector2)rotatedDirection2, lineSize, layersMask);

        if (hit.collider != null) {
            if (raycastDebug) {
                Debug.DrawRay(rotatedOriginPosition, rotatedDirection2, Color.red);
            }
        }

        return hit.collider;
    }
}
