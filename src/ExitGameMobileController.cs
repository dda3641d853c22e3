/*
 * Shows an exit-confirmation page with YES and NO items. Its CanvasGroup fades in over 0.5 s after
 * a 0.75 s delay and fades out over 0.5 s. YES kills the running process outside the editor, and
 * NO replays the back item's click to leave the page.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ExitGameMobileController : MonoBehaviour, IContentMobileController
{

    public ItemContentMobile[] items;
    public ItemBackMobile itemBackMobile;

    private CanvasGroup canvasGroup;
    private int totalItems;

    private float SPEED = 0.5f;
    private float DELAY = 0.75f;

    // Use this for initialization
    void Start()
    {

        canvasGroup = gameObject.GetComponent<CanvasGroup>();

        totalItems = items.Length;
        for (int i = 0; i < totalItems; i++)
        {

            ItemContentMobile item = items[i];
            item.AddController(this);
            item.gameObject.SetActive(false);
        }
    }

    public void Activate()
    {
        // Animate in
        for (int i = 0; i < totalItems; i++)
        {
            ItemContentMobile item = items[i];
            item.gameObject.SetActive(true);
        }

        // The items are enabled before the fade starts, so they are present but invisible during
        // the 0.75 s delay.
        canvasGroup.DOFade(1, SPEED).SetDelay(DELAY);

    }

    public void Deactivate()
    {
        // Animate out

        canvasGroup.DOFade(0, SPEED).OnComplete(DisableItems);

    }

    public void OnClicked(GameObject gameObject)
    {

        StartMenuItemID itemID = gameObject.GetComponent<ItemContentMobile>().itemID;
        switch (itemID)
        {
            case StartMenuItemID.YES:

                // Inside the editor, YES does nothing, so the editor process is never killed.
                if (!Application.isEditor) System.Diagnostics.Process.GetCurrentProcess().Kill();
                break;
            case StartMenuItemID.NO:
                itemBackMobile.DoClick();
                break;
        }
    }

    void DisableItems()
    {

        for (int i = 0; i < totalItems; i++)
        {
            ItemContentMobile item = items[i];
            item.gameObject.SetActive(false);
        }

    }

}
