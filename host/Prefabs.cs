// The prefabs that the code loads by path, built as the scene builders build objects. A prefab is a static method of
// this partial class named after its path with '/' as '_' (Prefabs/Exit/ExitCanvas -> Prefabs_Exit_ExitCanvas);
// null where none is known.
using System.Reflection;
using UnityEngine;

namespace Host
{
	public static partial class Prefabs
	{
		public static GameObject Build(string path)
		{
			MethodInfo m = typeof(Prefabs).GetMethod(path.Replace('/', '_').Replace(' ', '_').Replace('-', '_'), BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public);
			if (m == null) return null;
			return Engine.BuildPrefab(() => (GameObject)m.Invoke(null, null));
		}
	}
}
