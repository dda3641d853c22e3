/*
 * Drives a speech bubble whose height follows its text and which fades and slides vertically with
 * DOTween. Awake records the bubble's starting width and hides it through its CanvasGroup. SetText
 * resizes the bubble around new text, and the Do* methods combine a slide from MoveToY with a
 * fade, each lasting SPEED seconds.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class FinalBattleBubbleText : MonoBehaviour
{
    float minMargin = 3.5f;

    public Text text;
    RectTransform textRectTransform;
    RectTransform bubbleRectTransform;

    float minBubbleWidth;

    CanvasGroup canvasGroup;
    float SPEED = 1;

    float margin = 15; 

    public float YShow;

    void Awake()
    {
        bubbleRectTransform = gameObject.GetComponent<RectTransform> ();
        // The width in the scene becomes the fixed width; SetText only changes the height.
        minBubbleWidth = bubbleRectTransform.sizeDelta.x;
        textRectTransform = text.GetComponent<RectTransform> ();
        canvasGroup = gameObject.GetComponent<CanvasGroup> ();
        canvasGroup.alpha = 0;
    }
    void Start ()
    {   

    }

    public float GetBubbleHeight()
    {
        return bubbleRectTransform.sizeDelta.y;
    }

    public void MoveToY(float y, float delay = 0)
    {
        gameObject.transform.DOLocalMoveY(y, SPEED)
            .SetEase(Ease.OutQuad)
            .SetDelay(delay);
    }

    public void ChangeY (float y)
    {
        gameObject.transform.localPosition = new Vector3(gameObject.transform.localPosition.x, y, gameObject.transform.localPosition.z);
    }

    public void DoShow(float delay = 0)
    {
        // The bubble starts margin (15) below YShow and rises to it; for example, with YShow 100
        // it goes from 85 to 100.
        ChangeY (YShow - margin);
        MoveToY(YShow, delay);
        canvasGroup.DOFade(1, SPEED).SetDelay(delay);
    }

    public void DoHide(float amoutH = 15, float delay = 0)
    {
        // Moves the bubble up by amoutH at once and fades it to half opacity; delay applies only
        // to the fade.
        MoveToY(YShow + amoutH, 0);
        canvasGroup.DOFade(0.5f, SPEED).SetDelay(delay); 
    }

    public void DoHideY(float yDest)
    {
        MoveToY(yDest, 0);
        canvasGroup.DOFade(0, SPEED); 
    }

    public void SetText (string quinnSentences)
    {
        text.text = quinnSentences;

        Canvas.ForceUpdateCanvases();

        // After the forced layout pass, the height is the text rect's height plus 3.5.
        float calculatedHeight = textRectTransform.sizeDelta.y + minMargin;

        bubbleRectTransform.sizeDelta = new Vector2(minBubbleWidth, calculatedHeight);
    }

    public void DoRemove(float delay = 0)
    {
        canvasGroup.DOFade(0, SPEED).SetDelay(delay);
    }

    public void DoReset()
    {
    }
}
