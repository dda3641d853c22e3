/*
 * Follows a target transform with the main camera and eases toward it while it moves. Awake caches
 * the camera. Start subscribes to character and controlled-focus events, scales the movement
 * threshold by PerfectPixel.scale, and snaps the camera to the target. Each LateUpdate does
 * nothing while a controlled-focus lock is held. Otherwise it snaps to the target once, and while
 * following is on it either runs the return glide started by TurnOn or drifts toward a moving
 * target, then rounds x and y to whole units.
 */
using UnityEngine;
using UnityEngine.UI;

public class SmoothCharacterCamera : MonoBehaviour {
	
	// Debug
	public bool doFollowCharacter;

	// Constants
	// Double is very sensitive to change!!!!
	public float HOR_FACTOR = 0.4f;
	public float VER_FACTOR = 0.5f;
	public float LERP_WHILE_MOVING = 0.8f;
	public float BACK_DISTANCE_PER_SECOND = 300;

	[Header("Smooth parameters")]
	public Transform target;
	private float m_cameraOffsetAbsoluteX;
	private float m_cameraOffsetAbsoluteY;
	private float m_orthographicWidth;
	private float m_orthographicHeight;
	private float m_aspectRatio;

	public Text text1;
	public Text text2;
	public Text text3;
	public Text text4;

	private int m_movementHorDirection;
	private int m_movementVerDirection;
	private float m_lastPositionX;
	private float m_lastPositionY;
	private float m_scaledMinMovement;
	private float K_MIN_MOVEMENT = 0.2f;

	private bool initialPositioningDone;
	private bool characterIsMoving;

	private bool m_isLerpingPosition;
	private float m_scaledLerpPositionSpeed;
	private Vector3 m_startPositionLerp;
	private Vector3 m_endPositionLerp;
	private bool m_triggerPositionLerp;
	private float m_timeStartLerp;
	private float m_durationLerp;
	private bool islocked;
	private Vector3 updatedPosition;
	private Camera thisCamera;
	private Transform cameraTransform;
	private float cameraZ;

	private void Start() {
		EventManager.Instance.AddListener<CharacterStartedMovingEvent>(OnStartedMovingEvent);
		EventManager.Instance.AddListener<CharacterStoppedMovingEvent>(OnStoppedMovingEvent);
		EventManager.Instance.AddListener<CameraFocusControlledEvent>(OnCameraFocusControlledEvent);
		EventManager.Instance.AddListener<CameraFocusControlledEndEvent>(OnCameraFocusControlledEndEvent);
		m_scaledMinMovement = K_MIN_MOVEMENT * PerfectPixel.scale;
		// This relies on Awake having already cached thisCamera, which Unity runs before Start.
		ResetCameraParameters();
	}

	private void OnDestroy() {
		if (EventManager.Instance != null) {
			EventManager.Instance.RemoveListener<CharacterStartedMovingEvent>(OnStartedMovingEvent);
			EventManager.Instance.RemoveListener<CharacterStoppedMovingEvent>(OnStoppedMovingEvent);
			EventManager.Instance.RemoveListener<CameraFocusControlledEvent>(OnCameraFocusControlledEvent);
			EventManager.Instance.RemoveListener<CameraFocusControlledEndEvent>(OnCameraFocusControlledEndEvent);
		}
	}

	private void Awake() {
		thisCamera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
		cameraTransform = thisCamera.transform;
		cameraZ = cameraTransform.position.z;
	}

	private void LateUpdate() {
		if (islocked) {
			return;
		}

		if (!initialPositioningDone && target != null) {
			// The first frame that has a target snaps the camera onto it. SetInitialPosition
			// clears this flag, so the snap happens again after a reset.
			initialPositioningDone = true;
			updatedPosition = new Vector3(target.position.x, target.position.y, cameraZ);
			cameraTransform.position = updatedPosition;
		}

		if (doFollowCharacter) {
			FollowTarget();
			cameraTransform.position = new Vector3(Mathf.Round(cameraTransform.position.x), Mathf.Round(cameraTransform.position.y), cameraZ);
		}
	}

//////////////////////////// CONTROL EVENTS

	private void OnStartedMovingEvent(CharacterStartedMovingEvent e) {
		characterIsMoving = true;
	}

	private void OnStoppedMovingEvent(CharacterStoppedMovingEvent e) {
		if (doFollowCharacter) {
			cameraTransform.position = new Vector3(Mathf.Round(cameraTransform.position.x), Mathf.Round(cameraTransform.position.y), cameraZ);
		}
	}

//////////////////////////// CONTROL INTERFACES

	public void TurnOn() {
		doFollowCharacter = true;
		// This requests a glide back to the target on the next FollowTarget call, even if the
		// camera drifted far away while following was off.
		m_triggerPositionLerp = true;
	}

	public void TurnOff() {
		doFollowCharacter = false;
	}

	private void OnCameraFocusControlledEndEvent(CameraFocusControlledEndEvent e) {
		islocked = false;
	}

	private void OnCameraFocusControlledEvent(CameraFocusControlledEvent e) {
		// The lock stops this class from moving the camera while a controlled-focus controller is
		// driving it.
		islocked = true;
	}



//////////////////////////// CAMERA CONTROL METHODS

	private void FollowTarget() {
		if (m_triggerPositionLerp) {
			m_movementHorDirection = 0;
			m_triggerPositionLerp = false;
			Vector3 targetPosition = new Vector3(this.target.position.x, this.target.position.y - m_cameraOffsetAbsoluteY, cameraZ);
			// Glide speed is scaled like the threshold; e.g. 300 with a scale of 2 gives 600 units
			// per second.
			m_scaledLerpPositionSpeed = BACK_DISTANCE_PER_SECOND * PerfectPixel.scale;
			PreparePositionLerp(cameraTransform.position, targetPosition, m_scaledLerpPositionSpeed);
		}
		if (m_isLerpingPosition) {
			RunPositionLerp();
			// While gliding, direction detection and drifting are skipped, and the last-position
			// fields are not updated.
			return;
		}
		// detect horizontal movement direction
		if (characterIsMoving && (target.position.x - cameraTransform.position.x) > m_scaledMinMovement) {
			m_movementHorDirection = 1;
		}
		else if (characterIsMoving && (target.position.x - cameraTransform.position.x) < -m_scaledMinMovement) {
			m_movementHorDirection = -1;
		}
		else if (m_movementHorDirection != 0) {
			// stop the movement
			m_movementHorDirection = 0;
		}
		m_lastPositionX = target.position.x;

		// detect vertical movement direction
		if (Mathf.Abs(target.position.y - m_lastPositionY) > m_scaledMinMovement) {
			m_movementVerDirection = 1;
		} else {
			m_movementVerDirection = 0;
		}
		m_lastPositionY = target.position.y;

		if (m_movementHorDirection != 0 || m_movementVerDirection != 0) {

			m_isLerpingPosition = false;
			// With the offsets still at the zero that SetInitialPosition gives them, the goal is
			// the target position itself.
			updatedPosition = new Vector3(target.position.x - m_movementHorDirection * m_cameraOffsetAbsoluteX, target.position.y - m_cameraOffsetAbsoluteY, cameraZ);

			// The factor is 0.8 times deltaTime, so at 60 fps about 1.3% of the gap closes each
			// frame; e.g. a gap of 100 shrinks by about 1.33.
			cameraTransform.position = new Vector3(Mathf.Lerp(cameraTransform.position.x, updatedPosition.x, LERP_WHILE_MOVING * Time.deltaTime), Mathf.Lerp(cameraTransform.position.y, updatedPosition.y, LERP_WHILE_MOVING * Time.deltaTime), cameraZ);
		}
	}

	private void ResetCameraParameters() {
		// The float casts prevent integer division; e.g. 1920/1080 gives about 1.78 instead of 1.
		m_aspectRatio = (float)Screen.width / (float)Screen.height;
		m_orthographicHeight = thisCamera.orthographicSize * 2;
		m_orthographicWidth = m_orthographicHeight * m_aspectRatio;
		m_movementHorDirection = 0;
		m_movementVerDirection = 0;
		SetInitialPosition();
	}

	public void SetInitialPosition() {
		if (target!= null) {
			m_lastPositionX = target.position.x;
			m_cameraOffsetAbsoluteX = 0;
			m_cameraOffsetAbsoluteY = 0;
			cameraTransform.position = new Vector3(target.position.x, target.position.y, cameraZ);
			initialPositioningDone = false;
		}
	}

//////////////////////////// INTERNAL LERP METHODS

	private void PreparePositionLerp(Vector3 startPosition, Vector3 endPosition, float speed) {
		m_startPositionLerp = startPosition;
		m_endPositionLerp = endPosition;
		m_timeStartLerp = Time.time;
		// get the distance to the target position
		float distance = Vector3.Distance(m_endPositionLerp, m_startPositionLerp);
		// calculate the duration of the lerp in seconds
		m_durationLerp = distance / speed; // just to take into account the hardware resolution
		// A glide starts only when the distance is nonzero, so a camera already on target is left
		// where it is.
		if (m_durationLerp > 0) {
			m_isLerpingPosition = true;
		}
	}

	private void RunPositionLerp() {
		// time elapsed so far
		float timeCovered = Time.time - m_timeStartLerp;
		// fraction of the journey so far
		float lerpPercentage = timeCovered / m_durationLerp;

		float scaledLerp = lerpPercentage;
		// x*(2-x) eases out, starting fast and finishing slowly; e.g. 0.5 becomes 0.75.
		scaledLerp *= 2 - scaledLerp;
		// do the lerp
		cameraTransform.position = Vector3.Lerp(m_startPositionLerp, m_endPositionLerp, scaledLerp);

		// lerp ended?
		if (lerpPercentage >= 1) {
			// Ending the glide lets the following call resume direction detection and drifting.
			m_isLerpingPosition = false;
			// fix to clamp the final position
			cameraTransform.position = m_endPositionLerp;
		}
	}
}
