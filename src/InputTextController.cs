/*
 * Drives the feedback text box. It listens on the shared event manager for feedback button
 * presses, sends and sentence updates, turns a feedback string into a SentenceModel, and hands
 * that to the sentence writer either instantly or animated. Per-button press counters choose the
 * mode, and they persist until a send resets them. A flag set by sends and writing updates makes
 * the next Update force a canvas rebuild and rescale the box to the measured text height.
 * Listeners are added in Awake and removed only in OnDestroy, so they stay attached while the
 * object is disabled.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System;

public class InputTextController : MonoBehaviour
{
	public Text textElement;
	public InputField inputNameField;
	public SentenceWriter sentenceWriter;
	public UpdateInputTextHeight updateInputHeightScript;
	private SentenceModel sentenceModel;
	private int numClicksLeftButton;
	private int numClicksCenterButton;
	private int numClicksRightButton;
	/// <summary>
	/// Height of one text line for the active language; AdaptHeight divides the preferred text
	/// height by it to get the box scale.
	/// </summary>
	private int baseSizeForCurrentLanguage;
	private const int K_BASE_ORIGINAL_HEIGHT = 110;
	/// <summary>
	/// Starts true so the first Update sizes the box; sends and writing updates set it again
	/// whenever the text changes.
	/// </summary>
	bool checkInputWidth = true;
	/// <summary>
	/// Last feedback event received, kept so that a forced send can replay it.
	/// </summary>
	FeedbackReleasedEvent currentFeedbackReleasedEvent;

	void Awake()
	{
		EventManager.Instance.AddListener<FeedbackReleasedEvent> (OnFeedbackReleased);
		EventManager.Instance.AddListener<SendReleasedForcedEvent> (OnSendReleasedForced);
		EventManager.Instance.AddListener<SendReleasedEvent> (OnSendReleased);
		EventManager.Instance.AddListener<SendInputNameReleasedEvent> (OnSendInputNameReleased);
		EventManager.Instance.AddListener<SentenceUpdateEvent> (OnSentenceUpdated);
		// Default line height, kept for any language not matched below or when no
		// LocalizationController exists.
		baseSizeForCurrentLanguage = K_BASE_ORIGINAL_HEIGHT;

		if(LocalizationController.instance)
		{
			switch(LocalizationController.instance.currentLanguage)
			{
				case "ja":
					baseSizeForCurrentLanguage = LocalizationController.instance.japaneseFontGroupConfiguration.standardFont.BASE_ORIGINAL_HEIGHT * CanvasPixelScaler.scale;
					break;
				case "ko":
					baseSizeForCurrentLanguage = LocalizationController.instance.koreanFontGroupConfiguration.standardFont.BASE_ORIGINAL_HEIGHT * CanvasPixelScaler.scale;
					// Korean on phones uses the phone font's height instead of the standard font's
					// height.
					if(DeviceDetector.deviceType == DeviceType.Phone)
					{
						baseSizeForCurrentLanguage = LocalizationController.instance.koreanFontGroupConfiguration.phoneFont.BASE_ORIGINAL_HEIGHT * CanvasPixelScaler.scale;
					}
					break;
				case "zh":
					baseSizeForCurrentLanguage = LocalizationController.instance.chineseFontGroupConfiguration.standardFont.BASE_ORIGINAL_HEIGHT * CanvasPixelScaler.scale;
					break;
				case "zh-tw":
					baseSizeForCurrentLanguage = LocalizationController.instance.chineseFontGroupConfiguration.standardFont.BASE_ORIGINAL_HEIGHT * CanvasPixelScaler.scale;
					break;
				case "ru":
					baseSizeForCurrentLanguage = LocalizationController.instance.russianFontGroupConfiguration.standardFont.BASE_ORIGINAL_HEIGHT * CanvasPixelScaler.scale;
					break;
			}
		}
	}

	void Update()
	{
		if (checkInputWidth)
		{
			checkInputWidth = false;
			// Forces pending layout so that the rect size and text read in AdaptHeight are current
			// for this frame.
			Canvas.ForceUpdateCanvases();
			StartCoroutine(AdaptHeight());
		}
	}

	void OnDestroy()
	{
		if(EventManager.Instance != null)
		{
			EventManager.Instance.RemoveListener<FeedbackReleasedEvent>(OnFeedbackReleased);
			EventManager.Instance.RemoveListener<SendReleasedForcedEvent> (OnSendReleasedForced);
			EventManager.Instance.RemoveListener<SendReleasedEvent> (OnSendReleased);
			EventManager.Instance.RemoveListener<SendInputNameReleasedEvent>(OnSendInputNameReleased);
			EventManager.Instance.RemoveListener<SentenceUpdateEvent>(OnSentenceUpdated);
		}
	}
		
	void OnSendReleasedForced(SendReleasedForcedEvent e)
	{
		// Replays the last feedback through the normal path, which counts another press for that
		// button. After an earlier press that no send has reset, the count passes 1 and the replay
		// writes instantly. A feedback event must have arrived first.
		OnFeedbackReleased (currentFeedbackReleasedEvent);
	}

	void OnEnable()
	{
		textElement.text = string.Empty;
	}

	void OnFeedbackReleased(FeedbackReleasedEvent e)
	{
		currentFeedbackReleasedEvent = e;
		bool isWritingInmediate = false;
		switch(e.buttonPosition)
		{
			case ButtonPosition.Left:
				// A second or later press of the same button since the last send writes the text
				// at once; a first press animates letter by letter.
				numClicksLeftButton ++;
				if (numClicksLeftButton > 1)
				{
					isWritingInmediate = true;
				}
				break;
			case ButtonPosition.Center:
				numClicksCenterButton++;
				if (numClicksCenterButton > 1)
				{
					isWritingInmediate = true;
				}
				break;
			case ButtonPosition.Right:
				numClicksRightButton++;
				if (numClicksRightButton > 1)
				{
					isWritingInmediate = true;
				}
				break;
		}

		if(GameSettings.instance.isDebugMode)
		{
			isWritingInmediate = true;
		}

        EventManager.Instance.QueueEvent (new ShowFeedbackTextEvent (isWritingInmediate));
		StartCoroutine (ShowFullLine (e.feedbackText, isWritingInmediate));
	}

	void OnSendReleased(SendReleasedEvent e)
	{
		textElement.text = string.Empty;
		// The box is emptied, so its height is measured again next frame; the counts restart so
		// the next feedback animates.
		checkInputWidth = true;
		numClicksLeftButton = 0;
		numClicksCenterButton = 0;
		numClicksRightButton = 0;
	}

	void OnSendInputNameReleased(SendInputNameReleasedEvent e)
	{
		// Clears the name field and the counts but does not request a height check.
		inputNameField.text = string.Empty;
		numClicksLeftButton = 0;
		numClicksCenterButton = 0;
		numClicksRightButton = 0;
	}

	void OnSentenceUpdated(SentenceUpdateEvent e)
	{
		// Only the start of writing and writing progress change the text size; other update types
		// leave the box as it is.
		if (e.updateType == (int)SentenceUpdateEvent.SentenceUpdateState.WRITING_EVENT || e.updateType == (int)SentenceUpdateEvent.SentenceUpdateState.START_WRITING)
		{
			checkInputWidth = true;
		}
	}

	IEnumerator ShowFullLine(string sentence, bool isImmediateWriting)
	{
		// A '{' marks a deletion: text is written, then a given number of characters is removed,
		// then new text follows.
		int deletedPartIndex = sentence.IndexOf ('{');

		if (deletedPartIndex == -1) {
			sentenceModel = new SentenceModel ();
			sentenceModel.sentence = sentence;

			if (isImmediateWriting) {
				sentenceWriter.DoInmediateWriting (sentenceModel);
			} else {
				sentenceWriter.DoLetterByLetterWriting (sentence);
			}
		} else {
			//texto con "deleted parts"
			sentenceModel = new SentenceModel ();
			sentenceModel.multipleSentences = new List<string> ();
			sentenceModel.deleteQuantities = new List<int> ();

			char[] openDeleteCh = { '{' };
			// Example: "Hello wrld{4}world" splits into "Hello wrld" and "4}world". The second
			// part splits on '}' into "4" and "world", giving multipleSentences ["Hello wrld",
			// "world"], deleteQuantities [4] and a final sentence "Hello world".
			string[] sentencesDividedByOpenDelete = sentence.Split (openDeleteCh);
			sentenceModel.multipleSentences.Add (sentencesDividedByOpenDelete[0]);

			char[] closeDeleteCh = { '}' };
			string tempSentence;
			string[] sentencesDividedByCloseDelete;

			string tempFinalSentence = sentencesDividedByOpenDelete[0];

			for (int i = 1; i < sentencesDividedByOpenDelete.Length; i++) {
				tempSentence = sentencesDividedByOpenDelete [i];

				// Each part after a '{' must contain a '}' with the count before it, otherwise
				// index 1 is out of range; text after a second '}' in the same part is dropped.
				sentencesDividedByCloseDelete = tempSentence.Split (closeDeleteCh);

				sentenceModel.deleteQuantities.Add (Utils.IntParseFast(sentencesDividedByCloseDelete[0]));
				sentenceModel.multipleSentences.Add (sentencesDividedByCloseDelete [1]);

				int numCharsToDelete = Utils.IntParseFast (sentencesDividedByCloseDelete [0]);
				// Replays the deletion on plain text so sentenceModel.sentence holds what the
				// screen ends with; the count must not exceed the text built so far, or Substring
				// throws.
				tempFinalSentence = tempFinalSentence.Substring (0, tempFinalSentence.Length - numCharsToDelete);
				tempFinalSentence += sentencesDividedByCloseDelete [1];
			}

			sentenceModel.sentence = tempFinalSentence;

			if (isImmediateWriting) {
				sentenceWriter.DoInmediateWriting (sentenceModel);
			} else {
				sentenceWriter.DoDeletedWriting (sentenceModel);
			}
		}
		yield return null;
	}

	IEnumerator AdaptHeight()
	{
		TextGenerationSettings generationSettings = textElement.GetGenerationSettings(new Vector2(textElement.rectTransform.rect.width, textElement.rectTransform.rect.height));
		float preferredHeight = textElement.cachedTextGenerator.GetPreferredHeight(textElement.text, generationSettings);
		// Integer division truncates: a preferred height of 250 with a line height of 110 gives
		// scale 2, and anything under 110 gives 0.
		int currentScale = (int)(preferredHeight/baseSizeForCurrentLanguage);
		updateInputHeightScript.ScaleInputTextBox(currentScale);

		yield return null;
	}
}
