/*
 * Each test seeds a save with Play.Saved, plays the start and drives the options popup through
 * typed commands, then checks the printed log: windows opening and closing, the lines "look"
 * gives, and sound names marked "(muted)". Restart goes through a confirmation popup whose Yes or
 * No decides whether the hospital is reset.
 */
using System.Text.RegularExpressions;
using Xunit;

namespace Hospital.Tests
{
	// The options popup: sound, music, help, credits, restart.
	public class OptionsTests : Play
	{
		// The patients waiting and the ambulance that brought one go with the restart.
		[Fact]
		public void RestartAfterConfirmationStartsTheHospitalOver()
		{
			// Three healed patients unlock the nurse, the baby bed and the ambulance, so the
			// restart has something to take away; nine seconds lets patients reach the reception
			// and the ambulance.
			Saved(3);
			Start();
			string before = Run("wait 9\nlook");
			Assert.Contains("furniture Reception patient yes", before);
			Assert.Contains("furniture Ambulance patient yes", before);
			// The short wait lets the confirmation popup open before "look" prints its title.
			Assert.Contains("text Title \"Restart\"", Run("click Btn_Options\nclick Btn_Restart\nwait 0.1\nlook"));
			// After Yes the options popup closes, and nothing the three healed patients had
			// unlocked remains, nor any waiting patient.
			string shown = Run("click Btn_Yes\nwait 1\nlook");
			Assert.Contains("close OptionPopup", shown);
			Assert.DoesNotContain("nurse Nurse", shown);
			Assert.DoesNotContain("furniture BabyBed", shown);
			Assert.DoesNotContain("furniture Ambulance", shown);
			Assert.DoesNotContain("patient yes", shown);
		}

		/// <summary>
		/// No closes only the confirmation: the options popup is still open beneath it and the
		/// nurse stays.
		/// </summary>
		[Fact]
		public void RestartCancelledKeepsTheHospital()
		{
			Saved(2);
			Start();
			string shown = Run("click Btn_Options\nclick Btn_Restart\nwait 0.1\nclick Btn_No\nwait 1\nlook");
			Assert.Contains("close ConfirmationPopup", shown);
			Assert.Contains("window OptionPopup", shown);
			Assert.Contains("nurse Nurse", shown);
		}

		[Fact]
		public void SoundOffMutesTheSounds()
		{
			Saved(0);
			Start();
			string shown = Run("click Btn_Options\nclick Btn_Sound\nclick Btn_Close\nclick Btn_Options\nwait 0.1\nlook");
			// The regex expects the Icon image two lines below the Btn_Sound line, in its Off
			// state, after the popup was closed and opened again.
			Assert.Matches(new Regex(@"button Btn_Sound .*\n.*\n  image Icon -?\d+ -?\d+ Off"), shown);
			Assert.Contains("ui_pl_clic (muted)", shown);
		}

		[Fact]
		public void MusicOffMutesTheMusicButNotTheSounds()
		{
			Saved(0);
			Start();
			string shown = Run("click Btn_Options\nclick Btn_Music\nclick Btn_Close\nclick Btn_Options\nwait 0.1\nlook");
			// The trailing newline proves the click sound is printed with no "(muted)" after it.
			Assert.Contains("sounds ui_pl_clic\n", shown);
			// Five seconds brings a patient to the reception; tapping his bubble starts the
			// minigame music, which must come out muted.
			Run("click Btn_Close\nwait 5");
			Route("Reception");
			Assert.Contains("mu_pl_minigame (muted)", Run("click NeedBubble/Popup\nwait 1\nlook"));
		}

		[Fact]
		public void CreditsScrollBackToTheOptionsOrCloseAtTheirEnd()
		{
			Saved(0);
			Start();
			Assert.Contains("close OptionPopup\nopen CreditsPopup", Run("click Btn_Options\nclick Btn_Credits"));
			// At gives "X Y", while "where Credits" prints "Credits at X Y", so from[1] and to[3]
			// are both the Y value; it must grow within one second as the credits scroll.
			string[] from = At("Credits").Split(' ');
			string[] to = Run("wait 1\nwhere Credits").Trim().Split(' ');
			Assert.True(int.Parse(to[3]) > int.Parse(from[1]));
			Assert.Contains("close CreditsPopup\nopen OptionPopup", Run("click Btn_Previous"));
			// Left for forty seconds, the credits close themselves, and that is the last line
			// printed; removing carriage returns lets the match hold with any line ending.
			string end = Run("click Btn_Credits\nwait 40");
			Assert.EndsWith("close CreditsPopup\n", end.Replace("\r", ""));
		}
	}
}
