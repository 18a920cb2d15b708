/*
 * Drives the game from boot through the Play and Game helpers. Each test gets fresh prefs, and
 * Play.Boot restarts the game on the same prefs. The tests cover boot timing, the first-start
 * language choice, naming a new game, the three player slots, kept options and the scrolling
 * credits.
 */
using Host;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace WelvaRa.Tests
{
	public class StartTests
	{
		[Fact]
		public void BootGoesThroughLoadingAndSplashToTheMainMenu()
		{
			Game.Start(Play.NewPrefs(), 0, false);
			// Worked from the waits: Loading gives way to Splash between 1.9 and 2.1 s, and Splash
			// gives way to MainMenu between 3.9 and 4.4 s.
			Play.Run("wait 1.9");
			Assert.Equal("Loading", Play.Scene);
			Play.Run("wait 0.2");
			Assert.Equal("Splash", Play.Scene);
			Play.Run("wait 1.8");
			Assert.Equal("Splash", Play.Scene);
			Play.Run("wait 0.5");
			Assert.Equal("MainMenu", Play.Scene);
		}

		[Fact]
		public void FirstStartPicksALanguageThatIsKeptOnRestart()
		{
			string prefs = Play.NewPrefs();
			Play.Boot(prefs);
			Assert.True(Play.Shows("Select your language"));
			Play.Run("press Русский");
			Assert.True(Play.Shows("Новая игра"));
			// Booting again on the same prefs skips the language choice and keeps Russian.
			Play.Boot(prefs);
			Assert.False(Play.Shows("Select your language"));
			Assert.True(Play.Shows("Новая игра"));
		}

		[Fact]
		public void NewGameRefusesAnEmptyNameCutsALongOneAndContinuesAfterRestart()
		{
			string prefs = Play.NewPrefs();
			Play.Boot(prefs);
			// Pressing Ok with an empty name keeps the name prompt open.
			Play.Run("press English", "press New game", "press Ok");
			Assert.True(Play.Shows("Enter your name:"));
			// The 12-character name is cut to its first 10 characters, Maximilian.
			Play.Run("type Maximilian12", "key Return", "wait 2");
			Assert.Equal("The Red Carpet", Play.Scene);

			Play.Boot(prefs);
			Assert.True(Play.Shows("as Maximilian"));
			Play.Run("press Continue", "wait 2");
			Assert.Equal("The Red Carpet", Play.Scene);
			Assert.Equal("Maximilian", GameContext.Player.PlayerName);
		}

		[Fact]
		public void ChangePlayerDeletesAfterAskingAndRefusesAFourthPlayer()
		{
			string prefs = Play.NewPrefs();
			Play.Boot(prefs);
			Play.Run("press English");
			foreach (string name in new[] { "Ann", "Bob", "Cid" })
			{
				Play.Boot(prefs);
				// The first boot offers New game, and later boots reach a new slot through Change
				// player.
				Play.Run(Play.Shows("New game") ? "press New game" : "press Change player");
				if (Play.Shows("New player")) Play.Run("press New player");
				Play.Run("type " + name, "press Ok", "wait 2");
			}
			Play.Boot(prefs);
			Play.Run("press Change player");
			Assert.True(Play.Shows("Ann") && Play.Shows("Bob") && Play.Shows("Cid"));
			// With three players saved, no slot is left.
			Assert.True(Play.Shows("No slot available"));

			// Cid stays listed until the confirmation. Once confirmed, Cid is gone and New player
			// is offered.
			Play.Run("press Delete");
			Assert.True(Play.Shows("Cid"));
			Play.Run("press Are you sure?");
			Assert.False(Play.Shows("Cid"));
			Assert.True(Play.Shows("New player"));
		}

		[Fact]
		public void OptionsAreKeptAfterRestartAndExitQuits()
		{
			string prefs = Play.NewPrefs();
			Play.Boot(prefs);
			Play.Run("press English", "press Options", "press Music: on", "press Options", "press Voices: on");
			Play.Run("press Options", "press Fullscreen");
			Assert.False(Screen.fullScreen);

			Play.Boot(prefs);
			Play.Run("press Options");
			// Music and voices were switched off, and they stay off after the restart.
			Assert.True(Play.Shows("Music: off"));
			Assert.True(Play.Shows("Voices: off"));
			Assert.False(GameContext.IsMusicEnabled);

			Play.Boot(prefs);
			Play.Run("press Exit");
			Assert.True(Game.Ended);
		}

		[Fact]
		public void CreditsShowTheGroupsAndScrollAfterTheirPause()
		{
			Play.Boot(Play.NewPrefs());
			GuiEntry group = GuiRecord.Find("Special thanks");
			Assert.NotNull(group);
			Assert.True(Play.Shows("Our testers"));
			float x = group.Rect.x;
			// After 12 s the group header's x has changed, so the credits have started to scroll.
			Play.Run("wait 12");
			Assert.NotEqual(x, GuiRecord.Find("Special thanks").Rect.x);
		}
	}
}
