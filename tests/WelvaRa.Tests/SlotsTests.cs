/*
 * Plays the slots mini game end to end through the Play driver. A new player goes to The Games
 * Hall and opens Slots. The tests then tap line buttons, the bet button, the spin button and the
 * exit, letting time pass between taps. Taps are turned from a button's world position into a
 * screen click. The GUI entries drawn last are searched for texts and line tips. The first test
 * recomputes the win from the reels and the payouts file.
 */
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Host;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace WelvaRa.Tests
{
	public class SlotsTests
	{
		private static void Eval(string statement)
		{
			Play.Eval(statement);
		}

		/// <summary>A new player (50 gold on arrival) goes to "The Games Hall" and plays the slots, as its cabinet's menu does.</summary>
		private static SlotsManager OpenSlots(string statement = null)
		{
			Play.NewGame();
			Eval("GotoLocation('The Games Hall')");
			// Each wait lets the scene change finish before the next statement runs.
			Play.Run("wait 3");
			if (statement != null) Eval(statement);
			Eval("OpenGame('Slots', '', '')");
			Play.Run("wait 3");
			Assert.Equal("Slots", Play.Scene);
			// The manager is found in the loaded scene so that tests can read its reels.
			return (SlotsManager)UnityEngine.Object.FindObjectOfType(typeof(SlotsManager));
		}

		private static LineButton[] Lines() { return UnityEngine.Object.FindObjectsOfType(typeof(LineButton)).Cast<LineButton>().ToArray(); }

		private static AnimatedTexture[] Reels() { return UnityEngine.Object.FindObjectsOfType(typeof(AnimatedTexture)).Cast<AnimatedTexture>().ToArray(); }

		private static void Tap(Component button)
		{
			Vector3 p = Camera.main.WorldToScreenPoint(button.transform.position);
			// WorldToScreenPoint counts y up from the bottom, so y is flipped for the click.
			Game.Click(p.x, Screen.height - p.y);
		}

		/// <summary>
		/// A line's tip is a texture entry labelled "line N" in the last recorded GUI.
		/// </summary>
		private static bool TipShown(int line) { return GuiRecord.Last.Any(e => e.Kind == "texture" && e.Text == "line " + line); }

		private static int Gold { get { return GameContext.Player.GoldCoins; } }

		[Fact]
		public void LinesAndBetSetTheStakeAndASpinPaysTheTableForItsWinningLines()
		{
			SlotsManager slots = OpenSlots();
			LineButton[] lines = Lines();
			// Three lines at bet 1 show 3x1. Tapping the third line again and raising the bet to 3
			// shows 2x3 and hides that line's tip.
			Tap(lines[0]);
			Tap(lines[1]);
			Tap(lines[2]);
			Assert.True(Play.Shows("3x1") && TipShown(3));
			Tap(lines[2]);
			Play.Run("tap ThisBetButton");
			Assert.True(Play.Shows("2x3") && !TipShown(3));

			Play.Run("tap SpinButton", "wait 1");
			// The stake of 2 lines × 3 = 6 is taken at once: 50 - 6 = 44.
			Assert.True(Play.Shows("44"));
			Assert.All(Reels(), r => Assert.True(r.renderer.enabled));
			Assert.False(TipShown(1));

			Play.Run("wait 7");
			Assert.False(SlotsManager.isSpinning);
			Assert.All(Reels(), r => Assert.False(r.renderer.enabled));
			XElement[] table = XDocument.Load(Path.Combine(Resources.Root, "Slots/Payouts.xml")).Root.Elements("payout").ToArray();
			int win = 0;
			bool[] won = new bool[2];
			// For each played line, the run of equal symbols from the first reel is measured along
			// the line's scheme, and a run of 3 or more wins. The payout for that symbol and run
			// length is multiplied by the bet of 3.
			for (int l = 0; l < 2; l++)
			{
				int[] scheme = Scenes.SlotLines[l];
				int id = slots.pirateSlots.tilesArray[scheme[0], 0].id, run = 1;
				while (run < 5 && slots.pirateSlots.tilesArray[scheme[run], run].id == id) run++;
				won[l] = run >= 3;
				win += table.Where(p => (int)p.Element("imageId") == id && (int)p.Element("amountSymbols") == run).Sum(p => (int)p.Element("amount")) * 3;
			}
			Assert.True(win > 0);
			Assert.Equal(44 + win, Gold);
			Assert.True(Play.Shows(win.ToString()) && Play.Shows((44 + win).ToString()));

			// A winning line blinks for 6 s, then stays shown; a losing one is hidden.
			for (int l = 0; l < 2; l++)
			{
				// Eight samples 0.25 s apart cover 2 s. A winning line's tip blinks, so both
				// states are seen, while a losing line's tip stays in one state.
				bool[] seen = Enumerable.Range(0, 8).Select(i => { Play.Run("wait 0.25"); return TipShown(l + 1); }).ToArray();
				Assert.Equal(won[l] ? 2 : 1, seen.Distinct().Count());
			}
			Play.Run("wait 5");
			Assert.True(TipShown(1) && TipShown(2));
		}

		[Fact]
		public void ASpinIsRefusedWithoutALineOrWhenTheGoldCannotCoverTheStakeAndLinesStayDuringASpin()
		{
			// Removing 45 of the 50 arrival gold leaves 5.
			OpenSlots("RemoveGold(45)");
			LineButton[] lines = Lines();
			// With no line chosen, the spin does not start.
			Play.Run("tap SpinButton", "wait 1");
			Assert.False(SlotsManager.isSpinning);

			Tap(lines[0]);
			Tap(lines[1]);
			// Two lines at bet 3 need 6, which is more than 5, so the spin is refused and gold
			// stays at 5.
			Play.Run("tap ThisBetButton", "tap SpinButton", "wait 1");
			Assert.False(SlotsManager.isSpinning);
			Assert.Equal(5, Gold);
			Assert.All(Reels(), r => Assert.False(r.renderer.enabled));

			// Dropping a line brings the stake to 3, which 5 covers, and 5 - 3 = 2 is shown.
			Tap(lines[1]);
			Play.Run("tap SpinButton", "wait 1");
			Assert.True(SlotsManager.isSpinning);
			Assert.True(Play.Shows("2"));
			// A line tapped mid-spin leaves the display at one line at 3.
			Tap(lines[2]);
			Assert.True(Play.Shows("1x3"));
			Play.Run("wait 7");
			Assert.False(SlotsManager.isSpinning);
		}

		[Fact]
		public void LeavingShowsTheRoundAndReturnsToTheGamesHallWithTheCoinResultOnce()
		{
			OpenSlots();
			Tap(Lines()[0]);
			// Pressing exit during the spin does not open the end popup.
			Play.Run("tap SpinButton", "wait 1", "tap ExitSlots");
			Assert.False(ExitSlots.showEndGamePopup);
			Play.Run("wait 7", "tap ExitSlots");
			int won = SlotsManager.TotalWin;
			// One line at bet 1 staked 1 gold in total.
			Assert.True(Play.Shows("Won: " + won + " gold coins, lost: 1 gold coins"));

			Play.Run("press Ok", "wait 2");
			Assert.Equal("The Games Hall", Play.Scene);
			Assert.False(GameContext.MiniGamesManager.isMiniGameOpened);
			// A win above 1 is reported as the net gain, won - 1; otherwise the hall reports the 1
			// gold staked as lost.
			Assert.True(Play.Shows(won > 1 ? "You have won " + (won - 1) + " gold coins!" : "You have lost 1 gold coins!"));

			Play.Run("wait 5");
			Eval("GotoLocation('The Red Carpet')");
			Play.Run("wait 3");
			Assert.Equal("The Red Carpet", Play.Scene);
			// After moving on, no coin message is drawn, so the result is shown only once.
			Assert.DoesNotContain(GuiRecord.Last, e => e.Text != null && e.Text.EndsWith("gold coins!"));
		}
	}
}
