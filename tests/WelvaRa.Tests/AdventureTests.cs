/*
 * Plays the adventure end to end through the host's Play commands. Each test starts a game with
 * Play.NewGame or Play.Boot, sends pointer, key and wait commands, and then checks the player's
 * state, the scene name and what the GUI drew. The helpers build on one another: Talk waits, pans
 * with Pan, taps an object's collider and presses menu entries one by one. HudShows and Play.Shows
 * read the GUI as last drawn, so each check has to follow the frames that drew the text. Dispose
 * resets the static HUD, dialog and context-menu state so that one test does not carry into the
 * next.
 */
using System;
using System.Globalization;
using System.Linq;
using Host;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace WelvaRa.Tests
{
	/// <summary>The adventure (locations, dialogs, quests, items, treasures, honeystones, cut scene, saving) as a player plays it from "New game", through the host.</summary>
	public class AdventureTests : IDisposable
	{
		/// <summary>
		/// Evaluated on every access rather than cached, so a test that boots again reads the
		/// player current at that moment.
		/// </summary>
		private static Player P { get { return GameContext.Player; } }

		/// <summary>The HUD windows, the dialog and the context menu keep their state in statics, which outlive a test: closed here.</summary>
		public void Dispose()
		{
			// The click is sent only while a HUD window is up, so a test that left none open sends
			// no stray input; a second of game time follows it.
			if (HUDMenu.isHUDWindowShown) Play.Run("click 1010 10", "wait 1");
			DialogWindow.PushDialogInfo(null);
			ContextMenu.Hide();
		}

		/// <summary>Drags the camera until the named object is on screen (as far as the bounds let it go).</summary>
		private static void Pan(string name)
		{
			// At most four drags. If the bounds stop the camera first, the loop just ends and the
			// caller goes on with the object wherever it is.
			for (int i = 0; i < 4; i++)
			{
				// Read again on every pass, because each drag has moved the camera since the last
				// read.
				float x = Game.PointOf(name).Value.x;
				// An x between 80 and 944 counts as on screen and ends the loop without a drag.
				if (x > 80 && x < 944) return;
				// A third of the offset from the centre x 512, applied to both ends of a drag
				// centred on 512. For example, x = 1112 gives d = 200 and a drag from 712 to 312;
				// a leftward drag moves the camera right, toward the object.
				float d = (x - 512) / 3f;
				// The invariant culture keeps a dot as the decimal point in fractional coordinates
				// on any locale. The 3-second wait comes before the point is read again.
				Play.Run(string.Format(CultureInfo.InvariantCulture, "drag {0} 300 {1} 300", 512 + d, 512 - d), "wait 3");
			}
		}

		/// <summary>Waits out the notices (a tap on one only dismisses it), taps the object and presses each text in turn.</summary>
		private static void Talk(string obj, params string[] texts)
		{
			// Objects are addressed by their collider's name with the " (1)" suffix, the same form
			// ExitX uses.
			string name = "Collider " + obj + " (1)";
			// The wait comes before panning, so no notice is still up to take the tap.
			Play.Run("wait 5");
			Pan(name);
			Play.Run("tap " + name, "wait 1");
			// Any non-empty result from Play.Run fails the assertion on that text, so a dialog
			// branch that does not appear stops the test where it diverged.
			foreach (string text in texts) Assert.Equal("", Play.Run("press " + text, "wait 1"));
		}

		/// <summary>
		/// Only the latest GUI record counts, and only entries of kind guitext whose text matches
		/// exactly; textures and partial matches are ignored.
		/// </summary>
		private static bool HudShows(string text) { return GuiRecord.Last.Any(e => e.Kind == "guitext" && e.Text == text); }

		/// <summary>Steps half seconds (a minute at most) until a spawner has put up a sparkle.</summary>
		private static Spawn Sparkle()
		{
			// 120 steps of 30 frames each give the half-second steps and the one-minute limit. The
			// first Spawn found is returned; null comes back only when the limit runs out.
			for (int i = 0; i < 120; i++)
			{
				var spawn = (Spawn)UnityEngine.Object.FindObjectOfType(typeof(Spawn));
				if (spawn != null) return spawn;
				Play.Run("frames 30");
			}
			return null;
		}

		/// <summary>
		/// The world x of the main camera. A new game starts it at 512, and drags move it only
		/// within the camera borders.
		/// </summary>
		private static float CameraX { get { return Camera.main.transform.position.x; } }

		private static float ExitX(string exit)
		{
			// The expected camera x after arriving through an exit: the exit collider's x clamped
			// into the camera borders. With a left border of 512, for example, an exit at x 100
			// expects 512.
			return Mathf.Clamp(GameObject.Find("Collider " + exit + " (1)").transform.position.x, CameraBorders.leftBorder, CameraBorders.rightBorder);
		}

		[Fact]
		public void NewGameEntersTheRedCarpetWithItsEnterEventHudAndMusic()
		{
			Play.NewGame();
			Assert.Equal("The Red Carpet", Play.Scene);
			// All three texts must appear in the same last GUI record.
			Assert.True(HudShows("The Red Carpet") && HudShows("Inventory") && HudShows("Journal"));
			Assert.True(P.GetUserFlag("Arrived"));
			// The starting 50 gold, which the later tests use as the base of their gold sums.
			Assert.Equal(50, P.GoldCoins);
			Assert.True(Play.Shows("You received 50 gold coins!"));
			Assert.Equal("Red Carpet Theme", GameContext.MusicManager.audio.clip.name);
			Assert.True(GameContext.MusicManager.audio.isPlaying);
		}

		[Fact]
		public void MusicAndVoicesFollowTheOptions()
		{
			// Fresh prefs start the options from their defaults. The assertions below expect the
			// two option presses to leave music and voices off before the game begins.
			Play.Boot(Play.NewPrefs());
			Play.Run("press English", "press Options", "press Music: on", "press Voices: on", "click 100 100");
			// The name is confirmed with Ok here; the Russian test confirms it with the Return
			// key.
			Play.Run("press New game", "type Ann", "press Ok", "wait 2");
			Assert.Equal("The Red Carpet", Play.Scene);
			Assert.False(GameContext.MusicManager.audio.isPlaying);
			Talk("Doorman", "Talk");
			// Muted lines are taken from the queue without playing.
			Assert.Equal("Doorman Greeting 2", GameContext.VoiceoverManager.audioSource.clip.name);
			Assert.False(GameContext.VoiceoverManager.audioSource.isPlaying);
		}

		[Fact]
		public void DragPansTheCameraWithinTheBounds()
		{
			Play.NewGame();
			// A new game starts with the camera at x 512.
			Assert.Equal(512, CameraX);
			// A 200-pixel drag to the left moves the camera right, past 600.
			Play.Run("drag 600 300 400 300", "wait 3");
			Assert.True(CameraX > 600);
			// Four long drags push it against the right bound; the range allows for the camera
			// stopping short of 1536.
			for (int i = 0; i < 4; i++) Play.Run("drag 900 300 100 300", "wait 3");
			Assert.InRange(CameraX, 1400, 1536);

			// A drag released while a cut scene is up ends there: closing the cut scene moves nothing.
			Input.QueuePointer(EventType.MouseDown, 500, 300);
			Play.Run("frames 1");
			Input.QueuePointer(EventType.MouseDrag, 400, 300);
			Play.Run("wait 3");
			Play.Eval("PlayCutScene('Opening Night')");
			Input.QueuePointer(EventType.MouseUp, 400, 300);
			Play.Run("frames 1");
			// The camera x after the release is the reference; closing the slides must leave it
			// within 50 of that.
			float x = CameraX;
			Play.Run("press Next", "wait 0.5", "press Close", "wait 3");
			Assert.InRange(CameraX, x - 50, x + 50);

			// Dragging the other way brings the camera back near the left bound, between 512 and
			// 600.
			for (int i = 0; i < 4; i++) Play.Run("drag 100 300 900 300", "wait 3");
			Assert.InRange(CameraX, 512, 600);
		}

		[Fact]
		public void TappingAnObjectListsItsMenuAndTheDialogRunsItsTransitionsAndVoiceovers()
		{
			Play.NewGame();
			Play.Run("wait 5");
			// A press held still a few pixels off is a tap.
			Vector2 doorman = Game.PointOf("Collider Doorman (1)").Value;
			Input.QueuePointer(EventType.MouseDown, doorman.x, doorman.y);
			Input.QueuePointer(EventType.MouseDrag, doorman.x + 4, doorman.y);
			Play.Run("frames 20");
			Input.QueuePointer(EventType.MouseUp, doorman.x + 4, doorman.y);
			Play.Run("wait 1");
			// The tap records the object in the "Last Spoke To" string before any menu entry is
			// pressed.
			Assert.Equal("Doorman", P.GetUserString("Last Spoke To"));
			Assert.True(Play.Shows("Talk") && Play.Shows("Ask about the catacombs") && Play.Shows("Call the curator"));
			// These entries must not be listed at the start of a new game, while the three above
			// are.
			Assert.False(Play.Shows("Light the lantern") || Play.Shows("Forget the tour"));

			Play.Run("press Talk", "wait 1");
			Assert.True(Play.Shows("Welcome to the house, guest! Would you care for a short tour?"));
			// The greeting plays as two voice lines: the first is heard as the text appears, and
			// one second later the second has replaced it.
			Assert.Equal("Doorman Greeting 1", GameContext.VoiceoverManager.audioSource.clip.name);
			Play.Run("wait 1");
			Assert.Equal("Doorman Greeting 2", GameContext.VoiceoverManager.audioSource.clip.name);

			Play.Run("press Gladly.", "wait 1");
			// Choosing "Gladly." assigns the quest while the dialog moves on to its instructions.
			Assert.True(P.Quests.IsQuestAssigned("Welcome Tour"));
			Assert.True(Play.Shows("Fetch the map of the catacombs, have a look at the Games Hall, then come back to me."));
			Play.Run("press On my way.", "wait 1");
			Assert.False(DialogWindow.IsShown());

			// "Call the curator" hands the dialog to another speaker, whose name then shows.
			Talk("Doorman", "Call the curator");
			Assert.True(Play.Shows("Curator Wenna"));
			Play.Run("press The doorman sent me.", "wait 1");
			Assert.True(Play.Shows("Olrik sends everyone to me. Ask me about treasure hunting, then."));
		}

		[Fact]
		public void QuestIsAssignedListedHintedDoneAndClosedWithItsRewardAndRank()
		{
			Play.NewGame();
			Talk("Doorman", "Talk", "Gladly.");
			Assert.True(Play.Shows("New quest!"));
			Play.Run("press On my way.", "wait 5", "tap QuestButton", "wait 1");
			Assert.True(Play.Shows("A tour of the house") && Play.Shows("Get the map") && Play.Shows("Visit the Games Hall") && Play.Shows("Report back"));
			Play.Run("tap QuestButton", "wait 1");

			// One hint shows per request, in an order the test does not fix.
			string[] hints = { "Ask the doorman about the catacombs.", "The door to the Games Hall is on the Red Carpet." };
			Play.Run("send PopupManager ShowQuestHint");
			// Single fails unless exactly one of the two hints is on screen.
			string first = hints.Single(Play.Shows);
			Play.Run("wait 5", "send PopupManager ShowQuestHint");
			// After the wait, the second request must show only the other hint.
			Assert.Equal(hints.Single(h => h != first), hints.Single(Play.Shows));
			Play.Run("wait 5", "send PopupManager ShowQuestHint");
			// Once both hints have been shown, a third request shows neither.
			Assert.DoesNotContain(hints, Play.Shows);

			Talk("Doorman", "Ask about the catacombs", "May I have a map?");
			Assert.True(Play.Shows("Task completed!"));
			Assert.True(P.Quests.IsTaskCompleted("Welcome Tour", "Get Map"));
			Play.Run("press Thank you.");
			Talk("Games Hall Door", "Go to the Games Hall");
			Talk("Red Carpet Door", "Go back to the Red Carpet");
			// The visit counts only after going to the Games Hall and coming back to the Red
			// Carpet.
			Assert.True(P.Quests.IsTaskCompleted("Welcome Tour", "Visit Hall"));

			Talk("Doorman", "Talk", "I have the map and I have seen the Games Hall.");
			Assert.True(P.Quests.IsQuestClosed("Welcome Tour"));
			Assert.True(Play.Shows("Quest completed!"));
			// The starting 50 gold plus the quest's reward of 100.
			Assert.Equal(150, P.GoldCoins);
			Assert.Equal("Newcomer", P.PlayerRank);
			Assert.True(HudShows("Newcomer"));
		}

		[Fact]
		public void JournalShowsNothingSelectedWhenTheSelectedQuestHasClosed()
		{
			Play.NewGame();
			Play.Eval("AssignQuest('Welcome Tour'); AssignQuest('Bear Care')");
			// The last assigned quest is listed first.
			Play.Run("wait 5", "tap QuestButton", "wait 1", "press A tour of the house", "wait 1");
			Assert.True(Play.Shows("Get the map"));
			Play.Run("tap QuestButton", "wait 1");

			// The quest that was selected in the journal is closed by a statement while the
			// journal is shut. On reopening, the selection must be empty rather than point to the
			// closed quest.
			Play.Eval("CloseQuest('Welcome Tour')");
			Play.Run("wait 5", "tap QuestButton", "wait 1");
			Assert.True(Play.Shows("Bear care") && Play.Shows("Nothing is selected"));
		}

		[Fact]
		public void ItemsArriveWithANoticeAndTheInventoryListsThemAndOpensTheirMenu()
		{
			Play.NewGame();
			// Three dice at 30 gold, taken from the starting 50, leave 20.
			Talk("Ticket Booth", "Buy three lucky dice (30 gold)", "Thank you.");
			Assert.Equal(3, P.Inventory.GetItem("Lucky Dice").Count);
			Assert.Equal(20, P.GoldCoins);
			Assert.True(Play.Shows("Lucky Dice") && Play.Shows("New item in your inventory"));

			Play.Run("wait 5", "tap InventoryButton", "wait 1");
			// The inventory lists the item together with its count of 3.
			Assert.True(Play.Shows("Lucky Dice") && Play.Shows("3"));
			Play.Run("press Lucky Dice", "wait 1", "press Look", "wait 1");
			Assert.True(Play.Shows("Little bone dice that always seem to roll a six."));
		}

		[Fact]
		public void TreasureSparklesSpawnWhenEnabledAndACompletedCollectionPaysAndGivesARank()
		{
			Play.NewGame();
			Talk("Curator", "Ask about treasure hunting", "I will.");
			Talk("Curator", "Look under the rug", "Thank you.");
			Assert.True(P.Treasures.HasTreasure("Copper Coin"));
			Assert.True(Play.Shows("You found a treasure!"));

			// Pans to the treasure colliders so that the sparkle spawned there is on screen to be
			// tapped.
			Pan("Sprites/Colliders/Treasures");
			// With the copper coin already found, the sparkle expected is the Silver Coin, the
			// other coin of "Old Coins".
			Assert.Equal("Silver Coin", Sparkle().name);
			int gold = P.GoldCoins;
			Play.Run("tap Silver Coin", "wait 1");
			Assert.True(P.Treasures.HasCompletedCollection("Old Coins"));
			// At least 50 more; the >= also accepts gold that arrives with the tap beyond the
			// collection's payout.
			Assert.True(P.GoldCoins >= gold + 50);
			Assert.True(Play.Shows("You completed a collection!"));

			Play.Run("wait 5", "tap TreasureButton", "wait 1");
			Assert.True(Play.Shows("Old Coins") && Play.Shows("Copper Coin") && Play.Shows("Silver Coin"));
			Play.Run("tap TreasureButton", "wait 1");

			Talk("Curator", "Show my coins", "Claim the title");
			Assert.True(P.Achievements.HasAchievement("Treasure Hunter"));
			Assert.True(HudShows("Treasure Hunter"));
		}

		[Fact]
		public void HoneystonesSpawnWithThePetBearAndSellForGold()
		{
			Play.NewGame();
			Talk("Games Hall Door", "Go to the Games Hall");
			Talk("Bear Keeper", "Adopt the bear", "Thank you.");
			Talk("Bear Keeper", "Take a starter pouch", "Thank you.");
			Assert.Equal(5, P.Inventory.GetItem("Honeystone Resin").Count);
			Assert.True(Play.Shows("5 honeystone resin") && Play.Shows("Sells for 5 gold coins"));

			Pan("Sprites/Colliders/Honeystones");
			// Whichever sparkle appears is tapped by its own name.
			Play.Run("tap " + Sparkle().name, "wait 1");
			Assert.Equal(3, P.PlayerHoneystonesSkill);
			Assert.True(Play.Shows("You found a honeystone!"));

			int gold = P.GoldCoins;
			Talk("Bear Keeper", "Sell all honeystones");
			Assert.False(P.Honeystones.HasAnyHoneystones());
			Assert.Equal(3, P.GetSoldStonesCount);
			// Gold must grow by exactly the amount the player records for the sale, so the test
			// does not need each stone's price.
			Assert.Equal(gold + P.GetSoldStonesGoldCoins, P.GoldCoins);
			Assert.True(Play.Shows("You sold 3 honeystones for " + P.GetSoldStonesGoldCoins + " gold coins."));

			Play.Run("press Thank you.", "wait 5", "tap HoneystonesButton", "wait 2");
			Assert.True(Play.Shows("3 Amber") && Play.Shows("0 Moonstone") && Play.Shows("3"));
			// A "bar" entry with a non-zero height must be drawn in the window.
			Assert.Contains(GuiRecord.Last, e => e.Text == "bar" && e.Rect.height > 0);
		}

		[Fact]
		public void MapOpensOnlyWithItsItemAndLockedButtonsShowTheirTooltips()
		{
			Play.NewGame();
			Play.Run("wait 5", "tap MapButton", "wait 1");
			Assert.True(Play.Shows("Find a map to open it."));
			// A locked button only shows its tooltip; no HUD window opens.
			Assert.False(HUDMenu.isHUDWindowShown);
			Play.Run("wait 5", "tap TreasureButton", "wait 1");
			Assert.True(Play.Shows("Treasure hunting is not open yet."));
			Play.Run("wait 5", "tap HoneystonesButton", "wait 1");
			Assert.True(Play.Shows("Find a pet bear to look for honeystones."));

			Talk("Doorman", "Ask about the catacombs", "May I have a map?", "Thank you.");
			// With the map in the inventory, the same button now opens the window.
			Play.Run("wait 5", "tap MapButton", "wait 1");
			Assert.True(HUDMenu.isHUDWindowShown);
			GUITexture map = ((MapGUI)UnityEngine.Object.FindObjectOfType(typeof(MapGUI))).mapTexture;
			// The map's texture must be drawn under its own name and with the colour the MapGUI
			// holds.
			Assert.Contains(GuiRecord.Last, e => e.Kind == "guitexture" && e.Text == map.texture.name && e.Color.Equals(map.color));
		}

		[Fact]
		public void CutSceneShowsItsSlidesWithPreviousNextAndClose()
		{
			Play.NewGame();
			Talk("Poster", "Watch the story");
			Assert.True(CutScene.IsShown);
			// The first slide offers Next but not Previous.
			Assert.True(Play.Shows("Slide 1") && Play.Shows("Next") && !Play.Shows("Previous"));
			Assert.Equal("Cut Scenes Master", GameContext.MusicManager.audio.clip.name);
			Play.Run("press Next", "wait 0.5");
			// The second slide offers both Previous and Close.
			Assert.True(Play.Shows("Slide 2") && Play.Shows("Previous") && Play.Shows("Close"));
			Play.Run("press Previous", "wait 0.2");
			Assert.True(Play.Shows("Slide 1"));
			Play.Run("press Next", "wait 0.5", "press Close", "wait 1");
			Assert.False(CutScene.IsShown);
			Assert.False(Play.Shows("Slide 2"));
			// Closing the cut scene brings back the location's own theme.
			Assert.Equal("Red Carpet Theme", GameContext.MusicManager.audio.clip.name);

			// Across a location change the cut scene keeps its music until it closes.
			Play.Eval("PlayCutScene('Opening Night'); GotoLocation('The Games Hall')");
			Play.Run("wait 3");
			Assert.Equal("The Games Hall", Play.Scene);
			Assert.Equal("Cut Scenes Master", GameContext.MusicManager.audio.clip.name);
			Play.Run("press Next", "wait 0.5", "press Close", "wait 1");
			Assert.Equal("Games Hall Theme", GameContext.MusicManager.audio.clip.name);

			// A cut scene with no slides is not shown.
			Play.Eval("PlayCutScene('No Such Scene')");
			Play.Run("frames 5");
			Assert.False(CutScene.IsShown);
		}

		[Fact]
		public void GotoLocationFadesToTheGamesHallAndBackToTheExitItCameFrom()
		{
			Play.NewGame();
			Talk("Games Hall Door");
			// Ten frames in, the fade is running and the scene has not changed yet; the load
			// follows the fade.
			Play.Run("press Go to the Games Hall", "frames 10");
			Assert.True(GameContext.FadeToBlack.IsInFade);
			Assert.Equal("The Red Carpet", Play.Scene);
			Play.Run("wait 2");
			Assert.Equal("The Games Hall", Play.Scene);
			Assert.True(HudShows("The Games Hall"));
			Assert.True(P.GetUserFlag("Visited Games Hall"));
			Assert.Equal("Games Hall Theme", GameContext.MusicManager.audio.clip.name);
			// On arrival the camera stands at the door that leads back, clamped by ExitX.
			Assert.Equal(ExitX("Red Carpet Door"), CameraX);

			Talk("Red Carpet Door", "Go back to the Red Carpet");
			Play.Run("wait 2");
			Assert.Equal("The Red Carpet", Play.Scene);
			Assert.Equal(ExitX("Games Hall Door"), CameraX);
			// The round trip leaves gold at the starting 50.
			Assert.Equal(50, P.GoldCoins);
		}

		[Fact]
		public void MainMenuButtonSavesAndContinueRestoresAlsoAfterARestart()
		{
			string prefs = Play.NewGame();
			Talk("Doorman", "Talk", "Gladly.", "On my way.");
			Talk("Doorman", "Ask about the catacombs", "May I have a map?", "Thank you.");
			Talk("Games Hall Door", "Go to the Games Hall");
			Play.Run("wait 5", "tap MainMenuButton", "wait 3");
			Assert.Equal("MainMenu", Play.Scene);

			// Run 0 continues from the main menu in the same process. Run 1 boots again with the
			// prefs string that NewGame returned, so the restored state must come from those prefs
			// alone.
			for (int run = 0; run < 2; run++)
			{
				if (run == 1) Play.Boot(prefs);
				Play.Run("press Continue", "wait 3");
				Assert.Equal("The Games Hall", Play.Scene);
				Assert.Equal(50, P.GoldCoins);
				Assert.True(P.Inventory.HasItem("Map of Catacombs"));
				Assert.True(P.Quests.IsQuestAssigned("Welcome Tour") && P.Quests.IsTaskCompleted("Welcome Tour", "Visit Hall"));
			}
		}

		[Fact]
		public void RussianShowsTheHudAndTheDoormansDialogInRussian()
		{
			Play.Boot(Play.NewPrefs());
			// The name is confirmed with the Return key rather than an Ok button.
			Play.Run("press Русский", "press Новая игра", "type Ann", "key Return", "wait 2");
			Assert.True(HudShows("Красная дорожка") && HudShows("Инвентарь") && HudShows("Журнал"));
			Talk("Doorman", "Поговорить");
			Assert.True(Play.Shows("Швейцар Ольрик"));
			Assert.True(Play.Shows("Добро пожаловать в дом, гость! Не хотите ли небольшую экскурсию?") && Play.Shows("С радостью."));
		}

		[Fact]
		public void TheFullGameOfferStaysLocked()
		{
			Play.NewGame();
			Talk("Ticket Booth");
			Assert.False(Play.Shows("Enter the Grand Gallery"));
			// Asking to buy goes through the clerk, but the Grand Gallery entry stays hidden and
			// IsFullgame stays false.
			Play.Run("press Ask about the Grand Gallery", "wait 1", "press Buy the full game", "wait 1");
			Assert.True(Play.Shows("The clerk asks the store about your purchase."));
			Assert.False(Play.Shows("Enter the Grand Gallery"));
			Assert.False(GameContext.IsFullgame);
		}
	}
}
