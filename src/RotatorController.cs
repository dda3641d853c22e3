/*
 * Rotates a dial, either this object or its parent, around Z. It turns by mouse drag or by
 * external calls, in 32 steps of 11.25 degrees tracked as anglePart 0 to 31. OnMouseDown records
 * the pointer's angle, OnMouseDrag turns the dial by the pointer's angular change and snaps it to
 * a step, and OnMouseUp commits the angle as the new base. Each change queues a RotatorEvent, and
 * each stop queues a RotatorStoppedEvent. Mouse input is ignored while PuzzleCompassController is
 * blocked.
 */
using UnityEngine;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine.UI;

public class RotatorController : MonoBehaviour
{
    /// <summary>
    /// Base angle that drags and external rotations add to. It is updated on stop so the next drag
    /// continues from the committed angle.
    /// </summary>
    public float originalAngle;
    float originalMouseAngle;
    float destinationMouseAngle;
    float angleDestination;

    Vector3 originalMousePosition;
    Vector3 objectPosition;
    
    public Text text1;
    public Text text2;
    public Text text3;

    public ROTATOR_ID senderID;
    /// <summary>
    /// Step index from 0 to 31, each step worth 11.25 degrees (32 × 11.25 = 360).
    /// </summary>
    public int anglePart;
    int prevAnglePart;

    /// <summary>
    /// When true, the parent transform rotates, so the whole group turns while this object receives
    /// the clicks.
    /// </summary>
    public bool isParentAffected = true;
    private Transform masterTransform;

    public float currentRotation;

    void Start()
    {
        if (isParentAffected)
        {
            masterTransform = gameObject.transform.parent;
        } else {
            masterTransform = gameObject.transform;
        }

        objectPosition = masterTransform.position;

        originalAngle = masterTransform.rotation.eulerAngles.z;
    }

    /// <summary>
    /// Turns the dial by angleVariation degrees from originalAngle without snapping, and moves
    /// anglePart one step in the direction of the variation's sign. Example: originalAngle 350 plus
    /// 20 gives 370, which wraps to 10, and anglePart goes up by one.
    /// </summary>
    public void AddExternalRotation(float angleVariation)
    {
        // destination angle
        float angleBefore = angleDestination;
        angleDestination = originalAngle + angleVariation;

        // Values within one degree of zero snap to exactly 0 to absorb float drift.
        if (Mathf.Abs(angleDestination) <= 1)
        {
            angleDestination = 0;
        }

        // This is computed before wrapping and as old minus new. Example: with both old values at
        // 350, it gives 350 - 370 = -20.
        float angleVariationReal = angleBefore - angleDestination;

        // A single ±360 wrap assumes the variation stays within one turn.
        if (angleDestination < 0)
        {
            angleDestination = angleDestination + 360;
        }
        else if (angleDestination > 360)
        {
            angleDestination = angleDestination - 360;
        }

        // Rotation
        int screwDirection = 1;

        // A variation of zero counts as left: anglePart moves down one and screwDirection is -1.
        if (angleVariation > 0)
        {
            anglePart += 1;     // DIRECTION RIGHT
        }
        else 
        {
            anglePart -= 1;     // DIRECTION LEFT
            screwDirection = -1;
        }

        // Steps wrap around: going left from 0 gives 31, and going right from 31 gives 0.
        if (anglePart < 0)
        {
            anglePart = 31;
        }
        else if (anglePart >= 32)
        {
            anglePart = 0;
        }

        masterTransform.rotation = Quaternion.Euler(0, 0, angleDestination);

        //----- notificar
        EventManager.Instance.QueueEvent(new RotatorEvent(senderID, anglePart, angleDestination, angleVariationReal, screwDirection));

        originalAngle = angleDestination;
        prevAnglePart = anglePart;

        currentRotation = masterTransform.transform.rotation.eulerAngles.z;

        // An external rotation queues both the move event and the stop event at once, since there
        // is no drag to end.
        EventManager.Instance.QueueEvent(new RotatorStoppedEvent(senderID));
    }

    /// <summary>
    /// The pointer angle at press time becomes the reference. Drags rotate by the difference from
    /// it, so grabbing the dial anywhere does not make it jump.
    /// </summary>
    void OnMouseDown()
    {
        if (PuzzleCompassController.instance.isBlocked) { return; }

        Vector2 mousePosition = Input.mousePosition;
        float angleLooking = GetAngleLookingAt(mousePosition);

        originalMouseAngle = angleLooking;

        originalMousePosition = Input.mousePosition;

        StartRotation();
    }

   	
	// Update is called once per frame
	void Update () {
		
	}

    void OnMouseDrag()
    {
        if (PuzzleCompassController.instance.isBlocked) { return; }

        Vector2 mousePosition = Input.mousePosition;
        float angleLooking = GetAngleLookingAt(mousePosition);

        RotateTo(angleLooking);
    }

    void OnMouseUp()
    {
        if (PuzzleCompassController.instance.isBlocked) { return; }

        StopRotation();
    }

    public void RotateTo(float toAngle)
    {
        // Atan2 angles run from -180 to 180, so a drag across the left side jumps by 360, and the
        // wrap below corrects it. Example: base 0, press at 170, drag to -170 gives a variation of
        // -340, which wraps to 20.
        float angleVariation = toAngle - originalMouseAngle;

        // destination angle
        angleDestination = originalAngle + angleVariation;

        if (Mathf.Abs(angleDestination) < 1)
        {
            angleDestination = 0;
        }

        if (angleDestination < 0)
        {
            angleDestination = angleDestination + 360;
        }
        else if (angleDestination >= 360)
        {
            angleDestination = angleDestination - 360;
        }

        // Example: 100 / 11.25 = 8.89, which floors to 8, so the dial shows 8 × 11.25 = 90
        // degrees.
        anglePart = Mathf.FloorToInt(angleDestination/11.25f);

        // The signed step difference since the last stop, so moving from part 8 to part 10 gives
        // 2, not just ±1.
        int screwDirection = anglePart - prevAnglePart;

        angleDestination = anglePart * 11.25f;

        masterTransform.rotation = Quaternion.Euler(0, 0, angleDestination);

        //----- notificar
        EventManager.Instance.QueueEvent(new RotatorEvent(senderID, anglePart, angleDestination, angleVariation, screwDirection));
    }

    /// <summary>
    /// Sets the base angle and step from a stored value without rotating the transform;
    /// currentRotation keeps the transform's present angle.
    /// </summary>
    public void SetExternalAngle(float rotationInteriorCircleHolder) {
        originalAngle = rotationInteriorCircleHolder;
        currentRotation = masterTransform.transform.rotation.eulerAngles.z;
        anglePart = Mathf.FloorToInt(rotationInteriorCircleHolder / 11.25f);
    }

    public float GetDegrees() {
        return masterTransform.rotation.eulerAngles.z;
    }

    public int GetAnglePart()
    {
        return this.anglePart;
    }

    public float GetAngleDestination()
    {
        return this.angleDestination;
    }

    public void StartRotation()
    {
        
    }
    
    /// <summary>
    /// Commits a drag: the base becomes the snapped destination, and prevAnglePart is saved before
    /// anglePart is recomputed from the transform.
    /// </summary>
    public void StopRotation() {

        originalAngle = angleDestination;
        prevAnglePart = anglePart;

        currentRotation = masterTransform.transform.rotation.eulerAngles.z;

        // Rounding with % 32 maps a full turn back to 0. Example: 359.9 / 11.25 = 31.99, which
        // rounds to 32, and 32 % 32 gives 0.
        anglePart = Mathf.RoundToInt(masterTransform.transform.rotation.eulerAngles.z / 11.25f) % 32;

        EventManager.Instance.QueueEvent(new RotatorStoppedEvent(senderID));
    }

    /// <summary>
    /// Like StopRotation, but takes the base from the transform's current angle rather than
    /// angleDestination, and queues no event. An angle within one degree of zero counts as 0.
    /// </summary>
    public void ForcedStopRotation()
    {
        prevAnglePart = anglePart;

        currentRotation = masterTransform.transform.rotation.eulerAngles.z;

        originalAngle = currentRotation;

        if (Mathf.Abs(currentRotation) <= 1)
        {
            currentRotation = 0;
            originalAngle = 0;
        }

        float anglePart2 = currentRotation / 11.25f;
        int test2 = Mathf.RoundToInt(anglePart2) % 32;
        
        anglePart = test2;
    }

    /// <summary>
    /// Returns the pointer's angle around the dial's screen-space centre in degrees, from -180 to
    /// 180, with 0 pointing right and counter-clockwise positive.
    /// </summary>
    float GetAngleLookingAt(Vector2 position)
    {
        Vector2 vectordif = Vector2.zero;
        // Converts the dial's world position to screen pixels so it can be compared with
        // Input.mousePosition; Camera.main must exist.
        Vector2 buttonpos = Camera.main.WorldToScreenPoint(masterTransform.position);
        vectordif.x = position.x - buttonpos.x;
        vectordif.y = position.y - buttonpos.y;

        return Mathf.Atan2(vectordif.y, vectordif.x) * Mathf.Rad2Deg;
    }
}
