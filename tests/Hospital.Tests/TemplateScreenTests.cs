using UnityEngine.SceneManagement;
using Xunit;

namespace Hospital.Tests
{
	// Job 29: the template screens: shop, character list, level select, test scene select.
	public class TemplateScreenTests : Play
	{
		[Fact]
		public void ShopBuyingAsksBillingWhichAnswersUnpaid()
		{
			string shop = Boot("wait 0.1\nopen ShopWindow\nwait 0.1\nlook");
			Assert.Contains("text Name \"Teddy bear\"", shop);
			Assert.Contains("text Name \"Balloons\"", shop);
			string shown = Run("click Btn_Buy\nwait 0.1\nlook");
			Assert.Contains("open MessagePopup", shown);
			Assert.Contains("text Title \"Balloons\"", shown);
			Assert.Contains("text Message \"The purchase was not paid. Nothing was bought.\"", shown);
		}

		[Fact]
		public void LevelSelectShowsDoneCurrentLockedAndEmptyLevelsAndLoadsAnOpenOne()
		{
			string shown = Boot("wait 0.1\nopen LevelSelectorWindow\nwait 0.1\nlook");
			Assert.Contains("image Star1", shown);
			Assert.Matches(@"button Level3 \d+ \d+ \(not pressable\)\n(.*\n)*  image Lock", shown);
			Assert.Matches(@"button Level4 \d+ \d+ \(not pressable\)", shown);
			Assert.DoesNotContain("close LevelSelectorWindow", Run("click Level3\nwait 0.1"));
			Assert.Contains("close LevelSelectorWindow", Run("click Level2\nwait 0.1"));
			Assert.Equal("Hospital", SceneManager.GetActiveScene().name);
		}

		[Fact]
		public void CharacterPanelOpensWithItsButtonLockedUntilItsAnimationEnds()
		{
			Boot("wait 0.1\nopen CharacterSelectorWindow\nwait 0.1");
			Assert.Matches(@"button Btn_MoreLess \d+ \d+ \(not pressable\)\n  image Icon \d+ \d+ Less", Run("click Btn_MoreLess\nlook"));
			Assert.DoesNotContain("(not pressable)", Run("wait 0.5\nlook"));
		}

		[Fact]
		public void TestSceneSelectListsTheScenesAndGoLoadsOne()
		{
			Assert.Contains("text Name \"Hospital\"", Boot("wait 0.1\nopen TestSelectorWindow\nwait 0.1\nlook"));
			Assert.Contains("close TestSelectorWindow", Run("click Btn_GO\nwait 0.1"));
		}
	}
}
