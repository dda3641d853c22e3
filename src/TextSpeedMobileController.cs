/*
 * Runs a settings panel of ItemContentMobile entries. Awake makes itself each entry's controller
 * and hides the entries. Activate shows them, selects the entry whose ItemMobileSpeed matches the
 * current text speed, and fades the panel in after a delay. Deactivate fades the panel out and
 * then hides the entries. A click deselects the previous entry, changes the text speed or opens
 * the achievements or cloud save screens, then selects the clicked entry.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using I2.Loc;

public class TextSpeedMobileController : MonoBehaviour, IContentMobileController
{

	public ItemContentMobile[] items;
	public GameObject[] itemsToDeactivateIfiOS;
    public CanvasGroup loadingGroup;
    /// <summary>
    /// The count is fixed in Awake, so entries added to items later are not looped over.
    /// </summary>
    private int totalItems;
    private CanvasGroup canvasGroup;
    private ItemContentMobile itemActive;
    private float SPEED = 0.5f;
    private float DELAY = 0.75f;

    void Awake()
	{
        canvasGroup = this.gameObject.GetComponent<CanvasGroup>();

        totalItems = items.Length;
        for (int i = 0; i < totalItems; i++)
        {
            ItemContentMobile item = items[i];
            item.AddController(this);
            item.gameObject.SetActive(false);
        }
    }

    void Start()
    {
        // Subscribed here and removed in OnDestroy so that the static event stops calling this
        // panel once it is destroyed.
        LocalizationManager.OnLocalizeEvent += OnLocalizeEvent;
    }

    void OnDestroy()
    {
        LocalizationManager.OnLocalizeEvent -= OnLocalizeEvent;
    }

    public void OnLocalizeEvent()
    {
        DoUpdateTexts();  
    }

    void DoUpdateTexts()
    {
        for (int i = 0; i < totalItems; i++)
        {
            if (items[i])
            {
                ItemContentMobile itemContent = items[i];
                // Each entry re-centers 0.5 s later, reading its text width after the language
                // change.
                itemContent.DoCenterText();
            }
        }
    }

    public void Activate()
    {
        GameSettings.TextSpeed textSpeedState = GameSettings.instance.currentTextSpeed;

        for (int i = 0; i < totalItems; i++)
        {
            ItemContentMobile item = items[i];
            if (item != null)
            {
                item.gameObject.SetActive(true);
                // Only entries carrying ItemMobileSpeed take part in preselection. With the
                // current speed FAST, only the FAST entry is selected and stored. If none match,
                // itemActive keeps its previous value.
                ItemMobileSpeed itemMobileSpeed = item.gameObject.GetComponent<ItemMobileSpeed>();
                Debug.Log("itemMobileSpeed: " + itemMobileSpeed);
                if (itemMobileSpeed != null)
                {
                    GameSettings.TextSpeed itemSpeed = itemMobileSpeed.speed;
                    if (textSpeedState == itemSpeed)
                    {
                        itemMobileSpeed.Activate();
                        itemActive = item;
                    }
                }
            }
        }
        // Example: the panel starts fading at 0.75 s and is fully shown at 1.25 s.
        canvasGroup.DOFade(1, SPEED).SetDelay(DELAY);
    }

    public void Deactivate()
    {
        // Entries are hidden only when the 0.5 s fade finishes, so they stay visible while fading.
        canvasGroup.DOFade(0, SPEED).OnComplete(DisableItems);
    }

    private void DisableItems()
    {
        for (int i = 0; i < totalItems; i++)
        {
            ItemContentMobile item = items[i];
            // A null entry ends the loop, so any entries after it keep their active state.
            if (item == null) {
                return;
            }
            item.gameObject.SetActive(false);
        }
    }

    public void OnClicked(GameObject gameObject)
	{
        StartMenuItemID itemID = gameObject.GetComponent<ItemContentMobile>().itemID;
        if (itemActive != null) {
            itemActive.Deselect();
        }

        switch (itemID)
        {
            // Entry IDs map to settings as SLOW to SLOWEST, NORMAL to DEFAULT and FAST to FAST.
            case StartMenuItemID.TEXT_SPEED_SLOW:
                GameSettings.instance.ChangeTextSpeed(GameSettings.TextSpeed.SLOWEST);
                break;
            case StartMenuItemID.TEXT_SPEED_NORMAL:
                GameSettings.instance.ChangeTextSpeed(GameSettings.TextSpeed.DEFAULT);
                break;
            case StartMenuItemID.TEXT_SPEED_FAST:
                GameSettings.instance.ChangeTextSpeed(GameSettings.TextSpeed.FAST);
                break;
            case StartMenuItemID.SHOW_ACHIEVEMENTS:
                Debug.Log("Vamos a mostrar los Achievements");
                bool hasConnection = InternetConnectionStatus.instance.GetConnection();
                if (hasConnection == true)
                {
                    GoogleOverlayStatus.isActive = true;
                    Social.ShowAchievementsUI();
                }             
                break;
            case StartMenuItemID.LOAD_CLOUD_GAME:

                if (InternetConnectionStatus.instance.GetConnection()) {
                    Debug.Log("Vamos a mostrar las partidas guardadas en el Cloud");
                    User user = PlatformsWrapper.instance.platform.GetCurrentUser();

                    // A user named notlogged counts as logged out, so no cloud load starts and the
                    // loading group is not shown.
                    if (user.name != "notlogged")
                    {
                        GoogleOverlayStatus.isActive = true;
                        PlatformsWrapper.instance.LoadCloudSave();
                        loadingGroup.DOFade(1, SPEED);
                    }
                }
                break;
            case StartMenuItemID.SAVE_CLOUD_GAME:

                if (InternetConnectionStatus.instance.GetConnection())
                {
                    User user = PlatformsWrapper.instance.platform.GetCurrentUser();

                    Debug.LogError("Vamos a mostrar las partidas guardadas en el Cloud, currentUser.name " + user.name);
                    if (user.name != "notlogged")
                    {
                        GoogleOverlayStatus.isActive = true;
                        PlatformsWrapper.instance.OpenCloudSave();
                    }
                }
                break;
        }

        // The clicked entry becomes itemActive even when its action was skipped for lack of a
        // connection or a login.
        ItemContentMobile itemContent = gameObject.GetComponent<ItemContentMobile>();
        itemContent.Select();

        this.itemActive = itemContent;
    }
}
