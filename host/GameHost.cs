// The host's runtime: starts the engine stand-in on a data folder, loads a build index, and carries out the player's
// commands (wait, screen, quit and the input commands) by running frames of simulated time.
using System;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Host
{
	public class GameHost
	{
		public const float FrameTime = 1f / 30f;
		readonly TextWriter screenOut;
		public string DataFolder { get; private set; }
		public bool HasQuit { get; private set; }

		public static string DefaultDataFolder()
		{
			return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".game-host");
		}

		public GameHost(string dataFolder, TextWriter screenOut)
		{
			DataFolder = Path.GetFullPath(dataFolder);
			Directory.CreateDirectory(DataFolder);
			this.screenOut = screenOut ?? TextWriter.Null;
		}

		/// <summary>Fresh engine on the data folder, then the scene at this build index, as the engine's first frame.</summary>
		public void Start(int buildIndex)
		{
			Engine.Reset();
			Engine.DataFolder = DataFolder;
			Engine.SceneNames = Scenes.Names;
			Engine.SceneBuilder = Scenes.Build;
			Engine.PrefabBuilder = Prefabs.Build;
			// The project's script order: the stick snapshot of the input controller is taken after the readers' Update.
			Engine.ExecutionOrder[typeof(InputController)] = 100;
			if (buildIndex != 0)
			{
				// As the editor plays one scene: the persistent objects of the boot come first.
				Engine.BeginBuild();
				try { Scenes.GeneralController(); } finally { Engine.EndBuild(); }
			}
			SceneManager.LoadScene(buildIndex);
			Frames(1);
		}

		public void Frames(int n)
		{
			for (int i = 0; i < n && !HasQuit; i++)
			{
				Engine.Step(FrameTime);
				if (Application.quitRequested) Quit();
			}
		}

		public void Wait(float seconds) { Frames(Math.Max(1, (int)Math.Ceiling(seconds / FrameTime - 1e-4))); }

		/// <summary>Carries out one command line; false once the player has quit.</summary>
		public bool Command(string line)
		{
			line = line.Trim();
			if (line.Length == 0 || line.StartsWith("#")) return true;
			int sp = line.IndexOf(' ');
			string verb = sp < 0 ? line : line.Substring(0, sp), arg = sp < 0 ? "" : line.Substring(sp + 1).Trim();
			switch (verb)
			{
				case "wait": Wait(float.Parse(arg, System.Globalization.CultureInfo.InvariantCulture)); break;
				case "screen": screenOut.Write(Screen()); screenOut.Flush(); break;
				case "quit": Quit(); return false;
				default:
					if (!PlayerInput.Handle(this, verb, arg)) Console.Error.WriteLine("host: unknown command: " + line);
					break;
			}
			return !HasQuit;
		}

		/// <summary>As the player closes the game: OnApplicationQuit, then the end.</summary>
		public void Quit()
		{
			if (HasQuit) return;
			Engine.Broadcast("OnApplicationQuit");
			Engine.Quitting();
			HasQuit = true;
		}

		/// <summary>What the screen shows: the active objects of the loaded scenes, with the texts and images they show.</summary>
		public string Screen()
		{
			StringBuilder sb = new StringBuilder();
			sb.AppendLine("== scene " + SceneManager.GetActiveScene().buildIndex + " " + SceneManager.GetActiveScene().name + " ==");
			foreach (GameObject root in Engine.RootObjects().Where(g => g.activeInHierarchy))
				Describe(root, 0, sb);
			return sb.ToString();
		}

		static void Describe(GameObject go, int depth, StringBuilder sb)
		{
			string shown = ScreenText.Describe(go);
			sb.Append(' ', depth * 2).Append(go.name);
			if (!string.IsNullOrEmpty(shown)) sb.Append(": ").Append(shown);
			sb.AppendLine();
			foreach (Transform t in go.transform)
				if (t.gameObject.activeInHierarchy) Describe(t.gameObject, depth + 1, sb);
		}
	}
}
