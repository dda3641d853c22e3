/*
 * Zoom toggle for four puzzle scenes; in every other scene it deactivates itself. The zoom state
 * can change through a tap (DoClick), LeanTouch's pinch callback or a two-finger tracker in
 * Update. Each path updates the button sprite and queues a ZoomChangedEvent. While pinching, the
 * tracker also queues a ZoomUpdateEvent with a -1 to 1 progress value, and a ZoomUpdateEndedEvent
 * on release.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Lean.Touch;
using UnityEngine.UI;
using DG.Tweening;

[System.Serializable]
public class ZoomImage {
	public Sprite releaseImage;
	public Sprite pressImage;
}
	
public class ZoomMobileButton : MonoBehaviour {
	bool isBlocked;
	bool isZoomedIn;

	public ZoomImage zoomInImages;
	public ZoomImage zoomOutImages;
	public Image image;


	bool isTouching;
	public float perspectiveZoomSpeed = 0.5f;
	public float orthoZoomSpeed = 0.5f;
	Vector2 touchOneOriginalPosition;
	Vector2 touchTwoOriginalPosition;
	float originalDistance;
	float maxPinchDistance = 100;
	float currentPercent;

	void Start() {
		string title = SceneManager.GetActiveScene ().name;

		switch (title) {
		case "puzzle_03_POST":
		case "puzzle_06":
		case"puzzle_09":
		case "puzzle_15":
				LeanTouch.OnPinch += OnPinch;
			break;
		default:
			gameObject.SetActive (false);
			break;
		}

	}

	void Update() {

		if (Input.touchCount == 2) {
			Touch touchZero = Input.GetTouch (0);
			Touch touchOne = Input.GetTouch (1);

			// These are overwritten every frame with the current finger positions; only
			// originalDistance keeps the starting value.
			touchOneOriginalPosition = touchZero.position;
			touchTwoOriginalPosition = touchOne.position;


			if (!isTouching) {
				//Registramos los puntos iniciales de los dedos al empezar a pinchar
				isTouching = true;
				originalDistance = Vector2.Distance (touchOneOriginalPosition, touchTwoOriginalPosition);
			} else {

				///Calcula la distancia entre los dos dedos cuando se están moviendo
				float newDistance = Vector2.Distance (touchOneOriginalPosition, touchTwoOriginalPosition);

				// Fingers moving together give a positive diff. For example, a start distance of
				// 300 and a current distance of 200 give a diff of 100; with PerfectPixel.scale 2
				// that is 50, and dividing by maxPinchDistance 100 gives 0.5. Values beyond ±100
				// are clamped to ±1.
				float diff = originalDistance - newDistance;

				float percent = (diff / PerfectPixel.scale);
				float finalPercent = 0;

				if (percent > 0) {
					if (percent > maxPinchDistance) {
						finalPercent = 1;
					} else {
						finalPercent = percent / maxPinchDistance;
					}
				} else {
					if (percent < -maxPinchDistance) {
						finalPercent = -1;
					} else {
						finalPercent = percent / maxPinchDistance;
					}
				}


				currentPercent =  finalPercent;

				EventManager.Instance.QueueEvent(new ZoomUpdateEvent(finalPercent));
			}

		} else {
			if (isTouching) {
				print ("Dejamos de pinchear!");
				CheckCurrentPercent ();
				EventManager.Instance.QueueEvent(new ZoomUpdateEndedEvent());
			}
			isTouching = false;
		}
	}

	private void CheckCurrentPercent () {
		print("currentPercent RAW: " + currentPercent);

		// Positive progress above 0.5 ends not zoomed in, and any smaller positive value ends
		// zoomed in. Negative progress below -0.5 ends zoomed in, and anything else ends not
		// zoomed in.
		if (currentPercent > 0) {
			if (currentPercent > 0.5f) {
				isZoomedIn = false;
			} else {
				isZoomedIn = true;
			}
			UpdateImage ();
			SendEventWithDelay ();
		} else {
			if (currentPercent < -0.5f) {
				isZoomedIn = true;
			} else {
				isZoomedIn = false;
			}
			UpdateImage ();
			SendEventWithDelay ();
		}
	}


	private void SendEventWithDelay () {
		// Sent 0.1 s later, ignoring Time.timeScale, so it follows the ZoomUpdateEndedEvent that
		// Update queues in the same frame.
		DG.Tweening.DOVirtual.DelayedCall (0.1f, delegate() { 
			EventManager.Instance.QueueEvent(new ZoomChangedEvent(isZoomedIn));
		}, true);
	}

	void OnDestroy(){
		LeanTouch.OnPinch -= OnPinch;
	}

	void OnPinch(float scale) { //PINCHING

		// The state changes only when a threshold is crossed (above 1.2 or below 0.6), and
		// repeated callbacks in the same direction send no event.
		if (scale > 1.2f) {
			if (!isZoomedIn) {
				isZoomedIn = true;
				UpdateImage ();
				EventManager.Instance.QueueEvent (new ZoomChangedEvent (isZoomedIn));
			}

		} else if (scale < 0.6f) {
			if (isZoomedIn) {
				isZoomedIn = false;
				UpdateImage ();
				EventManager.Instance.QueueEvent (new ZoomChangedEvent (isZoomedIn));
			}
		}

	}

	public void DoClick () {

		if (isBlocked) {
			return;
		}

		GeneralAudioHolder.instance.PlayEffect ("itemMenu_Select", 1f, false, 1f);

		isZoomedIn = !isZoomedIn;
		print ("despues de clic isZoomedIn " + isZoomedIn);
		UpdateImage ();



		EventManager.Instance.QueueEvent(new ZoomChangedEvent(isZoomedIn));
	} 


	void UpdateImage () {
		// The sprite offers the opposite action: while zoomed in it shows the zoom-out images.
		if (isZoomedIn) {
			image.sprite = zoomOutImages.releaseImage; 
		} else {
			image.sprite = zoomInImages.releaseImage; 
		}
	}

	public void DoPress () {
		if (isZoomedIn) {
			print ("Entramos onPress");
			image.sprite = zoomOutImages.pressImage; 
		} else {
			image.sprite = zoomInImages.pressImage; 
		}
	}
}
