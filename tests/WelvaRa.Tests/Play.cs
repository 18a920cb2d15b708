using System;
using System.IO;
using System.Linq;
using Host;
using UnityEngine;
using UnityEngine.StandIn;
using WelvaRa.Engine.Xml;

namespace WelvaRa.Tests
{
	/// <summary>Starts the game through the host, as a player does, with a fresh PlayerPrefs file.</summary>
	public static class Play
	{
		public static string NewPrefs()
		{
			return Path.Combine(Path.GetTempPath(), "welvara-" + Guid.NewGuid().ToString("N") + ".prefs");
		}

		/// <summary>Starts (or restarts) the program on the prefs file and waits for the main menu.</summary>
		public static void Boot(string prefs, int seed = 0, bool match3Grid = false)
		{
			Game.Start(prefs, seed, match3Grid);
			Game.Run("wait 5");
		}

		/// <summary>A new player: the English menu, New game, the name and Ok; waits for the location.</summary>
		public static string NewGame(string name = "Ann")
		{
			string prefs = NewPrefs();
			Boot(prefs);
			Game.Run("press English");
			Game.Run("press New game");
			Game.Run("type " + name);
			Game.Run("press Ok");
			Game.Run("wait 2");
			return prefs;
		}

		/// <summary>Runs a statement as a dialog's action does.</summary>
		public static void Eval(string action) { new Evaluator(new Statements(), new Logger()).EvaluateAction(action); }

		public static string Run(params string[] commands)
		{
			return string.Concat(commands.Select(Game.Run));
		}

		public static bool Shows(string text) { return GuiRecord.Find(text) != null; }

		public static string Scene { get { return Application.loadedLevelName; } }
	}
}
