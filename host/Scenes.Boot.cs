// Scene 0, the boot, and the persistent objects the boot code expects (the general controller).
using UnityEngine;

namespace Host
{
	public static partial class Scenes
	{
		/// <summary>Boot: the event bus and the persistent services.</summary>
		static void Scene0()
		{
			Make("EventManager");
		}
	}
}
