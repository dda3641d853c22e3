/// <summary>
/// Wrapper class for sharing code between platforms w/r/t leaderboards.
/// </summary>
public class LeaderboardsWrapper
{
	private static LeaderboardsWrapper _instance;
	/// <summary>
	/// Singleton instance
	/// </summary>
	public static LeaderboardsWrapper Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new LeaderboardsWrapper();
			}
			return _instance;
		}
	}

	private ILeaderboardPlatform current;

	private LeaderboardsWrapper()
	{
		// The phones report through the social service (iOSLeaderboard goes through Social);
		// every other platform falls back to GenericLeaderboard.
		Platform platformType = PlatformsWrapper.instance != null ? PlatformsWrapper.instance.platformType : Platform.ANDROID;
		if (platformType == Platform.ANDROID || platformType == Platform.iOS)
		{
			current = new iOSLeaderboard();
		}
		else
		{
			current = new GenericLeaderboard();
		}
		current.Initialize();
	}

	/// <summary>
	/// Sends a score to a leaderboard (the menu calls it by this name).
	/// </summary>
	public void UpdateAchievement(Leaderboard leaderboard, int score)
	{
		current.UpdateLeaderboard(leaderboard, score);
	}

	/// <summary>
	/// Interface for platform-specific leaderboards
	/// </summary>
	public interface ILeaderboardPlatform
	{
		void Initialize();
		void UpdateLeaderboard(Leaderboard leaderboard, int score);
		string GetLeaderboardId(Leaderboard leaderboard);
	}
}
