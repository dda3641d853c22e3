/*
 * Moves a UI-space firefly by steering when the "$fireFly" story variable is true, and hides its
 * glow and body when it is false. Each frame Update picks a behaviour that updates the shared
 * speed vector, wander first and then perimeter avoidance adding its own correction, and passes
 * that speed to SteeringMovementCanvas.Move, which shifts the RectTransform. Four margin fields
 * bound the wandering; they are set from fixed values in Awake, or from a spot's collider or two
 * transforms.
 */
using UnityEngine;

public class SteeringBehaviorFireflyWebcam : MonoBehaviour {
	public SteeringMovementCanvas movement;
	
	public Transform leftTopPerimeter;
	public Transform rightBottomPerimeter;

	public Behavior currentBehavior;

	public GameObject fireflyGlow;
	public GameObject fireflyBody;

	#region Steering Constants
	[Header("Steering Constants")]
	public float K_MAX_SPEED  = 240f;
	public float K_MAX_STEER_FORCE = 1200f;
	#endregion

	#region Wander Constants
	[Header("Wander Constants")]
	public int wanderMaxChange = 50;
	public int wanderCircleOffset = 80;
	public int wanderCircleRadius = 70;
	#endregion

	#region Private Variables
	private RectTransform mTransform;

	// Steering related
	private float angle;
	private Vector2 speed;
	private Vector2 desiredVelocity;
	private Vector2 steeringForce;
	private Vector2 acceleration;
	private const float mass = 1f;

	// Wander related
	private float wanderAngle;
	private Vector2 wanderCircleCenter;
	private Vector2 wanderDisplacementVector;

	// Perimenter related
	private float leftMargin;
	private float rightMargin;
	private float topMargin;
	private float bottomMargin;

	private bool isWandering;

	//old
	private float offset;
	private float yOffset;
	#endregion

	private int currentSpot;
	private int totalSpots;
	private FireflySpot[] currentSpots;

	//Sistema de spots
	private string moveToActiveLocation;

	private void Awake() {
		offset = 10;
		yOffset = 130;

		mTransform = gameObject.GetComponent<RectTransform>();
		isWandering = true;
			
		speed = Vector2.zero;
		desiredVelocity = Vector2.zero;
		steeringForce = Vector2.zero;
		acceleration = Vector2.zero;

		RectTransform leftTopRectTange = leftTopPerimeter.GetComponent<RectTransform>();
		RectTransform rightBottomRectTange = rightBottomPerimeter.GetComponent<RectTransform>();

		float leftTopX = leftTopRectTange.anchoredPosition.x;
		float leftTopY = leftTopRectTange.anchoredPosition.y;

		float rightBottomX = rightBottomRectTange.anchoredPosition.x;
		float rightBottomY = rightBottomRectTange.anchoredPosition.y;

		// Order is left, top, right, bottom, giving a box of x from -40 to 40 and y from 12 to 40
		// in anchored-position units.
		SetMarginsFromFloats(-40f , 40f, 40, 12); //Usando harcode porque estaba poniendo los fireflys muy arriba

		currentBehavior = Behavior.FULL_WANDER;
	}

	public void SetInitialPosition(Vector3 initialCharLocalPosition) {
		mTransform.localPosition = initialCharLocalPosition;
	}

	private void Update () {
		// Glow and body are toggled only when their active state disagrees with the variable, so
		// most frames make no SetActive call.
		if(FlowController.instance.variableStorage.GetValue("$fireFly").AsBool){

			if(!fireflyGlow.activeSelf){
				fireflyGlow.SetActive(true);
				fireflyBody.SetActive(true);
			}

			if (isWandering) {
				// FOLLOW_CHARACTER steers exactly like FULL_WANDER; a behaviour not listed in the
				// switch leaves speed alone, yet Move still runs with the last speed.
				if (currentBehavior == Behavior.FOLLOW_CHARACTER) {
					DoFullWander();
					DoPerimeterAvoidance();
				} else {
					switch (currentBehavior) {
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
		else{
			if(fireflyGlow.activeSelf){
				fireflyGlow.SetActive(false);
				fireflyBody.SetActive(false);
			}
		}


	}

	private void GetSpotMargins() {
		GameObject actualSpot = currentSpots[currentSpot].gameObject;
		BoxCollider2D actualCollider = actualSpot.GetComponent<BoxCollider2D>();
		Vector3 spotPosition = actualSpot.transform.position;
		float sizeX = actualCollider.size.x;
		float sizeY = actualCollider.size.y;

		float halfSizeX = sizeX /2;
		float halfSizeY = sizeY /2;

		// The margins form the collider's box around the spot's position: a spot at (100, 50) with
		// size (20, 10) gives left 90, top 55, right 110, bottom 45.
		SetMarginsFromFloats(spotPosition.x - halfSizeX, spotPosition.y + halfSizeY, spotPosition.x + halfSizeX, spotPosition.y - halfSizeY);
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

	private void DoSimpleWander() {
		float change = RandomBinomial() * wanderMaxChange;
		// A lerp of 0.3 applies 30% of the change, so a draw of 40 degrees turns the heading by
		// 12; speed is then full K_MAX_SPEED along it.
		angle = Mathf.Lerp(angle, angle + change, 0.3f);

		speed.x = Mathf.Cos(angle * Mathf.Deg2Rad) * K_MAX_SPEED;
		speed.y = Mathf.Sin(angle * Mathf.Deg2Rad) * K_MAX_SPEED;
	}

	/// <summary>
	/// A circle of radius wanderCircleRadius sits wanderCircleOffset ahead along the heading, a
	/// target on its rim drifts randomly each frame, and the firefly seeks that target.
	/// </summary>
	private void DoFullWander() {
		wanderAngle += RandomBinomial() * wanderMaxChange;
		float targetAngle = angle + wanderAngle;

		// At zero speed the normalized vector is zero, so the circle is centred on the firefly
		// itself.
		Vector2 normalizedSpeed = speed.normalized;

		wanderCircleCenter = mTransform.anchoredPosition + (normalizedSpeed * wanderCircleOffset);

		wanderDisplacementVector.x = wanderCircleRadius * Mathf.Cos(targetAngle * Mathf.Deg2Rad);
		wanderDisplacementVector.y = wanderCircleRadius * Mathf.Sin(targetAngle * Mathf.Deg2Rad);

		wanderDisplacementVector += wanderCircleCenter;

		// Seek Behaviour
		desiredVelocity = wanderDisplacementVector - mTransform.anchoredPosition;
		desiredVelocity.Normalize();
		desiredVelocity *= K_MAX_SPEED;

		// From rest, desired speed is 240, so the force is 240 / 240 × 1200 = 1200, and at 60 fps
		// speed grows by about 20 a frame.
		steeringForce = desiredVelocity - speed;
		steeringForce /=  K_MAX_SPEED;
		steeringForce *= K_MAX_STEER_FORCE;

		acceleration = steeringForce / mass;

		speed += acceleration * Time.deltaTime;
	}

	private void DoPerimeterAvoidance() {
		// Only out-of-bounds axes want speed back inward; an in-bounds axis wants 0, so while
		// correcting, the force also brakes that axis. Inside the box no force is added.
		desiredVelocity = Vector2.zero;

		if (mTransform.anchoredPosition.x < leftMargin) {
			desiredVelocity.x = K_MAX_SPEED;
		}
		else if (mTransform.anchoredPosition.x > rightMargin) {
			desiredVelocity.x = -K_MAX_SPEED;
		}
			
		if (mTransform.anchoredPosition.y < bottomMargin) {
			desiredVelocity.y = K_MAX_SPEED;
		}
		else if (mTransform.anchoredPosition.y > topMargin) {
			desiredVelocity.y = -K_MAX_SPEED;
		}

		if (desiredVelocity.sqrMagnitude > 0) {
			steeringForce = desiredVelocity - speed;
			steeringForce /=  K_MAX_SPEED;
			steeringForce *= K_MAX_STEER_FORCE;
		} else {
			steeringForce = Vector2.zero;
		}

		acceleration = steeringForce / mass;
		speed += acceleration * Time.deltaTime;
	}

	private void DoStrictPerimeterAvoidance() {
		// This sets the offending speed component straight to full speed inward, so the firefly
		// turns back within one frame.
		if (mTransform.anchoredPosition.x < leftMargin) {
			speed.x = K_MAX_SPEED;
		}
		else if (mTransform.anchoredPosition.x > rightMargin) {
			speed.x = -K_MAX_SPEED;
		}

		if (mTransform.anchoredPosition.y < bottomMargin) {
			speed.y = K_MAX_SPEED;
		}
		else if (mTransform.anchoredPosition.y > topMargin) {
			speed.y = -K_MAX_SPEED;
		}
	}

	private void DrawFullWanderDebug() {
		DebugExtension.DebugCircle((Vector3)((Vector2)mTransform.position + wanderCircleCenter), new Vector3(0, 0, 1), Color.red, wanderCircleRadius, 0f, true);
		DebugExtension.DebugCircle((Vector3)((Vector2)mTransform.position + wanderDisplacementVector), new Vector3(0, 0, 1), Color.yellow, 10f, 0f, true);

		Debug.DrawLine(mTransform.position, (Vector3)((Vector2)mTransform.position + wanderDisplacementVector));
	}

	private static float RandomBinomial() {
		// The difference of two uniform values lies from -1 to 1, with values near 0 most likely,
		// so small turns outnumber large ones.
		return Random.value - Random.value;
	}
}
