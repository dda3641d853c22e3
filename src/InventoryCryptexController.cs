/*
 * Runs the inventory grid for one scene through a static instance. Awake loads item assets from
 * Resources. Initialize sets the grid layout, picks a variable storage and calls
 * LoadInventoryData. That method merges each item's state from PlayerPrefs and flow variables,
 * places the owned items newest id first, sizes the holder and initializes the description panel.
 * Later, ChangeSelectedItem moves the highlight and ToggleInventoryItem opens or closes the detail
 * panel. The GiveItem coroutine appends a slot, announces the item, and waits until
 * ItemDescriptionIsHidden is called.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Yarn;
using Yarn.Unity;

public class InventoryCryptexController : MonoBehaviour
{

	[System.Serializable]
	public struct ItemAsset
	{
		public Sprite thumbImage;
		public Sprite bigImage;
	}

	/// <summary>
	/// Order matters: comparisons against InPossesion treat both InPossesion and NewItem as owned,
	/// and stored integers are cast straight to these values.
	/// </summary>
	public enum ItemState { NeverSeen, HasSeen, InPossesion, NewItem };


	public static InventoryCryptexController instance;

	public ItemInventory[] itemAssetArray;

	public GameObject itemInventoryPrefab;

	public CryptexItemDescriptionController descriptionController;

	public GameObject itemsHolder;



	/// <summary>
	/// Each item has its own variable, made of this prefix followed by its id, for example
	/// $ItemState7.
	/// </summary>
	static readonly string flowVariableName = "$ItemState";
	
	VariableStorageBehaviour variableStorage;

	ItemState[] itemStateArray;

	[HideInInspector]
	public int itemsNewCount;

	bool newItemPresent;
	int itemsInPossessionCount;

	/// <summary>
	/// Maps possession order (ascending id) to item id; GetItemIdForInventoryIndex reads it in
	/// reverse.
	/// </summary>
	int[] inventoryIndexToItemIdArray;


	int debugItemToGive;


	/// <summary>
	/// The localization keys wrap a three-digit id, for example Inventory/[I_N_007] for the name of
	/// item 7.
	/// </summary>
	const string inventoryName = "Inventory/[I_N_";
	const string inventoryDescription = "Inventory/[I_D_";
	const string keyEnding = "]";


	//Para organizar items
	int xInitial;
	int yInitial;

	int xSpan;
	int ySpan;

	public int maxColumns;

	int column;
	int row;

	int currentItem;


	RectTransform itemsHolderRectTransform;
	bool finishedPauseGiveItem = true;

	bool isTesting;



	void Awake()
	{
		// Uso el singleton.
		// Porque vamos a tener un solo inventario en cada escena.
		if (FindObjectsOfType(typeof(InventoryCryptexController))
			.Length > 1)
		{
			return;
		}
		instance = this;

		// Slot i holds resource number i+1.
		int totalItems = 49;
		itemAssetArray = new ItemInventory[totalItems];
		for(int i = 0; i < totalItems; i++)
		{
			ItemInventory item = (ItemInventory) Resources.Load("ScriptedData/InventoryObjects/INVENTORY_ITEM " + (i+1));
			itemAssetArray[i] = item;
		}


	}

	void Start ()
	{
		Initialize();
	}

	void Initialize()
	{
		// First cell at (-100, -27), each step 40 units right or 52 units down, 6 columns per row.
		xInitial = -100;
		yInitial = -27;
		xSpan = 40;
		ySpan = 52;
		maxColumns = 6;
		column = 0;
		row = 0;
		currentItem = 0;
		isTesting = false;

		itemsHolderRectTransform = itemsHolder.GetComponent<RectTransform>();
		inventarioItems = new List<CryptexInventarioItem>();
		currentHighlightedItem = -1;

		// Without a FlowController, the local FlowVariableStorage is enabled and testing mode
		// forces items 0 to 9 to be owned.
		if(FlowController.instance == null)
		{
			variableStorage = this.gameObject.GetComponent<FlowVariableStorage>();
			variableStorage.enabled = true;
			isTesting = true;
		}
		else
			variableStorage = FlowController.instance.variableStorage;

		LoadInventoryData();
	}

	void Update ()
	{
		
	}

	void OnEnable() 
	{

	}

	List<CryptexInventarioItem> inventarioItems;

	int currentHighlightedItem;

	public void ClickSelectedItem()
	{
		// A value of -1 means nothing is highlighted yet.
		if(currentHighlightedItem < 0)
			return;

		ShowItemDescription(inventarioItems[currentHighlightedItem].id);
	}

	public void ClickCloseDetail()
	{
		descriptionController.HideDescription();
	}

	public void ToggleInventoryItem()
	{
		// The same input closes the detail panel when it is open and otherwise opens the
		// highlighted item.
		if(descriptionController.isCanvasActive() == true)
			ClickCloseDetail();
		else
			ClickSelectedItem();
	}

	public void ChangeSelectedItem(int direction)
	{
		if(descriptionController.isCanvasActive() == true)
			return;

		if(itemsInPossessionCount == 0)
			return;

		if(currentHighlightedItem != -1)
			inventarioItems[currentHighlightedItem].HideHighlight();

		// The new index is clamped to 0..itemsInPossessionCount-1; for example, -1 moved by -1
		// gives -2, which becomes 0.
		currentHighlightedItem += direction;
		if(currentHighlightedItem < 0)
			currentHighlightedItem = 0;
		else if(currentHighlightedItem > itemsInPossessionCount-1)
			currentHighlightedItem = itemsInPossessionCount-1;

		inventarioItems[currentHighlightedItem].ShowHighlight();
	}

	public void LoadInventoryData()
	{
		int totalItems = 50;
		itemStateArray = new ItemState[totalItems];
		inventoryIndexToItemIdArray = new int[totalItems];
		itemsInPossessionCount = 0;

		// item indexes temporaly store for creating inverntory items later, so they are displayed last seen first...
		List<int> itemIndexes = new List<int>();

		for(int index = 0; index < totalItems; index++)
		{
			// The PlayerPrefs value is the default, the testing override comes next, and a flow
			// variable that is set wins over both.
			itemStateArray[index] = ((ItemState) PlayerPrefsUtils.RetrieveItemSeen(index));

			Value thisValue = variableStorage.GetValue(flowVariableName + index.ToString());

			if(isTesting == true && index < 10)
			{
				itemStateArray[index] = ItemState.InPossesion;
				print("OJO!!");
			}

			if(thisValue != Value.NULL)
			{
				// The number is truncated to an int and cast, so 3 becomes NewItem.
				itemStateArray[index] = ((ItemState) (int) thisValue.numberValue);
			}

			// This is used for adding items in reverse order in the inventory...
			if(itemStateArray[index] >= ItemState.InPossesion)
			{
				// Owned ids fill the map in ascending order, so itemsInPossessionCount ends as the
				// number of owned items.
				inventoryIndexToItemIdArray[itemsInPossessionCount] = index;
				itemsInPossessionCount++;


				itemIndexes.Add(index);

			}

			// Count new items...
			if(itemStateArray[index] == ItemState.NewItem)
				itemsNewCount++;

		}

		// Invertimos los índices de los items para que salgan primero los más reciéntes.
		itemIndexes.Reverse();
		// agregamos los items al inventario en el orden de la lista.
		AddItemsToInventory(itemIndexes);


		UpdateHolderHeight();
		descriptionController.Initialize();
	}

	void UpdateHolderHeight()
	{
		// The height covers the rows used up to the next free cell; for example, 7 items leave row
		// at 1, giving 2*52 = 104.
		float size = (row+1) * ySpan;

		itemsHolderRectTransform.sizeDelta = new Vector2(itemsHolderRectTransform.sizeDelta.x,size);
	}

	// Called by scrollIndexCallback object for each displayed inventory item.
	// The passed inventoryIndex is used to locate the real itemStateArray correspodence.
	//
	// Displayed Inventory order:
	//	# 10 9 8
	//	  7 6 5
	//	  4 3 2
	//	  1 0
	//
	// Real order:
	//	  0 1 2
	//	  3 4 5
	//	  6 7 8
	//	  9 10
	//

	// called by scrollIndexCallback for each displayed item
	public int GetItemState(int itemId)
	{
		return  (int) itemStateArray[itemId];
	}

		// called by scrollIndexCallback for each displayed item
	public int GetItemIdForInventoryIndex(int inventoryIndex)
	{
		// The index is mirrored: with 11 owned items, index 0 reads entry 10.
		return inventoryIndexToItemIdArray[itemsInPossessionCount - 1 - inventoryIndex];
	}

	public void ShowItemDescription(int itemId)
	{
		// Requests are ignored while the panel is visible or still animating.
		if(descriptionController.isCanvasActive())
			return;

		if(descriptionController.isTweenActive)
			return;

		string nameKey = (inventoryName + itemId.ToString("D3") + keyEnding);
		string descriptionKey = (inventoryDescription + itemId.ToString("D3") + keyEnding);

		string localizedName = I2.Loc.ScriptLocalization.Get(nameKey);
		string localizedDescription = I2.Loc.ScriptLocalization.Get(descriptionKey);

		// The order matters: make the canvas visible, enable the parts, then fill them and start
		// the animation.
		descriptionController.Show();
		descriptionController.ToggleItemDescription(true);
		descriptionController.SetupItemDescription(localizedName, localizedDescription, itemAssetArray[itemId].bigImage);
	}

	public void ItemDescriptionIsHidden()
	{
		// Releases the wait loop at the end of GiveItem.
		finishedPauseGiveItem = true;
	}

	private void HideItemDescription()
	{
		descriptionController.HideDescription();
	}

	void AddItemsToInventory(List<int> inventoryList)
	{
		int count = inventoryList.Count;
		for(int i = 0; i < count; i++)
		{
			int itemId = inventoryList[i];

			// After reparenting, the local scale is reset to 1, so the slot does not keep a scale
			// carried over from its world transform.
			GameObject newItem = Instantiate(itemInventoryPrefab, this.transform.position, this.transform.rotation);
			
			newItem.transform.SetParent(this.itemsHolder.transform);

			newItem.transform.localScale = new Vector3(1, 1, 1);

			RectTransform rectItemTransform = (RectTransform) newItem.GetComponent<RectTransform>();
			CryptexInventarioItem newItemScript = (CryptexInventarioItem) newItem.GetComponent<CryptexInventarioItem>();
			newItemScript.id = itemId;

			inventarioItems.Add(newItemScript);

			ItemInventory itemData = itemAssetArray[itemId];

			// Create the prefab item with image
			newItemScript.itemImage.sprite = itemData.thumbImage;

			// Example: column 2, row 1 gives x = -100 + 80 = -20 and y = -27 - 52 = -79.
			float x = xInitial + column * xSpan;
			float y = yInitial - row * ySpan;

			currentItem++;
			column++;
			// column and row are fields, so later calls to AddItemToInventory continue from the
			// next free cell.
			if(column >= maxColumns)
			{
				column = 0;
				row++;
			}

			rectItemTransform.anchoredPosition = new Vector2(x, y);
		}
	}

	/// <summary>
	/// Does the same as one pass of the AddItemsToInventory loop, appending a single slot after the
	/// existing ones.
	/// </summary>
	void AddItemToInventory(int itemId)
	{
			GameObject newItem = Instantiate(itemInventoryPrefab, this.transform.position, this.transform.rotation);
			
			newItem.transform.SetParent(this.itemsHolder.transform);

			newItem.transform.localScale = new Vector3(1, 1, 1);

			RectTransform rectItemTransform = (RectTransform) newItem.GetComponent<RectTransform>();
			CryptexInventarioItem newItemScript = (CryptexInventarioItem) newItem.GetComponent<CryptexInventarioItem>();
			newItemScript.id = itemId;

			inventarioItems.Add(newItemScript);

			ItemInventory itemData = itemAssetArray[itemId];

			// Create the prefab item with image
			newItemScript.itemImage.sprite = itemData.thumbImage;

			float x = xInitial + column * xSpan;
			float y = yInitial - row * ySpan;

			currentItem++;
			column++;
			if(column >= maxColumns)
			{
				column = 0;
				row++;
			}

			rectItemTransform.anchoredPosition = new Vector2(x, y);
		
	}



	/// <summary>
	/// Adds the slot at once, waits 1.5 s, plays the new-item sound and opens the description, then
	/// yields every frame until ItemDescriptionIsHidden sets the flag.
	/// </summary>
	IEnumerator GiveItem(int itemId)
	{
		AddItemToInventory(itemId);

		yield return new WaitForSeconds(1.5f);

		GeneralAudioHolder.instance.PlayEffect("new_item", 1f, false, 1.5f);

		ShowItemDescription(itemId);

		finishedPauseGiveItem = false;

		while (!finishedPauseGiveItem)
		{
			yield return null;
		}
	}

}
