using Xunit;

namespace Hospital.Tests
{
	// The doctor routed to the bathroom waits at its door; dragging the door open lets him in; the hand washing.
	public class BathroomTests : Play
	{
		// The HUD, both tutorials read, the doctor routed to the bathroom: he waits at its door; the door handle is
		// dragged that far to the left.
		string DragDoorOfTheBathroom(int pixels)
		{
			Start();
			// The first OK closes the movement tutorial. The treatment tutorial is open by 10 s,
			// and the second OK closes it.
			Run("click Btn_OK\nwait 10\nclick Btn_OK");
			Route("Bathroom", 6);
			// A negative dx drags the handle left. The 4 s let the door finish sliding and let the
			// doctor go in.
			return Drag("Bathroom/Door", -pixels, 0) + Run("wait 4\nlook");
		}

		[Fact]
		public void DoorDraggedOpenThenHandsWashed()
		{
			// 130 px is past the 100 px the door needs.
			Assert.Contains("furniture Bathroom patient no bubble no treatment no door open", DragDoorOfTheBathroom(130));
			string shown = Run("click IcoTap\nwait 2\nclick Btn_Start\nwait 1\n" + MinigameTests.WashHands);
			Assert.Contains("close mgWashHand\nhealed 1\n", shown);
		}

		// Let go before the door has slid all the way (100 px): it slides shut again and the doctor stays out.
		[Fact]
		public void DoorLetGoHalfwayStaysShut()
		{
			// 60 px is short of 100 px.
			string shown = DragDoorOfTheBathroom(60);
			Assert.Contains("door closed", shown);
			Assert.DoesNotContain("IcoTap", shown);
		}
	}
}
