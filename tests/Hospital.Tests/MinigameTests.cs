using System;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;
using MinigameType = GameplayManager.MinigameType;

namespace Hospital.Tests
{
	// Each minigame won by its own gestures; closing one; the wrong moves the minigames refuse.
	public class MinigameTests : Play
	{
		// The HUD with both tutorials read and the first patient waiting at the Reception; that furniture's treatment
		// started with this minigame as FurnitureBehavior starts it (None: the furniture's own StartTreatment picks one);
		// the instructions (with that title, when given) read and their Start pressed: the minigame is on the screen.
		string Open(MinigameType type, string title = null)
		{
			Start();
			// OK closes the movement tutorial. Within 10 s the first patient arrives with the
			// treatment tutorial, which the second OK closes.
			Run("click Btn_OK\nwait 10\nclick Btn_OK");
			FurnitureBehavior reception = GameObject.Find("Reception").GetComponent<FurnitureBehavior>();
			// None leaves the choice to the furniture, as the game does.
			if (type == MinigameType.None)
				reception.StartTreatment();
			else
				GameplayManager.Instance.StartTreatment(reception, type);
			string presented = Run("wait 1.5\nlook");
			if (title != null)
				Assert.Contains("text Title \"" + title + "\"", presented);
			return Run("click Btn_Start\nwait 1\nlook");
		}

		// Where the screen shows that object ("NAME at X Y" or "image NAME X Y").
		static int[] At(string shown, string name)
		{
			// \b keeps a name from matching the end of a longer one. "(?: at)?" accepts both
			// printed forms.
			Match m = Regex.Match(shown, @"\b" + name + @"(?: at)? (-?\d+) (-?\d+)");
			Assert.True(m.Success, name + " is not on the screen");
			return new[] { int.Parse(m.Groups[1].Value), int.Parse(m.Groups[2].Value) };
		}

		int[] Where(string name)
		{
			return At(Run("where " + name), name);
		}

		// Runs step(0), step(1)... until what it prints passes the check, as a player watching the screen.
		string Until(Func<int, string> step, Func<string, bool> check, int tries = 60)
		{
			for (int i = 0; i < tries; i++)
			{
				string shown = Run(step(i));
				if (check(shown))
					return shown;
			}
			// A check never met ends the test here instead of looping on.
			throw new Exception("never seen");
		}

		// Two strokes across the bandage (480x240 px), 50 px above and below its middle.
		[Fact]
		public void BandagesRubbedOn()
		{
			Assert.Contains("progress 0/1 bar 0.00", Open(MinigameType.Bandages, "Bandages"));
			int[] b = Where("Bandage");
			// Going 230 px either side of the middle stays inside the 480 px width.
			string left = " " + (b[0] - 230) + " ", right = " " + (b[0] + 230) + " ";
			// The finger runs along the top line, down, and back along the bottom line.
			Assert.Contains("close mgBandages\nhealed 1\n", Run("down" + left + (b[1] - 50) + "\nmove" + right + (b[1] - 50)
				+ "\nmove" + right + (b[1] + 50) + "\nmove" + left + (b[1] + 50) + "\nup\nwait 4"));
			Assert.Contains("progress 1/1 bar 1.00", Run("wait 2\nlook"));
		}

		[Fact]
		public void SerumEachPlugInItsColour()
		{
			Open(MinigameType.Serum, "Serum");
			string plug = "";
			foreach (string colour in new[] { "Red", "Green", "Yellow" })
			{
				int[] socket = Where("Socket_" + colour);
				plug += "press Plug_" + colour + "\nmove " + socket[0] + " " + socket[1] + "\nup\n";
			}
			Assert.Contains("close mgSerum\nhealed 1\n", Run(plug + "wait 4"));
		}

		[Fact]
		public void CheckupEyesPumpThermometer()
		{
			Open(MinigameType.Checkup, "Checkup");
			Run("press Stick\nmove 200 300\nmove 800 300\nup\nwait 3");
			// Eleven presses of the pump.
			Run(string.Concat(System.Linq.Enumerable.Repeat("click Pump\n", 11)) + "wait 3");
			int[] mouth = Where("Mouth");
			// The thermometer is held at the mouth for 2.5 s before it is let go.
			Assert.Contains("close mgRoutineCheckupPopup\nhealed 1\n", Run("press Thermo\nmove " + mouth[0] + " " + mouth[1] + "\nwait 2.5\nup\nwait 4"));
		}

		// A tap for each of four hearts, as each one enters the Target.
		[Fact]
		public void HeartbeatFourBeatsInTheTarget()
		{
			int target = At(Open(MinigameType.Hearbeat, "Heartbeat"), "Target")[0];
			string shown = "";
			for (int beat = 0; beat < 4; beat++)
			{
				// The test waits for either heart to come within 90 px of the Target's x before it
				// taps.
				Until(i => "wait 0.1\nlook", s => Math.Abs(At(s, "Heart1")[0] - target) < 90 || Math.Abs(At(s, "Heart2")[0] - target) < 90);
				shown += Run("click Monitor\nwait 0.5");
			}
			Assert.Contains("close mgHeartBeatPopup\nhealed 1\n", shown + Run("wait 3"));
		}

		// The marker up to the kid's head; then the weights: tens at 70, the needle's lean tells the rest (2 degrees a kg).
		[Fact]
		public void MeasurementsHeightThenWeight()
		{
			Open(MinigameType.Mesurements, "Height and Weight");
			Run("press Marker\nmove 612 " + Where("Head")[1] + "\nup\nwait 3");
			Run("press Slider_2\nmove " + Where("Tens7")[0] + " 324\nup");
			int[] needle = Where("Needle"), tip = Where("Tip");
			// Atan2 gives the lean in radians, and *90/π turns it into half degrees, one per kg. A
			// lean of 10 degrees reads 70 + 5 = 75; the sign says above or below 70.
			int weight = 70 + (int)Math.Round(Math.Atan2(needle[0] - tip[0], tip[1] - needle[1]) * 90 / Math.PI);
			// 75 gives Tens7 and Units5.
			string shown = Run("press Slider_2\nmove " + Where("Tens" + weight / 10)[0] + " 324\nup\n"
				+ "press Slider_1\nmove " + Where("Units" + weight % 10)[0] + " 184\nup\nwait 4");
			Assert.Contains("close mgMesurementPopup\nhealed 1\n", shown);
		}

		[Fact]
		public void ConnectBonesTurnedToMeet()
		{
			Open(MinigameType.ConnectBones, "Broken Bone");
			Assert.Contains("close mgConnectBones\nhealed 1\n", Run("press Bone1\nmove 562 400\nup\npress Bone2\nmove 462 368\nup\nwait 4"));
		}

		// Each file goes to the folder its icon shows.
		[Fact]
		public void SortingFilesEachInItsFolder()
		{
			string shown = Open(MinigameType.SortingFiles, "Sort the Files"), moves = "";
			// Each file line is followed by its icon line, which names the folder the file belongs
			// in.
			foreach (Match file in Regex.Matches(shown, @"image File(\d) .*\n\s*image Icon \S+ \S+ Folder(\d)"))
			{
				int[] folder = At(shown, "Folder" + file.Groups[2].Value + "Closed");
				moves += "press File" + file.Groups[1].Value + "\nmove " + folder[0] + " " + folder[1] + "\nup\n";
			}
			Assert.Contains("close mgSortingFilesPopup\nhealed 1\n", Run(moves + "wait 3.5"));
		}

		// Down onto the vein and right to fill; the syringe turns over the vial by itself; down to empty it.
		[Fact]
		public void DrawingBloodFillAndEmpty()
		{
			Open(MinigameType.DrawingBlood, "Blood Test");
			Run("press Syringe\nmove 520 100\nmove 840 100\nup\nwait 1.5");
			Assert.Contains("close mgDrawingBloodPopup\nhealed 1\n", Run("press Syringe\nmove 762 150\nup\nwait 3.5"));
		}

		[Fact]
		public void WashHandSoapRinseDry()
		{
			Open(MinigameType.WashHand, "Wash Your Hands");
			Assert.Contains("close mgWashHand\nhealed 1\n", Run(WashHands));
		}

		// Soap and rub; slide the hands under the tap and open it; slide them under the dryer and hold its button.
		internal const string WashHands = "click Soap\npress Hands\nwait 3.5\nup\npress Hands\nmove 712 264\nup\nclick Faucet\nwait 3.5\n"
			+ "press Hands\nmove 250 264\nup\npress DryerButton\nwait 3.5\nup\nwait 6";

		// The crank turned anticlockwise lifts the leg; the scissors follow the dots.
		[Fact]
		public void RemoveCastLiftThenCut()
		{
			Open(MinigameType.RemoveCast, "Remove the Cast");
			// The points go round 312 444 at 80 px: top, right, bottom, left, then back towards
			// the top.
			Run("down 312 364\nmove 392 444\nmove 312 524\nmove 232 444\nmove 255 387\nup\nwait 3");
			string cut = "press Scissors\n";
			for (int dot = 1; dot <= 5; dot++)
				cut += "move " + string.Join(" ", Where("Dot" + dot)) + "\n";
			Assert.Contains("close mgRemoveCastPopup\nhealed 1\n", Run(cut + "up\nwait 3.5"));
		}

		// The two broken bones shown; the scanner reads 75 px left of and above the finger.
		[Fact]
		public void FindBrokenBonesScanBoth()
		{
			MatchCollection broken = Regex.Matches(Open(MinigameType.FindBrokenBones, "X-Ray"), @"image \w+Broken (\d+) (\d+)");
			string scan = "down 600 300\n";
			foreach (Match bone in broken)
				scan += "move " + (int.Parse(bone.Groups[1].Value) + 75) + " " + (int.Parse(bone.Groups[2].Value) - 75) + "\n";
			Assert.Contains("close mgFindBrokenBones\nhealed 1\n", Run(scan + "up\nwait 3.5"));
		}

		// Slide the table up until the first lamp lights; turn the dial round until the second lights; let go.
		[Fact]
		public void PrepScannerBothLamps()
		{
			Open(MinigameType.PrepScanner, "Scanner");
			int[] slider = Where("Slider"), cog = Where("Cog");
			Run("press Slider");
			// The slider moves 10 px a step, up to 41 steps (400 px).
			Until(i => "move " + slider[0] + " " + (slider[1] + 10 * i) + "\nlook", s => s.Contains("Light1On"), 41);
			// The dial is taken 100 px right of its centre.
			Run("up\ndown " + (cog[0] + 100) + " " + cog[1]);
			// The finger goes round a 100 px circle in 10-degree steps from -20 degrees. 24 steps
			// reach 210 degrees.
			Until(i => "move " + (cog[0] + (int)(100 * Math.Cos((i * 10 - 20) * Math.PI / 180))) + " "
				+ (cog[1] + (int)(100 * Math.Sin((i * 10 - 20) * Math.PI / 180))) + "\nlook", s => s.Contains("Light2On"), 24);
			Assert.Contains("close mgPrepScanner\nhealed 1\n", Run("up\nwait 3.5"));
		}

		// Closing: the window goes, no one is healed, the patient still waits with the bubble.
		[Theory]
		[InlineData("click Btn_Close")]
		[InlineData("back")]
		public void ClosingLeavesTheTreatmentNotDone(string close)
		{
			Assert.Contains("treatment yes", Open(MinigameType.None));
			string shown = Run(close + "\nwait 3\nlook");
			// Any minigame may be presented, so only the "mg" prefix is matched.
			Assert.Matches(@"close mg\w+\n", shown);
			Assert.DoesNotContain("healed", shown);
			Assert.Contains("furniture Reception patient yes bubble yes treatment no", shown);
		}

		// The back key while the won minigame shows its medal: it stays, and the patient is healed.
		[Fact]
		public void BackKeyDuringTheMedalLeavesTheWin()
		{
			Open(MinigameType.ConnectBones);
			// "back" comes 0.5 s after the win, while the medal shows.
			Assert.Contains("close mgConnectBones\nhealed 1\n", Run("press Bone1\nmove 562 400\nup\npress Bone2\nmove 462 368\nup\nwait 0.5\nback\nwait 4"));
		}

		// A plug dropped on a socket of another colour: the fail effect, and the plug goes back.
		[Fact]
		public void SerumWrongColourFails()
		{
			Open(MinigameType.Serum);
			int[] plug = Where("Plug_Red"), green = Where("Socket_Green");
			string shown = Run("press Plug_Red\nmove " + green[0] + " " + green[1] + "\nup\nlook");
			Assert.Contains("image fxMGFail(Clone) " + green[0] + " " + green[1], shown);
			// The plug goes back to the very pixels it started from.
			Assert.Equal(plug, At(shown, "Plug_Red"));
		}

		// A file dropped in a folder its icon does not show: the fail effect, and the file goes back.
		[Fact]
		public void SortingFilesWrongFolderFails()
		{
			string shown = Open(MinigameType.SortingFiles);
			Match file = Regex.Match(shown, @"image File1 (\d+) (\d+)\s*\n\s*image Icon \S+ \S+ Folder(\d)");
			// %3+1 picks another folder: 1 gives 2, 2 gives 3, and 3 gives 1.
			int[] wrong = At(shown, "Folder" + (int.Parse(file.Groups[3].Value) % 3 + 1) + "Closed");
			shown = Run("press File1\nmove " + wrong[0] + " " + wrong[1] + "\nup\nlook");
			Assert.Contains("image fxMGFail(Clone) " + wrong[0] + " " + wrong[1], shown);
			Assert.Contains("image File1 " + file.Groups[1].Value + " " + file.Groups[2].Value, shown);
		}

		// The clock runs out: the files sorted so far come back and it starts again.
		[Fact]
		public void SortingFilesClockRunsOut()
		{
			string shown = Open(MinigameType.SortingFiles);
			int[] folder = At(shown, "Folder" + Regex.Match(shown, @"image File1 .*\n\s*image Icon \S+ \S+ Folder(\d)").Groups[1].Value + "Closed");
			Assert.DoesNotContain("image File1 ", Run("press File1\nmove " + folder[0] + " " + folder[1] + "\nup\nlook"));
			// 23 s outlasts the clock.
			Assert.Contains("image File1 ", Run("wait 23\nlook"));
		}

		// A tap with no heart near the Target puts out the lamps lit by the taps before it.
		[Fact]
		public void HeartbeatTapOffTheBeatResets()
		{
			int target = At(Open(MinigameType.Hearbeat), "Target")[0];
			// A tap with Heart2 in the Target lights the first lamp.
			Until(i => "wait 0.1\nlook", s => Math.Abs(At(s, "Heart2")[0] - target) < 90);
			Assert.Contains("Light1_on", Run("click Monitor\nlook"));
			// The test waits until both hearts are more than 300 px from the Target.
			Until(i => "wait 0.05\nlook", s => Math.Abs(At(s, "Heart1")[0] - target) > 300 && Math.Abs(At(s, "Heart2")[0] - target) > 300);
			Assert.DoesNotContain("Light1_on", Run("click Monitor\nlook"));
		}
	}
}
