/*
 * Each test loads a puzzle's host scene through Start, which registers a listener adding every
 * ended puzzle ID to the list the test passes in. The test then drives the puzzle with click, pad,
 * key and wait commands and checks sprites, controller fields and that exactly one expected ID
 * ended. Helpers turn a page number into digit-button clicks, pick a colour button from a riddle's
 * private correct colour, set the five furnace parts, and turn the compass rule and ring. Every
 * test also requires the engine's exception count to stay at zero.
 */
using System.Collections.Generic;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The wall, TV, compass and furnace puzzles played through the host's scenes and commands.</summary>
	[Collection("Engine")]
	public class WallTvCompassFurnaceTests
	{
		/// <summary>
		/// Answer indexes this array by the riddle's BUTTON_COLOR cast to int, so position i is
		/// taken as colour value i.
		/// </summary>
		static readonly string[] ColorButtons = { "RedButton", "GreenButton", "YellowButton", "BlueButton" };

		static GameHost Start(int scene, List<int> ended)
		{
			GameHost host = TestHost.Start(scene);
			EventManager.Instance.AddListener<PuzzleEndEvent>(e => ended.Add(e.puzzleID));
			return host;
		}

		static void Run(GameHost host, params string[] commands)
		{
			foreach (string c in commands) host.Command(c);
		}

		static void Repeat(GameHost host, string command, int times)
		{
			for (int i = 0; i < times; i++) host.Command(command);
		}

		[Fact]
		public void WallShowsNumbersOnWrongBricksAndEndsWhenTheSolutionIsIn()
		{
			List<int> ended = new List<int>();
			GameHost host = Start(17, ended);
			// A wrong brick shows its hint number and has its collider switched off.
			Run(host, "click Brick_2_1", "wait 1.5");
			InteractiveBrick wrong = GameObject.Find("Brick_2_1").GetComponent<InteractiveBrick>();
			Assert.Equal("brick_number_2", wrong.hintNumberSprite.sprite.name);
			Assert.False(wrong.GetComponent<BoxCollider2D>().enabled);

			string[] solution = BricksController.instance.solutionBricks;
			// All but the last solution brick go in straight away; the last one waits for the
			// peacock.
			foreach (string brick in solution.Take(solution.Length - 1)) Run(host, "click Brick_" + brick);
			// the last brick goes in while the peacock turns before a flight
			InteractiveBird bird = Object.FindObjectOfType<InteractiveBird>();
			// Clicks the peacock every 2 s, at most 20 times, until its private isTurning flag is
			// set.
			for (int i = 0; i < 20 && !TestHost.Field<bool>(bird, "isTurning"); i++) Run(host, "wait 2", "click Peacock");
			Assert.True(TestHost.Field<bool>(bird, "isTurning"));
			Run(host, "click Brick_" + solution.Last());
			Assert.Equal("brick_hundido", GameObject.Find("Brick_3_4").GetComponent<SpriteRenderer>().sprite.name);
			Assert.True(BricksController.instance.isGameEnded);
			// 12 s lets the ending play out before the end event is checked.
			host.Wait(12);
			Assert.Equal(new[] { 6 }, ended);
			Assert.Equal(0, Engine.exceptionCount);
		}

		static void TypePage(GameHost host, int page)
		{
			// Clicks each digit in order, so 214 clicks Button2, Button1, then Button4.
			foreach (char c in page.ToString()) host.Command("click Button" + c);
		}

		static void Answer(GameHost host, MonoBehaviour riddle, bool right)
		{
			int correct = (int)TestHost.Field<BUTTON_COLOR>(riddle, "colorCorrect");
			// A wrong answer is the next colour round the four; correct 3 gives (3+1)%4 = 0, the
			// first button.
			host.Command("click " + ColorButtons[right ? correct : (correct + 1) % 4]);
		}

		[Fact]
		public void TvRiddlesOpenInTurnAWrongColourBlocksAllButHomeAndTheFourthEndsIt()
		{
			List<int> ended = new List<int>();
			GameHost host = Start(23, ended);
			TypePage(host, 214);
			Assert.NotNull(Object.FindObjectOfType<HomeContent>());

			TypePage(host, 105);
			Answer(host, Object.FindObjectOfType<Riddle1Content>(), false);
			// Two frames let the page switch before the error content is looked up.
			host.Frames(2);
			Assert.NotNull(Object.FindObjectOfType<Error1Content>());
			// Typing 105 again leaves the error up; only page 100 gets through, after which 105
			// opens the riddle again.
			TypePage(host, 105);
			Assert.NotNull(Object.FindObjectOfType<Error1Content>());
			TypePage(host, 100);
			TypePage(host, 105);
			Answer(host, Object.FindObjectOfType<Riddle1Content>(), true);
			host.Frames(2);
			HomeRiddlesContent home = Object.FindObjectOfType<HomeRiddlesContent>();
			Assert.Equal("OK", home.E_Number.text);
			Assert.Equal("214", home.X_Number.text);
			Assert.Equal("???", home.I_Number.text);

			TypePage(host, 214);
			Answer(host, Object.FindObjectOfType<Riddle2Content>(), true);
			TypePage(host, 353);
			Answer(host, Object.FindObjectOfType<Riddle3Content>(), true);
			TypePage(host, 727);
			Answer(host, Object.FindObjectOfType<Riddle4Content>(), true);
			host.Frames(2);
			Assert.NotNull(Object.FindObjectOfType<WinContent>());
			// Once the puzzle is won, page 100 no longer replaces the win content.
			TypePage(host, 100);
			Assert.NotNull(Object.FindObjectOfType<WinContent>());
			host.Wait(8);
			Assert.Equal(new[] { 11 }, ended);
			Assert.Equal(0, Engine.exceptionCount);
		}

		static void SetParts(GameHost host, string types)
		{
			// Selects part i, then the visor button for the i-th letter, so types needs at least
			// five letters.
			for (int i = 0; i < 5; i++) Run(host, "click Pieza_" + i, "click Visor_" + types[i]);
		}

		[Fact]
		public void FurnaceCountsTriesResetsThePartsAfterTheLastAndEndsOnTheRightSet()
		{
			List<int> ended = new List<int>();
			GameHost host = Start(25, ended);
			FurnaceMovement[] lights = Object.FindObjectOfType<FurnaceMovements>().furnaceMovementArray;
			// Pulling the lever before any part is set lights nothing.
			Run(host, "click Manivela");
			Assert.False(lights[0].GetComponent<SpriteRenderer>().enabled);

			SetParts(host, "ABCDE");
			Run(host, "click Manivela", "wait 1");
			Assert.True(lights[0].GetComponent<SpriteRenderer>().enabled);
			// The first pull lights the first light; the third pull shows red on the third light,
			// and 2.5 s later the parts are reset.
			Run(host, "click Manivela", "wait 1", "click Manivela");
			Assert.Equal("movement_red", lights[2].GetComponent<SpriteRenderer>().sprite.name);
			host.Wait(2.5f);
			// The types returned by OnManivelaPressed are all NO_TYPE after the reset.
			Assert.All(InputFurnaceController.instance.OnManivelaPressed(), t => Assert.Equal(PiezaFurnaceType.NO_TYPE, t));
			Assert.Equal("pieza_no_type", GameObject.Find("Pieza_0").GetComponent<SpriteRenderer>().sprite.name);

			// The right set turns the first light green on its first pull, and the puzzle ends
			// within 7 s.
			SetParts(host, "CAEBD");
			Run(host, "click Manivela");
			Assert.Equal("movement_green", lights[0].GetComponent<SpriteRenderer>().sprite.name);
			host.Wait(7);
			Assert.Equal(new[] { 14 }, ended);
			Assert.Equal(0, Engine.exceptionCount);
		}

		/// <summary>Turns the rule steps to the left (the ring goes along), brings the ring back to 0 unless told not
		/// to, and presses the centre button.</summary>
		static void Heading(GameHost host, int steps, bool ringBack = true)
		{
			Repeat(host, "pad DPadLeft", steps);
			if (ringBack) Repeat(host, "pad RightBumper", steps);
			host.Command("pad Action1");
		}

		[Fact]
		public void CompassWantsFourHeadingsWithTheRingAtZeroAndResetsOnAWrongSet()
		{
			List<int> ended = new List<int>();
			GameHost host = Start(24, ended);
			CompassController compass = Object.FindObjectOfType<CompassController>();
			Heading(host, 7, false);
			// Seven steps without moving the ring back give 7 × 11.25 = 78.75, so each step is
			// 11.25 degrees.
			Assert.Equal(78.75f, compass.coronaInteriorRotation);
			// Three more presses make four headings; the wrong set shows the red light, which goes
			// out 1.2 s later.
			Repeat(host, "pad Action1", 3);
			host.Wait(1.2f);
			SpriteRenderer light = GameObject.Find("Light_1").GetComponent<SpriteRenderer>();
			Assert.Equal("compass_light_red", light.sprite.name);
			host.Wait(1.2f);
			Assert.False(light.enabled);
			// Seven bumper presses bring the ring from 78.75 back to 0.
			Repeat(host, "pad RightBumper", 7);
			Assert.Equal(0f, compass.coronaInteriorRotation);

			// From 78.75 the headings 270, 180 and 281.25 are 17, 24 and 9 steps to the left.
			Heading(host, 0);
			Heading(host, 17);
			// Each step to the left adds 11.25 degrees: 270 + 24 × 11.25 = 540, that is 180.
			Heading(host, 24);
			Heading(host, 9);
			host.Wait(3.5f);
			Assert.Equal(new[] { 13 }, ended);
			Assert.Equal(0, Engine.exceptionCount);
		}

		/// <summary>
		/// Each scene is paired with the puzzle ID its end event carries; in debug mode the B key
		/// ends each puzzle within 12 s.
		/// </summary>
		[Theory]
		[InlineData(17, 6)]
		[InlineData(23, 11)]
		[InlineData(24, 13)]
		[InlineData(25, 14)]
		public void DebugBypassEndsThePuzzle(int scene, int puzzleID)
		{
			List<int> ended = new List<int>();
			GameHost host = Start(scene, ended);
			GameSettings.instance.isDebugMode = true;
			Run(host, "key B", "wait 12");
			Assert.Equal(new[] { puzzleID }, ended);
			Assert.Equal(0, Engine.exceptionCount);
		}
	}
}
