// The start: does the engine's part for this game. Loads build index 0 (or --scene N), runs frames on simulated time,
// reads the player's commands from standard input, prints the log to standard error and the screen to standard output.
using System;

namespace Host
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			string data = null;
			int scene = 0;
			for (int i = 0; i < args.Length; i++)
			{
				if (args[i] == "--data" && i + 1 < args.Length) data = args[++i];
				else if (args[i] == "--scene" && i + 1 < args.Length) scene = int.Parse(args[++i]);
				else { Console.Error.WriteLine("usage: host [--data DIR] [--scene N]"); return 2; }
			}
			GameHost host = new GameHost(data ?? GameHost.DefaultDataFolder(), Console.Out);
			host.Start(scene);
			string line;
			while ((line = Console.In.ReadLine()) != null)
			{
				if (!host.Command(line)) break;
			}
			host.Quit();
			return 0;
		}
	}
}
