/*
 * Shows the content panel for a mobile menu section. OnItemClicked activates the sub-controller or
 * sub-controllers for the chosen MobileID, sets the header text and animates the header and
 * separator in. OnBack deactivates the stored controller and animates both out. When the language
 * changes, the header is translated again, using the last ID passed to OnItemClicked.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using I2.Loc;

public class MobileContentController : MonoBehaviour {

	public LanguagesMobileController languagesMobileController;
	public StatsMobileController statsMobileController;
	public TextSpeedMobileController textSpeedMobileController;
	public ClearMobileController clearDataMobileController;
	public LoadNodeMobileController loadNodeMobileController;
	public LoadChapterMobileController loadChapterMobileController;
	public BrightnessMenuController brightnessMenuController;
	public ExitGameMobileController exitGameMobileController;
	public CloudMobileController cloudMobileController;
	public Text textTitle;
	public Image separationImage, AIcon;
	/// <summary>
	/// Set by OnItemClicked and null until the first click, so an earlier OnBack only plays the
	/// fade-out tweens.
	/// </summary>
	IContentMobileController currentController;
	Vector3 originalSizeSeparator;
	MobileID currentID;

	public bool iconAvailable = true;

	float SPEED = 0.5f;


	void Start() {
		// Start resets the public flag to false, so the icon fades in OnItemClicked and OnBack are
		// skipped until something sets it to true again.
		iconAvailable = false;
		LocalizationManager.OnLocalizeEvent += OnLocalizeEvent;
	}

	void OnDestroy(){
		LocalizationManager.OnLocalizeEvent -= OnLocalizeEvent;
	}

	void Awake() {
		// Captures the separator's starting scale once and collapses its width to zero so it
		// starts hidden; OnItemClicked returns it to this collapsed state before each grow tween.
		originalSizeSeparator = separationImage.transform.localScale;
		separationImage.transform.localScale = new Vector3 (0, originalSizeSeparator.y, originalSizeSeparator.z);

	}

	public void OnItemClicked (MobileID mobileID) {

		// An ID with no case leaves currentController and the title unchanged, but the header and
		// separator still animate in below.
		switch (mobileID) {
			
		case MobileID.LANGUAGES :
			languagesMobileController.Activate ();
			currentController = languagesMobileController;

			textTitle.text = LocalizationManager.GetTermTranslation("UI/[LANGUAGE]");
			break;
		
		// This entry opens the settings page with both the text-speed and brightness controllers;
		// only brightness is stored as current, so OnBack deactivates text speed by name.
		case MobileID.TEXT_SPEED :
			textSpeedMobileController.Activate ();
			brightnessMenuController.Activate ();
			currentController = brightnessMenuController;

			textTitle.text = LocalizationManager.GetTermTranslation("UI/[SETTINGS]");
			break;

		case MobileID.STATS :
			statsMobileController.Activate ();
			currentController = statsMobileController;
			textTitle.text = LocalizationManager.GetTermTranslation("UI/[STATS]");
			break;

		case MobileID.CLEAR :
			clearDataMobileController.Activate ();
			// The cloud controller is optional; when it is assigned, it shares the page with
			// clear-data and becomes the current controller.
			if (cloudMobileController != null) {
				cloudMobileController.Activate ();
				currentController = cloudMobileController;
			} else {
				currentController = clearDataMobileController;
			}
			textTitle.text = LocalizationManager.GetTermTranslation("UI/[CLEAR_DATA]");
			break;

		case MobileID.BRIGHT :
				currentController = brightnessMenuController;

			textTitle.text = LocalizationManager.GetTermTranslation("UI/[BRIGHTNESS]");
			break;

		case MobileID.EXIT_GAME:
			exitGameMobileController.Activate ();
			currentController = exitGameMobileController;
			textTitle.text = LocalizationManager.GetTermTranslation("UI/[EXIT]");
			break;

		case MobileID.LOAD_NODE :
			loadNodeMobileController.Activate ();
			currentController = loadNodeMobileController;
			textTitle.text = "PUZZLES";
			break;

		case MobileID.LOAD_CHAPTER :
			loadChapterMobileController.Activate ();
			currentController = loadChapterMobileController;
			textTitle.text = "CHAPTERS";
			break;

		}

		currentID = mobileID;

		separationImage.transform.localScale = new Vector3 (0, originalSizeSeparator.y, originalSizeSeparator.z);

		// Title and separator wait 0.75 s and then tween for SPEED (0.5 s), so the header is fully
		// shown 1.25 s after the click.
		float delay = 0.75f;
		textTitle.DOFade (1, SPEED).SetDelay(delay);
		separationImage.transform.DOScaleX (1, SPEED).SetEase (Ease.OutCubic).SetDelay(delay);

		if (iconAvailable) {
			AIcon.DOFade (1, SPEED).SetDelay (delay);
		}

	}

	public void OnBack () {

		if (currentController != null) {
			currentController.Deactivate ();
			Debug.Log ("ENTRAMOS AQUI?");

            // Deactivated by name because OnItemClicked can activate them without storing them in
            // currentController.
            textSpeedMobileController.Deactivate ();
            clearDataMobileController.Deactivate ();
		}

		textTitle.DOFade (0, SPEED);
		separationImage.transform.DOScaleX (0, SPEED).SetEase (Ease.OutCubic);

		if (iconAvailable) {
			AIcon.DOFade (0, SPEED);
		}

	}

	void OnLocalizeEvent() {
		UpdateText ();
	}

	private void UpdateText() {

		// Only these four IDs get a new translation; every other ID keeps its current title after
		// a language change.
		switch (currentID) {

		case MobileID.LANGUAGES:
			textTitle.text = LocalizationManager.GetTermTranslation("UI/[LANGUAGE]");
			break;

		case MobileID.TEXT_SPEED:
			textTitle.text =  LocalizationManager.GetTermTranslation("UI/[TEXT_SPEED]");
			break;
	
		case MobileID.STATS :
			textTitle.text = LocalizationManager.GetTermTranslation("UI/[STATS]");
			break;

		case MobileID.CLEAR:
			textTitle.text = LocalizationManager.GetTermTranslation("UI/[CLEAR_DATA]");
			break;

		}


	}

}
