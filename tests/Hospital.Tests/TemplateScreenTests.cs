/*
 * Opens the template screens straight after boot and checks their contents and buttons: the shop's
 * items and the unpaid purchase message, the level selector's locked levels and the loads it
 * starts, and the character panel's button lock.
 */
using Xunit;

namespace Hospital.Tests
{
	// The template screens: shop, character list, level select, test scene select.
	public class TemplateScreenTests : Play
	{
		[Fact]
		public void ShopBuyingAsksBillingWhichAnswersUnpaid()
		{
			// Buy on the first button opens a message popup titled with the Balloons item, saying
			// nothing was bought.
			string shop = Boot("wait 0.1\nopen ShopWindow\nwait 0.1\nlook");
			Assert.Contains("text Name \"Teddy bear\"", shop);
			Assert.Contains("text Name \"Balloons\"", shop);
			string shown = Run("click Btn_Buy\nwait 0.1\nlook");
			Assert.Contains("open MessagePopup", shown);
			Assert.Contains("text Title \"Balloons\"", shown);
			Assert.Contains("text Message \"The purchase was not paid. Nothing was bought.\"", shown);
		}

		// Choosing a level, then a test scene: each starts the hospital again from its splash, with what was saved.
		[Fact]
		public void LevelSelectShowsDoneCurrentLockedAndEmptyLevelsAndLoadsAnOpenOne()
		{
			Saved(2);
			string shown = Boot("wait 0.1\nopen LevelSelectorWindow\nwait 0.1\nlook");
			Assert.Contains("image Star1", shown);
			// With two healed patients, level 3 is shown locked with its lock image and level 4
			// cannot be pressed either.
			Assert.Matches(@"button Level3 \d+ \d+ \(not pressable\)\n(.*\n)*  image Lock", shown);
			Assert.Matches(@"button Level4 \d+ \d+ \(not pressable\)", shown);
			// Clicking the locked level does nothing, while level 2 and the test scene's GO each
			// go back to the splash window.
			Assert.DoesNotContain("close LevelSelectorWindow", Run("click Level3\nwait 0.1"));
			Assert.Contains("close LevelSelectorWindow\nopen StartWindow\n", Run("click Level2\nwait 0.1"));
			Assert.Contains("close TestSelectorWindow\nopen StartWindow\n", Run("open TestSelectorWindow\nwait 0.1\nclick Btn_GO\nwait 0.1"));
			// Played on from there, the hospital still has the nurse from the two healed patients.
			Assert.Contains("open HUDWindow\n", Run("tap 512 384\nwait 8\nclick Btn_Start\nwait 3"));
			Assert.Contains("nurse Nurse", Run("look"));
			// Sound turned off after these loads is still off at the next start.
			Run("click Btn_Options\nclick Btn_Sound\nclick Btn_Close\nquit");
			Start();
			Assert.Contains("ui_pl_clic (muted)", Run("click Btn_Options\nwait 0.1\nlook"));
		}

		[Fact]
		public void CharacterPanelOpensWithItsButtonLockedUntilItsAnimationEnds()
		{
			Boot("wait 0.1\nopen CharacterSelectorWindow\nwait 0.1");
			// Just after the click the button is not pressable and its icon shows Less; half a
			// second later, once the animation is over, it is pressable again.
			Assert.Matches(@"button Btn_MoreLess \d+ \d+ \(not pressable\)\n  image Icon \d+ \d+ Less", Run("click Btn_MoreLess\nlook"));
			Assert.DoesNotContain("(not pressable)", Run("wait 0.5\nlook"));
		}
	}
}
