/*
 * Opens each challenge mini game with a PlayChallenge statement whose win and lose statements add
 * 50 and 1 gold, so the change in gold tells which outcome ran. Open evaluates the statement and
 * finds the challenge's manager by type; PressOutside and AssertWins then drive the two endings
 * and check that the challenge closed and its object was destroyed. The Fiver, Tiles, Puzzle and
 * Memory tests close a challenge midway and reopen it to show that its board state is kept between
 * openings. Clicks on world objects go through PointOf, which turns a world position into the
 * top-down screen coordinates the host's commands take.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

namespace WelvaRa.Tests
{
	/// <summary>The challenges a dialog opens with PlayChallenge: the lose statement gives 1 gold, the win statement 50.</summary>
	public class ChallengeTests
	{
		private static int Gold { get { return GameContext.Player.GoldCoins; } }

		private static T Open<T>(string name) where T : BaseChallengeGame
		{
			Play.Eval("PlayChallenge('" + name + "', 'AddGold(50)', 'AddGold(1)')");
			// Two frames let the challenge be created before FindObjectOfType looks for it; the
			// result is null if no object of type T exists.
			Play.Run("frames 2");
			return (T)UnityEngine.Object.FindObjectOfType(typeof(T));
		}

		/// <summary>A press outside the board: the lose statement runs and the challenge closes.</summary>
		private static void PressOutside()
		{
			int gold = Gold;
			// The point 10,10 serves as outside the board; ten frames let the lose statement run
			// and the challenge close.
			Play.Run("click 10 10", "frames 10");
			Assert.Equal(gold + 1, Gold);
			Assert.False(GameContext.MiniGamesManager.isChallengeOpened);
		}

		private static Vector2 PointOf(Vector3 world)
		{
			Vector3 p = Camera.main.WorldToScreenPoint(world);
			// Unity's screen y counts up from the bottom, so it is flipped against the screen
			// height to give the top-down y that Game.Click and the drag commands use.
			return new Vector2(p.x, Screen.height - p.y);
		}

		private static void Click(Vector3 world)
		{
			Vector2 p = PointOf(world);
			Game.Click(p.x, p.y);
		}

		/// <summary>The fireworks run their path in 3 s and burst until 6 s, when the win statement pays and the challenge closes; a press outside meanwhile does not lose.</summary>
		private static void AssertWins(BaseChallengeGame challenge)
		{
			int gold = Gold;
			// 3.25 seconds is just past the 3-second path, when both ChallengeWin objects and the
			// fireworks exist.
			Play.Run("wait 3.25");
			Assert.Equal(2, UnityEngine.Object.FindObjectsOfType(typeof(ChallengeWin)).Length);
			Assert.NotNull(GameObject.Find("Fireworks(Clone)"));
			// A press outside during the fireworks must neither pay the lose gold nor close the
			// challenge.
			Play.Run("click 10 10", "frames 10");
			Assert.Equal(gold, Gold);
			Assert.True(GameContext.MiniGamesManager.isChallengeOpened);
			Play.Run("wait 3");
			Assert.Equal(gold + 50, Gold);
			Assert.False(GameContext.MiniGamesManager.isChallengeOpened);
			// Unity's == compares a destroyed object equal to null even though the C# reference
			// remains, which is how the test sees the challenge gone.
			Assert.True(challenge == null);
			Assert.Empty(UnityEngine.Object.FindObjectsOfType(typeof(ChallengeWin)));
		}

		[Fact]
		public void EachChallengeNameOpensItsPrefabAndAPressOutsideLoses()
		{
			Play.NewGame();
			string[] names =
			{
				"PuzzlePirate", "PuzzleIntro", "PuzzleBernadette", "PuzzlePlant", "PuzzleMentor", "PuzzleClock", "PuzzlePackage", "PuzzleMcDorkle",
				"Memory1", "Memory2", "Memory3", "TilesFauna", "TilesBearSoldier", "TilesIncindio", "Fiver4x4", "Fiver6x6"
			};
			// Console output is captured so that any exception a challenge logs fails the test;
			// the finally block restores the console even when an assertion throws.
			TextWriter console = Console.Out;
			var log = new StringWriter();
			Console.SetOut(log);
			try
			{
				foreach (string name in names)
				{
					BaseChallengeGame challenge = Open<BaseChallengeGame>(name);
					// Trailing 1, 2 and 3 are trimmed before comparing, so "Memory2" expects a
					// name that starts with "Memory"; "Fiver4x4" stays whole.
					Assert.StartsWith(name.TrimEnd('1', '2', '3'), challenge.name);
					Assert.True(GameContext.MiniGamesManager.isChallengeOpened);
					// A click at the centre must leave the challenge open.
					Play.Run("click 512 384");
					Assert.True(challenge != null);
					PressOutside();
					Assert.True(challenge == null);
				}
			}
			finally
			{
				Console.SetOut(console);
			}
			Assert.DoesNotContain("Exception", log.ToString());
		}

		[Fact]
		public void FiverFlipsNeighboursKeepsThemWhenClosedResetsAndWinsWhenAllAreFlipped()
		{
			Play.NewGame();
			FiverManager fiver = Open<FiverManager>("Fiver4x4");
			Click(fiver.board.field[1, 1].transform.position);
			// Clicking (1,1) flips it and its four orthogonal neighbours.
			var flipped = new[] { new[] { 1, 1 }, new[] { 0, 1 }, new[] { 2, 1 }, new[] { 1, 0 }, new[] { 1, 2 } };
			Func<FiverManager, int> count = f => f.board.field.Cast<FiverTile>().Count(t => t.isChecked);
			Assert.Equal(5, count(fiver));
			Assert.All(flipped, c => Assert.True(fiver.board.field[c[0], c[1]].isChecked));
			PressOutside();

			fiver = Open<FiverManager>("Fiver4x4");
			Assert.Equal(5, count(fiver));
			Assert.All(flipped, c => Assert.True(fiver.board.field[c[0], c[1]].isChecked));
			// ResetButton clears every flip.
			Play.Run("tap ResetButton");
			Assert.Equal(0, count(fiver));

			// On a cleared 4x4 board these four clicks flip each of the 16 tiles exactly once,
			// because their crosses do not overlap.
			foreach (int[] c in new[] { new[] { 0, 2 }, new[] { 1, 0 }, new[] { 2, 3 }, new[] { 3, 1 } })
			{
				Click(fiver.board.field[c[0], c[1]].transform.position);
			}
			Assert.Equal(16, count(fiver));
			AssertWins(fiver);
		}

		[Fact]
		public void TilesSwapOnTwoTapsKeepTheirPlacesWhenClosedAndWinInOrder()
		{
			Play.NewGame();
			TilesManager tiles = Open<TilesManager>("TilesFauna");
			// Slot i of the picture (5x5 tiles of 100x80 about the centre) is tile number i's place; the board holds each tile at its slot.
			Func<int, Vector3> slot = i => new Vector3(i % 5 * 100 - 200, 160 - i / 5 * 80, -1);
			// Every tile's local position must be within 1 unit of the slot for its matrix cell,
			// where cell [r,c] is slot r*5+c. For example, [1,2] is slot 7 at (0, 80).
			Action<TilesManager> boardMatchesPlaces = m => Assert.All(Enumerable.Range(0, 25), i => Assert.True(Vector3.Distance(slot(i), m.tilesMatrix[i / 5, i % 5].transform.localPosition) < 1));
			boardMatchesPlaces(tiles);
			Tile a = tiles.tilesMatrix[0, 0], b = tiles.tilesMatrix[4, 4];
			Vector3 pa = a.transform.position, pb = b.transform.position;
			// The first tap highlights a tile; the second tap swaps the world positions of the two
			// tiles.
			Play.Run("tap " + a.name);
			Assert.NotNull(GameObject.Find("Highlight(Clone)"));
			Play.Run("tap " + b.name);
			Assert.Equal(pb, a.transform.position);
			Assert.Equal(pa, b.transform.position);
			Play.Run("wait 1", "tap " + a.name, "tap " + tiles.tilesMatrix[0, 1].name);
			// After a swap, every tile still stands at its cell's slot, so tilesMatrix follows the
			// swap.
			boardMatchesPlaces(tiles);
			// Every tile's local position, ordered by tile number, joined into one string so that
			// two boards compare directly.
			Func<TilesManager, string> places = m => string.Join(" ", m.tilesMatrix.Cast<Tile>().OrderBy(t => t.number).Select(t => t.transform.localPosition));
			string before = places(tiles);
			PressOutside();

			tiles = Open<TilesManager>("TilesFauna");
			Assert.Equal(before, places(tiles));
			Tile[] board = tiles.tilesMatrix.Cast<Tile>().ToArray();
			// Puts tile i into slot i in order: whatever tile sits in slot i is swapped with tile
			// i, which leaves the earlier slots untouched.
			for (int i = 0; i < 25; i++)
			{
				Tile here = board.First(t => Vector3.Distance(t.transform.localPosition, slot(i)) < 1);
				if (here.number != i) Play.Run("tap " + board.First(t => t.number == i).name, "tap " + here.name);
				boardMatchesPlaces(tiles);
			}
			// Read row by row, the tile numbers must run from 0 to 24.
			Assert.Equal(Enumerable.Range(0, 25), tiles.tilesMatrix.Cast<Tile>().Select(t => t.number));
			AssertWins(tiles);
		}

		[Fact]
		public void PuzzlePiecesDraggedHomeStayThereWhenClosedAndAllHomeWins()
		{
			Play.NewGame();
			PuzzleManager puzzle = Open<PuzzleManager>("PuzzlePirate");
			// A piece's home is its offset in the first puzzle prefab added to the open puzzle's
			// position.
			Transform prefab = GameContext.MiniGamesManager.puzzleChallenge[0].transform;
			Func<int, Vector3> home = i => puzzle.transform.position + prefab.Find("Piece" + i).localPosition;
			Action<int> dragHome = i =>
			{
				Vector2 from = Game.PointOf("Piece" + i).Value, to = PointOf(home(i));
				// The drop lands 8 pixels right of and 6 pixels above home, so the exact home
				// asserted afterwards has to come from the piece snapping there.
				Play.Run(string.Format(System.Globalization.CultureInfo.InvariantCulture, "drag {0} {1} {2} {3}", from.x, from.y, to.x + 8, to.y - 6));
			};
			// Before any drag, no piece stands at its home x.
			Assert.All(Enumerable.Range(0, 4), i => Assert.NotEqual(home(i).x, puzzle.transform.Find("Piece" + i).position.x));

			dragHome(0);
			Assert.Equal(home(0), puzzle.transform.Find("Piece0").position);
			Vector3 loose = puzzle.transform.Find("Piece1").localPosition;
			PressOutside();

			puzzle = Open<PuzzleManager>("PuzzlePirate");
			Assert.Equal(home(0), puzzle.transform.Find("Piece0").position);
			Assert.Equal(loose, puzzle.transform.Find("Piece1").localPosition);
			Vector2 placed = PointOf(home(0));
			// Dragging a placed piece away leaves it at home.
			Play.Run(string.Format(System.Globalization.CultureInfo.InvariantCulture, "drag {0} {1} 600 300", placed.x, placed.y));
			Assert.Equal(home(0), puzzle.transform.Find("Piece0").position);

			dragHome(1);
			dragHome(2);
			dragHome(3);
			Assert.All(Enumerable.Range(0, 4), i => Assert.Equal(home(i), puzzle.transform.Find("Piece" + i).position));
			AssertWins(puzzle);
		}

		/// <summary>Watches the flowers light while the round's sequence is shown.</summary>
		private static List<FlowerTile> WatchSequence(MemoryManager memory)
		{
			var seen = new List<FlowerTile>();
			FlowerTile[] flowers = memory.GetComponentsInChildren<FlowerTile>();
			FlowerTile[] lit = new FlowerTile[0];
			// Watches for 1.5 seconds plus 1.2 seconds per flower of the round, where a round has
			// 3 + state flowers; state 0 gives (1.5 + 3.6) * 60 = 306 frames.
			for (int frame = 0; frame < (1.5f + 1.2f * (3 + memory.state)) * 60; frame++)
			{
				Play.Run("frames 1");
				// A flower is counted when its renderer turns on between two frames; one that
				// stays lit is not counted again, but one lit again later is.
				FlowerTile[] now = flowers.Where(f => f.renderer.enabled).ToArray();
				seen.AddRange(now.Except(lit));
				lit = now;
			}
			return seen;
		}

		private static void Repeat(List<FlowerTile> sequence)
		{
			foreach (FlowerTile flower in sequence) Play.Run("tap " + flower.name);
			// The wait lets the answer be judged before the next round is watched.
			Play.Run("wait 0.7");
		}

		[Fact]
		public void MemoryRoundsGrowByOneKeepTheRoundWhenClosedAndTheFifthWins()
		{
			Play.NewGame();
			MemoryManager memory = Open<MemoryManager>("Memory2");
			List<FlowerTile> first = WatchSequence(memory);
			Assert.Equal(3, first.Count);
			Repeat(first);
			Assert.Equal(1, memory.state);
			List<FlowerTile> second = WatchSequence(memory);
			// Each round repeats the previous sequence and adds one more flower.
			Assert.Equal(first.Select(f => f.name), second.Take(3).Select(f => f.name));
			Assert.Equal(4, second.Count);

			// A wrong first tap keeps the round, and the same sequence is shown again.
			Repeat(new List<FlowerTile> { memory.GetComponentsInChildren<FlowerTile>().First(f => f != second[0]) });
			Assert.Equal(1, memory.state);
			Assert.Equal(second.Select(f => f.name), WatchSequence(memory).Select(f => f.name));
			PressOutside();

			memory = Open<MemoryManager>("Memory2");
			Assert.Equal(1, memory.state);
			// Rounds of length 4 to 7 take the state from 1 to 5, and reaching 5 wins.
			for (int length = 4; length <= 7; length++)
			{
				List<FlowerTile> sequence = WatchSequence(memory);
				Assert.Equal(length, sequence.Count);
				Repeat(sequence);
			}
			Assert.Equal(5, memory.state);
			AssertWins(memory);
		}
	}
}
