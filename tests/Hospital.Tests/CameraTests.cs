using System.Text.RegularExpressions;
using Xunit;

namespace Hospital.Tests
{
	// The camera: the mouse wheel zooms in and out, and back out of a treatment's close-up.
	public class CameraTests : Play
	{
		// How far apart the Reception and the Bed are seen, in pixels.
		static int Spacing(string shown)
		{
			// The number after "screen" on each furniture line is its x on the screen.
			Match reception = Regex.Match(shown, @"furniture Reception .* screen (-?\d+)"), bed = Regex.Match(shown, @"furniture Bed .* screen (-?\d+)");
			// The farther apart they are, the closer the view.
			return int.Parse(bed.Groups[1].Value) - int.Parse(reception.Groups[1].Value);
		}

		[Fact]
		public void WheelZoomsBackOutOfATreatmentCloseUpWithinItsLimits()
		{
			Saved(0);
			Start();
			int wide = Spacing(Run("wait 5\nlook"));
			Route("Reception");
			// The presentation is closed here, and the camera stays on the treatment's close-up.
			int closeUp = Spacing(Run("click NeedBubble/Popup\nwait 2\nclick Btn_Close\nwait 3\nlook"));
			Assert.True(closeUp > wide);
			string notch = "wheel -0.1\n";
			// Sixteen notches of -0.1 zoom out past the first wide view, to the outer limit.
			int zoomedOut = Spacing(Run(string.Concat(System.Linq.Enumerable.Repeat(notch, 16)) + "wait 0.5\nlook"));
			Assert.True(zoomedOut < wide);
			// Eight more notches change nothing, because the zoom is already at its limit.
			Assert.Equal(zoomedOut, Spacing(Run(string.Concat(System.Linq.Enumerable.Repeat(notch, 8)) + "wait 0.5\nlook")));
			Assert.True(Spacing(Run("wheel 0.3\nwait 0.5\nlook")) > zoomedOut);
		}
	}
}
