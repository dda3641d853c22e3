using UnityEngine;

/// <summary>
/// Wrapper class for sharing code between platforms w/r/t achievements. It keeps the number of
/// achievements completed and unlocks the one for collecting all the others.
/// </summary>
public class AchievementsWrapper
{
	private static AchievementsWrapper _instance;
	/// <summary>
	/// Singleton instance
	/// </summary>
	public static AchievementsWrapper Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new AchievementsWrapper();
			}
			return _instance;
		}
	}

	/// <summary>
	/// Every achievement but Collect_All_Achievements itself and Test.
	/// </summary>
	private const int ACHIEVEMENTS_FOR_MOGUL = (int)Achievement.AchievementID_Collect_All_Achievements;

	private IAchievementPlatform current;

	private AchievementsWrapper()
	{
		current = new AndroidAchievements();
	}

	/// <summary>
	/// Reads the achievements of the signed-in player; the count arrives through
	/// OnTotalAchievementsUpdateEvent.
	/// </summary>
	public void Initialize()
	{
		current.Initialize();
	}

	/// <summary>
	/// Signs the player in to the social service, then reads his achievements.
	/// </summary>
	public void Authenticate()
	{
		Social.localUser.Authenticate((bool success) =>
		{
			if (success)
			{
				Initialize();
			}
		});
	}

	public void UpdateAchievement(Achievement achievement, uint percent)
	{
		current.UpdateAchievement(achievement, percent);
	}

	public int GetAchievementsCompleted()
	{
		return current.GetAchievementsCompleted();
	}

	/// <summary>
	/// Unlocks Collect_All_Achievements once all the others are completed.
	/// </summary>
	public void CheckMogulAchievement(int achievementsCompleted)
	{
		if (achievementsCompleted >= ACHIEVEMENTS_FOR_MOGUL)
		{
			UpdateAchievement(Achievement.AchievementID_Collect_All_Achievements, 100);
		}
	}

	/// <summary>
	/// Called by the platforms when they know a new count.
	/// </summary>
	public void OnTotalAchievementsUpdateEvent(TotalAchievementsUpdateEvent e)
	{
		if (EventManager.Instance != null)
		{
			EventManager.Instance.QueueEvent(e);
		}
		CheckMogulAchievement(e.totalAchievementsCompleted);
	}

	/// <summary>
	/// Interface for platform-specific achievements
	/// </summary>
	public interface IAchievementPlatform
	{
		void Initialize();
		int GetAchievementsCompleted();
		string GetAchievementId(Achievement achievement);
		void UpdateAchievement(Achievement achievement, uint percent);
	}
}
