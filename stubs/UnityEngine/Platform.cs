// Stand-in for the Unity engine (UnityEngine): the platform the game runs on (Application, Screen, Cursor,
// TouchScreenKeyboard): a desktop player with a 1920x1080 screen, its paths in the engine's data folder, no network.
using System;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer, LinuxEditor, PS4, XboxOne, Switch }
	public enum SystemLanguage { English, Spanish, French, German, Italian, Portuguese, Russian, Japanese, Korean, ChineseSimplified, ChineseTraditional, Unknown }
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		/// <summary>Set by Quit: the host checks it after each frame and closes the game as the player would.</summary>
		public static bool quitRequested { get; private set; }
		static Application() { Engine.OnReset += () => quitRequested = false; }

		public static string version { get { return "1.0"; } }
		/// <summary>False: this is a player, not the editor (tests may set it).</summary>
		public static bool isEditor { get; set; }
		public static bool isPlaying { get { return true; } }
		public static bool isMobilePlatform { get { return false; } }
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }
		public static NetworkReachability internetReachability { get { return NetworkReachability.NotReachable; } }
		public static int targetFrameRate { get; set; } = -1;
		public static bool runInBackground { get; set; }
		public static string dataPath { get { return Path.GetDirectoryName(Engine.ResourcesFolder); } }
		public static string persistentDataPath { get { return Folder("persistent"); } }
		public static string temporaryCachePath { get { return Folder("cache"); } }
		static string Folder(string name) { string p = Path.Combine(Engine.DataFolder, name); Directory.CreateDirectory(p); return p; }
		public static void Quit() { quitRequested = true; }
		public static void OpenURL(string url) { }
	}

	public struct Resolution { public int width, height, refreshRate; }

	public static class Screen
	{
		public static int width { get; private set; } = 1920;
		public static int height { get; private set; } = 1080;
		public static float dpi { get { return 96; } }
		public static bool fullScreen { get; set; } = true;
		public static Resolution currentResolution { get { return new Resolution { width = width, height = height, refreshRate = 60 }; } }
		public static void SetResolution(int w, int h, bool full) { width = w; height = h; fullScreen = full; }
	}

	public enum CursorLockMode { None, Locked, Confined }
	public enum CursorMode { Auto, ForceSoftware }

	public static class Cursor
	{
		public static bool visible { get; set; } = true;
		public static CursorLockMode lockState { get; set; }
		public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode mode) { }
	}

	public class TouchScreenKeyboard
	{
		public static bool visible { get { return false; } }
		public static Rect area { get { return Rect.zero; } }
	}
}
