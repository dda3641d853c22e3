using UnityEngine;

/// <summary>
/// The death menu: exit asks again (yes goes back to the menu, no closes the question), restart
/// wipes the progress and starts the game anew.
/// </summary>
public class DeathMenuController : MonoBehaviour
{
	public static DeathMenuController instance;

	public DeathMenuChilds exitChilds;

	private bool isLeaving;

	void Awake()
	{
		instance = this;
	}

	public void OnItemClicked(GameObject itemObject)
	{
		if (isLeaving)
		{
			return;
		}

		switch (itemObject.GetComponent<ItemDeathButton>().itemID)
		{
			case DeathMenuItemID.EXIT:
				exitChilds.ShowChilds();
				break;
			case DeathMenuItemID.EXIT_NO:
			case DeathMenuItemID.BACK:
				exitChilds.HideChilds();
				break;
			case DeathMenuItemID.EXIT_YES:
				isLeaving = true;
				PersistentDataController.instance.QuitPlayingCallback();
				break;
			case DeathMenuItemID.RESTART:
				isLeaving = true;
				AnalyticsController.instance.RestartGame();
				PersistentDataController.instance.ClearAllPersistentData();
				EventManager.Instance.QueueEvent(new ChangeSceneEvent(3));
				break;
			case DeathMenuItemID.CONTINUE:
				isLeaving = true;
				RestartButton.RestartCurrentChapter();
				break;
		}
	}
}
