using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The stats scene between chapters: the chapter ended, the time stayed and away, and the rooms,
/// objects and endings found. Its continue button (or the pad's confirm) ends the scene, and the
/// story goes on.
/// </summary>
public class StatsViewController : MonoBehaviour
{
	public static StatsViewController instance;

	public Text chapterText;
	public Text stayedTimeText;
	public Text awayTimeText;
	public Text roomsText;
	public Text objectsText;
	public Text endingsText;

	private bool isEnded;

	void Awake()
	{
		instance = this;
	}

	public void PrepareStatsView(string chapterTitle)
	{
		chapterText.text = chapterTitle.Replace("_", " ");
		TimeController time = TimeController.instance;
		stayedTimeText.text = Utils.TotalSecondsToFormattedTime(time.stayedHours * 3600 + time.stayedMinutes * 60 + time.stayedSeconds);
		awayTimeText.text = Utils.TotalSecondsToFormattedTime(PlayerPrefsUtils.RetrieveTotalTimeAway());

		TrophyController trophies = TrophyController.instance;
		roomsText.text = CountAchieved(trophies.GetTrophiesForRoomCategory()) + " / " + trophies.totalRooms;
		objectsText.text = CountAchieved(trophies.GetTrophiesForObjectCategory()) + " / " + trophies.totalObjects;
		endingsText.text = CountAchieved(trophies.GetTrophiesForEndingCategory()) + " / " + trophies.totalEndings;
	}

	public void ContinueButtonPressed()
	{
		if (isEnded)
		{
			return;
		}
		isEnded = true;
		GeneralAudioHolder.instance.PlayEffect("itemMenu_Select");
		FlowController.instance.TriggerStatsViewEnd();
	}

	private static int CountAchieved(TrophyController.TrophyRuntimeData[] trophies)
	{
		int achieved = 0;
		if (trophies != null)
		{
			foreach (TrophyController.TrophyRuntimeData trophy in trophies)
			{
				if (trophy.isAchieved)
				{
					achieved++;
				}
			}
		}
		return achieved;
	}
}
