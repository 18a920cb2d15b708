using System;
using System.Collections.Generic;
using System.Linq;
using Host;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace WelvaRa.Tests
{
	/// <summary>The "Match 3" scene as a dialog opens it, on the PlayingField board and (--match3 grid) the GridView board.</summary>
	public class Match3Tests
	{
		/// <summary>A new game, then the dialog's statement: win adds 50 gold, lose adds 1.</summary>
		private static void Open(bool grid, string timed, string seconds, string from = null)
		{
			Play.Boot(Play.NewPrefs(), 0, grid);
			// A new program starts with no result dialog up; these flags are static, so clear what an earlier test left.
			PlayingField.showEndGamePopup = GoldRush.showEndGamePopup = false;
			// GridView's chips come from Match3Controller's own System.Random, which the host's seed does not reach: seeded here, each board is the same on every run.
			typeof(Match3Controller).GetField("random", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, new System.Random(0));
			Play.Run("press English", "press New game", "type Ann", "press Ok", "wait 6");
			if (from != null)
			{
				Play.Eval("GotoLocation('" + from + "')");
				Play.Run("wait 3");
			}
			Play.Eval("OpenGame('Match 3', 'AddGold(50)', 'AddGold(1)', '" + timed + "', '" + seconds + "')");
			Play.Run("wait 3");
			Assert.Equal("Match 3", Play.Scene);
		}

		/// <summary>The board as shown: PlayingField's tiles at their cells (IMGUI), or the GridView chips, checked against the controller's model.</summary>
		private static Dictionary<(int, int), string> Board(bool grid, bool check = false)
		{
			var board = new Dictionary<(int, int), string>();
			if (!grid)
			{
				foreach (GuiEntry e in GuiRecord.Last.Where(e => e.Kind == "texture" && e.Rect.width == 80 && (e.Rect.x - 24) % 84 == 0 && (e.Rect.y - 50) % 84 == 0))
				{
					if (!board.TryAdd(((int)(e.Rect.x - 24) / 84, (int)(e.Rect.y - 50) / 84), e.Text)) Assert.False(check, "two tiles in a cell");
				}
				if (check) Assert.Equal(64, board.Count(c => c.Value != "emptyTile"));
				return board;
			}
			var controller = (Match3Controller)UnityEngine.Object.FindObjectOfType(typeof(Match3Controller));
			foreach (Match3Item chip in UnityEngine.Object.FindObjectsOfType(typeof(Match3Item)))
			{
				Vector3 p = chip.transform.position;
				bool inCell = Math.Abs(p.x - (55 + 70 * chip.Coords.X)) < 0.01f && Math.Abs(p.y - (629 - 70 * chip.Coords.Y)) < 0.01f;
				if (check)
				{
					Assert.True(inCell, "chip out of its cell");
					Assert.Equal(controller.Field[chip.Coords.X][chip.Coords.Y], chip.Type);
				}
				if (inCell && !board.TryAdd((chip.Coords.X, chip.Coords.Y), chip.Type.ToString())) Assert.False(check, "two chips in a cell");
			}
			if (check) Assert.Equal(64, board.Count);
			return board;
		}

		private static bool HasLine(Dictionary<(int, int), string> b)
		{
			Func<int, int, string> at = (c, r) => b.TryGetValue((c, r), out string t) ? t : null;
			return b.Any(cell => cell.Value != "emptyTile" && Enumerable.Range(0, 2).Any(d =>
				at(cell.Key.Item1 + (d == 0 ? 1 : 0), cell.Key.Item2 + d) == cell.Value && at(cell.Key.Item1 + (d == 0 ? 2 : 0), cell.Key.Item2 + 2 * d) == cell.Value));
		}

		/// <summary>The first pair of neighbours whose swap makes a line (or, unwanted, makes none), as a player would look for it.</summary>
		private static (int, int)[] FindMove(Dictionary<(int, int), string> b, bool line)
		{
			if (b.Count != 64 || b.ContainsValue("emptyTile")) return null;
			foreach (var cell in b.Keys.OrderBy(k => k))
			{
				foreach (var other in new[] { (cell.Item1 + 1, cell.Item2), (cell.Item1, cell.Item2 + 1) })
				{
					if (!b.ContainsKey(other) || b[other] == b[cell]) continue;
					var swapped = new Dictionary<(int, int), string>(b) { [cell] = b[other], [other] = b[cell] };
					if (HasLine(swapped) == line) return new[] { cell, other };
				}
			}
			return null;
		}

		private static void Swap(bool grid, (int, int)[] move)
		{
			Func<(int, int), string> point = c => grid ? (55 + 70 * c.Item1) + " " + (139 + 70 * c.Item2) : (64 + 84 * c.Item1) + " " + (90 + 84 * c.Item2);
			Play.Run("drag " + point(move[0]) + " " + point(move[1]));
		}

		/// <summary>Plays the lines it finds until done, at most the given number of swaps, each once the chips have stopped moving, as a player waits for the board to settle.</summary>
		private static void PlayUntil(bool grid, Func<bool> done, int swaps)
		{
			int waits = 0;
			while (!done() && swaps > 0 && waits < 1000)
			{
				var move = FindMove(Board(grid), true);
				if (move == null || UnityEngine.Object.FindObjectsOfType(typeof(Match3BaseItem)).Any(chip => ((Component)chip).GetComponent<iTween>() != null))
				{
					waits++;
					Play.Run("wait 0.5");
					continue;
				}
				Swap(grid, move);
				Play.Run("wait 1.5");
				swaps--;
			}
		}

		private static void WaitFor(string text, int seconds)
		{
			for (int i = 0; i < seconds && !Play.Shows(text); i++) Play.Run("wait 1");
			Assert.True(Play.Shows(text), text);
		}

		[Theory]
		[InlineData(false)]
		[InlineData(true)]
		public void SwapMakingALineClearsScoresAndRefillsAndOneMakingNoneIsUndone(bool grid)
		{
			Open(grid, "false", "0");
			var before = Board(grid, true);
			Assert.False(HasLine(before));

			var miss = FindMove(before, false);
			Swap(grid, miss);
			Play.Run("wait 2");
			Assert.Equal(0, ScoreManager.Score);
			Assert.Equal(before, Board(grid, true));

			var move = FindMove(before, true);
			var swapped = new Dictionary<(int, int), string>(before) { [move[0]] = before[move[1]], [move[1]] = before[move[0]] };
			// Dragged from the pair's second chip, which here moves and stays on the board.
			Swap(grid, move.Reverse().ToArray());
			Play.Run("wait 5");
			var after = Board(grid, true);
			Assert.False(HasLine(after));
			Assert.True(ScoreManager.Score >= 15);
			// The swapped chips are back at the board's depth.
			if (grid) Assert.All(UnityEngine.Object.FindObjectsOfType(typeof(Match3Item)), chip => Assert.Equal(-1, ((Match3Item)chip).transform.localPosition.z));
			// The cells of the lines are cleared; in each column the tiles above them fall in order and new ones fill the top.
			var cleared = swapped.Keys.Where(k => new[] { (1, 0), (0, 1) }.Any(d => Enumerable.Range(-2, 3).Any(s =>
				Enumerable.Range(s, 3).All(i => swapped.TryGetValue((k.Item1 + d.Item1 * i, k.Item2 + d.Item2 * i), out string t) && t == swapped[k])))).ToList();
			Assert.NotEmpty(cleared);
			if (ScoreManager.Score == 15 && cleared.Count == 3)
			{
				foreach (int c in cleared.Select(k => k.Item1).Distinct())
				{
					var kept = Enumerable.Range(0, 8).Where(r => !cleared.Contains((c, r))).Select(r => swapped[(c, r)]).ToList();
					int fresh = 8 - kept.Count;
					Assert.Equal(kept, Enumerable.Range(fresh, kept.Count).Select(r => after[(c, r)]).ToList());
				}
			}
		}

		[Fact]
		public void PlayingFieldMatrixFindsLinesOnAFieldWiderThanHighAndDropsEachChipOnce()
		{
			Texture[] tiles = Array.ConvertAll(new[] { "Donkey", "Gun", "Nuggets", "Snake", "Tools" }, t => (Texture)new Texture2D(80, 80) { name = t });
			var matrix = new Matrix(6, 8, tiles, new Rect(0, 0, 672, 504));
			Cell[,] m = matrix.matrix;
			Assert.Empty(matrix.FindLines());

			// A row of three Washers on the bottom row and a column of three WCs.
			for (int i = 0; i < 3; i++)
			{
				m[2 + i, 5].Type = Cell.CellType.Washer;
				m[7, i].Type = Cell.CellType.WC;
			}
			var lines = matrix.FindLines().Select(l => string.Join(" ", l.Select(c => c.Column + "," + c.Row))).ToList();
			Assert.Contains("2,5 3,5 4,5", lines);
			Assert.Contains("7,0 7,1 7,2", lines);

			// Two gaps in a column: each chip above the lower gap falls one row, listed once, bottom first.
			m[0, 5].Type = m[0, 3].Type = Cell.CellType.Empty;
			Assert.Equal(new[] { m[0, 4], m[0, 2], m[0, 1], m[0, 0] }, matrix.RecalculateMatrix());
		}

		[Theory]
		[InlineData(false)]
		[InlineData(true)]
		public void TimedRoundBurnsTheCandleAndItsDialogRunsTheLoseStatementAndHoldsTheExit(bool grid)
		{
			Open(grid, "true", "30");
			int gold = GameContext.Player.GoldCoins;
			Func<float> candle = () => grid ? GameObject.Find("Candle").transform.position.y : GuiRecord.Find("candle").Rect.height;
			float start = candle();
			Play.Run("wait 15");
			Assert.True(candle() < start);

			WaitFor("You lose!", 20);
			Assert.True(Play.Shows("Your score: 0"));
			Play.Run("tap ExitMatch3", "wait 3");
			Assert.Equal("Match 3", Play.Scene);

			Play.Run("press Ok");
			Assert.False(Play.Shows("You lose!"));
			Assert.Equal(gold + 1, GameContext.Player.GoldCoins);
			Assert.False(GameContext.MiniGamesManager.isMiniGameOpened);
			Assert.False(PlayingField.showEndGamePopup || GoldRush.showEndGamePopup);
		}

		[Theory]
		[InlineData(false)]
		[InlineData(true)]
		public void TimedRoundPlayedTo500IsWonAndRunsTheWinStatement(bool grid)
		{
			Open(grid, "true", "150");
			int gold = GameContext.Player.GoldCoins;
			PlayUntil(grid, () => ScoreManager.Score >= 500, 120);
			Assert.True(ScoreManager.Score >= 500);
			WaitFor("You win!", 150);
			Play.Run("press Ok");
			Assert.Equal(gold + 50, GameContext.Player.GoldCoins);
		}

		[Fact]
		public void UntimedRoundEndsWhenNoCombinationIsLeft()
		{
			Open(false, "false", "0");
			PlayUntil(false, () => Play.Shows("No more combinations"), 300);
			WaitFor("No more combinations", 3);
			var board = Board(false, true);
			Assert.Null(FindMove(board, true));
			Assert.False(HasLine(board));
			Assert.True(Play.Shows("Your score: " + ScoreManager.Score));
			Play.Run("press Ok");
			Assert.False(Play.Shows("No more combinations"));
		}

		[Theory]
		[InlineData(false)]
		[InlineData(true)]
		public void ExitReturnsToTheLocationTheGameWasOpenedFrom(bool grid)
		{
			Open(grid, "false", "0", "The Games Hall");
			Assert.True(GameContext.MiniGamesManager.isMiniGameOpened);
			Play.Run("tap ExitMatch3", "wait 3");
			Assert.Equal("The Games Hall", Play.Scene);
			Assert.False(GameContext.MiniGamesManager.isMiniGameOpened);
		}
	}
}
