// Stand-in for the Unity engine (UnityEngine.Social, UnityEngine.SocialPlatforms): sign-in answers one local user;
// no platform service is behind it, so every report answers false.
using System;

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		bool authenticated { get; }
		string id { get; }
		string userName { get; }
		void Authenticate(Action<bool> callback);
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
		public static void ReportScore(long score, string board, Action<bool> callback) { if (callback != null) callback(false); }
		public static void ShowAchievementsUI() { }
		public static void ShowLeaderboardUI() { }
	}
}
