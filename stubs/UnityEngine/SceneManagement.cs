// Stand-in for the Unity engine (UnityEngine.SceneManagement): scenes by build index, built by the host when loaded.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single, Additive }

	public struct Scene
	{
		int index, handleValue;
		string nameValue;
		internal Scene(int index, string name, int handle) { this.index = index; nameValue = name; handleValue = handle; }
		public string name { get { return nameValue; } }
		public int buildIndex { get { return index; } }
		public int handle { get { return handleValue; } }
		/// <summary>
		/// The path is built from the name under Assets/Scenes, whatever the scene's real asset
		/// path is; Unity gives the path the scene was saved at.
		/// </summary>
		public string path { get { return "Assets/Scenes/" + nameValue + ".unity"; } }
		public bool isLoaded { get { int h = handleValue; return SceneManager.loaded.Any(s => s.handleValue == h); } }
		public bool IsValid() { return handleValue != 0; }
		public GameObject[] GetRootGameObjects() { int h = handleValue; return Engine.RootObjects().Where(g => g.scene.handleValue == h).ToArray(); }
		public static bool operator ==(Scene a, Scene b) { return a.handleValue == b.handleValue; }
		public static bool operator !=(Scene a, Scene b) { return a.handleValue != b.handleValue; }
		public override bool Equals(object o) { return o is Scene && (Scene)o == this; }
		public override int GetHashCode() { return handleValue; }
	}

	public static class SceneManager
	{
		class Request { public int index; public LoadSceneMode mode; public AsyncOperation op; }
		internal static List<Scene> loaded = new List<Scene>();
		static List<Request> requests = new List<Request>();
		static Scene active;
		static int nextHandle = 1;

		public static event Action<Scene, LoadSceneMode> sceneLoaded;
		public static event Action<Scene> sceneUnloaded;
		public static event Action<Scene, Scene> activeSceneChanged;

		static Scene? loading;
		internal static Scene SceneForNewObjects() { return loading ?? active; }
		internal static void Reset() { loaded.Clear(); requests.Clear(); active = default(Scene); sceneLoaded = null; sceneUnloaded = null; activeSceneChanged = null; }

		public static int sceneCount { get { return loaded.Count; } }
		public static int sceneCountInBuildSettings { get { return Engine.SceneNames.Length; } }
		public static Scene GetActiveScene() { return active; }
		/// <summary>
		/// Always returns true and makes any scene the active one, whether or not it is loaded;
		/// Unity returns false for a scene that is not loaded.
		/// </summary>
		public static bool SetActiveScene(Scene s) { Scene old = active; active = s; if (activeSceneChanged != null) activeSceneChanged(old, s); return true; }
		public static Scene GetSceneAt(int i) { return loaded[i]; }
		public static Scene GetSceneByBuildIndex(int i) { return loaded.FirstOrDefault(s => s.buildIndex == i); }
		public static Scene GetSceneByName(string n) { return loaded.FirstOrDefault(s => s.name == n); }

		static int IndexOf(string name)
		{
			int i = Array.FindIndex(Engine.SceneNames, n => n == name || n.EndsWith("/" + name));
			if (i < 0) throw new ArgumentException("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
			return i;
		}
		public static void LoadScene(int index) { LoadScene(index, LoadSceneMode.Single); }
		public static void LoadScene(string name) { LoadScene(IndexOf(name), LoadSceneMode.Single); }
		public static void LoadScene(string name, LoadSceneMode mode) { LoadScene(IndexOf(name), mode); }
		public static void LoadScene(int index, LoadSceneMode mode) { requests.Add(new Request { index = index, mode = mode }); }
		public static AsyncOperation LoadSceneAsync(int index) { return LoadSceneAsync(index, LoadSceneMode.Single); }
		public static AsyncOperation LoadSceneAsync(string name) { return LoadSceneAsync(IndexOf(name), LoadSceneMode.Single); }
		public static AsyncOperation LoadSceneAsync(string name, LoadSceneMode mode) { return LoadSceneAsync(IndexOf(name), mode); }
		public static AsyncOperation LoadSceneAsync(int index, LoadSceneMode mode)
		{
			AsyncOperation op = new AsyncOperation();
			requests.Add(new Request { index = index, mode = mode, op = op });
			return op;
		}
		public static AsyncOperation UnloadSceneAsync(int index) { return UnloadSceneAsync(GetSceneByBuildIndex(index)); }
		public static AsyncOperation UnloadSceneAsync(string name) { return UnloadSceneAsync(GetSceneByName(name)); }
		/// <summary>
		/// Unloads at once and returns an operation that is already done; in Unity the unload runs
		/// over later frames.
		/// </summary>
		public static AsyncOperation UnloadSceneAsync(Scene s)
		{
			Unload(s);
			AsyncOperation op = new AsyncOperation();
			op.Finish();
			return op;
		}
		public static bool UnloadScene(int index) { Unload(GetSceneByBuildIndex(index)); return true; }

		static void Unload(Scene s)
		{
			if (!s.IsValid()) return;
			int h = s.handle;
			Engine.UnloadScene(x => x.handle == h);
			loaded.RemoveAll(x => x.handle == h);
			if (sceneUnloaded != null) sceneUnloaded(s);
		}

		/// <summary>Loads the scenes asked for since the last frame: an async load waits a frame and for allowSceneActivation.</summary>
		internal static void ProcessLoads()
		{
			foreach (Request r in requests.ToArray())
			{
				if (r.op != null)
				{
					if (!r.op.started) { r.op.started = true; r.op.progress = 0.9f; continue; }
					if (!r.op.allowSceneActivation) continue;
				}
				requests.Remove(r);
				Load(r.index, r.mode);
				if (r.op != null) r.op.Finish();
			}
		}

		static void Load(int index, LoadSceneMode mode)
		{
			if (mode == LoadSceneMode.Single)
				foreach (Scene s in loaded.ToArray()) Unload(s);
			// An index outside the build settings still loads a scene, named "Scene" plus the
			// index; Unity logs an error and loads nothing for such an index.
			string name = index >= 0 && index < Engine.SceneNames.Length ? Engine.SceneNames[index] : "Scene" + index;
			Scene scene = new Scene(index, name, nextHandle++);
			loaded.Add(scene);
			Scene previous = active;
			if (mode == LoadSceneMode.Single || !active.IsValid()) active = scene;
			Engine.BeginBuild();
			loading = scene;
			try { if (Engine.SceneBuilder != null) Engine.SceneBuilder(index); }
			finally { loading = null; Engine.EndBuild(); }
			if (previous != active && activeSceneChanged != null) activeSceneChanged(previous, active);
			if (sceneLoaded != null) sceneLoaded(scene, mode);
		}
	}
}

namespace UnityEngine
{
	public class AsyncOperation : YieldInstruction
	{
		internal bool started;
		public bool isDone { get; private set; }
		public float progress { get; internal set; }
		public bool allowSceneActivation { get; set; } = true;
		public int priority { get; set; }
		public event Action<AsyncOperation> completed;
		internal void Finish() { isDone = true; progress = 1; if (completed != null) completed(this); }
	}
}
