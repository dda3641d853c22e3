/*
 * Sizes a background image to fit a result text. Start captures the background's height and a
 * margin derived from the canvas scale, and SetText changes the text, then widens the background
 * two frames later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;

public class ResultLabel : MonoBehaviour
{
    public bool isCentered = true;
    public Text resultText;
    public Image backgroundImage;
    public CanvasScaler canvasScaler;

    private float bgImageHeight;
    private float margin;
    private float scaleFactor;

    void Awake()
    {
        
    }

    // Use this for initialization
    void Start ()
    {
        scaleFactor = canvasScaler.scaleFactor;
        bgImageHeight = backgroundImage.rectTransform.rect.height;
        // The scale is capped at 4, so the margin is at most 4, or 2 when not centered.
        if (scaleFactor > 4f)
            scaleFactor = 4f;

        margin = 1 * scaleFactor;
        if (isCentered == false)
        {
            margin = margin / 2f;
        }
        else
        {

        }
    }

    public void SetText(string newText)
    {
        resultText.text = newText;

        StartCoroutine(CalculateBackgroundWidth());
    }

    IEnumerator CalculateBackgroundWidth()
    {
        // Two frame waits give the layout time to update the text's rect before its width is read.
        yield return null;
        yield return null;

        float bgImageWidth = resultText.rectTransform.rect.width + margin;

        backgroundImage.rectTransform.sizeDelta = new Vector2(bgImageWidth, bgImageHeight);
    }

    public void MoveTextX(int v)
    {

    }
}
