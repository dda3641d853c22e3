/*
 * Tracks which of 50 items the player holds and drives the inventory tab UI. LoadInventoryData
 * builds a per-item state cache from saved prefs, overridden by the Yarn variables $ItemState0 to
 * $ItemState49. It also builds a list of held ids in acquisition order, which the scroll view
 * reads newest first. Items arrive silently through GiveItemSilentEvent or through the
 * PauseGiveItem Yarn command, which shows the item's description and waits until the panel reports
 * it closed. State changes go to both Yarn storage and the local cache, so LoadInventoryData must
 * run first.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;
using Yarn.Unity;

public class InventoryController : MonoBehaviour
{
    public static InventoryController instance;

    public InventoryLoopScrollRect inventoryScrollRect;
    public GameObject newSignGO;
    public TabButtonsScript tabScript;
    public ItemDescriptionController descriptionController;
    
    public ItemAsset[] itemAssetArray;
    /// <summary>
    /// The order matters: &gt;= InPossesion treats NewItem as held, and &lt; InPossesion covers
    /// NeverSeen and HasSeen, so new values must keep this ranking.
    /// </summary>
    public enum ItemState
    {
        NeverSeen,
        HasSeen,
        InPossesion,
        NewItem
    }
    [System.Serializable]
    public struct ItemAsset
    {
        public Sprite thumbImage;
        public Sprite bigImage;
    }
    
    
    [HideInInspector]
    public int itemsNewCount;
    
    public Image chatPanelImage;
    public Sprite tab1;
    public Sprite tabNoItems;
    public GameObject itemsLabel;
    public GameObject inventoryButton;

    bool finishedPauseGiveItem = true;

    private static readonly string flowVariableName = "$ItemState";   // variables in yarn are preceded with $

    private VariableStorageBehaviour variableStorage;
    /// <summary>
    /// Indexed by item id 0 to 49; values are cast straight from stored numbers, so they follow the
    /// enum's integer order.
    /// </summary>
    private ItemState[] itemStateArray;
    private bool newItemPresent = false;

    private int itemsInPossessionCount;
    /// <summary>
    /// The first itemsInPossessionCount slots hold held item ids in the order they were added;
    /// later slots are unused.
    /// </summary>
    private int[] inventoryIndexToItemIdArray;
    private const string inventoryName = "Inventory/[I_N_";
    private const string inventoryDescription = "Inventory/[I_D_";
    private const string keyEnding = "]";

    private int debugItemToGive;

    void Awake()
    {
        // Only the first instance becomes instance and subscribes; a later one returns early
        // without being destroyed.
        if (FindObjectsOfType(typeof(InventoryController)).Length > 1 && instance != null)
        {
            return;
        }
        instance = this;

        // Get Events!
        EventManager.Instance.AddListener<GiveItemSilentEvent>(OnGiveItemSilent);
    }
    void OnDestroy()
    {
        //Remove all Listeners after Destroy from EventManager
        if (EventManager.Instance != null)
        {
            EventManager.Instance.RemoveListener<GiveItemSilentEvent>(OnGiveItemSilent);
        }
    }
    void OnGiveItemSilent(GiveItemSilentEvent e)
    {
        var itemId = e.itemID;
        AnalyticsController.instance.NewInventoryItemAcquired(itemId);
        // int.Parse throws on a non-numeric id. Ids of 50 or more still raise the trophy event,
        // the sound and the tab changes, but never enter the 50-slot inventory.
        int itemIndex = int.Parse(itemId);
        // We queue the event so the animation starts in the same frame as the tab pops up
        EventManager.Instance.QueueEvent(new GiveTrophyEvent("OBJECTS", itemIndex));

        if (itemIndex < 50)
        {
            AddItemToInventory(itemIndex);
        }
        GeneralAudioHolder.instance.PlayEffect("new_item", 1f, false, 1.5f);

        // Restores the tab art, label and button that LoadInventoryData hides when nothing is
        // held.
        chatPanelImage.sprite = tab1;
        itemsLabel.SetActive(true);
        inventoryButton.SetActive(true);

        tabScript.inventoryButton.enabled = true;
        tabScript.chatButton.enabled = true;
    }
    void Update()
    {
        if (GameCompileProperties.instance.isDebugBuild)
        {
            // Debug shortcut: each press of U gives the next item id, starting at 0, through
            // GiveItem.
            if (Input.GetKeyDown(KeyCode.U) && debugItemToGive >= 0)
            {
                StartCoroutine(GiveItem(debugItemToGive));
                debugItemToGive++;
            }
        }
    }

    void OnEnable()
    {
        tabScript.inventoryButton.interactable = true;
        tabScript.chatButton.interactable = false;
    }

    
    public void LoadInventoryData()
    {
        variableStorage = FlowController.instance.variableStorage;

        itemStateArray = new ItemState[50];
        inventoryIndexToItemIdArray = new int[50];
        itemsInPossessionCount = 0;
        
        for (int i = 0; i < 50; i++)
        {
            // The prefs value comes first, and a non-NULL Yarn variable for the same id replaces
            // it.
            itemStateArray[i] = (ItemState) PlayerPrefsUtils.RetrieveItemSeen(i);

            Yarn.Value itemStateValue = variableStorage.GetValue(flowVariableName + i.ToString());
            if (itemStateValue != Yarn.Value.NULL) 
            {
                // Read new value from variable storage
                itemStateArray[i] = (ItemState) itemStateValue.numberValue;
            }

            // Both InPossesion and NewItem count as held. For example, item 2 held and item 5 new
            // give the list [2, 5] and a count of 2.
            if (itemStateArray[i] >= ItemState.InPossesion)
            {
                inventoryIndexToItemIdArray[itemsInPossessionCount] = i;
                itemsInPossessionCount++;
            }

            if (itemStateArray[i] == ItemState.NewItem)
            {
                itemsNewCount++;
            }
        }
        
        // With nothing held, the tab switches to the no-items sprite and hides the label and
        // button.
        if (itemsInPossessionCount == 0)
        {
            chatPanelImage.sprite = tabNoItems;
            itemsLabel.SetActive(false);
            inventoryButton.SetActive(false);
        }

        inventoryScrollRect.totalCount = itemsInPossessionCount;
        descriptionController.Initialize();
        UpdateNewSignInventoryTab();
    }

    public int GetItemState(int itemId)
    {
        return (int) itemStateArray[itemId];
    }

    public int GetItemIdForInventoryIndex(int inventoryIndex)
    {
        // Reads the list back to front, so inventory index 0 is the latest item. With a count of 3
        // and the list [4, 7, 9], index 0 gives 9 and index 2 gives 4.
        return inventoryIndexToItemIdArray[itemsInPossessionCount - 1 - inventoryIndex];
    }

    public void MarkItemAsInPossession(int itemId)
    {    
        // Yarn holds numbers as float, so the enum is written as its float value, the same form
        // LoadInventoryData casts back.
        Yarn.Value itemStateValue = new Yarn.Value((float) ItemState.InPossesion);
        variableStorage.SetValue(flowVariableName + itemId.ToString(), itemStateValue);
        
        // Cache the value locally
        itemStateArray[itemId] = ItemState.InPossesion;
    }

    /// <summary>
    /// Meant for an item that is currently NewItem; it decrements the new counter without checking
    /// the previous state.
    /// </summary>
    public void MarkNewItemAsInPossession(int itemId)
    {
        itemsNewCount--;
        MarkItemAsInPossession(itemId);
    }

    public int GetTotalNewItems()
    {
        int total = 0;
        for (int i = 0; i < 50; i++)
        {
            if (itemStateArray[i] == ItemState.NewItem)
            {
                total++;
            }
        }
        return total;
    }

    public void UpdateNewSignInventoryTab()
    {
        newItemPresent = false;
        for (int i = 0; i < 50; i++)
        {
            if (itemStateArray[i] == ItemState.NewItem)
            {
                newItemPresent = true;
                break;
            }
        }
        newSignGO.SetActive(newItemPresent);
    }

    
    public void ShowItemDescription(int itemId)
    {
        // Keys pad the id to three digits: item 7 gives Inventory/[I_N_007] and
        // Inventory/[I_D_007].
        var itemNameKey = inventoryName + itemId.ToString("D3") + keyEnding;
        var itemDescriptionKey = inventoryDescription + itemId.ToString("D3") + keyEnding;
        var itemName = I2.Loc.ScriptLocalization.Get(itemNameKey);
        var itemDescription = I2.Loc.ScriptLocalization.Get(itemDescriptionKey);
        descriptionController.gameObject.SetActive(true);
        descriptionController.SetupItemDescription(itemName, itemDescription, itemAssetArray[itemId].bigImage);
        descriptionController.ToggleItemDescription(true);
    }

    public void ItemDescriptionIsHidden()
    {
        // Releases the wait loop in GiveItem, which lets PauseGiveItem resume.
        finishedPauseGiveItem = true;
        // The tab's new sign follows the items still unseen once a description closes.
        UpdateNewSignInventoryTab();
    }

    private void HideItemDescription()
    {
        if (inventoryScrollRect.IsActive())
        {
            descriptionController.HideDescription();
        }
    }
    
    private void AddItemToInventory(int itemId)
    {
        // An item that is already held or new is ignored, so a repeated give adds no duplicate
        // row.
        if (itemStateArray[itemId] < ItemState.InPossesion)
        {
            PersistentDataController.instance.GENERAL_StoreItemSeen(itemId);
            itemsNewCount++;

            MarkItemAsNew(itemId);
            // Appended at the end of the list, which GetItemIdForInventoryIndex shows first.
            inventoryIndexToItemIdArray[itemsInPossessionCount] = itemId;
            itemsInPossessionCount++;
            inventoryScrollRect.totalCount = itemsInPossessionCount;
            inventoryScrollRect.AddNewItemAtEnd();
            RefillInventory();
        }
    }

    private void MarkItemAsNew(int itemId)
    {
        Yarn.Value itemStateValue = new Yarn.Value((float) ItemState.NewItem);
        variableStorage.SetValue(flowVariableName + itemId.ToString(), itemStateValue);

    // Cache the value locally
        itemStateArray[itemId] = ItemState.NewItem;
    }

    private void RefillInventory()
    {
        inventoryScrollRect.RefillCells();
    }

    /// <summary>
    /// Adds the item at once, waits 1.5 seconds, shows the description, then yields each frame
    /// until ItemDescriptionIsHidden sets the flag again.
    /// </summary>
    IEnumerator GiveItem(int itemId)
    {
        AddItemToInventory(itemId);
        yield return new WaitForSeconds(1.5f);

        GeneralAudioHolder.instance.PlayEffect("new_item", 1f, false, 1.5f);
        ShowItemDescription(itemId);

        // Cleared only after the description is shown; the panel's close path sets it back to
        // true.
        finishedPauseGiveItem = false;
        
        while (!finishedPauseGiveItem)
        {
            yield return null;
        }
    }

    [YarnCommand("PlayGiveRoom")]
    public IEnumerator PlayGiveRoom(string roomID) 
    {            
        int currentRoomIndex = int.Parse(roomID);
        
        // Only raises the ROOMS trophy event; int.Parse throws on a non-numeric room id.
        EventManager.Instance.QueueEvent(new GiveTrophyEvent("ROOMS", currentRoomIndex));
        
        yield return null;
    }

    [YarnCommand("PauseGiveItem")]
    public IEnumerator PauseGiveItem(string itemId)
    {
        AnalyticsController.instance.NewInventoryItemAcquired(itemId);
        // The chat button stays disabled while the description is up and is re-enabled below once
        // GiveItem returns.
        tabScript.inventoryButton.enabled = true;
        tabScript.chatButton.enabled = false;
        int currentItemIndex = int.Parse(itemId);
        
        // We queue the event so the animation starts in the same frame as the tab pops up
        EventManager.Instance.QueueEvent(new GiveTrophyEvent("OBJECTS", currentItemIndex));
        
        // Ids of 50 or more skip the description and the wait, so the command finishes at once.
        if (currentItemIndex < 50)
        {
            yield return StartCoroutine(GiveItem(currentItemIndex));
        }

        chatPanelImage.sprite = tab1;
        itemsLabel.SetActive(true);
        inventoryButton.SetActive(true);

        tabScript.inventoryButton.enabled = true;
        tabScript.chatButton.enabled = true;

        yield return null;
    }
}
