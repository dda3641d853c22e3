// Stand-in for the Unity engine (UnityEngine): Time on simulated time, Debug to standard error, and the inspector attributes.
using System;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float unscaledTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float timeScale { get; set; } = 1;
		public static int frameCount { get; private set; }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		/// <summary>
		/// fixedTime is simply time in this stub, while Unity advances it in steps of
		/// fixedDeltaTime.
		/// </summary>
		public static float fixedTime { get { return time; } }
		/// <summary>
		/// There is no smoothing here, while Unity smooths this value over recent frames.
		/// </summary>
		public static float smoothDeltaTime { get { return deltaTime; } }
		/// <summary>
		/// This follows the simulated unscaled time, not the wall clock as in Unity.
		/// </summary>
		public static float realtimeSinceStartup { get { return unscaledTime; } }
		public static float timeSinceLevelLoad { get { return time - levelLoadTime; } }
		public static float maximumDeltaTime { get; set; } = 0.3333333f;
		internal static float levelLoadTime;
		internal static void Reset() { time = deltaTime = unscaledTime = unscaledDeltaTime = levelLoadTime = 0; timeScale = 1; frameCount = 0; }
		internal static void Advance(float dt)
		{
			frameCount++;
			unscaledDeltaTime = dt;
			unscaledTime += dt;
			// deltaTime is not capped at maximumDeltaTime in this stub, unlike Unity.
			deltaTime = dt * timeScale;
			time += deltaTime;
		}
	}

	public enum LogType { Error, Assert, Warning, Log, Exception }

	public static class Debug
	{
		/// <summary>Where the game's log goes: standard error unless the host or a test says otherwise.</summary>
		public static Action<LogType, string> Sink = (t, m) => Console.Error.WriteLine((t == LogType.Log ? "" : t + ": ") + m);
		/// <summary>
		/// This is always true in this stub, while Unity gives true only in the editor and in
		/// development builds.
		/// </summary>
		public static bool isDebugBuild { get { return true; } }
		public static bool developerConsoleVisible { get; set; }
		public static void Log(object m) { Sink(LogType.Log, m == null ? "Null" : m.ToString()); }
		public static void Log(object m, Object context) { Log(m); }
		public static void LogFormat(string f, params object[] a) { Log(string.Format(f, a)); }
		public static void LogWarning(object m) { Sink(LogType.Warning, m == null ? "Null" : m.ToString()); }
		public static void LogWarning(object m, Object context) { LogWarning(m); }
		public static void LogWarningFormat(string f, params object[] a) { LogWarning(string.Format(f, a)); }
		public static void LogError(object m) { Sink(LogType.Error, m == null ? "Null" : m.ToString()); }
		public static void LogError(object m, Object context) { LogError(m); }
		public static void LogErrorFormat(string f, params object[] a) { LogError(string.Format(f, a)); }
		public static void LogErrorFormat(Object context, string f, params object[] a) { LogErrorFormat(f, a); }
		public static void LogException(Exception e) { Sink(LogType.Exception, e.ToString()); }
		public static void LogException(Exception e, Object context) { LogException(e); }
		public static void Assert(bool c) { if (!c) Sink(LogType.Assert, "Assertion failed"); }
		public static void Assert(bool c, object m) { if (!c) Sink(LogType.Assert, "Assertion failed: " + m); }
		public static void DrawLine(Vector3 a, Vector3 b) { }
		public static void DrawLine(Vector3 a, Vector3 b, Color c, float d = 0, bool depthTest = true) { }
		public static void DrawRay(Vector3 a, Vector3 d) { }
		public static void DrawRay(Vector3 a, Vector3 d, Color c, float t = 0) { }
		/// <summary>
		/// This does nothing, where Unity pauses the editor.
		/// </summary>
		public static void Break() { }
		public static void ClearDeveloperConsole() { }
	}

	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public class HeaderAttribute : PropertyAttribute { public readonly string header; public HeaderAttribute(string header) { this.header = header; } }
	public class PropertyAttribute : Attribute { public int order { get; set; } }
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public class SpaceAttribute : PropertyAttribute { public SpaceAttribute() { } public SpaceAttribute(float height) { } }
	public class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
	public class SerializeField : Attribute { }
	public class RangeAttribute : PropertyAttribute { public RangeAttribute(float min, float max) { } }
	public class TooltipAttribute : PropertyAttribute { public TooltipAttribute(string tooltip) { } }
	public class TextAreaAttribute : PropertyAttribute { public TextAreaAttribute() { } public TextAreaAttribute(int min, int max) { } }
	public class MultilineAttribute : PropertyAttribute { public MultilineAttribute() { } public MultilineAttribute(int lines) { } }
	public class MinAttribute : PropertyAttribute { public MinAttribute(float min) { } }
	public class ContextMenu : Attribute { public ContextMenu(string name) { } }
	public class ContextMenuItemAttribute : PropertyAttribute { public ContextMenuItemAttribute(string name, string function) { } }
	public class CreateAssetMenuAttribute : Attribute { public string fileName { get; set; } public string menuName { get; set; } public int order { get; set; } }
	public class ExecuteInEditMode : Attribute { }
	public class ExecuteAlways : Attribute { }
	public class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } public AddComponentMenu(string menuName, int order) { } }
	public class DisallowMultipleComponent : Attribute { }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute { public RequireComponent(Type t) { } public RequireComponent(Type a, Type b) { } public RequireComponent(Type a, Type b, Type c) { } }
	public class SelectionBaseAttribute : Attribute { }
	public class RuntimeInitializeOnLoadMethodAttribute : Attribute { public RuntimeInitializeOnLoadMethodAttribute() { } public RuntimeInitializeOnLoadMethodAttribute(RuntimeInitializeLoadType t) { } }
	public enum RuntimeInitializeLoadType { AfterSceneLoad, BeforeSceneLoad }
	public class DefaultExecutionOrder : Attribute { public DefaultExecutionOrder(int order) { } }
	public class ImageEffectOpaque : Attribute { }
	public class ColorUsageAttribute : PropertyAttribute { public ColorUsageAttribute(bool showAlpha) { } public ColorUsageAttribute(bool showAlpha, bool hdr) { } }
}

namespace UnityEngine.Serialization
{
	public class FormerlySerializedAsAttribute : Attribute { public FormerlySerializedAsAttribute(string oldName) { } }
}
