/*
 * Tints an image from a hex colour at Awake and drives a CanvasGroup's alpha for each state: 0.5
 * when enabled or deselected, 1 when selected, and 0.1 when disabled.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class LanguageTextPlugin : MonoBehaviour
{

    public Image text;
    public string colorString = "#33E334";
    Color color;
    CanvasGroup canvasGroup;

    float SPEED = 0.5f;

    void Awake()
    {

        color = HexUtility.hexToColor(colorString);
        text.color = color;
        // The CanvasGroup comes from the image's GameObject, not this one, so that object must
        // carry one.
        canvasGroup = text.gameObject.GetComponent<CanvasGroup>();

    }

    public void Enabled()
    {
        canvasGroup.alpha = 0.5f;
    }

    public void Select()
    {
        canvasGroup.DOFade(1, SPEED);
    }

    public void Deselect()
    {
        canvasGroup.DOFade(0.5f, SPEED);
    }

    public void Disable()
    {
        canvasGroup.DOFade(0.1f, 0.1f);
    }
}
