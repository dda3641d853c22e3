/*
 * Handles the prompt's No button with press feedback. Pressing nudges the label 2 units down and
 * plays a tick. Releasing restores the label and, if the release is over the button, disables the
 * button and hides the prompt. OnEnable makes the button interactable again, so it accepts one
 * confirmed release each time it is shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class NoButtonScript : MonoBehaviour {

	public SaveDisconnectPrompt prompt;
	public Button myButton;
	public Image myButtonImage;
	public Text buttonText;

	private bool isInsideButton;
	private bool isPressing;
	private Vector3 initialButtonTextPosition;
	private Camera mCamera;
	private RectTransform buttonRectTransform;

	void Awake() {
		initialButtonTextPosition = buttonText.rectTransform.localPosition;
		buttonRectTransform = gameObject.GetComponent<RectTransform> ();
	}

	void OnEnable() {
		// The camera for the release hit test is re-resolved each time the prompt is shown.
		mCamera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
		isInsideButton = false;
		isPressing = false;
		myButton.interactable = true;
	}

	public void NoButtonDown() {
		if (!myButton.interactable)
			return;
		isPressing = true;
		buttonText.rectTransform.localPosition = initialButtonTextPosition;
		buttonText.rectTransform.localPosition -= new Vector3 (0, 2, 0);
		GeneralAudioHolder.instance.PlayEffect("feedback_tick2");
	}

	public void NoButtonUp() {
		if (!myButton.interactable)
			return;
		isPressing = false;
		buttonText.rectTransform.localPosition = initialButtonTextPosition;

		// A release counts if the pointer was tracked inside the button or the mouse position
		// falls within its rect as seen by this camera.
		if(isInsideButton || RectTransformUtility.RectangleContainsScreenPoint(buttonRectTransform, Input.mousePosition, mCamera)) {
			myButton.interactable = false;
			DoNoAction();
		}
	}

	public void ButtonEnter() {
		isInsideButton = true;

		if(isPressing) {
			buttonText.rectTransform.localPosition = initialButtonTextPosition;
			buttonText.rectTransform.localPosition -= new Vector3 (0, 2, 0);
		}
	}

	public void ButtonExit() {
		isInsideButton = false;
		buttonText.rectTransform.localPosition = initialButtonTextPosition;
	}

	void DoNoAction() {
		prompt.HidePrompt ();
	}
}
