// The chat's other tabs and screens (scenes 5 and 6, built with the chat by ChatObjects): the chat and inventory tabs
// with the list of items owned, the item description over the screen, the bonding and trust screen opened from the
// webcam, and the stay/away clock.
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
	public static partial class Scenes
	{
		/// <summary>The tabs and screens beside the chat panel, wired into the chat and its gamepad handler.</summary>
		public static void ChatTabs(GameObject canvas, GameObject chatPanel, Transform webcam, UserInterfaceController chat, ChatScreenInputHandler pad)
		{
			// the tabs: the inventory tab shows once an item is owned, with its label and the new sign
			GameObject chatTab = UI("ChatTab", canvas.transform);
			chatTab.AddComponent<Image>().sprite = new Sprite("tab_chat");
			GameObject inventoryTab = UI("InventoryTab", canvas.transform);
			inventoryTab.AddComponent<Image>().sprite = new Sprite("tab_inventory");
			TabButtonsScript tabs = inventoryTab.AddComponent<TabButtonsScript>();
			tabs.chatButton = chatTab.AddComponent<Button>();
			tabs.inventoryButton = inventoryTab.AddComponent<Button>();
			tabs.chatPanel = chatPanel;
			tabs.inventoryPanel = UI("InventoryPanel", canvas.transform);
			chat.inventoryButton = tabs.inventoryButton;

			InventoryController inventory = Make("InventoryController", canvas.transform.parent).AddComponent<InventoryController>();
			inventory.tabScript = tabs;
			inventory.inventoryButton = inventoryTab;
			inventory.chatPanelImage = chatPanel.GetComponent<Image>();
			inventory.tab1 = new Sprite("chat_panel_items");
			inventory.tabNoItems = new Sprite("chat_panel");
			inventory.itemsLabel = ChatText("ItemsLabel", inventoryTab.transform, 40).gameObject;
			inventory.itemsLabel.GetComponent<Text>().text = "ITEMS";
			inventory.newSignGO = UI("NewSign", inventoryTab.transform);
			inventory.newSignGO.AddComponent<Image>().sprite = new Sprite("new_item");
			inventory.newSignGO.SetActive(false);
			// the art of each item, as its asset holds it (item n is asset n + 1)
			inventory.itemAssetArray = new InventoryController.ItemAsset[50];
			for (int i = 0; i < 49; i++)
			{
				ItemInventory item = Resources.Load<ItemInventory>("ScriptedData/InventoryObjects/INVENTORY_ITEM " + (i + 1));
				inventory.itemAssetArray[i] = new InventoryController.ItemAsset { thumbImage = item.thumbImage, bigImage = item.bigImage };
			}
			tabs.chatButton.onClick.AddListener(tabs.ChatButtonPressed);
			tabs.inventoryButton.onClick.AddListener(tabs.InventoryButtonPressed);

			InventoryLoopVerticalScrollRect items = UI("ItemsScroll", tabs.inventoryPanel.transform).AddComponent<InventoryLoopVerticalScrollRect>();
			Size(items.gameObject, 180, 200);
			items.content = (RectTransform)UI("Content", items.transform).transform;
			items.content.anchorMin = new Vector2(0, 1);
			items.content.anchorMax = new Vector2(1, 1);
			items.content.pivot = new Vector2(0.5f, 1);
			items.cellPrefab = Engine.BuildPrefab(ItemCell);
			inventory.inventoryScrollRect = items;
			tabs.inventoryPanel.SetActive(false);

			// the description of one item, over the whole screen; its close button goes back
			ItemDescriptionController description = UI("ItemDescription", canvas.transform).AddComponent<ItemDescriptionController>();
			description.ScreenCanvas_CODE = canvas.GetComponent<Canvas>();
			description.backgroundImage = description.gameObject.AddComponent<Image>();
			description.backgroundImage.sprite = new Sprite("item_description_background");
			description.nameGO = ChatText("Name", description.transform, 120).gameObject;
			description.descriptionGO = ChatText("Description", description.transform, 120).gameObject;
			description.imageGO = UI("Image", description.transform);
			description.imageGO.AddComponent<Image>();
			description.closeImageGO = UI("CloseItemButton", description.transform);
			description.closeImageGO.AddComponent<Image>().sprite = new Sprite("close");
			description.closeImageGO.AddComponent<Button>().onClick.AddListener(description.HideDescription);
			Auto(description);
			description.gameObject.SetActive(false);
			inventory.descriptionController = description;

			// bonding and trust, opened from the webcam's button, whose halo calls until it is first opened
			GameObject bondingScreen = UI("BondingScreen", canvas.transform);
			BondingController bonding = bondingScreen.AddComponent<BondingController>();
			bonding.bondingAnchor = bondingScreen;
			bonding.bondingLabel = ChatText("BondingLabel", bondingScreen.transform, 120);
			bonding.bondingLabel.text = "BONDING:";
			bonding.bondingTracker = UI("BondingBar", bondingScreen.transform).AddComponent<Image>();
			bonding.bondingTracker.sprite = new Sprite("bonding_bar");
			bonding.handsGO = UI("Hands", bondingScreen.transform);
			bonding.handsAnimator = Hands(bonding);
			BondingLiquidsController mood = UI("Mood", bondingScreen.transform).AddComponent<BondingLiquidsController>();
			mood.liquidsLabelText = ChatText("MoodLabel", mood.transform, 120);
			mood.liquidsLabelText.text = "MOOD:";
			TrustController trust = UI("Trust", bondingScreen.transform).AddComponent<TrustController>();
			trust.trustLabel = ChatText("TrustLabel", trust.transform, 120);
			trust.trustLabel.text = "TRUST:";
			trust.canvasScaler = canvas.GetComponent<CanvasScaler>();
			trust.graphElement = Engine.BuildPrefab(() => { GameObject g = UI("TrustLine"); g.AddComponent<Image>(); return g; });
			Auto(trust);
			Button closeBonding = UI("CloseBondingButton", bondingScreen.transform).AddComponent<Button>();
			bonding.closeImage = closeBonding.gameObject.AddComponent<Image>();
			bonding.closeImage.sprite = new Sprite("close");
			closeBonding.onClick.AddListener(bonding.HideBonding);
			bondingScreen.SetActive(false);
			Button openBonding = UI("BondingButton", webcam).AddComponent<Button>();
			openBonding.gameObject.AddComponent<Image>().sprite = new Sprite("bonding");
			openBonding.onClick.AddListener(bonding.ShowBonding);
			bonding.bondingLiquidsHalo = UI("BondingHalo", openBonding.transform);
			bonding.bondingLiquidsHalo.AddComponent<Image>().sprite = new Sprite("bonding_liquids");
			chat.bondingLiquids = bonding.bondingLiquidsHalo;
			chat.bondingController = bonding;

			// the clock of the time stayed, switched to the time away by its button
			PixelArtTimerController timer = UI("StayTimer", webcam).AddComponent<PixelArtTimerController>();
			timer.numbersSprites = new Sprite[10];
			for (int i = 0; i < 10; i++) timer.numbersSprites[i] = new Sprite("digit_" + i);
			Auto(timer);
			timer.gameObject.AddComponent<Image>().sprite = timer.stayTimeBackground;
			foreach (GameObject digit in new[] { timer.hoursDecimal, timer.hoursNumeral, timer.minutesDecimal, timer.minutesNumeral, timer.secondsDecimal, timer.secondsNumeral, timer.dots_1, timer.dots_2 })
				digit.AddComponent<Image>().sprite = digit.name.StartsWith("dots") ? new Sprite("dots") : null;
			TimerToggleButton stay = UI("StayButton", webcam).AddComponent<TimerToggleButton>();
			stay.timerController = timer;
			stay.gameObject.AddComponent<Image>().sprite = new Sprite("stay_away");
			stay.gameObject.AddComponent<Button>().onClick.AddListener(stay.TimerPressed);

			pad.bondingScreen = bondingScreen;
			pad.inventoryPanelScreen = tabs.inventoryPanel;
			pad.itemDescriptionScreen = description.gameObject;
			pad.bondingController = bonding;
			pad.inventoryScroll = items;
			pad.itemDescriptionController = description;
			pad.bondingButton = openBonding.gameObject.AddComponent<ShowInterlude>();
			pad.stayButton = stay;
			pad.showChatPanelButton = tabs;
			pad.showInventoryPanelButton = tabs;
		}

		/// <summary>One item of the inventory list: its thumbnail on a background, pressed to see its description.</summary>
		static GameObject ItemCell()
		{
			GameObject cell = UI("ItemCell");
			Size(cell, 30, 32);
			InventoryItemIndexCallback callback = cell.AddComponent<InventoryItemIndexCallback>();
			callback.backgroundImage = cell.AddComponent<Image>();
			callback.backgroundImage.sprite = new Sprite("item_background");
			callback.itemImage = UI("ItemImage", cell.transform).AddComponent<Image>();
			callback.highlightImage = UI("Highlight", cell.transform).AddComponent<Image>();
			callback.highlightImage.sprite = new Sprite("item_highlight");
			// the list's debug label ("Item n, State = ..."), off as the list shows it
			callback.text = ChatText("Text", cell.transform, 30);
			callback.text.enabled = false;
			Auto(callback);
			cell.AddComponent<Button>().onClick.AddListener(callback.ItemButtonPressed);
			return cell;
		}

		/// <summary>The hands of the bonding screen: their clip runs through the levels, and at each level's frame its
		/// animation event tells the bonding screen, which stops the hands at the level reached.</summary>
		static Animator Hands(BondingController bonding)
		{
			HandsEvents events = bonding.handsGO.AddComponent<HandsEvents>();
			events.bondingController = bonding;
			Image image = bonding.handsGO.AddComponent<Image>();
			RuntimeAnimatorController controller = new RuntimeAnimatorController("Hands");
			for (int level = 1; level <= 5; level++)
			{
				BONDING_STATES state = (BONDING_STATES)System.Enum.Parse(typeof(BONDING_STATES), "LEVEL_" + level);
				Sprite frame = new Sprite("hands_level_" + level);
				controller.AddState("Hands" + level, 0.2f, false, level < 5 ? "Hands" + (level + 1) : null, a => { image.sprite = frame; events.OnAnimationReachedFrame(state); });
			}
			Animator animator = bonding.handsGO.AddComponent<Animator>();
			animator.runtimeAnimatorController = controller;
			return animator;
		}
	}
}
