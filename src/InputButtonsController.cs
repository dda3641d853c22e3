/*
 * Lays out and drives up to three feedback buttons. On FeedbackShowEvent, the number of feedback
 * texts picks the layout: one centred big button, or left and right at their scene positions, or
 * all three with a width chosen from the panel width. The buttons show upper-cased labels and have
 * their font sizes evened out. FeedbackReleasedEvent highlights the chosen button, re-enables the
 * one chosen before it and disables a button picked more than once. SendReleasedEvent hides the
 * shown buttons and clears the counts.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class InputButtonsController : MonoBehaviour {

	[HideInInspector]
	public int totalButtons;

	public InputButtonScript leftFeedbackButton;
	public InputButtonScript rightFeedbackButton;
	public InputButtonScript centerFeedbackButton;
	[HideInInspector]
	public InputButtonScript firstOptionButton;
	[HideInInspector]
	public InputButtonScript secondOptionButton;
	[HideInInspector]
	public InputButtonScript thirdOptionButton;

	public ChatScreenInputHandler inputHandler;

	/// <summary>
	/// Last highlighted button; cleared on each show and re-enabled when a different choice is
	/// released.
	/// </summary>
	private InputButtonScript activeButton;

	/// <summary>
	/// Read from the scene at Start, so the two-button layout puts left and right back where they
	/// were placed even after a three-button layout moved them.
	/// </summary>
	private float leftPositionForDoubleButton;
	private float rightPositionForDoubleButton;

	public RectTransform inputPanelRectTransform;

	//these are the background sizes
	private int bigButtonSize;
	private int smallButtonPackedSize;
	private int smallButtonNormalSize;
	private int smallButtonWideSize;

	/// <summary>
	/// Times each button was released since the last send; shows do not reset them.
	/// </summary>
	private int numClicksLeftButton;
	private int numClicksCenterButton;
	private int numClicksRightButton;

	// Use this for initialization
	void Start () {

		// Widths as sizeDelta x: 78 for one or two buttons, and 55, 61 or 72 for three buttons
		// depending on panel width.
		bigButtonSize = 78;
		smallButtonPackedSize = 55;
		smallButtonNormalSize = 61;
		smallButtonWideSize = 72;

		numClicksLeftButton = 0;
		numClicksCenterButton = 0;
		numClicksRightButton = 0;

		leftPositionForDoubleButton = leftFeedbackButton.gameObject.GetComponent<RectTransform>().anchoredPosition.x;
		rightPositionForDoubleButton = rightFeedbackButton.gameObject.GetComponent<RectTransform>().anchoredPosition.x;

		totalButtons = 2;



		// Listeners are added only at the end of Start, so the stored positions and sizes exist
		// before the first show.
		EventManager.Instance.AddListener<FeedbackShowEvent>(OnFeedbackShowEvent);
		EventManager.Instance.AddListener<SendReleasedEvent>(OnSendReleasedEvent);
		EventManager.Instance.AddListener<FeedbackReleasedEvent>(OnFeedbackReleasedEvent);
	}

	void OnDestroy() {

		if (EventManager.Instance != null) {
			EventManager.Instance.RemoveListener<FeedbackShowEvent>(OnFeedbackShowEvent);
			EventManager.Instance.RemoveListener<SendReleasedEvent>(OnSendReleasedEvent);
			EventManager.Instance.RemoveListener<FeedbackReleasedEvent>(OnFeedbackReleasedEvent);
		}
	}

	/// <summary>
	/// For zero or more than three texts, all three buttons stay active as set below. The option
	/// references keep their previous values.
	/// </summary>
	void OnFeedbackShowEvent(FeedbackShowEvent e){


		//make all of them visible

		leftFeedbackButton.gameObject.SetActive (true);
		rightFeedbackButton.gameObject.SetActive (true);
		centerFeedbackButton.gameObject.SetActive (true);
		// Cleared so a release from the previous round does not re-enable a button in the new one.
		activeButton = null;


		FeedbackModel fbModel = e.feedbackModel;
		// buttonTexts is read with the same indexes, so it needs at least as many entries as
		// feedbackTexts.
		totalButtons = fbModel.feedbackTexts.Count;

		if (totalButtons == 1) {
			//it means we have one input button (the center one)

			AdjustInputButton (centerFeedbackButton.gameObject, 0.0f,bigButtonSize);

			// The third argument is the option index, matching its position in the model lists.
			centerFeedbackButton.ShowButton (fbModel.buttonTexts[0].ToUpper(), fbModel.feedbackTexts[0], 0);

			firstOptionButton = centerFeedbackButton;
			secondOptionButton = null;
			thirdOptionButton = null;

			rightFeedbackButton.HideButtonComplete();
			leftFeedbackButton.HideButtonComplete();





		}
		else if (totalButtons == 2){ 

			AdjustInputButton (leftFeedbackButton.gameObject, leftPositionForDoubleButton,bigButtonSize);
			AdjustInputButton (rightFeedbackButton.gameObject, rightPositionForDoubleButton,bigButtonSize);

			leftFeedbackButton.ShowButton (fbModel.buttonTexts[0].ToUpper(), fbModel.feedbackTexts[0], 0);
			rightFeedbackButton.ShowButton (fbModel.buttonTexts[1].ToUpper(), fbModel.feedbackTexts[1], 1);

			firstOptionButton = leftFeedbackButton;
			secondOptionButton = rightFeedbackButton;
			thirdOptionButton = null;



			centerFeedbackButton.HideButtonComplete();




			// The larger font is forced down to the smaller, e.g. left 14 and right 12 force left
			// to 12; equal sizes are left alone.
			int fontSizeLeftButton = leftFeedbackButton.GetFontSize ();
			int fontSizeRightButton = rightFeedbackButton.GetFontSize ();

			if (fontSizeLeftButton > fontSizeRightButton) {

				leftFeedbackButton.ForceFontSize (fontSizeRightButton);

			} else if (fontSizeLeftButton < fontSizeRightButton) {

				rightFeedbackButton.ForceFontSize (fontSizeLeftButton);

			}




		}
		else if (totalButtons == 3){

			// Example: a width of 190 is above 179 and at most 200, so buttons sit at -57, 0 and
			// 57 with width 61.
			float windowWidth = inputPanelRectTransform.rect.width;

			if (windowWidth <= 179.0f) {
				//change sizes
				AdjustInputButton (leftFeedbackButton.gameObject, -51.0f,smallButtonPackedSize);
				AdjustInputButton (centerFeedbackButton.gameObject, 0.0f,smallButtonPackedSize);
				AdjustInputButton (rightFeedbackButton.gameObject, 51.0f,smallButtonPackedSize);

			} else if (windowWidth <= 200.0f) {
				AdjustInputButton (leftFeedbackButton.gameObject, -57.0f,smallButtonNormalSize);
				AdjustInputButton (centerFeedbackButton.gameObject, 0.0f,smallButtonNormalSize);
				AdjustInputButton (rightFeedbackButton.gameObject, 57.0f,smallButtonNormalSize);

			}
			else {
				AdjustInputButton (leftFeedbackButton.gameObject, -66.0f,smallButtonWideSize);
				AdjustInputButton (centerFeedbackButton.gameObject, 0.0f,smallButtonWideSize);
				AdjustInputButton (rightFeedbackButton.gameObject, 66.0f,smallButtonWideSize);

			}

			leftFeedbackButton.ShowButton (fbModel.buttonTexts[0].ToUpper(), fbModel.feedbackTexts[0], 0);
			centerFeedbackButton.ShowButton (fbModel.buttonTexts[1].ToUpper(), fbModel.feedbackTexts[1], 1);
			rightFeedbackButton.ShowButton (fbModel.buttonTexts[2].ToUpper(), fbModel.feedbackTexts[2], 2);

			firstOptionButton = leftFeedbackButton;
			secondOptionButton = centerFeedbackButton;
			thirdOptionButton = rightFeedbackButton;

			int fontSizeLeftButton = leftFeedbackButton.GetFontSize ();
			int fontSizeRightButton = rightFeedbackButton.GetFontSize ();
			int fontSizeCenterButton = centerFeedbackButton.GetFontSize ();


			// Compares the three sizes and forces the smaller one onto all buttons. Example: left
			// 12, right 14, center 10 gives left < right and center < left, so all three get 10.
			if (fontSizeLeftButton < fontSizeRightButton) {

				if (fontSizeLeftButton < fontSizeCenterButton) {
					leftFeedbackButton.ForceFontSize (fontSizeLeftButton);
					rightFeedbackButton.ForceFontSize (fontSizeLeftButton);
					centerFeedbackButton.ForceFontSize (fontSizeLeftButton);

				} else if (fontSizeCenterButton < fontSizeLeftButton) {
					leftFeedbackButton.ForceFontSize (fontSizeCenterButton);
					rightFeedbackButton.ForceFontSize (fontSizeCenterButton);
					centerFeedbackButton.ForceFontSize (fontSizeCenterButton);
				}

			} else if (fontSizeRightButton < fontSizeLeftButton) {
				if (fontSizeRightButton < fontSizeCenterButton) {
					leftFeedbackButton.ForceFontSize (fontSizeRightButton);
					rightFeedbackButton.ForceFontSize (fontSizeRightButton);
					centerFeedbackButton.ForceFontSize (fontSizeRightButton);
				} else if (fontSizeCenterButton < fontSizeRightButton) {
					leftFeedbackButton.ForceFontSize (fontSizeCenterButton);
					rightFeedbackButton.ForceFontSize (fontSizeCenterButton);
					centerFeedbackButton.ForceFontSize (fontSizeCenterButton);
				}
			} else {
				if (fontSizeRightButton < fontSizeCenterButton) {
					leftFeedbackButton.ForceFontSize (fontSizeRightButton);
					rightFeedbackButton.ForceFontSize (fontSizeRightButton);
					centerFeedbackButton.ForceFontSize (fontSizeRightButton);
				} else if (fontSizeCenterButton < fontSizeRightButton) {
					leftFeedbackButton.ForceFontSize (fontSizeCenterButton);
					rightFeedbackButton.ForceFontSize (fontSizeCenterButton);
					centerFeedbackButton.ForceFontSize (fontSizeCenterButton);
				}
			}





		} else {
			//it means we have more than three, or none
		}

	}

	/// <summary>
	/// Changes only the x position and width; the y position and height are kept.
	/// </summary>
	void AdjustInputButton(GameObject button, float xPosition, float width){
		RectTransform rectTransform = button.gameObject.GetComponent<RectTransform>();
		rectTransform.anchoredPosition = new Vector2(xPosition, rectTransform.anchoredPosition.y);
		rectTransform.sizeDelta = new Vector2(width , rectTransform.sizeDelta.y);
	}

	/// <summary>
	/// Hides only the buttons the current layout showed, as recorded in totalButtons.
	/// </summary>
	void OnSendReleasedEvent(SendReleasedEvent e){
		switch(totalButtons){
		case 1:
			centerFeedbackButton.HideButton ();
			break;
		case 2:
			leftFeedbackButton.HideButton ();
			rightFeedbackButton.HideButton ();
			break;
		case 3:
			leftFeedbackButton.HideButton ();
			centerFeedbackButton.HideButton ();
			rightFeedbackButton.HideButton ();
			break;
		}


		// Set to 0 so a repeated SendReleasedEvent hides nothing further.
		totalButtons = 0;

		numClicksLeftButton = 0;
		numClicksCenterButton = 0;
		numClicksRightButton = 0;

		inputHandler.HideHover ();
	}


	void OnFeedbackReleasedEvent(FeedbackReleasedEvent e){

		// The previous choice becomes selectable again before the new one is highlighted, e.g.
		// picking left then right re-enables left.
		if (activeButton != null) {
			activeButton.EnableButton ();
		}


		switch (e.buttonPosition) {
		case ButtonPosition.Left:
			leftFeedbackButton.HighlightButton ();
			activeButton = leftFeedbackButton;
			// The count persists across other choices, so left, right, left gives left a count of
			// 2 and disables it right after highlighting.
			numClicksLeftButton++;
			if (numClicksLeftButton > 1) {
				leftFeedbackButton.DisableButton ();
			}
			break;
		case ButtonPosition.Center:
			centerFeedbackButton.HighlightButton ();
			activeButton = centerFeedbackButton;
			numClicksCenterButton++;
			if (numClicksCenterButton > 1) {
				centerFeedbackButton.DisableButton ();
			}
			break;
		case ButtonPosition.Right:
			rightFeedbackButton.HighlightButton ();
			activeButton = rightFeedbackButton;
			numClicksRightButton++;
			if (numClicksRightButton > 1) {
				rightFeedbackButton.DisableButton ();
			}
			break;
		}
	}

}
