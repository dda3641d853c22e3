/*
 * Keeps the main camera inside a 2D box collider after other scripts have moved it. Awake caches
 * the camera transform, its depth and the half-view extents once. Each LateUpdate clamps the
 * camera so its view stays within the box on each axis where the box is larger than the view, then
 * rounds x and y to whole units.
 */
using UnityEngine;

public class CameraBoundary : MonoBehaviour {
	public BoxCollider2D cameraBoundary;
	private float verticalExtent;
	private float horizontalExtent;
	private Transform cameraTransform;
	private float cameraZ;

	private void Awake() {
		Camera cameraMain = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();

		cameraTransform = cameraMain.transform;
		cameraZ = cameraTransform.position.z;

		verticalExtent = cameraMain.orthographicSize;
		// Half width is half height times the screen aspect ratio; e.g. size 270 on 1920x1080
		// gives 480. It is computed only once, so later resolution or size changes are not picked
		// up.
		horizontalExtent = verticalExtent * Screen.width / Screen.height;
	}

	private void LateUpdate() {
		if (cameraBoundary != null) {
			BoundaryCheck();
		}
	}

	private void BoundaryCheck() {
		bool boundaryVerHit = true;
		bool boundaryHorHit = true;

		float screenHeight = verticalExtent * 2f;
		float screenWidth = horizontalExtent * 2f;
		float boundaryHeight = cameraBoundary.bounds.size.y;
		float boundaryWidth = cameraBoundary.bounds.size.x;

		// View size and bounds are both in world units, so they compare directly.
		if (screenHeight < boundaryHeight) {
			boundaryVerHit = false;
		}

		if (screenWidth < boundaryWidth) {
			boundaryHorHit = false;
		}

		float xDest = cameraTransform.position.x;
		float yDest = cameraTransform.position.y;

		// Clamping happens only when the box is wider than the view, because only then do the
		// bounds minus the extents leave room to move. Otherwise x is left as it is.
		if (!boundaryHorHit) {
			xDest = Mathf.Clamp(cameraTransform.position.x,
			                    cameraBoundary.bounds.min.x + horizontalExtent,
			                    cameraBoundary.bounds.max.x - horizontalExtent);
		}

		if (!boundaryVerHit) {
			yDest = Mathf.Clamp(cameraTransform.position.y,
			                    cameraBoundary.bounds.min.y + verticalExtent,
			                    cameraBoundary.bounds.max.y - verticalExtent);
		}

		cameraTransform.position = new Vector3(xDest, yDest, cameraZ);
		// Rounding keeps the camera on whole world units after the clamp.
		cameraTransform.position = new Vector3(Mathf.Round(cameraTransform.position.x), Mathf.Round(cameraTransform.position.y), cameraZ);
	}

}
