// The host's `pad CONTROL` command: the pad's control of that InControl name (Action1, DPadUp, LeftStickDown, ...) is
// pressed for one frame (WasPressed in that frame), let go (WasReleased in the next), then a few frames run.
using System;
using InControl;

namespace Host
{
	public static class PadInput
	{
		const int FramesAfter = 3;

		public static bool Press(GameHost host, string arg)
		{
			InputControlType type;
			if (!Enum.TryParse(arg, true, out type) || type == InputControlType.None)
			{
				Console.Error.WriteLine("host: unknown pad control: " + arg);
				return true;
			}
			InputManager.ActiveDevice.SetHeld(type, true);
			host.Frames(1);
			InputManager.ActiveDevice.SetHeld(type, false);
			host.Frames(1 + FramesAfter);
			return true;
		}
	}
}
