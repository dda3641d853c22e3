/*
 * Shows imageStandard on its Image at Start. A click calls the start-menu controller's back
 * handler, and a press plays the unselect sound.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class ItemBackMobile : MonoBehaviour
{
    public MobileID itemID;
    public Sprite imageStandard;
    public Image image;

    void Start()
    {
        image.sprite = this.imageStandard;
    }

    public void DoClick()
    {
        StartMenuMobileController.instance.OnBackItemMobileClicked();
    }

    public void DoPress()
    {
        GeneralAudioHolder.instance.PlayEffect("itemMenu_Unselect", 1f, false, 1f);
    }

}
