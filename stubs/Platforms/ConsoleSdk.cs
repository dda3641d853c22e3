// Stand-in for the console (Xbox One) SDK plugins: Users, ConsoleUtils, TextSystems, UnityPlugin, UnityAOT, Storage,
// DataPlatform, NotificationCenter, as the game's Xbox* files call them. One local user, always signed in; connected
// storage and achievements keep their data in files under Engine.DataFolder/console/<user id>/; every call answers at
// once, calling its callback.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

namespace Users
{
	public class User
	{
		public int Id;
		public string UID = "local";
		public int Index;
		public string GameDisplayName = "Player";
	}

	public enum AccountPickerOptions { AllowGuests }

	public static class Picture
	{
		public enum Size { Medium }
		public static uint GetDimension(Size size) { return 64; }
	}

	/// <summary>One local user, always signed in.</summary>
	public static class UsersManager
	{
		public static readonly List<User> Users = new List<User> { new User() };
		/// <summary>
		/// No account picker comes up here and no user is added; the one user in Users stays signed
		/// in.
		/// </summary>
		public static void RequestSignIn(AccountPickerOptions options, ulong controllerId) { }
		public static User FindUserById(int id) { return Users.Find(u => u.Id == id); }

		/// <summary>The picture stays blank; the callback answers success (0) at once.</summary>
		public static bool GetGamerPictureAsync(int userIndex, int size, IntPtr texture, Action<uint, IntPtr, int> callback)
		{
			callback(0, texture, userIndex);
			return true;
		}
	}

	public class PresenceData { }

	public static class PresenceService
	{
		public static PresenceData CreatePresenceData(string serviceConfigId, string presenceKey, string[] tokens) { return new PresenceData(); }
		public static void SetPresenceAsync(int userId, bool isActive, PresenceData data, Action<UnityPlugin.AsyncStatus, UnityAOT.ActionAsyncOp> callback)
		{
			callback(UnityPlugin.AsyncStatus.Completed, new UnityAOT.ActionAsyncOp());
		}
	}
}

namespace ConsoleUtils
{
	public enum XboxOneOnlineState { XboxOneOnlineState_ConnectedOffline, XboxOneOnlineState_ConnectedOnline }

	public static class ConsoleUtilsManager
	{
		/// <summary>
		/// This is always online, whereas the console reports its actual connection state.
		/// </summary>
		public static XboxOneOnlineState GetOnlineState() { return XboxOneOnlineState.XboxOneOnlineState_ConnectedOnline; }
		public static string PrimaryServiceConfigId() { return "00000000-0000-0000-0000-000000000000"; }
	}
}

namespace TextSystems
{
	/// <summary>No keyboard comes up; nothing answers.</summary>
	public static class TextSystemsManager
	{
		public static void VirtualKeyboardGetTextAsync(string defaultText, string title, string description, int inputScope) { }
	}
}
namespace NotificationCenter { }

namespace UnityPlugin
{
	public enum AsyncStatus { Completed, Error }
	public enum AchievementOrderBy { Default }
}

namespace UnityAOT
{
	public class ActionAsyncOp { public bool Success = true; }
	public class GetObjectAsyncOp<T> { public bool Success = true; public T Result; }
}

namespace Storage
{
	public enum ConnectedStorageStatus { Normal }
	public class ContainerContext { public string Name; }
	public class CreateConnectedStorageOp { public bool Success = true; }
	public class SubmitDataMapUpdatesAsyncOp { public bool Success = true; public ConnectedStorageStatus Status = ConnectedStorageStatus.Normal; }
	public class ReadDataMapAsyncOp { public bool Success = true; public DataMap Map; }

	/// <summary>Named buffers of bytes.</summary>
	public class DataMap
	{
		internal readonly Dictionary<string, byte[]> buffers = new Dictionary<string, byte[]>();
		public static DataMap Create() { return new DataMap(); }
		public void AddOrReplaceBuffer(string name, byte[] data) { buffers[name] = data ?? new byte[0]; }
		public void AddNewBuffer(string name, int size) { buffers[name] = new byte[0]; }
		/// <summary>The buffer's bytes; empty when there is none.</summary>
		public byte[] GetBuffer(string name) { byte[] b; return buffers.TryGetValue(name, out b) ? b : new byte[0]; }
	}

	/// <summary>One container of a user: a folder with one file per buffer.</summary>
	public class ConnectedStorage
	{
		string folder;
		ContainerContext context;

		public static void CreateAsync(int userId, string containerName, Action<ConnectedStorage, CreateConnectedStorageOp> callback)
		{
			string folder = Path.Combine(Engine.DataFolder, "console", userId.ToString(), containerName);
			Directory.CreateDirectory(folder);
			callback(new ConnectedStorage { folder = folder, context = new ContainerContext { Name = containerName } }, new CreateConnectedStorageOp());
		}

		static string FileName(string name) { return name.Replace('/', '_').Replace('\\', '_'); }

		public void SubmitUpdatesAsync(DataMap updates, DataMap deletes, Action<ContainerContext, SubmitDataMapUpdatesAsyncOp> callback)
		{
			if (updates != null) foreach (var kv in updates.buffers) File.WriteAllBytes(Path.Combine(folder, FileName(kv.Key)), kv.Value);
			if (deletes != null) foreach (string name in deletes.buffers.Keys) File.Delete(Path.Combine(folder, FileName(name)));
			callback(context, new SubmitDataMapUpdatesAsyncOp());
		}

		public void ReadAsync(DataMap names, Action<ContainerContext, ReadDataMapAsyncOp> callback)
		{
			DataMap read = new DataMap();
			foreach (string name in names.buffers.Keys)
			{
				string path = Path.Combine(folder, FileName(name));
				if (File.Exists(path)) read.buffers[name] = File.ReadAllBytes(path);
			}
			callback(context, new ReadDataMapAsyncOp { Map = read });
		}
	}
}

namespace DataPlatform
{
	public enum AchievementType { All }
	public enum AchievementProgressState { NotStarted, InProgress, Achieved }
	public class Achievement { public string ProductId; public uint Percent; public AchievementProgressState ProgressState; }
	public class AchievementList : List<Achievement> { }
	public class AchievementsResult { public AchievementList Items = new AchievementList(); }

	/// <summary>Progress per achievement id (0-100), kept in achievements.txt of the user ("id percent" lines).</summary>
	public static class AchievementsManager
	{
		static string FilePath(int userId)
		{
			string folder = Path.Combine(Engine.DataFolder, "console", userId.ToString());
			Directory.CreateDirectory(folder);
			return Path.Combine(folder, "achievements.txt");
		}

		static Dictionary<string, uint> Load(int userId)
		{
			string path = FilePath(userId);
			if (!File.Exists(path)) return new Dictionary<string, uint>();
			return File.ReadAllLines(path).Select(l => l.Split(' ')).Where(p => p.Length == 2).ToDictionary(p => p[0], p => uint.Parse(p[1]));
		}

		public static void GetAchievementsForTitleIdAsync(int userId, string uid, uint titleId, AchievementType type, bool unlockedOnly,
			UnityPlugin.AchievementOrderBy orderBy, int skipItems, int maxItems, Action<AchievementsResult, UnityAOT.GetObjectAsyncOp<AchievementsResult>> callback)
		{
			AchievementsResult result = new AchievementsResult();
			// Only achievements that have been given progress are in the file, so only those are
			// listed; the console's service lists every achievement of the title.
			foreach (var kv in Load(userId).Skip(skipItems).Take(maxItems))
			{
				AchievementProgressState state = kv.Value >= 100 ? AchievementProgressState.Achieved : kv.Value > 0 ? AchievementProgressState.InProgress : AchievementProgressState.NotStarted;
				if (!unlockedOnly || state == AchievementProgressState.Achieved) result.Items.Add(new Achievement { ProductId = kv.Key, Percent = kv.Value, ProgressState = state });
			}
			callback(result, new UnityAOT.GetObjectAsyncOp<AchievementsResult> { Result = result });
		}

		/// <summary>Progress only goes up.</summary>
		public static void UpdateAchievementAsync(int userId, string uid, string achievementId, uint percent, Action<UnityPlugin.AsyncStatus, UnityAOT.ActionAsyncOp> callback)
		{
			Dictionary<string, uint> all = Load(userId);
			uint old;
			all[achievementId] = Math.Min(100, Math.Max(percent, all.TryGetValue(achievementId, out old) ? old : 0));
			File.WriteAllLines(FilePath(userId), all.Select(kv => kv.Key + " " + kv.Value));
			callback(UnityPlugin.AsyncStatus.Completed, new UnityAOT.ActionAsyncOp());
		}
	}
}
