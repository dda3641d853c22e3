// Stand-in for the Unity engine (UnityEngine.Social, UnityEngine.SocialPlatforms): sign-in answers one local user;
// the achievements' progress (achievements.txt, "id=percent" lines) and the best score of each leaderboard (scores.txt,
// "board=score" lines) are kept in the data folder; signed out, reports answer false.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		bool authenticated { get; }
		string id { get; }
		string userName { get; }
		void Authenticate(Action<bool> callback);
	}

	public interface IAchievement
	{
		string id { get; }
		double percentCompleted { get; }
		bool completed { get; }
	}
}

namespace UnityEngine
{
	public static class Social
	{
		class LocalUser : SocialPlatforms.ILocalUser
		{
			public bool authenticated { get; private set; }
			public string id { get { return authenticated ? "1" : "0"; } }
			public string userName { get { return authenticated ? "Player" : string.Empty; } }
			public void Authenticate(Action<bool> callback) { authenticated = true; if (callback != null) callback(true); }
		}
		static LocalUser user = new LocalUser();
		static Social() { Engine.OnReset += () => user = new LocalUser(); }
		public static SocialPlatforms.ILocalUser localUser { get { return user; } }
		class Achievement : SocialPlatforms.IAchievement
		{
			public string id { get; set; }
			public double percentCompleted { get; set; }
			public bool completed { get { return percentCompleted >= 100; } }
		}

		static string AchievementsFile { get { return Path.Combine(Engine.DataFolder, "achievements.txt"); } }

		static Dictionary<string, double> ReadAchievements()
		{
			if (!File.Exists(AchievementsFile)) return new Dictionary<string, double>();
			return File.ReadAllLines(AchievementsFile).Select(l => l.Split('=')).ToDictionary(p => p[0], p => double.Parse(p[1], System.Globalization.CultureInfo.InvariantCulture));
		}

		public static void LoadAchievements(Action<SocialPlatforms.IAchievement[]> callback)
		{
			callback(ReadAchievements().Select(p => (SocialPlatforms.IAchievement)new Achievement { id = p.Key, percentCompleted = p.Value }).ToArray());
		}

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			if (!user.authenticated) { if (callback != null) callback(false); return; }
			Dictionary<string, double> all = ReadAchievements();
			double old;
			all[achievementID] = all.TryGetValue(achievementID, out old) ? Math.Max(old, progress) : progress;
			File.WriteAllLines(AchievementsFile, all.Select(p => p.Key + "=" + p.Value.ToString(System.Globalization.CultureInfo.InvariantCulture)));
			if (callback != null) callback(true);
		}

		static string ScoresFile { get { return Path.Combine(Engine.DataFolder, "scores.txt"); } }

		/// <summary>Signed in, keeps the best score of each board in the data folder (scores.txt, "board=score" lines).</summary>
		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			if (!user.authenticated) { if (callback != null) callback(false); return; }
			Dictionary<string, long> all = File.Exists(ScoresFile) ? File.ReadAllLines(ScoresFile).Select(l => l.Split('=')).ToDictionary(p => p[0], p => long.Parse(p[1])) : new Dictionary<string, long>();
			long old;
			all[board] = all.TryGetValue(board, out old) ? Math.Max(old, score) : score;
			File.WriteAllLines(ScoresFile, all.Select(p => p.Key + "=" + p.Value));
			if (callback != null) callback(true);
		}
		/// <summary>
		/// Both do nothing in this stub, while Unity's Social shows the active platform's
		/// achievements and leaderboard views.
		/// </summary>
		public static void ShowAchievementsUI() { }
		public static void ShowLeaderboardUI() { }
	}
}
