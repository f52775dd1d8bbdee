using Xunit;

namespace Hospital.Tests
{
	// The texts come from the language table, asked for by the code or by a LocalizedAsset on the label.
	public class LocalizationTests : Play
	{
		[Fact]
		public void TextsComeFromTheLanguageTable()
		{
			string splash = Boot("wait 1\nlook");
			Assert.Contains("text Title \"Children's Hospital\"", splash);
			Assert.Contains("text TapToStart \"Click to start\"", splash);
			// The tap passes the splash, and the 8 s cover the intro flight. OK closes the
			// movement tutorial before the options are opened.
			string shown = Run("tap 512 384\nwait 8\nclick Btn_Start\nwait 3\nclick Btn_OK\nclick Btn_Options\nclick Btn_Restart\nwait 0.1\nlook");
			Assert.Contains("text Title \"Restart\"", shown);
			Assert.Contains("button Btn_Yes", shown);
			// The button's label shows the table's word.
			Assert.Contains("text Label \"Yes\"", shown);
		}
	}
}
