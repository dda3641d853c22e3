// Scene 0, the boot.
namespace Host
{
	public static partial class Scenes
	{
		static void Scene0()
		{
			Make("EventManager").AddComponent<EventManager>();
			BootScreen();
		}
	}
}
