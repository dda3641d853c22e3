// The prefabs the story runner loads when its scene is played alone (FlowController.isDebug): the music player and
// the general controller, which the host has already built before the scene, so that copy holds nothing more.
using UnityEngine;

namespace Host
{
	public static partial class Prefabs
	{
		static GameObject Prefabs_Debug_Music()
		{
			GameObject music = Scenes.Make("Music");
			music.AddComponent<AudioManager>();
			return music;
		}

		static GameObject Prefabs_Debug_GeneralController()
		{
			return Scenes.Make("GeneralController");
		}
	}
}
