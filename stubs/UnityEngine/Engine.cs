// Stand-in for the Unity engine (UnityEngine): the player loop that the engine runs. The host (host/) drives it: it
// builds scenes and prefabs, calls Step for each frame of simulated time, and reads the objects to print the screen.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class Engine
	{
		class State { public bool awakened, started, enabledCalled; }
		class InvokeCall { public MonoBehaviour target; public string method; public float time, repeat; }

		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly Dictionary<Component, State> states = new Dictionary<Component, State>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<InvokeCall> invokes = new List<InvokeCall>();
		static readonly List<KeyValuePair<float, Object>> destroyQueue = new List<KeyValuePair<float, Object>>();
		static readonly List<GameObject> deferred = new List<GameObject>();
		static readonly Dictionary<(Type, string), MethodInfo> methodCache = new Dictionary<(Type, string), MethodInfo>();
		static int deferDepth;
		internal static bool buildingPrefab;
		internal static Scene dontDestroyScene = new Scene(-1, "DontDestroyOnLoad", -1);

		/// <summary>Builds the objects of a scene by build index; set by the host.</summary>
		public static Action<int> SceneBuilder;
		/// <summary>Scene names by build index; set by the host.</summary>
		public static string[] SceneNames = new string[0];
		/// <summary>Builds a prefab that the code loads by path (null when there is none); set by the host.</summary>
		public static Func<string, GameObject> PrefabBuilder;
		/// <summary>Called once a frame before Update, after Update (tweens) and after LateUpdate.</summary>
		public static event Action BeforeUpdate, AfterUpdate, AfterLateUpdate;
		public static int exceptionCount;
		/// <summary>The project's script execution order: types listed run their messages after (or before) the rest.</summary>
		public static readonly Dictionary<Type, int> ExecutionOrder = new Dictionary<Type, int>();
		/// <summary>The folder of the saved data (PlayerPrefs, save files, persistent and cache paths); set by the host.</summary>
		public static string DataFolder = ".";
		/// <summary>The engine's Resources folder (Resources/ at the root, copied beside the program).</summary>
		public static string ResourcesFolder = System.IO.Path.Combine(AppContext.BaseDirectory, "Resources");
		/// <summary>Called once the player closes the game, after OnApplicationQuit (PlayerPrefs are written).</summary>
		public static event Action OnQuit;
		/// <summary>Raised by Reset, so that the stand-ins forget their state (tweens, input, loaded data).</summary>
		public static event Action OnReset;
		public static void Quitting() { Raise(OnQuit); }

		public static IEnumerable<GameObject> AllGameObjects() { return objects.Where(o => !o.destroyed).ToArray(); }
		public static IEnumerable<GameObject> RootObjects() { return AllGameObjects().Where(o => o.transform.parent == null); }

		internal static void Register(GameObject go) { if (!go.isPrefab) objects.Add(go); }

		/// <summary>Forgets every object and timer: a fresh engine, as when the player starts the game again.</summary>
		public static void Reset()
		{
			foreach (GameObject go in objects) { go.destroyed = true; foreach (Component c in go.components) c.destroyed = true; }
			objects.Clear(); states.Clear(); coroutines.Clear(); invokes.Clear(); destroyQueue.Clear(); deferred.Clear();
			deferDepth = 0; exceptionCount = 0;
			Time.Reset();
			SceneManager.Reset();
			Raise(OnReset);
		}

		public static IEnumerable<Object> FindObjects(Type t)
		{
			if (typeof(GameObject).IsAssignableFrom(t)) return AllGameObjects().Where(g => g.activeInHierarchy).Cast<Object>();
			return AllGameObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components).Where(c => !c.destroyed && t.IsInstanceOfType(c)).Cast<Object>();
		}

		// ---- building scenes and prefabs: components are wired before Awake, as from the scene file ----
		public static void BeginBuild() { deferDepth++; }
		public static void EndBuild()
		{
			if (--deferDepth > 0) return;
			List<GameObject> list = new List<GameObject>(deferred);
			deferred.Clear();
			foreach (GameObject go in list) if (!go.destroyed && go.activeInHierarchy) Activate(go, false);
		}
		public static GameObject BuildPrefab(Func<GameObject> build)
		{
			bool was = buildingPrefab;
			buildingPrefab = true;
			try { return build(); } finally { buildingPrefab = was; }
		}

		internal static void ComponentAdded(Component c)
		{
			GameObject go = c.gameObject;
			if (go.isPrefab) return;
			if (deferDepth > 0) { if (!deferred.Contains(go)) deferred.Add(go); return; }
			if (go.activeInHierarchy) Wake(c);
		}

		static State StateOf(Component c)
		{
			State s;
			if (!states.TryGetValue(c, out s)) states[c] = s = new State();
			return s;
		}

		static void Wake(Component c)
		{
			State s = StateOf(c);
			if (!s.awakened) { s.awakened = true; Call(c, "Awake"); }
			if (c is Behaviour && ((Behaviour)c).enabled && !s.enabledCalled && !c.destroyed && c.gameObject.activeInHierarchy)
			{
				s.enabledCalled = true;
				Call(c, "OnEnable");
			}
		}

		static void Activate(GameObject go, bool descend)
		{
			foreach (Component c in go.components.ToArray()) if (!c.destroyed && go.activeInHierarchy) Wake(c);
			if (descend) foreach (Transform t in go.transform.children.ToArray()) if (t.gameObject.activeSelf) Activate(t.gameObject, true);
		}

		static void Deactivate(GameObject go)
		{
			foreach (Component c in go.components.ToArray()) Disable(c);
			foreach (Transform t in go.transform.children.ToArray()) if (t.gameObject.activeSelf) Deactivate(t.gameObject);
		}

		static void Disable(Component c)
		{
			State s;
			if (states.TryGetValue(c, out s) && s.enabledCalled)
			{
				s.enabledCalled = false;
				Call(c, "OnDisable");
			}
			if (c is MonoBehaviour) StopCoroutines((MonoBehaviour)c, x => true);
		}

		internal static void HierarchyActiveChanged(GameObject go, bool active)
		{
			if (go.isPrefab) return;
			if (deferDepth > 0) { if (active && !deferred.Contains(go)) deferred.Add(go); return; }
			if (active) { Activate(go, false); foreach (Transform t in go.transform.children.ToArray()) if (t.gameObject.activeSelf) Activate(t.gameObject, true); }
			else Deactivate(go);
		}

		internal static void EnabledChanged(Behaviour b, bool enabled)
		{
			if (b.gameObject.isPrefab || deferDepth > 0) return;
			if (enabled) Wake(b);
			else
			{
				State s;
				if (states.TryGetValue(b, out s) && s.enabledCalled) { s.enabledCalled = false; Call(b, "OnDisable"); }
			}
		}


		// ---- reflection calls of the game's messages ----
		public static MethodInfo FindMethod(Type type, string name)
		{
			(Type, string) key = (type, name);
			MethodInfo m;
			if (methodCache.TryGetValue(key, out m)) return m;
			for (Type t = type; t != null && m == null; t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(x => x.Name == name && x.GetParameters().Length <= 1 && !x.IsGenericMethodDefinition)
					.OrderBy(x => x.GetParameters().Length).FirstOrDefault();
			methodCache[key] = m;
			return m;
		}

		static void Call(Component c, string name)
		{
			if (!(c is MonoBehaviour)) return;
			MethodInfo m = FindMethod(c.GetType(), name);
			if (m == null || m.GetParameters().Length != 0) return;
			Invoke((MonoBehaviour)c, m, null);
		}

		internal static bool CallMessage(MonoBehaviour mb, string name, object value)
		{
			MethodInfo m = FindMethod(mb.GetType(), name);
			if (m == null) return false;
			Invoke(mb, m, m.GetParameters().Length == 0 ? null : new object[] { value });
			return true;
		}

		static void Invoke(MonoBehaviour mb, MethodInfo m, object[] args)
		{
			try
			{
				object r = m.Invoke(mb, args);
				if (r is IEnumerator) StartCoroutine(mb, (IEnumerator)r, m.Name);
			}
			catch (TargetInvocationException e) { LogException(e.InnerException); }
		}

		internal static void LogException(Exception e)
		{
			exceptionCount++;
			Debug.LogException(e);
		}

		// ---- frames ----
		/// <summary>Runs one frame of dt seconds of simulated time.</summary>
		public static void Step(float dt)
		{
			Time.Advance(dt);
			SceneManager.ProcessLoads();
			RunStarts();
			Raise(BeforeUpdate);
			// FixedUpdate runs exactly once per frame, before Update, whatever dt is, while Unity
			// runs it as many times as fixedDeltaTime fits into the elapsed time, zero included.
			ForEachBehaviour("FixedUpdate");
			ForEachBehaviour("Update");
			RunInvokes();
			RunCoroutines(false);
			Raise(AfterUpdate);
			ForEachBehaviour("LateUpdate");
			Raise(AfterLateUpdate);
			RunCoroutines(true);
			ProcessDestroys();
		}

		static void Raise(Action a) { if (a != null) try { a(); } catch (Exception e) { LogException(e); } }

		static IEnumerable<MonoBehaviour> LiveBehaviours()
		{
			return objects.ToArray().Where(g => !g.destroyed && g.activeInHierarchy).SelectMany(g => g.components.ToArray()).OfType<MonoBehaviour>()
				.OrderBy(mb => { int o; return ExecutionOrder.TryGetValue(mb.GetType(), out o) ? o : 0; });
		}

		static void RunStarts()
		{
			foreach (MonoBehaviour mb in LiveBehaviours())
			{
				State s = StateOf(mb);
				if (s.started || !s.awakened || !mb.isActiveAndEnabled) continue;
				s.started = true;
				Call(mb, "Start");
			}
		}

		static void ForEachBehaviour(string name)
		{
			foreach (MonoBehaviour mb in LiveBehaviours())
			{
				State s;
				if (!mb.isActiveAndEnabled || !states.TryGetValue(mb, out s) || !s.started) continue;
				MethodInfo m = FindMethod(mb.GetType(), name);
				if (m != null && m.GetParameters().Length == 0) Invoke(mb, m, null);
			}
		}

		/// <summary>Runs Start on what was created since the last frame, as the engine does before a frame's first Update.</summary>
		public static void RunPendingStarts() { RunStarts(); }

		/// <summary>Sends a message to every active behaviour (OnApplicationQuit, OnApplicationPause...).</summary>
		public static void Broadcast(string name, object value = null)
		{
			foreach (MonoBehaviour mb in objects.ToArray().Where(g => !g.destroyed).SelectMany(g => g.components.ToArray()).OfType<MonoBehaviour>())
				if (!mb.destroyed) { MethodInfo m = FindMethod(mb.GetType(), name); if (m != null) Invoke(mb, m, m.GetParameters().Length == 0 ? null : new object[] { value }); }
		}

		// ---- Invoke ----
		internal static void AddInvoke(MonoBehaviour mb, string method, float time, float repeat)
		{
			invokes.Add(new InvokeCall { target = mb, method = method, time = Time.time + Math.Max(0, time), repeat = repeat });
		}
		internal static void CancelInvoke(MonoBehaviour mb, string method) { invokes.RemoveAll(i => i.target == mb && (method == null || i.method == method)); }
		internal static bool IsInvoking(MonoBehaviour mb, string method) { return invokes.Any(i => i.target == mb && (method == null || i.method == method)); }
		static void RunInvokes()
		{
			foreach (InvokeCall i in invokes.Where(i => i.time <= Time.time + 1e-5f).OrderBy(i => i.time).ToArray())
			{
				if (!invokes.Contains(i)) continue;
				if (i.target == null) { invokes.Remove(i); continue; }
				if (i.repeat > 0) i.time += i.repeat; else invokes.Remove(i);
				if (i.target.isActiveAndEnabled || i.repeat <= 0) CallMessage(i.target, i.method, null);
			}
		}

		// ---- coroutines ----
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string method)
		{
			if (routine == null) return null;
			Coroutine c = new Coroutine(owner, routine, method);
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				c.done = true;
				return c;
			}
			coroutines.Add(c);
			Resume(c);
			return c;
		}

		internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
		{
			foreach (Coroutine c in coroutines.Where(c => c.owner == owner && which(c)).ToArray()) { c.done = true; coroutines.Remove(c); }
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (c.done || !coroutines.Contains(c)) continue;
				if (c.owner == null || !c.owner.gameObject.activeInHierarchy) { c.done = true; coroutines.Remove(c); continue; }
				if (c.endOfFrame != endOfFrame || c.startFrame == Time.frameCount) continue;
				if (!c.Ready()) continue;
				Resume(c);
			}
		}

		static void Resume(Coroutine c)
		{
			c.startFrame = Time.frameCount;
			c.wait = null; c.endOfFrame = false;
			while (c.stack.Count > 0)
			{
				IEnumerator top = c.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { LogException(e); c.stack.Clear(); break; }
				if (c.done) return;
				if (!more) { c.stack.Pop(); continue; }
				object y = top.Current;
				if (y is IEnumerator && !(y is Coroutine)) { c.stack.Push((IEnumerator)y); continue; }
				// WaitForFixedUpdate gets no case of its own, so such a routine resumes in the
				// next frame's pass after Update, where Unity resumes it after FixedUpdate.
				if (y is WaitForEndOfFrame) c.endOfFrame = true;
				else if (y is WaitForSeconds) c.wait = Time.time + ((WaitForSeconds)y).seconds;
				c.waitObject = y;
				return;
			}
			c.done = true;
			coroutines.Remove(c);
		}

		// ---- Destroy ----
		internal static void Destroy(Object obj, float t)
		{
			if (ReferenceEquals(obj, null)) return;
			destroyQueue.Add(new KeyValuePair<float, Object>(Time.time + t, obj));
		}

		static void ProcessDestroys()
		{
			foreach (KeyValuePair<float, Object> e in destroyQueue.Where(e => e.Key <= Time.time + 1e-5f).ToArray())
			{
				destroyQueue.Remove(e);
				DestroyNow(e.Value);
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (ReferenceEquals(obj, null) || obj.destroyed) return;
			if (obj is Transform) obj = ((Transform)obj).gameObject;
			if (obj is GameObject)
			{
				GameObject go = (GameObject)obj;
				if (go.activeInHierarchy) Deactivate(go);
				DestroyTree(go);
				if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
			}
			else if (obj is Component)
			{
				Component c = (Component)obj;
				if (c.gameObject.activeInHierarchy) Disable(c);
				c.destroyed = true;
				State s;
				if (states.TryGetValue(c, out s) && s.awakened) Call(c, "OnDestroy");
				states.Remove(c);
				c.gameObject.components.Remove(c);
				CancelInvoke(c as MonoBehaviour, null);
			}
			else obj.destroyed = true;
		}

		static void DestroyTree(GameObject go)
		{
			foreach (Transform t in go.transform.children.ToArray()) DestroyTree(t.gameObject);
			go.destroyed = true;
			foreach (Component c in go.components.ToArray())
			{
				c.destroyed = true;
				State s;
				if (states.TryGetValue(c, out s) && s.awakened) Call(c, "OnDestroy");
				states.Remove(c);
				if (c is MonoBehaviour) { StopCoroutines((MonoBehaviour)c, x => true); CancelInvoke((MonoBehaviour)c, null); }
			}
			objects.Remove(go);
		}

		/// <summary>Destroys every root object of the scenes that are not kept across loads.</summary>
		internal static void UnloadScene(Func<Scene, bool> which)
		{
			foreach (GameObject go in RootObjects().Where(g => which(g.scene)).ToArray()) DestroyNow(go);
			destroyQueue.RemoveAll(e => e.Value == null);
		}

		// ---- Instantiate: copies the object and its components, fields included ----
		static readonly MethodInfo cloneMethod = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

		internal static Object Instantiate(Object original, Transform parent, bool worldStays, Vector3? pos = null, Quaternion? rot = null)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			if (!(original is GameObject) && !(original is Component))
			{
				Object copy = (Object)cloneMethod.Invoke(original, null);
				copy.id = new Object().id;
				copy.name = original.name + "(Clone)";
				return copy;
			}
			GameObject src = original is GameObject ? (GameObject)original : ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			BeginBuild();
			GameObject clone;
			try
			{
				clone = CloneTree(src, map);
				clone.name = src.name + "(Clone)";
				foreach (KeyValuePair<Object, Object> p in map) if (p.Value is Component && !(p.Value is Transform)) Remap(p.Value, map);
				if (parent != null) clone.transform.SetParent(parent, worldStays);
				if (pos.HasValue) clone.transform.position = pos.Value;
				if (rot.HasValue) clone.transform.rotation = rot.Value;
				if (!deferred.Contains(clone)) deferred.Add(clone);
			}
			finally { EndBuild(); }
			return original is GameObject ? clone : map[original];
		}

		static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
		{
			bool was = buildingPrefab;
			buildingPrefab = false;
			GameObject go = new GameObject(src.name);
			buildingPrefab = was;
			go.tag = src.tag; go.layer = src.layer; go.activeSelfValue = src.activeSelfValue;
			map[src] = go;
			Transform t = go.transform;
			if (src.transform.GetType() != typeof(Transform)) t = (Transform)go.AddComponent(src.transform.GetType());
			t.localPosition = src.transform.localPosition; t.localRotation = src.transform.localRotation; t.localScale = src.transform.localScale;
			t.CopyExtra(src.transform);
			map[src.transform] = t;
			foreach (Component c in src.components)
			{
				if (c is Transform || c.destroyed) continue;
				// MemberwiseClone copies every field, private and unserialized ones included, and
				// other reference values stay shared unless Remap replaces them, while Unity's
				// Instantiate copies only serialized data.
				Component copy = (Component)cloneMethod.Invoke(c, null);
				copy.id = new Object().id;
				go.AttachComponent(copy);
				map[c] = copy;
				ComponentAdded(copy);
			}
			foreach (Transform child in src.transform.children.ToArray())
			{
				GameObject cc = CloneTree(child.gameObject, map);
				cc.transform.SetParent(t, false);
			}
			return go;
		}

		static void Remap(Object target, Dictionary<Object, Object> map)
		{
			for (Type type = target.GetType(); type != null && type != typeof(Component) && type != typeof(Object); type = type.BaseType)
				foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object v = f.GetValue(target);
					if (v == null || f.IsInitOnly) continue;
					object nv = RemapValue(v, map);
					if (!ReferenceEquals(nv, v)) f.SetValue(target, nv);
				}
		}

		static object RemapValue(object v, Dictionary<Object, Object> map)
		{
			Object o = v as Object;
			if (!ReferenceEquals(o, null)) { Object m; return map.TryGetValue(o, out m) ? m : v; }
			if (v is Array)
			{
				Array a = (Array)((Array)v).Clone();
				for (int i = 0; i < a.Length; i++) a.SetValue(RemapValue(a.GetValue(i), map), i);
				return a;
			}
			if (v is IList && v.GetType().IsGenericType)
			{
				IList l = (IList)Activator.CreateInstance(v.GetType());
				foreach (object e in (IList)v) l.Add(RemapValue(e, map));
				return l;
			}
			if (v is ICloneForInstantiate) return ((ICloneForInstantiate)v).CloneFor(x => (Object)RemapValue(x, map));
			return v;
		}
	}

	/// <summary>A value that Instantiate copies with its references pointed at the copies (events, for example).</summary>
	public interface ICloneForInstantiate { object CloneFor(Func<Object, Object> remap); }

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal string method;
		internal bool done, endOfFrame;
		internal float? wait;
		internal object waitObject;
		internal int startFrame = -1;
		internal Coroutine(MonoBehaviour owner, IEnumerator routine, string method) { this.owner = owner; stack.Push(routine); this.method = method; }
		internal bool Holds(IEnumerator r) { return stack.Contains(r); }
		internal bool Ready()
		{
			if (waitObject is WaitForSeconds) return Time.time + 1e-5f >= wait.Value;
			if (waitObject is Coroutine) return ((Coroutine)waitObject).done;
			if (waitObject is AsyncOperation) return ((AsyncOperation)waitObject).isDone;
			return true;
		}
	}

	public sealed class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForFixedUpdate : YieldInstruction { }

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public virtual void Reset() { }
	}
	public class WaitForSecondsRealtime : CustomYieldInstruction
	{
		public float waitTime;
		float until = -1;
		public WaitForSecondsRealtime(float time) { waitTime = time; }
		/// <summary>
		/// This counts simulated unscaled time, not the real clock that Unity's
		/// WaitForSecondsRealtime uses.
		/// </summary>
		public override bool keepWaiting { get { if (until < 0) until = Time.unscaledTime + waitTime; if (Time.unscaledTime + 1e-5f >= until) { until = -1; return false; } return true; } }
	}
	public sealed class WaitUntil : CustomYieldInstruction
	{
		Func<bool> predicate;
		public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
		public override bool keepWaiting { get { return !predicate(); } }
	}
	public sealed class WaitWhile : CustomYieldInstruction
	{
		Func<bool> predicate;
		public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }
		public override bool keepWaiting { get { return predicate(); } }
	}
}
