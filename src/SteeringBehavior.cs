/*
 * Steers a firefly with wander behaviours that keep it inside a rectangle given by four margins,
 * and passes the resulting velocity to a SteeringMovement every frame. Update chooses the wander
 * and avoidance steps from currentBehavior, and following the character re-centres the rectangle
 * on the character each frame. The MoveTo methods start a path through FireflySpot objects.
 * MoveSequentiallyTo activates them and narrows the margins to the first spot's collider, and
 * ArrivedAtSpot advances through the rest. After the last spot, OnSpotsEnded widens the margins to
 * the destination room. SetupInitialBehaviour instead places the rectangle on a pair of perimeter
 * transforms.
 */
using UnityEngine;

public class SteeringBehavior : MonoBehaviour {
    [Header("Steering Constants")]
    public float K_MAX_SPEED = 240f;
    public float K_MAX_STEER_FORCE = 1200f;

    [Header("Wander Constants")]
    public int wanderMaxChange = 50;
	public int wanderCircleOffset = 80;
    public int wanderCircleRadius = 70;

    public SteeringMovement movement;

    public Transform leftTopPerimeter; 
	public Transform rightBottomPerimeter;

    public Transform leftTopOfficePerimeter; 
    public Transform rightBottomOfficePerimeter;

    [Header("Firefly Spots")]
    public Transform[] officePerimeters;
    public FireflySpot[] officeSpots;

    public Transform[] bathroomPerimeters;
    public FireflySpot[] bathroomSpots;

    public Transform[] atticPerimeters;
    public FireflySpot[] tunnelToAtticSpots;
    public FireflySpot[] officeToAtticSpots;
    public FireflySpot[] atticToWallSpots;
    public FireflySpot[] atticToGreenhouseSpots;

    public FireflySpot[] tunnelToHatchSpots;

    public Transform[] garbagePerimeters;
    public FireflySpot[] garbageSpots;

    public Transform[] fluorescentPerimeters;

    public Behavior currentBehavior;

    public GameObject character;
    public SpriteRenderer fireflyBody;
    public SpriteRenderer fireflyGlow;

    private Transform mTransform;
    
    private float angle;

    private Vector2 speed;
    private Vector2 desiredVelocity;
    private Vector2 steeringForce;
    private Vector2 acceleration;
    /// <summary>
    /// Because the mass is 1, acceleration equals the steering force in both steering steps.
    /// </summary>
    private const float mass = 1f;
    private float wanderAngle;
    private Vector2 wanderCircleCenter;
    private Vector2 wanderDisplacementVector;

    /// <summary>
    /// The rectangle that avoidance keeps the firefly in. Y grows upward, so topMargin is expected
    /// above bottomMargin.
    /// </summary>
    private float leftMargin;
    private float rightMargin;
	private float topMargin;
	private float bottomMargin;

    private bool isWandering;

    private float offset;
    private float yOffset;

    /// <summary>
    /// Path state shared by MoveSequentiallyTo, ArrivedAtSpot and GetSpotMargins. currentSpot
    /// indexes currentSpots and counts up to totalSpots.
    /// </summary>
    private int currentSpot;
    private int totalSpots;
    private FireflySpot[] currentSpots;

    /// <summary>
    /// Set by the MoveTo methods and read by OnSpotsEnded to choose the room perimeter.
    /// </summary>
    private string moveToActiveLocation;

    void Awake() {
        offset = 10f;
        yOffset = 130f;

        mTransform = transform;
        isWandering = true;
        
        speed = Vector2.zero;
        desiredVelocity = Vector2.zero;
        steeringForce = Vector2.zero;
        acceleration = Vector2.zero;

        // If currentBehavior is still FOLLOW_CHARACTER, the first Update replaces these margins.
        SetMarginsFromFloats(leftTopPerimeter.position.x, leftTopPerimeter.position.y, rightBottomPerimeter.position.x, rightBottomPerimeter.position.y);
        currentBehavior = Behavior.FOLLOW_CHARACTER;

        // All spots start hidden until a MoveTo method shows its set. A null array would throw
        // here.
        DeactivateSpots(officeSpots);
        DeactivateSpots(tunnelToAtticSpots);
        DeactivateSpots(bathroomSpots);
        DeactivateSpots(officeToAtticSpots);
        DeactivateSpots(atticToWallSpots);
        DeactivateSpots(atticToGreenhouseSpots);
        DeactivateSpots(tunnelToHatchSpots);
        DeactivateSpots(garbageSpots);
    }

    private void DeactivateSpots(FireflySpot[] spots) {
        var i = 0;
        var len = spots.Length;
        FireflySpot spot;

        for (; i < len; i++) {
            spot = spots[i];
            spot.gameObject.SetActive(false);
        }
    }

    private void ActivateSpots(FireflySpot[] spots) {
        var i = 0;
        var len = spots.Length;
        FireflySpot spot;

        for (; i < len; i++) {
            spot = spots[i];
            spot.gameObject.SetActive(true);
        }
    }

    public void SetInitialPosition(Vector3 initialCharLocalPosition) {
        mTransform.localPosition = initialCharLocalPosition;
    }

    void Update() {
        if(isWandering) {
            if(currentBehavior == Behavior.FOLLOW_CHARACTER) {
                // Builds a 20 by 20 box centred 130 units above the character. With the character
                // at (0, 0), this gives left -10, top 140, right 10, bottom 120.
                SetMarginsFromFloats(character.transform.position.x - offset, character.transform.position.y + offset + yOffset, character.transform.position.x + offset, character.transform.position.y - offset + yOffset);
                DoFullWander();
				DoPerimeterAvoidance();
            }
            else {
                // Any other value leaves speed unchanged, so the last velocity keeps being passed
                // to Move.
                switch(currentBehavior) {
                    case Behavior.SIMPLE_WANDER:
                        DoSimpleWander();
		                DoStrictPerimeterAvoidance();
                        break;
                    case Behavior.FULL_WANDER:
                        DoFullWander();
		                DoPerimeterAvoidance();
                        break;
                }
            }

            movement.Move(speed.x, speed.y);
        }
    }

    public void MoveToOffice() {
        MoveSequentiallyTo("OFFICE", officeSpots);
    }

    public void MoveToBathroom() {
        MoveSequentiallyTo("BATHROOM", bathroomSpots);
    }

    public void MoveToAttic() {
        MoveSequentiallyTo("ATTIC", tunnelToAtticSpots);
    }

    public void MoveToAtticFromOffice() {
        MoveSequentiallyTo("ATTIC", officeToAtticSpots);
    }

    public void MoveToWallFromAttic() {
        MoveSequentiallyTo("WALL", atticToWallSpots);
    }

    public void MoveToGreenhouseFromAttic() {
        MoveSequentiallyTo("GREENHOUSE", atticToGreenhouseSpots);
    }

    public void MoveToHatchFromTunnel() {
        MoveSequentiallyTo("HATCH", tunnelToHatchSpots);
        // Set after the path starts. The lower cap stays for all later wandering, since nothing
        // here restores K_MAX_SPEED.
        K_MAX_SPEED = 39f;
    }

    public void MoveToGarbage() {
        MoveSequentiallyTo("GARBAGE", garbageSpots);
    }

    private void MoveSequentiallyTo(string newLocation, FireflySpot[] spots) {
        moveToActiveLocation = newLocation;
        ActivateSpots(spots);

        fireflyBody.sortingLayerName = "Environment";
        fireflyGlow.sortingLayerName = "Environment";

        currentBehavior = Behavior.FULL_WANDER;

		currentSpots = spots;
		currentSpot = 0;
		// spots needs at least one element; an empty array makes the next line throw.
		totalSpots = currentSpots.Length;
		currentSpots[currentSpot].gameObject.SetActive(true);

		GetSpotMargins();
    }

    public void SetupInitialBehaviour(FIREFLY_BEHAVIOURS fireflyBehaviour) {
        Transform[] transforms;

        // FOLLOW_CHARACTER leaves the margins and behaviour untouched. The greenhouse and
        // main-room cases reuse fluorescentPerimeters.
        switch(fireflyBehaviour) {
            case FIREFLY_BEHAVIOURS.FOLLOW_CHARACTER:
                return;
            case FIREFLY_BEHAVIOURS.WANDER_BATHROOM:
                transforms = bathroomPerimeters;
                break;
            case FIREFLY_BEHAVIOURS.WANDER_FLUORESCENT:
                transforms = fluorescentPerimeters;
                break;
            case FIREFLY_BEHAVIOURS.WANDER_GREENHOUSE:
                transforms = fluorescentPerimeters;
                break;
            case FIREFLY_BEHAVIOURS.WANDER_MAIN_ROOM:
                transforms = fluorescentPerimeters;
                break;
            case FIREFLY_BEHAVIOURS.WANDER_OFFICE:
                transforms = officePerimeters;
                break;
            case FIREFLY_BEHAVIOURS.WANDER_GARBAGE:
                transforms = garbagePerimeters;
                break;
            default:
                transforms = officePerimeters;
                break;
        }

        // Element 0 is read as the left-top corner and element 1 as the right-bottom corner, so
        // each array needs two transforms.
        SetMarginsFromFloats(transforms[0].position.x, transforms[0].position.y, transforms[1].position.x, transforms[1].position.y);
	    currentBehavior = Behavior.FULL_WANDER;
    }

	/// <summary>
	/// After the last spot, further calls before a new path would index past currentSpots in
	/// GetSpotMargins.
	/// </summary>
	public void ArrivedAtSpot() {
		currentSpot++;
		if (currentSpot == totalSpots) {
			OnSpotsEnded();
		}
		else {
			GetSpotMargins();
		}
	}

	private void GetSpotMargins() {
		GameObject gameObject = currentSpots[currentSpot].gameObject;
		BoxCollider2D boxCollider = gameObject.GetComponent<BoxCollider2D>();
		Vector3 position = gameObject.transform.position;
		// Uses the collider size as is, ignoring its offset and the transform's scale. A spot at
		// (100, 50) with size (40, 20) gives left 80, top 60, right 120, bottom 40.
		float sizeX = boxCollider.size.x;
		float sizeY = boxCollider.size.y;

		float halfSizeX = sizeX * 0.5f;
		float halfSizeY = sizeY * 0.5f;

		SetMarginsFromFloats(position.x - halfSizeX, position.y + halfSizeY, position.x + halfSizeX, position.y - halfSizeY);
	}

	private void OnSpotsEnded() {
        // WALL, GREENHOUSE and HATCH have no case, so their margins stay on the last spot's box.
        switch(moveToActiveLocation) {
            case "OFFICE":
                SetMarginsFromTransforms(officePerimeters[0], officePerimeters[1]);
                break;
            case "BATHROOM":
                SetMarginsFromTransforms(bathroomPerimeters[0], bathroomPerimeters[1]);
                break;
            case "ATTIC":
                SetMarginsFromTransforms(atticPerimeters[0], atticPerimeters[1]);
                break;
            case "GARBAGE":
                SetMarginsFromTransforms(garbagePerimeters[0], garbagePerimeters[1]);
                break;
        }
    }

    private void SetMarginsFromTransforms(Transform transform1, Transform transform2) {
		leftMargin = transform1.position.x;
		topMargin = transform1.position.y;
		rightMargin = transform2.position.x;
		bottomMargin = transform2.position.y;
	}

    private void SetMarginsFromFloats(float leftMargin, float topMargin, float rightMargin, float bottomMargin) {
        this.leftMargin = leftMargin;
        this.topMargin = topMargin;
        this.rightMargin = rightMargin;
        this.bottomMargin = bottomMargin;
    }

    void DoSimpleWander() {
        // The turn lies within ±wanderMaxChange degrees and is near zero most often.
        float randomTurn = RandomBinomial() * wanderMaxChange;

        // Lerp with t 0.3 adds 30% of the turn, so a random turn of 20 raises angle by 6.
        angle = Mathf.Lerp(angle, angle + randomTurn, 0.3f);

        // Rebuilt at full K_MAX_SPEED every frame, so only the direction wanders.
        speed.x = Mathf.Cos(angle * Mathf.Deg2Rad) * K_MAX_SPEED;
        speed.y = Mathf.Sin(angle * Mathf.Deg2Rad) * K_MAX_SPEED;
    }

    void DoFullWander() {
        // wanderAngle accumulates across frames; angle itself changes only in DoSimpleWander.
        wanderAngle += RandomBinomial() * wanderMaxChange;
        float targetOrientation = angle + wanderAngle;

        Vector2 speedNormalized = speed.normalized;
        // The circle sits wanderCircleOffset ahead along the heading. At zero speed the normalized
        // vector is zero and the circle centres on the firefly.
        wanderCircleCenter = (Vector2) mTransform.localPosition + (speedNormalized * wanderCircleOffset);
        wanderDisplacementVector.x = wanderCircleRadius * Mathf.Cos(targetOrientation * Mathf.Deg2Rad);
        wanderDisplacementVector.y = wanderCircleRadius * Mathf.Sin(targetOrientation * Mathf.Deg2Rad);

        wanderDisplacementVector += wanderCircleCenter;

        desiredVelocity = wanderDisplacementVector - (Vector2) mTransform.localPosition;
        desiredVelocity.Normalize(); 
        desiredVelocity *= K_MAX_SPEED;

        steeringForce = desiredVelocity - speed;
        // Scales the velocity error by 1200 / 240 = 5 with the defaults. From rest with desired
        // (240, 0), the force is (1200, 0), and a 0.02 s frame adds (24, 0) to speed.
        steeringForce /= K_MAX_SPEED;
        steeringForce *= K_MAX_STEER_FORCE;

        acceleration = steeringForce / mass;
        speed += acceleration * Time.deltaTime;
    }

    void DoPerimeterAvoidance() {
		// Overwrites the wander step's desired velocity. Any push here adds to speed in the same
		// frame, on top of the wander change.
		desiredVelocity = Vector2.zero;

		if (mTransform.position.x < leftMargin) {
			desiredVelocity.x = K_MAX_SPEED;
		}
		else if (mTransform.position.x > rightMargin) {
			desiredVelocity.x = -K_MAX_SPEED;
		}

		if (mTransform.position.y < bottomMargin) {
			desiredVelocity.y = K_MAX_SPEED;
		}
		else if (mTransform.position.y > topMargin) {
			desiredVelocity.y = -K_MAX_SPEED;
		}

		if (desiredVelocity.sqrMagnitude > 0.0f) {
			steeringForce = desiredVelocity - speed;
            steeringForce /= K_MAX_SPEED;
            steeringForce *= K_MAX_STEER_FORCE;
		}
		else {
			steeringForce = Vector2.zero;
		}

        acceleration = steeringForce / mass;
        speed += acceleration * Time.deltaTime;
    }

    void DoStrictPerimeterAvoidance() {
        // Sets the component straight to full speed back toward the rectangle instead of steering,
        // so it reverses within one frame.
        if (mTransform.position.x < leftMargin) {
			speed.x = K_MAX_SPEED;
		}
		else if (mTransform.position.x > rightMargin) {
			speed.x = -K_MAX_SPEED;
		}

		if (mTransform.position.y < bottomMargin) {
			speed.y = K_MAX_SPEED;
		}
		else if (mTransform.position.y > topMargin) {
			speed.y = -K_MAX_SPEED;
		}
    }

    void DrawFullWanderDebug() {
        DebugExtension.DebugCircle((Vector2)mTransform.position + wanderCircleCenter, new Vector3(0, 0, 1), Color.red, wanderCircleRadius, 0);
        DebugExtension.DebugCircle((Vector2)mTransform.position + wanderDisplacementVector, new Vector3(0, 0, 1), Color.yellow, 10, 0);
        Debug.DrawLine(mTransform.position, (Vector2)mTransform.position + wanderDisplacementVector);
    }

    private static float RandomBinomial() {
        // Random.value lies in [0, 1], so the difference lies in [-1, 1] with a triangular spread
        // peaking at 0.
        return Random.value - Random.value;
    }
}
