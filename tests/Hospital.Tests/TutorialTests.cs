using Xunit;

namespace Hospital.Tests
{
	// The help pages and the tutorials (the treatment tutorial's "once" is in PatientTests).
	public class TutorialTests : Play
	{
		[Fact]
		public void HelpFromTheOptionsPagesThroughTheSections()
		{
			Saved(0);
			Start();
			string first = Run("click Btn_Options\nclick Btn_Help\nwait 0.1\nlook");
			Assert.Contains("text Title \"Moving Around\"", first);
			// The first section has no page before it, so its previous button cannot be pressed.
			Assert.Matches(@"button Btn_Previous -?\d+ -?\d+ \(not pressable\)", first);
			Assert.Contains("text Title \"The Elevator\"", Run("click Btn_Next\nlook"));
			Assert.Contains("text Title \"Moving Around\"", Run("click Btn_Previous\nlook"));
		}

		// Once a tutorial is over, the help from the options pages through the sections again.
		[Fact]
		public void HelpAfterATutorialPagesThroughTheSections()
		{
			Start();
			// Without a save the movement tutorial shows at start, and OK ends it before the help
			// opens.
			string shown = Run("click Btn_OK\nclick Btn_Options\nclick Btn_Help\nwait 0.1\nclick Btn_Next\nlook");
			Assert.Contains("text Title \"The Elevator\"", shown);
		}

		[Fact]
		public void BackKeyEndsATutorialAndThePlayGoesOn()
		{
			Start();
			// Without a save the tutorial is open at start, and back closes it.
			Assert.Contains("close HelpPopup", Run("back"));
			Run("press Doctor\nmove 600 250\nup\nwait 3");
			// Back ended the tutorial, so the doctor must have left his start position.
			Assert.DoesNotContain("doctor Doctor idle floor 1 at (-0.6, 0.0, 5.4)", Run("look"));
		}
	}
}
