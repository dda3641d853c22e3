/// <summary>
/// Two leaderboard ids, one for time away and one for time stayed.
/// </summary>
public enum Leaderboard
{
	Leaderboard_Time_Away,
	Leaderboard_Time_Stayed
}
