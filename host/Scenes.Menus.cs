// The boot screen (placeholder until the menus land).
namespace Host
{
	public static partial class Scenes
	{
		static void BootScreen() { }
	}
}
