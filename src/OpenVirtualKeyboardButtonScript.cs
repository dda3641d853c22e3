/*
 * Shows a fading on-screen button that asks the platform layer to open its virtual keyboard for a
 * name input field. While keyboardShown is false, Update polls the controller each frame: a
 * direction press reveals the hover highlight, and Action1 press and release are routed to
 * ButtonDown and ButtonUp, the same methods pointer events can call. ButtonDown sinks the inner
 * image 2 units and plays a tick, and ButtonUp restores it and opens the keyboard. ShowButton and
 * HideButton fade the canvas group, and the hide ends by deactivating the whole object.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;

public class OpenVirtualKeyboardButtonScript : MonoBehaviour
{
    #region Public fields
    public Button myButton;
    public CanvasGroup canvasGroup;
    public Image myImage;
    public Image innerImage;
    public InputField nameInputField;
    public bool keyboardShown;
    public float K_FADE_DURATION = 0.8f;
    public Image hoverButton;
    #endregion

    #region Private fields
    private bool isInsideButton;
    private bool isPressing;
    private Vector3 initialButtonImagePosition;
    private RectTransform buttonRectTransform;
    private Sprite baseButtonImage;
    #endregion

    #region Unity lifecycle
    void Awake()
    {
        // Cached so EnableButton can restore the normal look after HighlightButton has swapped in
        // another sprite.
        baseButtonImage = myImage.sprite;
        // Every press offset is computed from this resting position rather than added to the
        // current one, so repeated presses never drift.
        initialButtonImagePosition = innerImage.rectTransform.localPosition;
        buttonRectTransform = myButton.gameObject.GetComponent<RectTransform>();
        // A zero-duration fade makes the button start invisible until ShowButton fades it in.
        canvasGroup.DOFade(0, 0);
    }

    void OnEnable()
    {
        // Cleared on each enable because HideButtonComplete deactivates the object, so a press in
        // progress at that moment would otherwise carry over.
        isInsideButton = false;
        isPressing = false;
    }

    void Start()
    {
    }

    void OnDestroy()
    {
    }

    void Update()
    {
        if (keyboardShown)
            return;

        // Direction presses are checked first; because the branches below are else-ifs, a frame
        // that reveals the highlight does not also handle Action1.
        var direction = InputController.instance.WasPressedDirection(true);

        if (direction != InputController.Direction.None && !hoverButton.gameObject.activeSelf)
        {
            hoverButton.gameObject.SetActive(true);
            hoverButton.DOFade(1, 0.3f);
        }
        else if (InputController.instance.WasPressedInput(InControl.InputControlType.Action1))
        {
            ButtonDown();
        }
        else if (InputController.instance.WasReleasedInput(InControl.InputControlType.Action1))
        {
            ButtonUp();
        }
    }
    #endregion

    #region Public methods
    public void ShowButton()
    {
        // Killing running fades first stops an unfinished HideButton fade from firing its
        // OnComplete and deactivating the button just shown.
        canvasGroup.DOKill();
        canvasGroup.alpha = 0;
        GeneralAudioHolder.instance.PlayEffect("Stay_Keyboard_appears", 1f, false, 1f);

        canvasGroup.DOFade(1, K_FADE_DURATION);
        EnableButton();
    }

    public void HideButton()
    {
        canvasGroup.DOFade(0, K_FADE_DURATION).OnComplete(HideButtonComplete);
        DisableButton();

        hoverButton.DOFade(0, 0.3f);
        hoverButton.gameObject.SetActive(false);
    }

    public void DisableButton()
    {
        myButton.interactable = false;
    }

    public void HighlightButton()
    {
        // The button's disabled sprite doubles as the highlighted look; EnableButton switches back
        // to the cached sprite.
        myImage.sprite = myButton.spriteState.disabledSprite;
    }

    public void EnableButton()
    {
        myImage.sprite = baseButtonImage;
        myButton.interactable = true;
    }

    public void HideButtonComplete()
    {
        gameObject.SetActive(false);
    }

    public void ButtonEnter()
    {
        if (!myButton.interactable)
            return;

        isInsideButton = true;

        // Re-entering while still held restores the pressed look: reset to rest, then 2 units
        // down.
        if (isPressing)
        {
            innerImage.rectTransform.localPosition = initialButtonImagePosition;
            innerImage.rectTransform.localPosition -= new Vector3(0, 2, 0);
        }
    }

    public void ButtonExit()
    {
        if (!myButton.interactable)
            return;

        isInsideButton = false;
        innerImage.rectTransform.localPosition = initialButtonImagePosition;
    }

    public void ButtonDown()
    {
        if (!myButton.interactable)
            return;

        if (keyboardShown)
            return;

        isPressing = true;
        innerImage.rectTransform.localPosition = initialButtonImagePosition;
        innerImage.rectTransform.localPosition -= new Vector3(0, 2, 0);

        GeneralAudioHolder.instance.PlayEffect("feedback_tick2", 1f, false, 1f);
    }

    public void ButtonUp()
    {
        // Release opens the keyboard whenever the button is interactable; isInsideButton and
        // keyboardShown are not consulted here.
        if (!myButton.interactable)
            return;

        isPressing = false;
        innerImage.rectTransform.localPosition = initialButtonImagePosition;
        OpenKeyboardForInputName();
    }

    private void OpenKeyboardForInputName()
    {
        PlatformsWrapper.instance.platform.DoShowKeyboard(nameInputField, string.Empty, string.Empty, string.Empty);
    }
    #endregion
}
