/*
 * Moves the main camera to given points, either instantly or by a timed, eased glide, or hands it
 * to a DOTween path. MoveTo sets up a glide whose duration is distance divided by a speed scaled
 * by PerfectPixel.scale. LateUpdate advances the glide only while both isGuided and the glide flag
 * are set, and targetReached turns true again when it ends. PositionTo jumps at once and cancels
 * any glide. TurnOff only clears isGuided and leaves the glide state as it is.
 */
using UnityEngine;
using DG.Tweening;

public class CameraGuided : MonoBehaviour {
	public const float DEFAULT_SPEED = 100f;

	public bool isGuided;
	public bool targetReached = true;

	private Vector3 m_guidedPosition;

	private Vector3 m_startLerp;
	private Vector3 m_endLerp;
	private bool m_isLerping;
	private float m_timeStartLerp;
	private float m_durationLerp;
	private float m_scaledLerpSpeed;

	private float cameraZ;
	private Vector3 updatedPosition;
	private Transform cameraTransform;

	private void Awake() {
		Camera m_cameraMain = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
		cameraTransform = m_cameraMain.transform;
		cameraZ = cameraTransform.position.z;
	}

	private void LateUpdate() {
		if (isGuided && m_isLerping) {
			RunLerp();
		}
	}

	public void MoveTo(Vector3 position, float speed = CameraGuided.DEFAULT_SPEED) {
		isGuided = true;
		// Speed is in world units per second before scaling; e.g. 100 with a scale of 2 gives 200.
		m_scaledLerpSpeed = speed * PerfectPixel.scale;
		m_guidedPosition = new Vector3(position.x, position.y, cameraZ);
		targetReached = false;
		PrepareLerp(cameraTransform.position, m_guidedPosition, m_scaledLerpSpeed);
	}

	public void MoveAlongPath(Vector3[] path, float speed = CameraGuided.DEFAULT_SPEED) {
		isGuided = false;
		// isGuided is cleared so the LateUpdate glide does not fight the tween.
		cameraTransform.DOPath(path, 6f, PathType.Linear, PathMode.Full3D, 10).SetEase(Ease.InOutQuad);
	}

	public void TurnOff() {
		isGuided = false;
	}

	public void PositionTo(Vector3 position) {
		isGuided = true;
		targetReached = true;
		m_isLerping = false;
		cameraTransform.position = new Vector3(position.x, position.y, cameraZ);
	}

//////////////////////////// INTERNAL LERP METHODS

	private void PrepareLerp(Vector3 startPosition, Vector3 endPosition, float speed) {
		m_startLerp = startPosition;
		m_endLerp = endPosition;
		// The start time is stored so RunLerp derives progress from Time.time rather than from
		// per-frame steps. Duration example: 400 units at a scaled speed of 200 lasts 2 seconds.
		m_timeStartLerp = Time.time;
		// get the distance to the target position
		float distance = Vector3.Distance(m_endLerp, m_startLerp);
		// calculate the duration of the lerp in seconds
		m_durationLerp = distance / m_scaledLerpSpeed; // just to take into account the hardware resolution

		m_isLerping = true;
	}

	private void RunLerp() {
		// time elapsed so far
		float timeCovered = Time.time - m_timeStartLerp;
		// fraction of the journey so far
		float lerpPercentage = timeCovered / m_durationLerp;

		float scaledLerp = lerpPercentage;
		// Progress is eased so the camera speeds up and then slows down. The raw fraction is still
		// used for the end test.
		scaledLerp = EasingUtils.EaseInOutQuad(scaledLerp);
		// do the lerp
		cameraTransform.position = Vector3.Lerp(m_startLerp, m_endLerp, scaledLerp);

		// lerp ended?
		if (lerpPercentage >= 1) {
			m_isLerping = false;
			// fix to clamp the final position
			cameraTransform.position = m_endLerp;
			// targetReached is set only after the camera sits exactly on the target, so a caller
			// polling it sees the final position.
			targetReached = true;
		}
	}
}
