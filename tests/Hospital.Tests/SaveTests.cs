using Xunit;

namespace Hospital.Tests
{
	// What the player did is saved when the app closes and is there when it opens again.
	public class SaveTests : Play
	{
		[Fact]
		public void TutorialsSeenAndSoundOffSurviveARestart()
		{
			Start();
			// OK ends the movement tutorial and sound is turned off before quitting, so both must
			// be saved.
			Run("click Btn_OK\nclick Btn_Options\nclick Btn_Sound\nclick Btn_Close\nquit");
			Assert.DoesNotContain("open HelpPopup", Start());
			string shown = Run("click Btn_Options\nwait 0.1\nlook");
			// The icon is two lines below the button, so the pattern skips one line.
			Assert.Matches(@"button Btn_Sound .*\n.*\n  image Icon -?\d+ -?\d+ Off", shown);
			Assert.Contains("ui_pl_clic (muted)", shown);
			// the scanner bank, registered once its bundle has loaded, is muted too
			RenneVan.AudioManager.Instance.Play(RenneVan.AudioID_Global.mg12_pl_green);
			Assert.Contains("mg12_pl_green (muted)", Run("wait 0.1\nlook"));
		}

		// A level chosen (the scene loads again) goes on with the patients healed just before, not with the file's.
		[Fact]
		public void ProgressSurvivesALevelChosenBeforeAnySave()
		{
			Saved(0);
			Start();
			Run("wait 5");
			Heal("Reception");
			// Level2 is chosen before any quit, so only the progress held in memory can bring the
			// baby bed back.
			Run("wait 2\nclick Btn_OK\nwait 3\nopen LevelSelectorWindow\nwait 0.1\nclick Level2\nwait 0.1\ntap 512 384\nwait 8\nclick Btn_Start\nwait 3");
			Assert.Contains("furniture BabyBed", Run("look"));
		}

		[Fact]
		public void ConfirmedRestartIsWhatIsSaved()
		{
			Saved(2);
			Start();
			// Restart is confirmed, then the app quits, so the next start must show the tutorial
			// again and no nurse.
			Run("click Btn_Options\nclick Btn_Restart\nwait 0.1\nclick Btn_Yes\nwait 1\nquit");
			Assert.Contains("open HelpPopup", Start());
			Assert.DoesNotContain("nurse Nurse", Run("look"));
		}
	}
}
