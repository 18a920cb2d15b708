/*
 * Plays the Beechinko mini game opened from the Games Hall and checks its wheel, ball firing,
 * pins, target bonus, instructions and exit. Open reaches it the way a dialog would, by running
 * GotoLocation and OpenGame through the engine's Evaluator. Each test then steps frames with
 * Until, polling the GlobalData counters and components found by name or type. Score, balls left
 * and balls fired live in GlobalData, so tests capture them after Open and compare later values
 * against them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

namespace WelvaRa.Tests
{
	public class BeechinkoTests
	{
		/// <summary>A new game goes to "The Games Hall" and opens Beechinko there, as a dialog's statement does.</summary>
		private static void Open()
		{
			Play.NewGame();
			// The location is entered first and loaded over three seconds; only then is OpenGame
			// run, with empty second and third arguments.
			Evaluate("GotoLocation('The Games Hall')");
			Play.Run("wait 3");
			Evaluate("OpenGame('Beechinko', '', '')");
			Play.Run("wait 1.5");
			Assert.Equal("Beechinko", Play.Scene);
		}

		private static void Evaluate(string statement)
		{
			// Each call builds a fresh Evaluator with new Statements and Logger objects, so
			// nothing carries between statements.
			new WelvaRa.Engine.Xml.Evaluator(new Statements(), new Logger()).EvaluateAction(statement);
		}

		private static WheelOfFortune Wheel { get { return GameObject.Find("Wheel of Fortune").GetComponent<WheelOfFortune>(); } }

		private static Pin[] Pins { get { return UnityEngine.Object.FindObjectsOfType(typeof(Pin)).Cast<Pin>().ToArray(); } }

		/// <summary>Steps frames until the condition holds; false if it does not within the seconds given.</summary>
		private static bool Until(Func<bool> condition, float seconds)
		{
			// Runs seconds * 60 passes of one frame each; 40 seconds gives 2400. The check after
			// the loop looks once more after the last frame.
			for (int i = 0; i < seconds * 60; i++)
			{
				if (condition()) return true;
				Game.Frames(1);
			}
			return condition();
		}

		[Fact]
		public void TheWheelSpinsThreeTimesAndEachPrizeAddsBallsAndScore()
		{
			Open();
			Assert.Equal(3, Wheel.SpinsLeft);
			var seen = new HashSet<PlusNumber>();
			var prizes = new List<int>();
			Until(() =>
			{
				// seen.Add is true only the first time a PlusNumber is met, so each prize popup is
				// counted once, however many frames it stays up.
				foreach (PlusNumber plus in UnityEngine.Object.FindObjectsOfType(typeof(PlusNumber)).Cast<PlusNumber>().Where(seen.Add))
				{
					// The first character of DisplayNumber is dropped before parsing, so "+25"
					// gives 25.
					prizes.Add(int.Parse(plus.DisplayNumber.Substring(1)));
					// By the time a popup is seen, the score must already include every prize
					// counted so far.
					Assert.Equal(prizes.Sum(), GlobalData.Score);
				}
				// Done once no spins are left and the wheel has stopped. The result is not
				// asserted here; the count checks below fail if the wait ran out.
				return Wheel.SpinsLeft == 0 && !Wheel.IsRotating;
			}, 40);
			Play.Run("frames 3");

			Assert.Equal(3, prizes.Count);
			Assert.All(prizes, p => Assert.Contains(p, new[] { 3, 5, 10, 25, 50 }));
			Assert.True(Play.Shows("+"));
			Assert.Equal(prizes.Sum(), GlobalData.Score);
			// Each wheel prize adds the same number of balls as points.
			Assert.Equal(prizes.Sum(), GlobalData.BallsLeft);
			// With no spins left, the spins counter shows an empty string.
			Assert.Equal("", GameObject.Find("UI Number Spins Left").GetComponent<Number>().DisplayNumber);
			Assert.Equal(GlobalData.Score.ToString(), GameObject.Find("UI Number Score").GetComponent<Number>().DisplayNumber);
		}

		[Fact]
		public void AutoFireShootsAndAllGreenPinsGiveTenAndTurnBlue()
		{
			Open();
			Assert.True(Until(() => Wheel.SpinsLeft == 0 && !Wheel.IsRotating, 40));
			int score = GlobalData.Score, left = GlobalData.BallsLeft;

			// The click turns auto fire on, and one ball is fired at once.
			Play.Run("click 1010 750");
			Assert.True(GameObject.Find("Manager").GetComponent<Manager>().AutoFireEnabled);
			Assert.Equal(1, GlobalData.BallsFired);
			Assert.Equal(left - 1, GlobalData.BallsLeft);
			Assert.True(Until(() => Play.Shows("greenPin"), 1));
			// A green pin is up while at least one pin is still unhit.
			Assert.Contains(Pins, p => !p.IsHit);

			Assert.True(Until(() => GlobalData.Score > score, 1));
			// Hitting all the pins adds exactly 10, and every pin is unhit again afterwards.
			Assert.Equal(score + 10, GlobalData.Score);
			Assert.All(Pins, p => Assert.False(p.IsHit));
			Game.Frames(1);
			Assert.False(Play.Shows("greenPin"));
			Assert.True(Play.Shows("calloutAllPinsHit"));

			Play.Run("wait 3");
			Assert.True(GlobalData.BallsFired >= 3);
			// Balls left equals the starting count plus the points scored since, minus the balls
			// fired. For example, 50 left, 10 points and 3 fired give 57.
			Assert.Equal(left + GlobalData.Score - score - GlobalData.BallsFired, GlobalData.BallsLeft);
		}

		[Fact]
		public void ATargetGivesABonusSpinAndItsPointsAndABallLeavingTheBoardIsGone()
		{
			Open();
			// Firing before the wheel has finished launches nothing: no ball is fired or created.
			Play.Run("send Manager Fire 99");
			Assert.Equal(0, GlobalData.BallsFired);
			Assert.Null(UnityEngine.Object.FindObjectOfType(typeof(Ball)));

			// Two waits: first for the wheel to have given balls with two spins left, then for it
			// to stop turning.
			Assert.True(Until(() => GlobalData.BallsLeft > 0 && Wheel.SpinsLeft == 2, 15));
			Assert.True(Until(() => !Wheel.IsRotating && Wheel.SpinsLeft == 2, 15));
			int score = GlobalData.Score;
			Play.Run("send Manager Fire 99", "wait 1");
			// The shot at 99 raises the score by 15 and brings the spins back to 3 with a
			// bonus-spin callout.
			Assert.Equal(score + 10 + 5, GlobalData.Score);
			Assert.Equal(3, Wheel.SpinsLeft);
			Assert.True(Play.Shows("calloutBonusSpin"));
			Assert.Null(UnityEngine.Object.FindObjectOfType(typeof(Ball)));

			// A shot at 1 has a ball on the board after half a second, and the ball is gone 1.5
			// seconds later.
			Play.Run("send Manager Fire 1", "wait 0.5");
			Assert.NotNull(UnityEngine.Object.FindObjectOfType(typeof(Ball)));
			Play.Run("wait 1.5");
			Assert.Null(UnityEngine.Object.FindObjectOfType(typeof(Ball)));
		}

		[Fact]
		public void InstructionsOpenAndCloseAndGetStartedClosesOnRelease()
		{
			Open();
			Assert.True(Play.Shows("getStarted"));
			Assert.False(Play.Shows("instructionsWindow"));

			Play.Run("tap UI Instructions");
			Assert.True(Play.Shows("instructionsWindow"));
			// Opening the instructions hides the getStarted panel.
			Assert.False(Play.Shows("getStarted"));

			// A click released elsewhere closes the instructions window.
			Play.Run("click 500 500");
			Assert.False(Play.Shows("instructionsWindow"));
		}

		[Fact]
		public void LeavingShowsTheScoreThenReturnsToTheGamesHall()
		{
			Open();
			Assert.True(GameContext.MiniGamesManager.isMiniGameOpened);
			Assert.True(Until(() => GlobalData.BallsLeft > 0, 15));
			int score = GlobalData.Score;
			Play.Run("tap Exit");
			Assert.True(ExitBeechinko.showEndGamePopup);
			// Tapping Exit first shows the score so far in an end popup.
			Assert.True(Play.Shows("Your score: " + score));

			// The ball still flies through the pins and the target, but their points are not added; auto fire waits.
			Play.Run("send Manager Fire 99", "click 1010 750", "wait 1");
			Assert.Equal(score, GlobalData.Score);
			Assert.Equal(1, GlobalData.BallsFired);
			Assert.Equal(3, Wheel.SpinsLeft);

			// Ok on the popup returns to the Games Hall and clears both the open flag and the
			// popup flag.
			Play.Run("press Ok", "wait 3");
			Assert.Equal("The Games Hall", Play.Scene);
			Assert.False(GameContext.MiniGamesManager.isMiniGameOpened);
			Assert.False(ExitBeechinko.showEndGamePopup);
		}
	}
}
