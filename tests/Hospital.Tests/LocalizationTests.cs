using Xunit;

namespace Hospital.Tests
{
	// Job 25: the texts come from the language table, asked for by the code or by a LocalizedAsset on the label.
	public class LocalizationTests : Play
	{
		[Fact]
		public void TextsComeFromTheLanguageTable()
		{
			string shown = Boot("wait 0.1\nopen ConfirmationPopup\nlook");
			Assert.Contains("text Title \"Children's Hospital\"", shown);
			Assert.Contains("text TapToStart \"Tap to start\"", shown);
			Assert.Contains("button Btn_Yes", shown);
			Assert.Contains("text Label \"Yes\"", shown);
			Assert.Equal("", LocalizationManager.Instance.GetString("id_NotInTheTable"));
		}
	}
}
