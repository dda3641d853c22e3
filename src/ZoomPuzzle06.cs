/*
 * Zooms and pans a board object between its starting scale and double that scale, driven by
 * EventManager events. Pinch updates set scale and position directly from a fraction. A zoom
 * change tweens to the final state with DOTween. A press followed by enough pointer movement
 * starts a drag that is clamped to the limits. isZoomedIn, originalDragPosition and the two tweens
 * are shared across these handlers. Start must run first, since it fixes the base scale, position
 * and drag limits and subscribes to the events that OnDestroy unsubscribes.
 */
using DG.Tweening;
using UnityEngine;

public class ZoomPuzzle06 : MonoBehaviour {
	private float originalScale;
	private float zoomInScale;
	private float SPEED = 0.75f;

	private bool isMouseDown = false;
	private Vector3 originalPosition;
	private Vector3 originalMousePosition;
	private Vector3 zooomOutPosition;
	private bool isZoomedIn = false;

	private bool allowDrag = false;
	/// <summary>
	/// Threshold in screen pixels, since it is compared with Input.mousePosition distances.
	/// </summary>
	private float minDistance = 20f;
	private float verticalExtent;
	private float horizontalExtent;
	private BoxCollider2D puzzleBoundary;
	public GameObject elementsHolder;

	private float puzzleW;
    private float puzzleH;
	private float leftX;
    private float rightX;
    private float topY;
    private float bottomY;

	private Vector3 originalDragPosition;
	/// <summary>
	/// Makes the first pinch update of a zoom-out gesture capture the dragged position once;
	/// OnZoomChangedEvent clears it again.
	/// </summary>
	private bool initialPositionRegistered = false;

	private Tweener scaleTween;
	private Tweener moveTween;
	
	// Use this for initialization
	void Start () {
		// iniciamos las variables
		originalScale = this.transform.localScale.x;
		zoomInScale = originalScale*2f;
		zooomOutPosition = this.transform.position;
		float bottomOffset = 0f;
		float topOffset = 0f;

		// diferencia de medidas entre el puzzle y el screen 
		bottomOffset = originalScale * 40f;
		topOffset = originalScale * 40f;

		// Board size in these units multiplied by the zoomed scale, giving the dimensions the drag
		// limits are measured against.
		puzzleW = 504f*zoomInScale;
		puzzleH = 262f*zoomInScale;

       	// calculamos las posiciones del drag
		leftX = Mathf.Abs(puzzleW - Screen.width) * 0.5f;
        rightX = leftX * -1;
        // Drag limits are half the overflow of the zoomed board past the screen. With
        // originalScale 1: puzzleW is 1008, so on a 1920 wide screen leftX is 456 and rightX is
        // -456, so the board moves within the spare width.
        topY = (Mathf.Abs(puzzleH - Screen.height) * 0.5f) * -1f - topOffset;
        bottomY = Mathf.Abs(puzzleH - Screen.height) * 0.5f - bottomOffset;

		EventManager.Instance.AddListener<ZoomChangedEvent>(OnZoomChangedEvent);
		EventManager.Instance.AddListener<BrickInteractionEvent>(OnBrickInteractionEvent);

		EventManager.Instance.AddListener<ZoomUpdateEvent>(OnZoomUpdateEvent);
		EventManager.Instance.AddListener<ZoomUpdateEndedEvent>(OnZoomUpdateEndedEvent);
	}

	void OnDestroy () {
		EventManager.Instance.RemoveListener<BrickInteractionEvent>(OnBrickInteractionEvent);
		EventManager.Instance.RemoveListener<ZoomChangedEvent>(OnZoomChangedEvent);
		EventManager.Instance.RemoveListener<ZoomUpdateEvent>(OnZoomUpdateEvent);
		EventManager.Instance.RemoveListener<ZoomUpdateEndedEvent>(OnZoomUpdateEndedEvent);
	}

	/// <summary>
	/// Kills the given tween, ending any scale or move in progress before the caller changes the
	/// transform itself.
	/// </summary>
	private void CancelTween (Tweener currentTween) {
		if (currentTween != null) {
			print ("Hemos eliminado la tween " + currentTween.id);
			currentTween.Kill ();
			currentTween = null;
		}
	}

	private void OnZoomUpdateEndedEvent (ZoomUpdateEndedEvent e) {
		
	}

	/// <summary>
	/// A positive fraction shrinks from zoomed-in, and a negative one grows from zoomed-out; any
	/// other combination does nothing.
	/// </summary>
	private void OnZoomUpdateEvent (ZoomUpdateEvent e) {
		isMouseDown = false;
		float porcentaje = e.porcentaje;

		CancelTween (scaleTween);
		CancelTween (moveTween);

		if (porcentaje > 0) {
			if (isZoomedIn) {
				// zoom in a zoom out
				float currentScale = zoomInScale - ((zoomInScale - originalScale) * porcentaje);

				// With zoomInScale 2 and originalScale 1, a fraction of 0.25 gives a scale of
				// 1.75.
				if (initialPositionRegistered == false) {
					originalDragPosition = this.transform.position;
					print ("SET originalDragPosition " + originalDragPosition);
					initialPositionRegistered = true;
				} 

				// Blends from the dragged offset back to the zoomed-out position: zoomed-out x 0,
				// dragged x 200 and fraction 0.5 give x 100.
				float positionX = zooomOutPosition.x + (originalDragPosition.x * (1f - porcentaje));
				float positionY = zooomOutPosition.y + (originalDragPosition.y * (1f - porcentaje));

				this.transform.position = new Vector3 (positionX, positionY, this.transform.position.z);

				this.transform.localScale = new Vector3 (currentScale, currentScale, this.transform.localScale.z);
			}
		} else {
			// The fraction is negative here, so -0.5 gives 1 + 1 × 0.5 = 1.5.
			if(isZoomedIn == false) {
				// zoom out a zom in
				float currentScale = originalScale + ((zoomInScale - originalScale) * -1 * porcentaje);

				this.transform.localScale = new Vector3(currentScale, currentScale, this.transform.localScale.z);
			}
		} 
	}

	// Update is called once per frame
	void Update () {

		// Drag follows the pointer only with exactly one touch, and only once the move threshold
		// has been passed.
		if (isMouseDown && isZoomedIn && allowDrag && Input.touchCount == 1) {
			Vector3 diference = Input.mousePosition - originalMousePosition;

			Vector3 mousePosition = originalPosition + diference;

			float x = mousePosition.x;
			float y = mousePosition.y;

			if (x < rightX) { // rightX es negativo
				x = rightX;

			} else if (x > leftX) {
				x = leftX;
			}

			if (y < topY) {
				y = topY;

			} else if (y > bottomY) {
				y = bottomY;
			}

			Vector3 pos = new Vector3 (x, y, mousePosition.z);

			this.transform.position = pos;
		} else if (allowDrag == false && isMouseDown) {
			float distance = Vector3.Distance(originalMousePosition, Input.mousePosition);

			// Resetting the reference point here keeps the board from jumping by the threshold
			// distance when dragging starts.
			if (distance > minDistance) {
				originalMousePosition = Input.mousePosition;
				allowDrag = true;
				EventManager.Instance.QueueEvent(new BrickInteractionEvent(BrickInteractionType.MOVE));
			}
		}
	}

	private void OnBrickInteractionEvent (BrickInteractionEvent e) {
		switch (e.type) {
			case BrickInteractionType.PRESS:
				DoPress();
				break;

			case BrickInteractionType.RELEASE:
				DoRelease();
				break;
		}
	}

	void DoPress () {
		originalPosition = this.transform.position;

		originalMousePosition = Input.mousePosition;

		isMouseDown = true;
		allowDrag = false;
	}

	void DoRelease () {
		isMouseDown = false;
	}


	/// <summary>
	/// isZoomedIn drops to false at once when zooming out, but turns true only when the scale tween
	/// completes. Dragging and pinch zoom-out stay off until the zoom-in finishes.
	/// </summary>
	private void OnZoomChangedEvent (ZoomChangedEvent e) {

		bool isZoomedInDest = e.isZoomedIn;

		float destScale;
		Vector3 destPosition = zooomOutPosition;

		if (isZoomedInDest) {
			destScale = zoomInScale;
			if (initialPositionRegistered) {
				destPosition = originalDragPosition;
			}
				
		} else {
			destScale = originalScale;
		}

		if (isZoomedInDest == false) {
			isZoomedIn = false;
		}

		float distance = Vector3.Distance(this.transform.position, destPosition);

		float speedAdjusted = CalcSpeedAdjustment (isZoomedInDest);
		print ("speedAdjusted: " + speedAdjusted);

		CancelTween (scaleTween);
		CancelTween (moveTween);

		scaleTween = transform.DOScale(destScale, speedAdjusted).SetEase(Ease.OutQuint).OnComplete(() => {			
			if (scaleTween != null) {
				if (isZoomedInDest) {
					isZoomedIn = isZoomedInDest;
					print ("Ponemos isZoomIn a true");
				}
				
				scaleTween = null;
				moveTween = null;
			}
		});

		moveTween = transform.DOMove(destPosition, speedAdjusted).SetEase (Ease.OutQuint);

		// Forces the next pinch gesture to capture the drag position again.
		initialPositionRegistered = false;
	}

	/// <summary>
	/// Scales SPEED by the share of the scale range still to cover: a current scale of 1.5 heading
	/// to 2, with range 1, gives 0.5 × 0.75 = 0.375 seconds.
	/// </summary>
	private float CalcSpeedAdjustment (bool isZoomedInDest) {
		float realScaleToTravel;
		float maxScaleToTravel;
		float currentScale = this.transform.localScale.x;
		float porcentaje;

		maxScaleToTravel = zoomInScale - originalScale;

		if (isZoomedInDest == false) {
			realScaleToTravel = Mathf.Abs(currentScale - originalScale);
		} else {
			realScaleToTravel = Mathf.Abs(currentScale - zoomInScale);
		}

		porcentaje = realScaleToTravel/maxScaleToTravel;

		print ("CalcSpeedAdjustment, currentScale " + currentScale + " realScaleToTravel: " + realScaleToTravel + " maxScaleToTravel :" + maxScaleToTravel + " isZoomedInDest: " + isZoomedInDest + " percent:" + porcentaje);

		return porcentaje * SPEED;
	}
}
