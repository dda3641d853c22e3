/// <summary>
/// Leaderboard platform that does nothing: initialization and score updates are no-ops, and every
/// leaderboard maps to an empty id.
/// </summary>
public class GenericLeaderboard : LeaderboardsWrapper.ILeaderboardPlatform
{
    public GenericLeaderboard()
    {
        
    }

    public void Initialize()
    {
    }

    public void UpdateLeaderboard(Leaderboard leaderboard, int score)
    {
    }

	public string GetLeaderboardId(Leaderboard leaderboard)
    {
        return string.Empty;
    }
}
