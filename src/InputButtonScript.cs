/*
 * Drives one answer button. ShowButton stores the feedback string and option index, fades the
 * text, shadow and image in, and enables input. HideButton fades them out and deactivates the
 * object when the image tween ends. Pointer callbacks nudge the label down while it is pressed and
 * restore it on exit or release. A release that still lands on the button queues a
 * FeedbackReleasedEvent with the position, feedback string and option index.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class InputButtonScript : MonoBehaviour {
	
	public float K_FADE_DURATION = 0.8f;
	public ButtonPosition buttonPosition;
	public Text buttonText;
	public Shadow buttonShadow;
	public Button myButton;
	public Image myImage;

	private int optionIndex;
	private string feedbackString;
	private TextAlphaOscillator alphaOscillator;
	private bool isInsideButton;
	private bool isPressing;
	private Vector3 initialButtonTextPosition;
	private Camera mCamera;
	private RectTransform buttonRectTransform;
	private Sprite baseButtonImage;

	/// <summary>
	/// Caches the sprite and label position that EnableButton and the press handlers restore to, so
	/// it must run before they are used.
	/// </summary>
	void Awake () {
		baseButtonImage = myImage.sprite;
		alphaOscillator = buttonText.gameObject.GetComponent<TextAlphaOscillator>();

		initialButtonTextPosition = buttonText.rectTransform.localPosition;
		buttonRectTransform = myButton.gameObject.GetComponent<RectTransform> ();
	}

	void OnEnable() {
		// Re-resolved on each enable for ButtonUp's hit test. Press state is cleared so that a
		// press cut short by disabling the object does not carry over.
		mCamera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
		isInsideButton = false;
		isPressing = false;
	}


	/**
	 * Shows/Hide the button
	 */
	public void ShowButton(string buttonString, string feedbackString, int optionIndex) {
		this.feedbackString = feedbackString;
		this.optionIndex = optionIndex;

		// Start invisible
		buttonText.color = new Color (buttonText.color.r, buttonText.color.g, buttonText.color.b, 0f);
		buttonShadow.effectColor = new Color (buttonShadow.effectColor.r, buttonShadow.effectColor.g, buttonShadow.effectColor.b, 0f);
		myImage.color = new Color (buttonText.color.r, buttonText.color.g, buttonText.color.b, 0f);

		// Set the text
		buttonText.text = buttonString;

		GeneralAudioHolder.instance.PlayEffect ("Stay_Keyboard_appears");

		// Animate
		DOTween.ToAlpha (() => buttonText.color, x => buttonText.color = x, 1f, K_FADE_DURATION);
		DOTween.ToAlpha (() => buttonShadow.effectColor, x => buttonShadow.effectColor = x, 1f, K_FADE_DURATION);
		DOTween.ToAlpha (() => myImage.color, x => myImage.color = x, 1f, K_FADE_DURATION);

		// Runs after the text is assigned, so the adaptation measures the new string.
		buttonText.gameObject.GetComponent<AdaptFeedbackButtonToLanguage> ().AdaptSize ();

		EnableButton();
	}

	public void HideButton() {
		DOTween.ToAlpha (() => buttonText.color, x => buttonText.color = x, 0f, K_FADE_DURATION);
		DOTween.ToAlpha (() => buttonShadow.effectColor, x => buttonShadow.effectColor = x, 0f, K_FADE_DURATION);
		// Only the image tween calls HideButtonComplete, so the object deactivates once, after the
		// shared fade duration.
		DOTween.ToAlpha (() => myImage.color, x => myImage.color = x, 0f, K_FADE_DURATION).OnComplete(HideButtonComplete);

		DisableButton ();
	}

	public void DisableButton() {
		myButton.interactable = false;
		// Every pointer callback below ignores a non-interactable button; meanwhile the oscillator
		// animates the label's alpha.
		alphaOscillator.enabled = true;
	}

	public void HighlightButton() {
		myImage.sprite = myButton.spriteState.disabledSprite;
		alphaOscillator.enabled = true;
	}

	public void EnableButton() {
		myImage.sprite = baseButtonImage;
		myButton.interactable = true;
		// Alpha is reset to full before the oscillator stops, so the label does not freeze partway
		// through an oscillation.
		alphaOscillator.setAlpha (1.0f);
		alphaOscillator.enabled = false;

	}

	public void HideButtonComplete() {
		gameObject.SetActive (false);
	}
		
	public void ButtonEnter() {
		if (!myButton.interactable)
			return;
		
		isInsideButton = true;

		// Re-entering while still held restores the pressed offset of 2 units down.
		if(isPressing) {
			buttonText.rectTransform.localPosition = initialButtonTextPosition;
			buttonText.rectTransform.localPosition -= new Vector3 (0, 2, 0);
		}
	}

	public void ButtonExit() {
		if (!myButton.interactable)
			return;

		isInsideButton = false;
		buttonText.rectTransform.localPosition = initialButtonTextPosition;
	}
	
	public void ButtonDown() {
		if (!myButton.interactable)
			return;
		
		isPressing = true;
		buttonText.rectTransform.localPosition = initialButtonTextPosition;
		buttonText.rectTransform.localPosition -= new Vector3 (0, 2, 0);
		GeneralAudioHolder.instance.PlayEffect("feedback_tick2");
	}

	/// <summary>
	/// Runs a best-fit layout of the current text in the label's rect at scale factor 1, caps
	/// resizeTextMaxSize at the size it found and returns it. Callers can compare buttons and apply
	/// one size through ForceFontSize.
	/// </summary>
	public int GetFontSize() {
		buttonText.cachedTextGenerator.Invalidate();
		Vector2 extents = buttonText.gameObject.transform.GetComponent<RectTransform> ().rect.size;
		
		var settings = buttonText.GetGenerationSettings(extents);
		settings.scaleFactor = 1;
		if (!buttonText.cachedTextGenerator.Populate(buttonText.text, settings)) {
			
		}
		buttonText.resizeTextMaxSize = buttonText.cachedTextGenerator.fontSizeUsedForBestFit;
		return buttonText.cachedTextGenerator.fontSizeUsedForBestFit;
	}

	public void ForceFontSize(int minFontSize) {
		buttonText.resizeTextMaxSize = minFontSize;
	}
	
	/// <summary>
	/// With checkMousePosition false, every release counts. Otherwise a release counts if the
	/// pointer is tracked inside the button or the mouse position hits its rect.
	/// </summary>
	public void ButtonUp(bool checkMousePosition) {
		if (!myButton.interactable)
			return;
		
		isPressing = false;
		buttonText.rectTransform.localPosition = initialButtonTextPosition;

		bool result = true;

		if (checkMousePosition) {
			result = isInsideButton || RectTransformUtility.RectangleContainsScreenPoint(buttonRectTransform, Input.mousePosition, mCamera);
		}
		if(result) {
			EventManager.Instance.QueueEvent(new FeedbackReleasedEvent(buttonPosition, feedbackString, optionIndex));	
		}
	}
}
