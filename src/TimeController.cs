using System;
using UnityEngine;

/// <summary>
/// The clock the game trusts, and the counters of the time stayed (playing) and the time away.
/// Network time is asked nowhere here, so internetTimeAvailable stays false and GetSecureNow runs
/// on the machine's clock read at start, advanced by the engine's own time: changing the machine's
/// clock while the game runs does not move it, nor can "now" fall before the last session's end.
/// </summary>
public class TimeController : MonoBehaviour
{
	public static TimeController instance;

	[HideInInspector] public bool internetTimeAvailable;

	[HideInInspector] public int stayedHours;
	[HideInInspector] public int stayedMinutes;
	[HideInInspector] public int stayedSeconds;

	/// <summary>
	/// Final score of the time away (TimeController.GetFinalPunctuation): the less time away in
	/// the whole game, the more points; added to the bonding score for the ending.
	/// </summary>
	private static readonly int[] AWAY_HOURS_LIMITS = { 2, 8, 24, 48 };
	private static readonly int[] AWAY_PUNCTUATIONS = { 25, 20, 15, 10, 5 };

	private DateTime clockAtStart;
	private float engineTimeAtStart;

	private bool countingTimeStayed;
	private float stayedSecondFraction;

	private bool countingTimeAway;
	private DateTime awayStart;
	private float awaySecondFraction;

	private void Awake()
	{
		if (FindObjectsOfType(typeof(TimeController)).Length > 1 && instance != null)
		{
			if (instance != this)
			{
				Destroy(this.gameObject);
			}
			return;
		}

		instance = this;
		DontDestroyOnLoad(this.gameObject);

		internetTimeAvailable = false;
		clockAtStart = DateTime.Now;
		engineTimeAtStart = Time.realtimeSinceStartup;

		LoadTimeStayed();
	}

	private void Update()
	{
		if (countingTimeStayed)
		{
			stayedSecondFraction += Time.deltaTime;
			while (stayedSecondFraction >= 1f)
			{
				stayedSecondFraction -= 1f;
				AddStayedSecond();
			}
		}

		if (countingTimeAway)
		{
			awaySecondFraction += Time.deltaTime;
			if (awaySecondFraction >= 1f)
			{
				awaySecondFraction %= 1f;
				EventManager.Instance.QueueEvent(new UpdateAwayTimeEvent(GetTotalTimeAway()));
			}
		}
	}

	/// <summary>
	/// Never before the end of the last session, so setting the machine's clock back between
	/// sessions gives no negative time away.
	/// </summary>
	public DateTime GetSecureNow()
	{
		DateTime now = clockAtStart.AddSeconds(Time.realtimeSinceStartup - engineTimeAtStart);

		string lastSessionEndDate = PlayerPrefsUtils.RetrieveLastSessionEndDate();
		if (lastSessionEndDate != PlayerPrefsKeys.STRING_KEY_NOT_SET)
		{
			DateTime lastSessionEnd = DateTime.FromBinary(Convert.ToInt64(lastSessionEndDate));
			if (now < lastSessionEnd)
			{
				now = lastSessionEnd;
			}
		}
		return now;
	}

	#region Time stayed
	/// <summary>
	/// Counts on from the stored total; a counter already running keeps its seconds.
	/// </summary>
	public void ResumeTimeStayed()
	{
		if (!countingTimeStayed)
		{
			LoadTimeStayed();
			stayedSecondFraction = 0f;
		}
		countingTimeStayed = true;
		countingTimeAway = false;
	}

	public void StopCountingTimeStayed()
	{
		countingTimeStayed = false;
	}

	private void LoadTimeStayed()
	{
		int totalSeconds = PlayerPrefsUtils.RetrieveTotalTimeStayed();
		stayedHours = totalSeconds / 3600;
		stayedMinutes = (totalSeconds % 3600) / 60;
		stayedSeconds = totalSeconds % 60;
	}

	private void AddStayedSecond()
	{
		stayedSeconds++;
		if (stayedSeconds == 60)
		{
			stayedSeconds = 0;
			stayedMinutes++;
			if (stayedMinutes == 60)
			{
				stayedMinutes = 0;
				stayedHours++;
			}
		}
		EventManager.Instance.QueueEvent(new UpdateStayedTimeEvent(stayedHours, stayedMinutes, stayedSeconds));
	}
	#endregion

	#region Time away
	/// <summary>
	/// Starts counting the time away from the stored end of the last session (from now when none
	/// is stored). The time stayed stops.
	/// </summary>
	public void InitializeTimeAway()
	{
		string lastSessionEndDate = PlayerPrefsUtils.RetrieveLastSessionEndDate();
		awayStart = lastSessionEndDate == PlayerPrefsKeys.STRING_KEY_NOT_SET ? GetSecureNow() : DateTime.FromBinary(Convert.ToInt64(lastSessionEndDate));
		awaySecondFraction = 0f;
		countingTimeStayed = false;
		countingTimeAway = true;

		if (EventManager.Instance != null)
		{
			EventManager.Instance.QueueEvent(new UpdateAwayTimeEvent(GetTotalTimeAway()));
		}
	}

	/// <summary>
	/// The stored total plus the time away since the last session ended.
	/// </summary>
	private int GetTotalTimeAway()
	{
		return PlayerPrefsUtils.RetrieveTotalTimeAway() + Math.Max(0, (int)GetSecureNow().Subtract(awayStart).TotalSeconds);
	}

	/// <summary>
	/// Bands of the total time away: under 2 h 25 points, under 8 h 20, under 24 h 15, under 48 h
	/// 10, more 5.
	/// </summary>
	public static int GetFinalPunctuation()
	{
		int totalHoursAway = PlayerPrefsUtils.RetrieveTotalTimeAway() / 3600;
		for (int i = 0; i < AWAY_HOURS_LIMITS.Length; i++)
		{
			if (totalHoursAway < AWAY_HOURS_LIMITS[i])
			{
				return AWAY_PUNCTUATIONS[i];
			}
		}
		return AWAY_PUNCTUATIONS[AWAY_PUNCTUATIONS.Length - 1];
	}
	#endregion
}
