using UnityEngine;

/// <summary>
/// The menu's game actions, shared by the mobile menu and the item menu (ItemButton): start or
/// continue the game, wipe the progress, and the selection of the item menu, one selected item per
/// level, whose children open under it.
/// </summary>
public class StartMenuController : MonoBehaviour
{
	public static StartMenuController instance;

	private ItemButton[] selectedItems = new ItemButton[4];
	private ItemButton rollOverItem;
	private ItemButton languageItem;
	private bool isStarting;

	void Awake()
	{
		instance = this;
	}

	void Start()
	{
		// Back from the game, what the game scenes kept is cleared, so the next start begins anew.
		PersistentDataController.instance.GameCleanup();
		// The language items select the one of the current language.
		EventManager.Instance.QueueEvent(new ActivateLanguageItemEvent(LocalizationController.instance.currentLanguage));
	}

	void OnDestroy()
	{
		if (instance == this)
		{
			instance = null;
		}
	}

	/// <summary>
	/// Start and continue are the same way in: the intro, then the loading screen into the game,
	/// which resumes from the saved chapter when there is one.
	/// </summary>
	public void DoContinue()
	{
		if (isStarting)
		{
			return;
		}
		isStarting = true;
		TrophyController.instance.OnStartGame();
		EventManager.Instance.QueueEvent(new ChangeSceneEvent(3));
	}

	public void DoClearData()
	{
		PersistentDataController.instance.ClearAllPersistentData();
		EventManager.Instance.QueueEvent(new ClearDataEvent());
		FindObjectOfType<ShowStayedTimeText>().DoUpdateStayedTimeText();
		// The wiped game has no last session, so the time away counts again from now (the away clock shows zero).
		TimeController.instance.InitializeTimeAway();
	}

	public void SetDefaultLanguage(GameObject languageItemObject)
	{
		ItemButton item = languageItemObject.GetComponent<ItemButton>();
		if (languageItem != null && languageItem != item)
		{
			languageItem.Unselected();
		}
		languageItem = item;
	}

	public void OnItemRollOver(ItemButton item)
	{
		if (rollOverItem != null && rollOverItem != item)
		{
			rollOverItem.ForceRollOut();
		}
		rollOverItem = item;
	}

	public void OnItemRollOut(ItemButton item)
	{
		if (rollOverItem == item)
		{
			rollOverItem = null;
		}
	}

	/// <summary>
	/// The clicked item (already selected by itself) replaces the one selected on its level, whose
	/// children close; its own children open. A language item only moves the language selection.
	/// </summary>
	public void OnItemClicked(GameObject itemObject)
	{
		ItemButton item = itemObject.GetComponent<ItemButton>();
		if (item.isLanguageItem)
		{
			SetDefaultLanguage(itemObject);
			return;
		}

		ItemButton previous = selectedItems[item.level];
		if (previous != null && previous != item)
		{
			previous.HideChilds();
		}
		for (int i = item.level + 1; i < selectedItems.Length; i++)
		{
			selectedItems[i] = null;
		}
		selectedItems[item.level] = item;

		switch (item.itemID)
		{
			case StartMenuItemID.TEXT_SPEED_SLOW:
				GameSettings.instance.ChangeTextSpeed(GameSettings.TextSpeed.SLOWEST);
				break;
			case StartMenuItemID.TEXT_SPEED_NORMAL:
				GameSettings.instance.ChangeTextSpeed(GameSettings.TextSpeed.DEFAULT);
				break;
			case StartMenuItemID.TEXT_SPEED_FAST:
				GameSettings.instance.ChangeTextSpeed(GameSettings.TextSpeed.FAST);
				break;
		}

		if (item.hasChilds)
		{
			item.ShowChilds();
		}
	}

	/// <summary>
	/// Closes every open level of the item menu.
	/// </summary>
	public void ClickOnCollapsed()
	{
		for (int i = 0; i < selectedItems.Length; i++)
		{
			if (selectedItems[i] != null)
			{
				selectedItems[i].HideChilds();
				selectedItems[i] = null;
			}
		}
	}
}
