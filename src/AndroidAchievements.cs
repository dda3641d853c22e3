using UnityEngine;
using UnityEngine.SocialPlatforms;

/// <summary>
/// Achievements through the platform's social service (Social). The ids are the enum names. The
/// count of completed ones is read again after each report.
/// </summary>
public class AndroidAchievements : AchievementsWrapper.IAchievementPlatform
{
	int totalAchievements;

	public void Initialize()
	{
		DoGetAllAchievements();
	}

	void DoGetAllAchievements()
	{
		Social.LoadAchievements((IAchievement[] achievements) =>
		{
			// Counted again from zero, so it reflects the latest list.
			totalAchievements = 0;
			foreach (IAchievement achievement in achievements)
			{
				if (achievement.completed)
				{
					totalAchievements++;
				}
			}

			AchievementsWrapper.Instance.OnTotalAchievementsUpdateEvent(new TotalAchievementsUpdateEvent(totalAchievements));
		});
	}

	public int GetAchievementsCompleted()
	{
		return totalAchievements;
	}

	public string GetAchievementId(Achievement achievement)
	{
		return achievement.ToString();
	}

	/// <summary>
	/// percent is the progress, 100 completes the achievement. Nothing is sent while no player is
	/// signed in.
	/// </summary>
	public void UpdateAchievement(Achievement achievement, uint percent)
	{
		if (!Social.localUser.authenticated)
		{
			return;
		}

		Social.ReportProgress(GetAchievementId(achievement), percent, (bool success) =>
		{
			if (success)
			{
				DoGetAllAchievements();
			}
		});
	}
}
