/*
 * Leaderboard backend that reports scores through Unity's Social API. It translates each
 * Leaderboard value to a string id and logs the outcome in OnReportScore.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Gamelogic.Extensions;

public class iOSLeaderboard : LeaderboardsWrapper.ILeaderboardPlatform
{
    public iOSLeaderboard()
    {
        
    }

    public void Initialize()
    {
    }

    public void UpdateLeaderboard(Leaderboard leaderboard, int score)
    {
        Social.ReportScore(score, GetLeaderboardId(leaderboard), OnReportScore);
	}

    public string GetLeaderboardId(Leaderboard leaderboard)
    {
        switch (leaderboard)
        {
            case Leaderboard.Leaderboard_Time_Away:
                return "time_away";
            case Leaderboard.Leaderboard_Time_Stayed:
                return "time_stayed";
        }

        // Any other Leaderboard value yields an empty id, which UpdateLeaderboard still passes to
        // ReportScore.
        return string.Empty;
    }

    private void OnReportScore(bool result)
    {
        // handle success or failure
        if (result)
        {
			Debug.Log("score submission successful");
		}
		else
		{
			Debug.Log("score submission failed");
		}
    }
}
