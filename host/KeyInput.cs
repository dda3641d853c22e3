// The player's `key CODE` command: the key (a KeyCode name; a digit means its Alpha key) is held for one frame, then
// released, and the frames for both run. Application.Quit during them closes the game.
using System;
using UnityEngine;

namespace Host
{
	public static class KeyInput
	{
		public static bool Press(GameHost host, string arg)
		{
			KeyCode code;
			if (arg.Length == 1 && char.IsDigit(arg[0])) arg = "Alpha" + arg;
			if (!Enum.TryParse(arg, true, out code) || !Enum.IsDefined(typeof(KeyCode), code) || char.IsDigit(arg[0]))
			{
				Console.Error.WriteLine("host: unknown key: " + arg);
				return true;
			}
			Input.Press(code);
			host.Frames(2);
			if (Application.quitRequested) host.Quit();
			return true;
		}
	}
}
