/*
 * A time-away option button: a click sends its itemID and id to the chapter controller, and Select
 * or Deselect cross-fades its two background images over 0.5 s.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ItemTimeAway : MonoBehaviour
{
    /// <summary>
    /// The chapter controller uses this as the index into its timeAwayItems array, so it must equal
    /// this item's position there.
    /// </summary>
    public int id;
    public StartMenuItemID itemID;
    public LoadChapterMobileController loadChapterMobileController;

    public Image backgroundImage;
    public Image backgroundImageSelected;

    private float SPEED = 0.5f;

    public void DoClick()
    {
        loadChapterMobileController.OnClickedTimeAwayItem(itemID, id);
    }

    public void Select()
    {
        backgroundImage.DOFade(0, SPEED);
        backgroundImageSelected.DOFade(1, SPEED);

    }

    public void Deselect()
    {
        backgroundImage.DOFade(1, SPEED);
        backgroundImageSelected.DOFade(0, SPEED);
    }

}
