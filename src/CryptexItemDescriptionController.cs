/*
 * Shows a detail panel for one inventory item, with its name, description, large image and a
 * vertical separator line, and animates it in with DOTween. The panel is hidden or shown through
 * the CanvasGroup alpha: Start sets it to 0, Show sets it to 1, and isCanvasActive reads it back.
 * Initialize must run first, because it records the resting positions and sizes the description
 * width. SetupItemDescription fills in the content, resets every element through HideElements, and
 * then invokes ShowElements 0.1 s later, which runs a staggered chain of fades and slides.
 * isTweenActive stays true from the start of that chain until the line finishes growing.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class CryptexItemDescriptionController : MonoBehaviour
{
    /// <summary>
    /// Durations in seconds: the first is used for every fade and slide, the second for the growth
    /// of the separator line.
    /// </summary>
    private float SPEED_TEXT_ALPHA = 0.5f;
    private float SPEED_LINE_SEPARATOR = 0.5f;
    public Image backgroundImage;
    public GameObject nameGO;
    public GameObject descriptionGO;
    public GameObject imageGO;
    public GameObject detailBackgroundGO;
    public GameObject lineSeparatorGO;
    public GameObject closeImageGO;
    /// <summary>
    /// Set when ShowElements starts and cleared when the line tween completes, so callers can
    /// refuse to start a new setup while the animation is still running.
    /// </summary>
    public bool isTweenActive;
    public GameObject canvas;
    Vector3 linePosition;
    Vector3 namePosition;
    Vector3 descriptionPosition;
    /// <summary>
    /// The tween handles are kept so that HideElements can kill any animation still running before
    /// it resets values.
    /// </summary>
    Tweener imageFadeID, nameTextID, namePositionID, descriptionFadeID, descriptionPositionID, lineSizeID;
    CanvasGroup canvasGroup;

    void Start(){

        // The canvas object must have a CanvasGroup, because every later visibility check reads
        // its alpha.
        canvasGroup = canvas.GetComponent<CanvasGroup> ();
        canvasGroup.alpha = 0;    
    }

    public void Initialize()
    {
        // These resting positions are the targets that HideElements offsets from and that
        // ShowElements slides back to.
        linePosition = lineSeparatorGO.transform.localPosition;
        namePosition = nameGO.transform.localPosition;
        RectTransform descriptionRectTransform = descriptionGO.GetComponent<RectTransform>();
        // The description width is half the screen converted to scaled units, minus fixed margins;
        // for example, width 960 at scale 2 gives 960*0.5/2 - 8.5 - 45 = 186.5.
        float newWidth = Screen.width * 0.5f / PerfectPixel.scale - 8.5f - 45;
        descriptionRectTransform.sizeDelta = new Vector2(newWidth, descriptionRectTransform.sizeDelta.y);
        descriptionPosition = descriptionGO.transform.localPosition;
        print("En el Initialize descriptionPosition: " + descriptionPosition);

        if(Screen.width > 960)
        {
            // On screens wider than 960 px the image is moved to minus a quarter of the scaled
            // width, plus 10; for example, 1280 px at scale 2 gives -160 + 10 = -150.
            float newX = Screen.width / PerfectPixel.scale * 0.5f * 0.5f * -1;

            newX += 10;

            RectTransform imageTransform = imageGO.GetComponent<RectTransform>();

            imageTransform.anchoredPosition = new Vector2(newX, imageTransform.anchoredPosition.y);
        }
    }


    public void SetupItemDescription(string name, string description, Sprite bigImage)
    {
        nameGO.GetComponent<Text>().text = name;
        descriptionGO.GetComponent<Text>().text = description;
        imageGO.GetComponent<Image>().sprite = bigImage;

        // The positions are read again from the current transforms, so the resting point is
        // wherever the previous show left these elements.
        linePosition = lineSeparatorGO.transform.localPosition;
        descriptionPosition = descriptionGO.transform.localPosition;
        print("Set descriptionPosition = " + descriptionPosition);

        // Rebuilding the layout now makes the rect sizes reflect the new text before they are
        // measured.
        Canvas.ForceUpdateCanvases();

        HideElements();
        // The 0.1 s Invoke lets the hidden state take effect before the tweens start; the method
        // is found by its name string, so renaming ShowElements breaks this call.
        Invoke("ShowElements", 0.1f);
    }

    void HideElements()
    {
         // Killing with complete set to true jumps any tween still running to its end value, so
         // its final frame cannot overwrite the reset below.
         DOTween.Kill(imageFadeID, true); DOTween.Kill(nameTextID, true);  DOTween.Kill(namePositionID, true);
         DOTween.Kill(descriptionFadeID, true);  DOTween.Kill(descriptionPositionID, true);  DOTween.Kill(lineSizeID, true);
        float offsetX = 5;

        nameGO.GetComponent<Text>().color = new Color (nameGO.GetComponent<Text>().color.r, nameGO.GetComponent<Text>().color.g, nameGO.GetComponent<Text>().color.b, 0);
        float nameHeight = nameGO.GetComponent<Text>().preferredHeight;
        // The name starts 5 units left of its resting x, at a fixed y of 51, and slides back right
        // in ShowElements.
        nameGO.transform.localPosition = new Vector3(namePosition.x - offsetX, 51, 1);

        descriptionGO.GetComponent<Text>().color = new Color (descriptionGO.GetComponent<Text>().color.r, descriptionGO.GetComponent<Text>().color.g, descriptionGO.GetComponent<Text>().color.b, 0);
        descriptionGO.transform.localPosition = new Vector3(descriptionPosition.x - offsetX, descriptionPosition.y, 1);

        imageGO.GetComponent<Image>().color = new Color (imageGO.GetComponent<Image>().color.r, imageGO.GetComponent<Image>().color.g, imageGO.GetComponent<Image>().color.b, 0);

        RectTransform lineRectTransform = lineSeparatorGO.GetComponent<RectTransform>();
        // The line collapses to zero height at the description's y, ready to grow.
        lineSeparatorGO.GetComponent<RectTransform>().sizeDelta = new Vector2(lineRectTransform.sizeDelta.x, 0);
        lineSeparatorGO.transform.localPosition = new Vector3(linePosition.x, descriptionPosition.y, linePosition.z);
    }   

    void ShowElements()
    {
        isTweenActive = true;

        float delayAmount = 0.1f;
        // Each AlterDelay call adds to the running delay: image at 0.1 s, name fade and slide at
        // 0.2 s, description at 0.3 s, line at 0.4 s.
        imageFadeID = imageGO.GetComponent<Image>().DOFade(1, SPEED_TEXT_ALPHA).SetDelay(delayAmount = AlterDelay(delayAmount, 0f));
        nameTextID = nameGO.GetComponent<Text>().DOFade(1, SPEED_TEXT_ALPHA).SetDelay(delayAmount = AlterDelay(delayAmount, 0.1f));
        namePositionID = nameGO.transform.DOLocalMoveX(namePosition.x, SPEED_TEXT_ALPHA).SetDelay(delayAmount);


        RectTransform nameRect = nameGO.GetComponent<RectTransform>();
        RectTransform descriptionRect = descriptionGO.GetComponent<RectTransform>();

        // The description is pinned at x 30, 2 units below the bottom of the name, so it follows
        // the name's rendered height.
        descriptionRect.localPosition = new Vector3(30, nameRect.localPosition.y - (nameRect.rect.height + 2), 1);

        // The description fades only to half opacity, not to full.
        descriptionFadeID = descriptionGO.GetComponent<Text>().DOFade(0.5f, SPEED_TEXT_ALPHA).SetDelay(delayAmount = AlterDelay(delayAmount, 0.1f));
        descriptionPositionID = descriptionGO.transform.DOLocalMoveX(descriptionPosition.x, SPEED_TEXT_ALPHA).SetDelay(delayAmount);

        RectTransform lineRectTransform = lineSeparatorGO.GetComponent<RectTransform>();
        // The line grows to the description's height, starting at the same y as the description,
        // so it spans the text beside it.
        float newHeight = descriptionGO.GetComponent<RectTransform>().rect.height;
        lineSeparatorGO.transform.localPosition = new Vector3(linePosition.x, nameRect.localPosition.y - (nameRect.rect.height + 2), 1);
        lineSizeID = lineSeparatorGO.GetComponent<RectTransform>().DOSizeDelta(new Vector2(lineRectTransform.sizeDelta.x, newHeight), SPEED_LINE_SEPARATOR).SetDelay(delayAmount = AlterDelay(delayAmount,0.1f)).SetEase(Ease.OutFlash).OnComplete(() =>
        {
            isTweenActive = false;
        });
    }

    /// <summary>
    /// Returns prevDelay plus amount; the default step is 0.1.
    /// </summary>
    float AlterDelay(float prevDelay, float amount = 0.1f)
    {
        prevDelay += amount;
        return prevDelay;
    }

    /// <summary>
    /// Enables or disables every part of the panel; the CanvasGroup alpha is handled separately by
    /// Show and HideDescription.
    /// </summary>
    public void ToggleItemDescription(bool doShow)
    {
        nameGO.SetActive(doShow);
        descriptionGO.SetActive(doShow);
        imageGO.SetActive(doShow);
        backgroundImage.enabled = doShow;
        detailBackgroundGO.SetActive(doShow);
        lineSeparatorGO.SetActive(doShow);
        closeImageGO.SetActive(doShow);
    }

    public void HideDescription()
    {
        // Returns when the object is inactive, so no close sound plays and the alpha is left
        // unchanged.
        if (!gameObject.activeSelf) return;

        ToggleItemDescription(false);

        GeneralAudioHolder.instance.PlayEffect("close_button");

        canvasGroup.alpha = 0;
    }

    public void Show ()
    {
        canvasGroup.alpha = 1;    
    }

    public bool isCanvasActive ()
    {
        // This is an exact float comparison, so only the value 1 set by Show counts as visible.
        if(canvasGroup.alpha == 1)
            return true;
        
        return false;  
    }



}
