/*
 * Shows a background sprite on the Image attached to the same object, chosen by a string ID. On
 * Awake it reads "$BackImage" from FlowController's variable storage and applies it at once if it
 * is not null. It then subscribes to BackgroundWebcamImageEvent, so later events change the sprite
 * through the same SetupImage mapping. OnDestroy removes that listener while EventManager still
 * exists.
 */
using UnityEngine;
using UnityEngine.UI;

public class BackgroundWebcamImageController : MonoBehaviour {

	/// <summary>
	/// Cached in Awake and written by SetupImage, so Awake has to run before any image ID is
	/// applied.
	/// </summary>
	private Image spriteRenderer;

	public Sprite defaultImage, defaultDeviceImage, atticImage, greenhouseImage, rooftopImage, wallImage, kitchenImage, cellarImage;
	public Sprite tunnelImage, hatchImage, mirrorsImage, dunesImage, fountainImage, corridorImage, hallImage, gymImage, prayersImage, basementImage;

	public Sprite livingImage;
	public Sprite chairImage;
	public Sprite wallCrumbledImage;

	public Sprite dunesOffImage;
	public Sprite fountainAfterImage;
	public Sprite mirrorsAfterImage;

	void Awake() {
		spriteRenderer = gameObject.GetComponent<Image>();

		// Without a FlowController no starting image is read and no listener is added, so the
		// Image keeps whatever sprite it already had.
		if (FlowController.instance != null) {
			// the starting value won't ever change, so we can already check it without having to subscribe to the event
			if (FlowController.instance.variableStorage.GetValue ("$BackImage").AsString == null) {
			} else {
				// could have changed by giving it a temporary assignment
				string backgroundWebcammImageID = FlowController.instance.variableStorage.GetValue ("$BackImage").AsString;
				SetupImage (backgroundWebcammImageID);
			}

			EventManager.Instance.AddListener<BackgroundWebcamImageEvent>(OnBackgroundWebcamImage);
		} else {
		}
	}

	void OnDestroy() {
		if (EventManager.Instance != null) {
			EventManager.Instance.RemoveListener<BackgroundWebcamImageEvent>(OnBackgroundWebcamImage);
		}
	}

	/// <summary>
	/// Matches the ID exactly and case-sensitively against the cases below. An unknown ID, or a
	/// null one, matches no case and leaves the current sprite unchanged.
	/// </summary>
	private void SetupImage(string webcamBackgroundImageID) {
		switch (webcamBackgroundImageID) {
		case "Device":
			spriteRenderer.sprite = defaultDeviceImage;
			break;
		case "Rooftop":
			spriteRenderer.sprite = rooftopImage;
			break;
		case "Kitchen":
			spriteRenderer.sprite = kitchenImage;
			break;
		case "Greenhouse":
			spriteRenderer.sprite = greenhouseImage;
			break;
		case "Attic":
			spriteRenderer.sprite = atticImage;
			break;
		case "Cellar":
			spriteRenderer.sprite = cellarImage;
			break;
		case "Tunnel":
			spriteRenderer.sprite = tunnelImage;
			break;
		case "Hatch":
			spriteRenderer.sprite = hatchImage;
			break;
		case "Mirrors":
			spriteRenderer.sprite = mirrorsImage;
			break;
		case "Dunes":
			spriteRenderer.sprite = dunesImage;
			break;
		case "Fountain":
			spriteRenderer.sprite = fountainImage;
			break;
		case "Corridor":
			spriteRenderer.sprite = corridorImage;
			break;
		case "Hall":
			spriteRenderer.sprite = hallImage;
			break;
		case "Gym":
			spriteRenderer.sprite = gymImage;
			break;
		case "Prayers":
			spriteRenderer.sprite = prayersImage;
			break;
		case "Basement":
			spriteRenderer.sprite = basementImage;
			break;
		case "Wall":
			spriteRenderer.sprite = wallImage;
			break;
		case "Living":
			spriteRenderer.sprite = livingImage;
			break;
		case "Chair":
			spriteRenderer.sprite = chairImage;
			break;
		case "WallCrumbled":
			spriteRenderer.sprite = wallCrumbledImage;
			break;
		case "DunesOff":
			spriteRenderer.sprite = dunesOffImage;
			break;
		case "FountainAfter":
			spriteRenderer.sprite = fountainAfterImage;
			break;
		case "MirrorsAfter":
			spriteRenderer.sprite = mirrorsAfterImage;
			break;
		}

	}

	/// <summary>
	/// Handles every change after the first, e.g. an event with backgroundID "MirrorsAfter" swaps
	/// the sprite to mirrorsAfterImage.
	/// </summary>
	void OnBackgroundWebcamImage(BackgroundWebcamImageEvent e) {

		string backgroundWebcammImageID = e.backgroundID;
		SetupImage (backgroundWebcammImageID);
	}
}
