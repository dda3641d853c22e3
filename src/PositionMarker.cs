/*
 * Positions and blinks a caret image over a UI Text. SetMarker and ShowMarker reset the blink
 * state and place the image using the Text's cached text generator. Update waits K_TIME_TO_BLINK
 * seconds after the last reset before starting an endless yoyo fade, whose step callback plays a
 * cursor sound. HideMarker disables the image and kills the blink.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class PositionMarker : MonoBehaviour
{
    #region Public fields
    public Image myImage;
    public Text myText;
    public Vector2 correctionPosition;
    public int id;
    #endregion

    #region Private fields
    private RectTransform myRectTransform;
    private float blinkCounter;
    private bool isBlinking;
    private Tweener blinkingTween;
    #endregion

    #region Public fields
    public float K_TIME_TO_BLINK = 0.25f;
    #endregion

    #region Unity lifecycle
    void Awake()
    {
        myRectTransform = GetComponent<RectTransform>();
        myImage.enabled = false;
    }

    void Update()
    {
        if (isBlinking == false)
        {
            // The counter only runs until blinking starts; each SetMarker zeroes it, so the caret
            // stays solid while the index keeps changing.
            blinkCounter += Time.deltaTime;

            if (blinkCounter > K_TIME_TO_BLINK)
            {

                // Loops of -1 repeat forever and Yoyo alternates fading to 0 and back, each half
                // taking 0.5 s with OnStepComplete at the end of each half.
                blinkingTween = myImage.DOFade(0, 0.5f).SetLoops(-1, LoopType.Yoyo).OnStepComplete(OnMarkerBlink);
                isBlinking = true;
            }
        }
    }
    #endregion


    #region Private methods
    private void DoPositionCaret(int caretPosition)
    {
        var cachedText = myText.cachedTextGenerator;
        cachedText.Invalidate();
        // Regenerating with the current text and rect size keeps character positions in step with
        // what is displayed.
        cachedText.Populate(myText.text, myText.GetGenerationSettings(myText.rectTransform.rect.size));
        var sizeInfo = cachedText.characters[0];
        float posX;

        if (caretPosition == -1)
        {

            myImage.enabled = true;
            // Index -1 uses the first character's cursor position, the start of the text; dividing
            // by pixelsPerUnit converts generator pixels to local units.
            posX = sizeInfo.cursorPos.x / myText.pixelsPerUnit;
        }
        else
        {
            sizeInfo = cachedText.characters[caretPosition];
            // The caret goes after the character: with cursorPos.x 40, charWidth 10 and
            // pixelsPerUnit 2, posX is 25.
            posX = (sizeInfo.cursorPos.x + sizeInfo.charWidth) / myText.pixelsPerUnit;
        }


        float posY = sizeInfo.cursorPos.y / myText.pixelsPerUnit;
        myRectTransform.localPosition = correctionPosition + new Vector2(posX, posY);
    }

    private void OnMarkerBlink()
    {
        // At the end of a fade-out half alpha is 0, so the sound plays once per cycle, when the
        // caret returns to full opacity.
        if (myImage.color.a > 0.5f)
            GeneralAudioHolder.instance.PlayEffect("cursor", 0.5f, false, 1f);
    }
    #endregion

    #region Public methods
    public void SetMarker(int currentIndex)
    {
        blinkCounter = 0;
        isBlinking = false;

        if (blinkingTween != null)
        {
            blinkingTween.Kill(true);
            blinkingTween = null;
            // Alpha is forced back to 1 so the caret shows solid right after being moved.
            myImage.color = new Color(myImage.color.r, myImage.color.g, myImage.color.b, 1);
        }

        myImage.enabled = true;
        DoPositionCaret(currentIndex);
    }

    public void ShowMarker()
    {
        myImage.enabled = true;
        DoPositionCaret(-1);
    }

    public void HideMarker()
    {
        myImage.enabled = false;

        blinkingTween?.Kill(true);
        blinkingTween = null;
    }
    #endregion
}
