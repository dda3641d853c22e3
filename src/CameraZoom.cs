using UnityEngine;

/// <summary>
/// Steps orthographic size with the keyboard and eases toward the new size.
/// </summary>
public class CameraZoom : MonoBehaviour {
	private int K_MIN_ORTHO_SIZE = 80;
	private int K_MAX_ORTHO_SIZE = 1420;
	public float K_LERP_ZOOM_SPEED = 200;

	private Camera thisCamera;
	private int currentSize;
	private int originalSize;

	private bool isLerping;
	private int startSizeLerp;
	private int endSizeLerp;
	private float timeStartLerp;
	private float durationLerp;

	private void Start() {
		thisCamera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
		originalSize = (int)thisCamera.orthographicSize;
		currentSize = originalSize;
	}

	private void Update() {
		if(Input.GetKeyDown(KeyCode.Space)) {
			currentSize = originalSize;
			ZoomCamera(currentSize);
		}

		if(Input.GetKeyDown(KeyCode.DownArrow)){
			// The minimum size is also the step: each key press changes the size by 80.
			currentSize += K_MIN_ORTHO_SIZE;
			if (currentSize > K_MAX_ORTHO_SIZE) {
				currentSize = K_MAX_ORTHO_SIZE;
			}
			ZoomCamera(currentSize);
		}        
		else if(Input.GetKeyDown(KeyCode.UpArrow)){
			currentSize -= K_MIN_ORTHO_SIZE;
			// Sizes below 80 are raised to 80, and sizes above 1420 are lowered to 1420.
			if (currentSize < K_MIN_ORTHO_SIZE) {
				currentSize = K_MIN_ORTHO_SIZE;
			}
			ZoomCamera(currentSize);
		}

		if (isLerping) {
			// time elapsed so far
			float timeCovered = Time.time - timeStartLerp;
			// fraction of the journey so far
			float lerpPercentage = timeCovered / durationLerp;

			float scaledLerp = lerpPercentage;
			// Ease-out quadratic: p*(2-p), so halfway in time covers 75% of the change.
			scaledLerp *= 2 - scaledLerp;
			// do the lerp
			thisCamera.orthographicSize = Mathf.Lerp(startSizeLerp, endSizeLerp, scaledLerp);

			// lerp ended?
			if (lerpPercentage >= 1) {
				isLerping = false;
				// fix to clamp the final position
				thisCamera.orthographicSize = currentSize;
			}
		}
	}

	private void ZoomCamera(int targetSize) {
		// Skipping an equal size also avoids a zero duration and a division by zero in the
		// percentage.
		if (targetSize == thisCamera.orthographicSize) {
			return;
		}

		startSizeLerp = (int)thisCamera.orthographicSize;
		endSizeLerp = targetSize;
		timeStartLerp = Time.time;
		// get the distance to the target position
		int distance = Mathf.Abs(endSizeLerp - startSizeLerp);
		// calculate the duration of the lerp in seconds
		durationLerp = distance / K_LERP_ZOOM_SPEED; // just to take into account the hardware resolution

		isLerping = true;
	}
}
