// The prefabs that the code loads by path, built as the scene builders build objects (null where none is known).
using UnityEngine;

namespace Host
{
	public static class Prefabs
	{
		public static GameObject Build(string path)
		{
			return null;
		}
	}
}
