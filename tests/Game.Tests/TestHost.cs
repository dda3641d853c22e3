using System;
using System.IO;
using System.Reflection;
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
