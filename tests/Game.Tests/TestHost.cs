using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Host;
using Xunit;

namespace Game.Tests
{
	/// <summary>Tests share the engine's static state, so they run one at a time.</summary>
	[CollectionDefinition("Engine", DisableParallelization = true)]
	public class EngineCollection { }

	public static class TestHost
	{
		public static string NewDataFolder()
		{
			string dir = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			return dir;
		}

		public static GameHost Start(int scene, string data = null, TextWriter screen = null)
		{
			GameHost host = new GameHost(data ?? NewDataFolder(), screen);
			host.Start(scene);
			return host;
		}

		/// <summary>Scene 5 with the shipped story started at this node of this script, as the editor plays a fixed node.</summary>
		public static GameHost Story(string script, string node, string data = null)
		{
			GameHost host = Start(5, data);
			FlowController.instance.scriptName = script;
			FlowController.instance.startNode = node;
			FlowController.instance.startFromFixedNode = true;
			return host;
		}

		/// <summary>Runs frames until done holds, for at most that many seconds of game time.</summary>
		public static void Until(GameHost host, Func<bool> done, float seconds = 30, [CallerLineNumber] int line = 0)
		{
			for (int i = 0; i < seconds * 30 && !done(); i++) host.Frames(1);
			Assert.True(done(), "line " + line + "\n" + host.Screen());
		}

		/// <summary>On from the reply: the lights puzzle lined up with the sticks, back to the chat, where the item is
		/// given and its description opens.</summary>
		public static void ToTheItem(GameHost host)
		{
			Until(host, () => Scene == 13, 60);
			host.Wait(3);
			for (int i = 0; i < 4; i++) host.Command("pad LeftStickDown");
			for (int i = 0; i < 13; i++) host.Command("pad RightStickDown");
			Until(host, () => host.Screen().Contains("Description: \"An old metal flashlight."), 60);
		}

		public static int Scene { get { return UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex; } }

		public static bool Active(string name) { UnityEngine.GameObject go = UnityEngine.GameObject.Find(name); return go != null && go.activeInHierarchy; }

		/// <summary>How many times the screen shows this text.</summary>
		public static int Count(GameHost host, string text) { return host.Screen().Split("\"" + text + "\"").Length - 1; }

		public static bool Shows(GameHost host, string text) { return Count(host, text) > 0; }

		/// <summary>Clicks the reply button that shows this text, then send once it is typed.</summary>
		public static void Reply(GameHost host, string button)
		{
			Until(host, () => Shows(host, button));
			InputButtonScript reply = UnityEngine.Object.FindObjectsOfType<InputButtonScript>().First(b => b.buttonText.text == button);
			host.Command("click " + reply.name);
			// send once the reply is typed in full (a click before that only completes the typing)
			SendButtonController send = UnityEngine.Object.FindObjectsOfType<SendButtonController>()[0];
			Until(host, () => Field<bool>(send, "isSentenceFinished"));
			host.Command("click SendButton");
		}

		public static string Variable(string name) { return FlowController.instance.variableStorage.GetValue(name).AsString; }

		public static T Field<T>(object o, string name)
		{
			for (Type t = o.GetType(); t != null; t = t.BaseType)
			{
				FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
				if (f != null) return (T)f.GetValue(o);
			}
			throw new MissingFieldException(o.GetType().Name, name);
		}
	}
}
