/*
 * Drags the main camera with the left mouse button and eases it toward the drag target.
 * StartPanning records the mouse and camera positions as origins. While panning, each LateUpdate
 * sets a destination from the mouse offset since then, moves the current point part of the way
 * toward it, and rounds the camera to whole units. StopPanning only stops these updates.
 */
using UnityEngine;

public class CameraMouse : MonoBehaviour {

	[Header("State")]
	public bool isPanning;

	[Header("Configuration")]
	public bool lockVerticalAxis = true;

	[Header("Mouse Panning")]
	public float K_MOUSE_HOR_LERP = 100.05f;
	public float K_MOUSE_VER_LERP = 100.05f;
	public float K_MOUSE_PAN_SPEED = 1;
	private float SPEED = 5f;
	private float scaledPanSpeed;

	private Vector3 mouseOrigin;
	private Vector3 cameraOrigin;
	private Vector3 panSpeedVector;
	private Vector3 updatedPosition;
	private Transform cameraTransform;
	private Camera thisCamera;
	private float cameraZ;

	private float currentX;
	private float currentY;
	
	private float destX;
	private float destY;

	void Start() {
		thisCamera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
		cameraTransform = thisCamera.transform;
		cameraZ = cameraTransform.position.z;
		scaledPanSpeed = K_MOUSE_PAN_SPEED * PerfectPixel.scale;
	}

	void LateUpdate() {
		if (isPanning) {
			MousePanning();
			DoCameraElasticMove();
			cameraTransform.position = new Vector3(Mathf.Round(cameraTransform.position.x), Mathf.Round(cameraTransform.position.y), cameraZ);
		}
	}

	private void DoCameraElasticMove() {
		// This weighted average with SPEED 5 moves one sixth of the gap per frame; e.g. current 0
		// and destination 60 give 10.
		currentX = (currentX * SPEED + destX) / (SPEED + 1);
		currentY = (currentY * SPEED + destY) / (SPEED + 1);

		cameraTransform.position = new Vector3(currentX, currentY, updatedPosition.z);
	}

	private void MousePanning() {
		if (Input.GetMouseButton(0)) {
			// The offset is in screen pixels and is applied one to one as world units.
			Vector3 mousePosition = Input.mousePosition - mouseOrigin;
			// x and y are inverted so the scene follows the cursor; y holds when the vertical axis is locked.
			destX = cameraOrigin.x + mousePosition.x * -1;
			destY = lockVerticalAxis ? cameraOrigin.y : cameraOrigin.y + mousePosition.y * -1;
		}
	}

///////////////////// EXTERNAL INTERFACING METHODS ////////////////////////

	public void StartPanning() {
		mouseOrigin = Input.mousePosition;
		// Current x and y start at the camera origin, so the easing begins where the camera
		// already is and does not jump.
		cameraOrigin = cameraTransform.position;
		currentX = cameraOrigin.x;
		currentY = cameraOrigin.y;
		isPanning = true;
	}

	public void StopPanning() {
		isPanning = false;
	}
}
