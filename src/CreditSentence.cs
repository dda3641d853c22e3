/*
 * Types a sentence into a UI Text one character at a time, moving a marker image to the text's
 * right edge after each step. It then blinks the marker and reports completion to
 * CreditsController.instance, passing this component's type. A second coroutine erases the text
 * backwards in the same way. DoWriteSentence must run before DoDeleteSentence, because deletion
 * reuses the sentence and character counter that writing left behind.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class CreditSentence : MonoBehaviour {
    public CREDIT_TYPE type;
    public Image markerImage;
    private string currentSentence;
    /// <summary>
    /// Seconds between typed or erased letters; MARKER_SPEED is both the fade duration and the wait
    /// between blink steps.
    /// </summary>
    private float WRITE_SPEED = 0.075f;
    private float MARKER_SPEED = 0.5f;

    private Text textField;
    private RectTransform rectTransform;
    private int charCounter;
    private int totalChars;
    private RectTransform markerRectTransform;

    /// <summary>
    /// Index of the last key sound played, starting at -1 from Awake, so the next random pick can
    /// exclude it.
    /// </summary>
    private int currentKeySound;

    void Awake() {
        textField = GetComponent<Text>();
        textField.text = string.Empty;
        currentKeySound = -1;
        rectTransform = GetComponent<RectTransform>();
        markerRectTransform = markerImage.GetComponent<RectTransform>();
    }

    public void DoWriteSentence(string sentence) {
        currentSentence = sentence;
        // Starting at 1 makes the first pass show one character, and the loop runs while
        // charCounter <= Length. For "ABC" it shows "A", "AB", "ABC"; an empty sentence skips
        // straight to the blink.
        charCounter = 1;
        totalChars = currentSentence.Length;
        StartCoroutine(DoPrintLetters());
    }

    IEnumerator DoPrintLetters() {
        while (charCounter < totalChars + 1) {
            yield return new WaitForSeconds(WRITE_SPEED);
            int currentTextIndex = Mathf.Max(0, charCounter);
            string currentText = currentSentence.Substring(0, currentTextIndex);
            textField.text = currentText;

            if (currentText == " ") {
                GeneralAudioHolder.instance.PlayEffect("key_spacebar", 1, false, 1);
            }
            else {
                // The previous index is passed to the picker and stored afterwards, so it can be
                // excluded on the next letter.
                int keyIndex = Utils.RandomRangeExcept(1, 14, currentKeySound);
                GeneralAudioHolder.instance.PlayEffect("key_" + keyIndex, 1, false, 1);
                currentKeySound = keyIndex;

            }


            // Waits a frame and forces a canvas rebuild so the width read by UpdateMarkerPosition
            // reflects the text just assigned.
            yield return null;
            Canvas.ForceUpdateCanvases();
            UpdateMarkerPosition();
            charCounter++;
        }

        // NAME sentences blink the marker twice, taking 2 s at 0.5 each step; every other type
        // blinks once, taking 1 s. Each return to full opacity plays the cursor sound.
        if (type == CREDIT_TYPE.NAME) {
            markerImage.DOFade(0, MARKER_SPEED);
            yield return new WaitForSeconds(MARKER_SPEED);
            markerImage.DOFade(1, MARKER_SPEED);
            GeneralAudioHolder.instance.PlayEffect("cursor", 1, false, 1);
            yield return new WaitForSeconds(MARKER_SPEED);
            markerImage.DOFade(0, MARKER_SPEED);
            yield return new WaitForSeconds(MARKER_SPEED);
            markerImage.DOFade(1, MARKER_SPEED);
            GeneralAudioHolder.instance.PlayEffect("cursor", 1, false, 1);
            yield return new WaitForSeconds(MARKER_SPEED);
        }
        else {
            markerImage.DOFade(0, MARKER_SPEED);
            yield return new WaitForSeconds(MARKER_SPEED);
            markerImage.DOFade(1, MARKER_SPEED);
            GeneralAudioHolder.instance.PlayEffect("cursor", 1, false, 1);
            yield return new WaitForSeconds(MARKER_SPEED);
        }
        OnFinishPrintSentence();
    }

    /// <summary>
    /// Puts the marker's x at the current width of this text's rect and leaves its y as it is.
    /// </summary>
    void UpdateMarkerPosition () {
        float width = rectTransform.sizeDelta.x;
        UpdateMarkerToPosition(width);
    }

    //Erase sentence
    public void DoDeleteSentence() {
        StartCoroutine(DoDeleteLetters());
    }

    IEnumerator DoDeleteLetters() {
        // Writing leaves charCounter at Length + 1. After "ABC" it is 4, so the passes show "ABC",
        // "AB", "A" and then "" before finishing.
        while (charCounter > 0) {
            charCounter--;
            int currentTextIndex = Mathf.Max(0, charCounter);
            textField.text = currentSentence.Substring(0, currentTextIndex);
            GeneralAudioHolder.instance.PlayEffect("key_3", 1, false, 1.5f);
            Canvas.ForceUpdateCanvases();

            // Once the text is empty, the marker snaps to x 0 rather than reading the rect width.
            if (charCounter == 0) {
                UpdateMarkerToPosition(0);
            }
            else {
                UpdateMarkerPosition();
            }

            yield return new WaitForSeconds(WRITE_SPEED);
        }
        OnFinishDeleteSentence();
    }

    private void UpdateMarkerToPosition(float x) {
        markerRectTransform.anchoredPosition = new Vector2(x, markerRectTransform.anchoredPosition.y);
    }

    private void OnFinishPrintSentence() {
        CreditsController.instance.OnFinishedPrintSentence(type);
    }

    private void OnFinishDeleteSentence() {
        CreditsController.instance.OnFinishedDeleteSentence(type);
    }
}
