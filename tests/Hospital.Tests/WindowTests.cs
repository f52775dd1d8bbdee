/*
 * Fills popups from test code through their static LoadPopup callbacks and drives them with
 * clicks, recording each end callback in one string; also checks that a pending load blocks
 * another and that the back key closes one popup at a time.
 */
using Xunit;

namespace Hospital.Tests
{
	// The window stack: popups filled through their LoadPopup callbacks; the back key.
	public class WindowTests : Play
	{
		[Fact]
		public void PopupsAreFilledThroughTheirLoadPopupCallbacks()
		{
			Boot("wait 0.1");
			string ended = "";
			// Each callback appends a word to ended, so the final string proves all three end
			// callbacks ran, in order.
			ConfirmationPopup.LoadPopup(p => { p.SetInfoPopup("Leave?", "Leave the hospital?"); p.callback_Accept = () => ended += "yes "; });
			Assert.Contains("text Title \"Leave?\"", Run("wait 0.1\nlook"));
			Assert.Contains("close ConfirmationPopup", Run("click Btn_Yes\nwait 0.1"));
			MessagePopup.LoadPopup(p => { p.SetInfoPopup("Note", "Well done"); p.callbackEnd = () => ended += "message "; });
			Assert.Contains("text Message \"Well done\"", Run("wait 0.1\nlook"));
			Run("click Btn_OK\nwait 0.1");
			LevelUpPopup.LoadPopup(p => p.callbackEnd = () => ended += "levelup");
			Assert.Contains("open LevelUpPopup", Run("wait 0.1\nclick Btn_OK\nwait 0.1"));
			Assert.Equal("yes message levelup", ended);
		}

		[Fact]
		public void LoadPopupRefusesASecondPopupWhileOneIsPending()
		{
			Boot("wait 0.1");
			Assert.True(ConfirmationPopup.LoadPopup(p => p.SetInfoPopup("First", "")));
			// While the first popup is still pending, a second LoadPopup is refused and returns
			// false.
			Assert.False(ConfirmationPopup.LoadPopup(p => p.SetInfoPopup("Second", "")));
			string shown = Run("wait 0.1\nlook");
			// Splitting on "open ConfirmationPopup" gives two parts only when the popup opened
			// once; once it is shown, a third load is accepted.
			Assert.Equal(2, shown.Split("open ConfirmationPopup").Length);
			Assert.Contains("text Title \"First\"", shown);
			Assert.True(ConfirmationPopup.LoadPopup(p => p.SetInfoPopup("Third", "")));
			Assert.Contains("text Title \"Third\"", Run("wait 0.1\nlook"));
		}

		[Fact]
		public void BackKeyClosesOnlyTheTopPopup()
		{
			Saved(0);
			Start();
			// Back closes only the help, leaving the options open; two more backs close the
			// options, and the HUD remains.
			string shown = Run("click Btn_Options\nclick Btn_Help\nwait 0.1\nback\nlook");
			Assert.Contains("close HelpPopup", shown);
			Assert.Contains("window OptionPopup", shown);
			shown = Run("back\nback\nlook");
			Assert.Contains("close OptionPopup", shown);
			Assert.Contains("window HUDWindow", shown);
		}
	}
}
