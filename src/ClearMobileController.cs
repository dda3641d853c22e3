/*
 * Drives a panel that asks whether to clear game data. Start registers the panel with each item,
 * hides the items, hooks an optional warning dialog and sets a localized title. Activate shows the
 * items and fades the panel in after a delay. Clicking the YES item opens the warning dialog if
 * one is assigned; otherwise it clears data through StartMenuController and fades out. A "YES"
 * decision from the dialog does the same, and the NO item triggers the back item's click.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ClearMobileController : MonoBehaviour, IContentMobileController{
	public ItemContentMobile[] items;
	public ItemBackMobile itemBackMobile;
	public WarningResetGame warningResertGame;

	public Text titleText;
	 
	private CanvasGroup canvasGroup;

	private int totalItems;

	private StartMenuItemID selectedItemID;


	/// <summary>
	/// Fade duration in seconds; only the fade-in waits DELAY first.
	/// </summary>
	private float SPEED = 0.5f;
	private float DELAY = 0.75f;

	// Use this for initialization
	void Start () {
		canvasGroup = this.gameObject.GetComponent<CanvasGroup>();
		totalItems = items.Length;

		for (int i = 0; i < totalItems; i++) {
			ItemContentMobile item = items[i];
			item.AddController(this);
			item.gameObject.SetActive(false);
		}

		if (this.warningResertGame != null) {
			this.warningResertGame.callback = this.onWarningResetGameCallback;
		}

		if (this.titleText != null) {
			this.titleText.text = I2.Loc.LocalizationManager.GetTermTranslation("UI/[RESET_GAME_PROGRESS]") + " ("+ I2.Loc.LocalizationManager.GetTermTranslation("UI/[LOCAL_DATA]") +")";
		}
	}

	private void onWarningResetGameCallback (string decisionID)
	{
		if (decisionID == "YES") {
			StartMenuController.instance.DoClearData();
			this.Deactivate ();
		} else {

		}
	}
	
	public void Activate () {
		for (int i = 0; i < totalItems; i++) {
			ItemContentMobile item = items[i];
			item.gameObject.SetActive(true);
		}
		// canvasGroup is fetched in Start, so Activate must not run before Start.
		canvasGroup.DOFade(1, SPEED).SetDelay(DELAY);
	}
	
	public void Deactivate () {
		canvasGroup.DOFade(0, SPEED);
	}

	public void OnClicked(GameObject gameObject){
		StartMenuItemID itemID = gameObject.GetComponent<ItemContentMobile> ().itemID;
		selectedItemID = itemID;
		switch (this.selectedItemID) {
		case StartMenuItemID.YES:
			if (warningResertGame != null) {
				this.warningResertGame.Show ();
				// Breaking here leaves the clearing to the dialog's "YES" decision.
				break;
			}
			StartMenuController.instance.DoClearData();
			this.Deactivate ();
			break;
		case StartMenuItemID.NO:
			this.itemBackMobile.DoClick();
			break;
		default:
			break;
		}

	}

	private void DisableItems(){
		for (int i = 0; i < totalItems; i++) {
			ItemContentMobile item = items[i];
			item.gameObject.SetActive(false);
		}
	}


	

	
	
}
