// The start: plays the Unity player's part. Starts the game at the scene "Loading" and reads commands,
// one a line, from a script file or standard input (see Game.Run).
using System;
using System.IO;

namespace Host
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			string prefs = "player.prefs", script = null;
			int seed = 0;
			bool match3Grid = false;
			for (int i = 0; i < args.Length; i++)
			{
				switch (args[i])
				{
					case "--prefs": prefs = args[++i]; break;
					case "--seed": seed = int.Parse(args[++i]); break;
					case "--match3": match3Grid = args[++i] == "grid"; break;
					default: script = args[i]; break;
				}
			}
			Game.Start(prefs, seed, match3Grid);
			TextReader input = script == null ? Console.In : new StreamReader(script);
			string line;
			while ((line = input.ReadLine()) != null)
			{
				if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#")) continue;
				Console.WriteLine("> " + line.Trim());
				string output = Game.Run(line);
				if (output.Length > 0) Console.Write(output);
				if (Game.Ended) break;
			}
			if (!Game.Ended) Game.Run("quit");
			return 0;
		}
	}
}
