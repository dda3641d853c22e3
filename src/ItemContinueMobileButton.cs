/*
 * A continue button that fades in and out through its CanvasGroup. While it is shown, a click
 * continues the game, or requests login first if no user is logged in. Hover events go to the
 * start-menu controller, which calls back DoRollOver or DoRollOut to swap the glow and default
 * images and tween the text color.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using I2.Loc;

public class ItemContinueMobileButton : MonoBehaviour
{
    public StartMenuItemID itemID;
    public Image imageGlow;
    public Image imageDefault;
    public Text textField;
    private CanvasGroup canvasGroup;
    private float SPEED = 0.5f;
    private Color rollOverTextColor;
    private Color rollOutTextColor;

    [HideInInspector] public bool isActive = true;

    void Start()
    {
        canvasGroup = this.gameObject.GetComponent<CanvasGroup>();
        imageGlow.DOFade(0, 0.1f);
        // The authored text color becomes the roll-out target, and roll-over always tweens to
        // opaque black.
        rollOutTextColor = textField.color;
        rollOverTextColor = new Color32(0, 0, 0, 255);
    }

    public void DoClick()
    {
        // Hide clears isActive, so clicks during and after the fade-out do nothing.
        if (!isActive)
            return;
        // Without a logged-in user the click only requests login and does not continue afterwards.
        if (PlatformsWrapper.instance.platform.CheckUserLoggedIn() == false)
        {
            PlatformsWrapper.instance.platform.DoRequestLogin();
            return;
        }

        StartMenuController.instance.DoContinue();
    }

    public void DoMouseRollOver()
    {
        StartMenuMobileController.instance.OnItemRollOverContinue(this);
    }

    public void DoMouseRollOut()
    {
        StartMenuMobileController.instance.OnItemRollOutContinue(this);
    }

    public void DoPress()
    {
        if (!isActive)
            return;

        GeneralAudioHolder.instance.PlayEffect("itemMenu_Select", 1f, false, 1f);
    }

    public void DoRollOver()
    {
        textField.DOColor(rollOverTextColor, SPEED);
        imageGlow.DOFade(1, SPEED);
        imageDefault.DOFade(0, SPEED);
    }

    public void DoRollOut()
    {
        textField.DOColor(rollOutTextColor, SPEED);
        textField.DOFade(1, SPEED);
        imageGlow.DOFade(0, SPEED);
        imageDefault.DOFade(1, SPEED);
    }

    public void Show()
    {
        this.isActive = true;
        this.canvasGroup.DOFade(1, SPEED);
    }

    public void Hide()
    {
        this.isActive = false;
        this.canvasGroup.DOFade(0, SPEED);
    }
}
