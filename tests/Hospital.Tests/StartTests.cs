/*
 * Plays the start from a fresh save and checks the window order from splash to HUD, then the
 * movement tutorial's title.
 */
using Xunit;

namespace Hospital.Tests
{
	public class StartTests : Play
	{
		[Fact]
		public void SplashIntroMenuThenHudWithMovementTutorial()
		{
			string shown = Start();
			Assert.Contains("open StartWindow\nclose StartWindow\nopen MainMenuWindow\nclose MainMenuWindow\nopen HUDWindow\nopen HelpPopup\n", shown);
			Assert.Contains("text Title \"Moving Around\"", Run("look"));
		}
	}
}
