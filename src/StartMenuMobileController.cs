/*
 * Drives the mobile start menu. Selecting an item slides the other items off to the left, moves
 * the chosen one to itemActivePosition, brings in the back button and tells
 * MobileContentController to open that section; the back button reverses all of this.
 * isBusyMovingMenu rejects new clicks until the last tween or delayed call of a transition
 * finishes. Initialize, run by the singleton in Awake, prepares shared objects, clears saved data
 * after a finished game, records each item's starting Y for the return trip and fills the trophy
 * counters.
 */
using UnityEngine;
using DG.Tweening;
using I2.Loc;
using UnityEngine.UI;


public class StartMenuMobileController : MonoBehaviour {

	public static StartMenuMobileController instance;
	public ItemMobileButton[] items;
	public ItemContinueMobileButton continueButton;
	public ItemBackMobile backItem;
	public RectTransform backItemShowPosition;
	public RectTransform itemActivePosition;
	public Text endingsStatsText, roomsStatsText, objectsStatsText, versionText;
	public CanvasScaler canvasScaler;
	public GameObject loadNodesGO, loadChapterGO, exitGameGO;
	public GameObject leftMenuGO;
	public CanvasGroup clocksCanvasGroup;
	public GameObject mobileContentGO;
	private MobileContentController mobileContentController;
	float h;
	float SPEED;
	int totalItems;
	float backOriginalPosition;
	bool backHiddenPositionSet;
	MobileID activeItemID;
	GameObject activeItem;
	float[] itemYPositions;
	TrophyController trophyController;
	TrophyController.TrophyRuntimeData[] objectRuntime, roomRuntime, endingRuntime;
	int w;
	bool isDebugMenu;
	ItemMobileButton rollOverItem;
	bool isBusyMovingMenu;
	public bool isSectionShown;

	//INITIALIZATION
	void Awake () {

		// When another instance is already registered, a second menu destroys its own GameObject;
		// otherwise this one becomes the instance and initializes.
		if (FindObjectsOfType(typeof(StartMenuMobileController)).Length > 1 && instance != null) {
			if (instance != this) {
				Destroy (gameObject);
			}
		
		} else {
			instance = this;
			Initialize ();
		}

	}


	void Update() {
		// Holding 8 and pressing P toggles the debug flag and reapplies loader visibility.
		if (Input.GetKey(KeyCode.Alpha8) && Input.GetKeyDown (KeyCode.P)) {
			ToggleDebugMode ();
		}
	}

	private void ToggleDebugMode() {
		isDebugMenu = !isDebugMenu;
		UpdateLoadNodeVisibility ();
	}

	private void UpdateLoadNodeVisibility() {

		if (GameCompileProperties.instance.isPuzzleLoaderVisible) {
			loadNodesGO.SetActive (true);
		} else {
			loadNodesGO.SetActive (false);
		}

		if (GameCompileProperties.instance.isChapterLoaderVisible) {
			loadChapterGO.SetActive (true);
		} else {
			loadChapterGO.SetActive (false);
		}

		// The exit entry is hidden on every call, whatever the settings say.
		exitGameGO.SetActive (false);

		//UBICAMOS LOS ITEMS QUE SERÁN NECESARIO MOVER EN Y PARA CENTRARLOS
		foreach (ItemMobileButton item in items) {
			// Lowers each item's anchored Y by 50 units on each call.
			RectTransform rect = item.gameObject.GetComponent<RectTransform> ();
			float finalY = rect.anchoredPosition.y - 50;
			rect.anchoredPosition = new Vector2 (rect.anchoredPosition.x, finalY);

		}

	}




	void Initialize () {

		if (GameObject.FindGameObjectWithTag ("GeneralController") == null) {
			// Loads a GeneralController prefab only if no object with that tag exists in the
			// scene.
			Instantiate (Resources.Load ("Prefabs/Debug/GeneralController"));
		}

        Debug.Log("1 StartMenuMobileController - Initialize");

        if (PlatformsWrapper.instance != null)
        {
            int isGameFinished = PlayerPrefsUtils.RetrieveIsGameFinished();

            // A stored finished-game flag of 1 is reset to 0 and all persistent data is cleared;
            // this check runs only when PlatformsWrapper has an instance.
            if (isGameFinished == 1)
            {
                PlayerPrefsUtils.StoreIsGameFinished(0);
                PersistentDataController.instance.ClearAllPersistentData();
            }
        }
        
        Debug.Log("2 StartMenuMobileController - Initialize");

        if (GameCompileProperties.instance.isPuzzleLoaderVisible) {
			isDebugMenu = true;
		} else {
			isDebugMenu = false;
		}

		UpdateLoadNodeVisibility ();
        
        Debug.Log("3 StartMenuMobileController - Initialize");
        h = Screen.height;
		w = Screen.width;
		SPEED = 0.5f;
		totalItems = items.Length;
		mobileContentController = gameObject.GetComponent<MobileContentController> ();
		Debug.Log ("START mobileContentController " + mobileContentController);
		// Recorded before any menu movement so that OnBackItemMobileClicked can return the active
		// item to its original Y by index.
		itemYPositions = new float[totalItems];

		for (int i = 0; i < totalItems; i++) {
			ItemMobileButton item = items [i];
			itemYPositions [i] = item.transform.localPosition.y;
		}


		trophyController = GameSettings.instance.GetComponent<TrophyController> ();
		UpdateTrophies ();
		versionText.text = "Build " + Application.version;
	}

	void UpdateTrophies () {
		objectRuntime = trophyController.GetTrophiesForObjectCategory ();
		roomRuntime = trophyController.GetTrophiesForRoomCategory ();
		endingRuntime = trophyController.GetTrophiesForEndingCategory ();
		UpdateTextStats (objectRuntime, objectsStatsText, trophyController.totalObjects);
		UpdateTextStats (roomRuntime, roomsStatsText, trophyController.totalRooms);
		UpdateTextStats (endingRuntime, endingsStatsText, trophyController.totalEndings);
	}

	/// <summary>
	/// Counts the achieved entries and writes "achieved / total", taking total from the caller
	/// rather than the list length. For example, 3 achieved entries with total 10 gives "3 / 10". A
	/// null list leaves the text unchanged, and an empty list shows "0 / total".
	/// </summary>
	public void UpdateTextStats(TrophyController.TrophyRuntimeData[] trophyDataList, Text statsText, int total) {
		if (trophyDataList != null) {
			int totalList = trophyDataList.Length;
			int achievedCount = 0;

			if (totalList > 0) {
				for (int j = 0; j < totalList; j++) {
					var trophyData = trophyDataList [j];
					var isAchieved = trophyData.isAchieved;

					if (isAchieved) {
						achievedCount += 1;
					}
				}
			}

			statsText.text = achievedCount.ToString () + " / " + total.ToString ();
		}
	}

	public void OnItemRollOver (ItemMobileButton itemMobileButton ) {
		// Only one regular item is highlighted at a time, because the previous roll-over target is
		// rolled out before the new one is rolled over.
		if (rollOverItem != null) {
			rollOverItem.DoRollOut ();
		}
		rollOverItem = itemMobileButton;
		rollOverItem.DoRollOver ();

		GeneralAudioHolder.instance.PlayEffect ("itemMenu_RollOver", 1f, false, 1f);
	}

	public void OnItemRollOut (ItemMobileButton itemMobileButton) {
		// The selected item keeps its highlight when the pointer leaves it.
		if (itemMobileButton.gameObject != activeItem) {
			itemMobileButton.DoRollOut ();
		}
	}

	public void OnItemRollOverContinue (ItemContinueMobileButton itemMobileButton) {
		// Clearing rollOverItem here means the next regular roll-over has nothing to roll out.
		if (rollOverItem != null) {
			rollOverItem.DoRollOut ();
			rollOverItem = null;
		}
		itemMobileButton.DoRollOver ();

		GeneralAudioHolder.instance.PlayEffect ("itemMenu_RollOver", 1f, false, 1.3f);

	}

	public void OnItemRollOutContinue (ItemContinueMobileButton itemMobileButton) {
		itemMobileButton.DoRollOut ();
	}

	public void OnRollOverLogin (LoginMobileButton loginButton) {
		if (rollOverItem != null) {
			rollOverItem.DoRollOut ();
			rollOverItem = null;
		}
		loginButton.DoRollOver ();

		GeneralAudioHolder.instance.PlayEffect ("itemMenu_RollOver", 1f, false, 1.3f);

	}

	public void OnRollOutLogin (LoginMobileButton loginButton) {
		loginButton.DoRollOut ();
	}

	public void OnItemMobileClicked (GameObject itemMobileClicked) {
		// Clicks during a transition are dropped; OnTransitionComplete clears the flag when the
		// back item finishes sliding in.
		if (isBusyMovingMenu) {
			Debug.Log ("Is Busy Moving!!!");
			return;
		}

		isSectionShown = true;
		isBusyMovingMenu = true;

		if (activeItem != null) {
			ItemMobileButton itemMobileD = activeItem.GetComponent<ItemMobileButton> ();
			itemMobileD.DoUnSelected ();
		}

		//SELECCIONAMOS EL ITEM QUE HEMOS CLICADO

		ItemMobileButton itemMobile = itemMobileClicked.GetComponent<ItemMobileButton> ();
		activeItemID = itemMobile.itemID;

		activeItem = itemMobileClicked;
		itemMobile.DoSelected ();

		Debug.Log ("mobileContentController " + mobileContentController);
		Debug.Log ("activeItemID " + activeItemID);
		mobileContentController.OnItemClicked (activeItemID);

		float scaleFactor = canvasScaler.scaleFactor;
		float movY = itemActivePosition.localPosition.y;
			

		float delayItem;
		float speedItem;
		float xMoveOut;

		int count = 0;
		// The chosen item starts moving 0.5 s after the click and moves for SPEED (0.5 s).
		activeItem.transform.DOLocalMoveY (movY, SPEED).SetEase (Ease.OutCirc).SetDelay (0.5f);

		for (int i = 0; i < totalItems; i++) {
			ItemMobileButton item = items [i];

			if (item.itemID != activeItemID) {
			
				xMoveOut = -90;
				// Later items take longer to leave: item 0 takes 0.75 s and item 3 takes 1.2 s.
				speedItem = SPEED + 0.25f + i * 0.15f;
				delayItem = 0;

				count++;
				item.transform.DOLocalMoveX (xMoveOut, speedItem).SetEase (Ease.OutCubic).SetDelay(delayItem);
				item.disableItem ();

			}

		}

		continueButton.Hide ();
		clocksCanvasGroup.DOFade (0, SPEED);

		delayItem = 0.7f;

		//calculamos la posicion x para esconder el returnButton
		float xMoveBack = -w / 2f / scaleFactor + -40;
		// The back item's target is the x of backItemShowPosition.
		xMoveBack = backItemShowPosition.localPosition.x;

		Debug.Log ("backShowPosition " + xMoveBack);

		// The hidden x is recorded only on the first click, before any tween has moved the back
		// item, so later clicks never store the shown position.
		if (!backHiddenPositionSet) {
			backHiddenPositionSet = true;
			backOriginalPosition = backItem.transform.localPosition.x;
		}
		// With the 0.7 s delay and 0.5 s duration, the menu unlocks 1.2 s after the click.
		backItem.transform.DOLocalMoveX (xMoveBack, SPEED).SetEase (Ease.OutCubic).SetDelay (delayItem).OnComplete (OnTransitionComplete);

	}

	void OnTransitionComplete() {
		isBusyMovingMenu = false;
	}

	public void OnBackItemMobileClicked () {
		Debug.Log ("Back Button Pressed");

		if (isBusyMovingMenu) {
			return;
		}

		isBusyMovingMenu = true;
		isSectionShown = false;

		float movY, xMove, delay;
		float delayTotal = 0;
			
		for (int i = 0; i < totalItems; i++) {

			ItemMobileButton item = items [i];

			if (item.itemID != activeItemID) {

				// Non-active items slide back to x 25 with staggered delays of 0.5 + i × 0.05 s
				// and are enabled again with the same delay.
				xMove = 25;

				float speedItem = SPEED + i * 0.1f;
				delay = 0.5f + i * 0.05f;
				item.transform.DOLocalMoveX (xMove, SPEED).SetEase (Ease.OutCubic).SetDelay(delay);
				item.enableItem (delay);

				// delayTotal keeps the largest delay so the unlock waits for the last item. For
				// example, if item 4 is the last non-active one, its delay is 0.7 s and the menu
				// unlocks at 1.2 s.
				if (delay > delayTotal) {
					delayTotal = delay;
				}
			} else {
				movY = itemYPositions [i];
				activeItem.transform.DOLocalMoveY (movY, SPEED).SetEase (Ease.OutCirc);
				ItemMobileButton itemMobile = activeItem.GetComponent<ItemMobileButton> ();
				itemMobile.resetIconImage ();
			}
		}


		// The true argument makes the delayed call ignore Time.timeScale.
		DG.Tweening.DOVirtual.DelayedCall (delayTotal + SPEED, OnTransitionComplete, true);


		continueButton.Show ();
			
		clocksCanvasGroup.DOFade (1, SPEED);

		Debug.Log ("POST backOriginalPosition " + backOriginalPosition);

		backItem.transform.DOLocalMoveX (backOriginalPosition, SPEED).SetEase (Ease.OutCubic);

		mobileContentController.OnBack ();
	}

}
