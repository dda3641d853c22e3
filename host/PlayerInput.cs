// The player's input commands besides wait/screen/quit (click, key, pad, type): each acts as the player would, then
// frames run.
namespace Host
{
	public static class PlayerInput
	{
		public static bool Handle(GameHost host, string verb, string arg)
		{
			if (verb == "key") return KeyInput.Press(host, arg);
			if (verb == "pad") return PadInput.Press(host, arg);
			return false;
		}
	}
}
