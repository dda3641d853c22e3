/*
 * Makes the main camera track a chosen focus object while a controlled-focus event is active.
 * Awake caches both transforms and subscribes to the start and end events, and OnDestroy
 * unsubscribes them. The start event turns tracking on and picks snap or ease mode from its
 * isEased value. Each Update then either copies the focus x and y to the camera or moves a fixed
 * fraction of the way there, until the end event turns tracking off.
 */
using UnityEngine;

public class CameraFocusControlled : MonoBehaviour {

	public GameObject cameraFocus;

	private Transform cameraFocusTransform;
	private Camera thisCamera;

	private Transform cameraTransform;
	private float cameraZ;
	private bool isAllowed;

	private bool isEase;
	private float FRICTION = 0.008f;

	private void Awake() {
		cameraFocusTransform = cameraFocus.GetComponent<Transform>();
		thisCamera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
		cameraTransform = thisCamera.transform;
		cameraZ = cameraTransform.position.z;

		if (EventManager.Instance != null) {
			EventManager.Instance.AddListener<CameraFocusControlledEvent>(OnCameraFocusControlledEvent);
			EventManager.Instance.AddListener<CameraFocusControlledEndEvent>(OnCameraFocusControlledEndEvent);
		}
	}

	private void OnDestroy() {
		if (EventManager.Instance != null) {
			EventManager.Instance.RemoveListener<CameraFocusControlledEvent>(OnCameraFocusControlledEvent);
			EventManager.Instance.RemoveListener<CameraFocusControlledEndEvent>(OnCameraFocusControlledEndEvent);
		}
	}

	private void Update()
	{
		if (isAllowed) {
			if (!isEase) {
				Vector3 newPosition = new Vector3(cameraFocusTransform.position.x, cameraFocusTransform.position.y, cameraZ);
				cameraTransform.position = newPosition;
			} else {
				// Ease mode closes 0.8% of the remaining gap per frame, so the approach speed
				// depends on frame rate; e.g. a gap of 100 shrinks by 0.8 in one frame.
				float xPlus = cameraTransform.position.x + (cameraFocusTransform.position.x - cameraTransform.position.x) * FRICTION;
				float yPlus = cameraTransform.position.y + (cameraFocusTransform.position.y - cameraTransform.position.y) * FRICTION;

				Vector3 newPosition = new Vector3(xPlus, yPlus, cameraZ);
				cameraTransform.position = newPosition;
			}
		}
	}

	private void OnCameraFocusControlledEvent(CameraFocusControlledEvent e) {
		isAllowed = true;
		if (e.isEased == CameraFocusControlledEase.EASE) {
			isEase = true;
		} else {
			isEase = false;
		}
	}

	private void OnCameraFocusControlledEndEvent(CameraFocusControlledEndEvent e) {
		isAllowed = false;
	}
}
