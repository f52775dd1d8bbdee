/*
 * Routes the doctor into the elevator, waits for the pooled tutorial hand and elevator icon to
 * appear, then drags the elevator 230 pixels and checks that both are gone.
 */
using Xunit;

namespace Hospital.Tests
{
	// Pooled bubbles and tutorial hands go back to their pool.
	public class PoolTests : Play
	{
		[Fact]
		public void ElevatorHandAndBubbleGoBackWhenTheRideIsDone()
		{
			Saved(0);
			Start();
			Route("Elevator", 5);
			string waiting = Run("wait 9\nlook");
			Assert.Contains("image TutoHand(Clone)", waiting);
			Assert.Contains("image IcoElevator", waiting);
			Drag("Elevator", 0, 230);
			string done = Run("wait 6\nlook");
			Assert.DoesNotContain("TutoHand", done);
			Assert.DoesNotContain("IcoElevator", done);
		}
	}
}
