/*
 * Steps a RectTransform's anchored position by whole units from a speed given on each call,
 * keeping each axis's fractional travel in a counter for later calls.
 */
using UnityEngine;

public class SteeringMovementCanvas : MonoBehaviour {
	#region Movement Variables
	private float angle;
	private bool smoothAngleChange;

	[Header("Movement Variables")]
	public float speedX;
	public float speedY;

	private float speedCounterX;
	private float speedCounterY;

	private int h;
	private int v;

	private int newPositionX;
	private int newPositionY;

	private const float MAX_DELTA_TIME  = 0.05f;
	private float cappedDeltaTime;
	#endregion

	private RectTransform mTransform;

	private void Awake() {
		speedX = 0;
		speedY = 0;

		speedCounterX = 0;
		speedCounterY = 0;

		mTransform = gameObject.GetComponent<RectTransform>();
	}

	public void Move(float updatedSpeedX, float updatedSpeedY) {
		speedX = updatedSpeedX;
		speedY = updatedSpeedY;

		// A frame longer than 0.05 s counts as 0.05 s, which bounds the jump after a stall.
		cappedDeltaTime = Time.deltaTime;
		if (cappedDeltaTime > MAX_DELTA_TIME) {
			cappedDeltaTime = MAX_DELTA_TIME;
		}

		// Movement in the X axis
		newPositionX = (int)mTransform.anchoredPosition.x;
		speedCounterX += speedX * cappedDeltaTime;
		h = (int)speedCounterX;
		speedCounterX -= h;
		newPositionX += h;

		// Movement in the Y axis
		newPositionY = (int)mTransform.anchoredPosition.y;
		// With speedY -30 and 0.02 s, one call adds -0.6 and does not move; the second reaches
		// -1.2, so v is -1 and -0.2 is kept.
		speedCounterY += speedY * cappedDeltaTime;
		v = (int)speedCounterY;
		speedCounterY -= v;
		newPositionY += v;

		// The current position was truncated before stepping, so the written Vector2 stays on
		// whole units.
		mTransform.anchoredPosition = new Vector2(newPositionX, newPositionY);
	}

	private float Approach(float startPoint, float endPoint, float maxChange) {
		if (startPoint < endPoint) {
			return Mathf.Min(startPoint + maxChange, endPoint);
		} else {
			return Mathf.Max(startPoint - maxChange, endPoint);
		}
	}

	public void SetAngle(float angle) {
		this.angle = angle;
	}

	private void UpdateRotation() {
		if (speedX != 0 && speedY != 0) {
			if (smoothAngleChange) {
				float currentAngle = Mathf.Atan2(speedY, speedX)* Mathf.Rad2Deg;
				float newAngle = currentAngle - angle;

				// Keep the angle difference within half a turn before interpolating.
				if (newAngle > 180) {
					angle += 360;
				} else if (newAngle < -180) {
					angle -= 360;
				}

				angle = Mathf.Lerp(angle, currentAngle, 0.1f);
			} else {
				angle = Mathf.Atan2(speedY, speedX)* Mathf.Rad2Deg;
			}

			mTransform.Rotate(0f, 0f, angle);
		}
	}
}
