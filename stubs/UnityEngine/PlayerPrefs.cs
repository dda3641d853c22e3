// Stand-in for the Unity engine (UnityEngine): PlayerPrefs kept in PlayerPrefs.json in the engine's data folder. Read
// on first use after each Engine.Reset; written at the end of a frame in which a value changed, on Save and on quit.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		internal class Store
		{
			public Dictionary<string, int> ints = new Dictionary<string, int>();
			public Dictionary<string, float> floats = new Dictionary<string, float>();
			public Dictionary<string, string> strings = new Dictionary<string, string>();
		}

		static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true, WriteIndented = true };
		static Store store;
		static bool dirty;

		static PlayerPrefs()
		{
			Engine.AfterLateUpdate += Save;
			Engine.OnQuit += Save;
			Engine.OnReset += () => { Save(); store = null; };
		}

		static string FilePath { get { return Path.Combine(Engine.DataFolder, "PlayerPrefs.json"); } }
		static Store S
		{
			get
			{
				if (store == null) store = File.Exists(FilePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath), options) : new Store();
				return store;
			}
		}

		static void Put<T>(Dictionary<string, T> d, string key, T value) { DeleteKey(key); d[key] = value; dirty = true; }
		static T Get<T>(Dictionary<string, T> d, string key, T defaultValue) { T v; return d.TryGetValue(key, out v) ? v : defaultValue; }

		public static void SetInt(string key, int value) { Put(S.ints, key, value); }
		public static void SetFloat(string key, float value) { Put(S.floats, key, value); }
		public static void SetString(string key, string value) { Put(S.strings, key, value ?? ""); }
		public static int GetInt(string key, int defaultValue = 0) { return Get(S.ints, key, defaultValue); }
		public static float GetFloat(string key, float defaultValue = 0) { return Get(S.floats, key, defaultValue); }
		public static string GetString(string key, string defaultValue = "") { return Get(S.strings, key, defaultValue); }
		public static bool HasKey(string key) { return S.ints.ContainsKey(key) || S.floats.ContainsKey(key) || S.strings.ContainsKey(key); }
		public static void DeleteKey(string key) { dirty |= S.ints.Remove(key) | S.floats.Remove(key) | S.strings.Remove(key); }
		public static void DeleteAll() { store = new Store(); dirty = true; }

		public static void Save()
		{
			if (!dirty || store == null) return;
			Directory.CreateDirectory(Engine.DataFolder);
			File.WriteAllText(FilePath, JsonSerializer.Serialize(store, options));
			dirty = false;
		}
	}
}
