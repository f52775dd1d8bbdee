/*
 * Drags the elevator by screen pixels and routes the doctor to it, then checks the printed states
 * of the doctor and the elevator after waits long enough for the ride to end.
 */
using Xunit;

namespace Hospital.Tests
{
	// The elevator takes the doctor to the other floor.
	public class ElevatorTests : Play
	{
		[Fact]
		public void DoctorRoutedToTheElevatorRidesItToTheOtherFloor()
		{
			Saved(0);
			Start();
			Route("Elevator", 5);
			Assert.Contains("doctor Doctor idleElevator floor 1", Run("look"));
			Drag("Elevator", 0, 230);
			string shown = Run("wait 6\nlook");
			Assert.Contains("doctor Doctor idle floor 2", shown);
			Assert.Contains("elevator floor 2", shown);
		}

		[Fact]
		public void ElevatorLetGoBetweenFloorsGoesOnToTheNearestOne()
		{
			Saved(0);
			Start();
			// An 80 px drag settles back at floor 1, while the 200 px drag below goes on to floor
			// 2.
			Drag("Elevator", 0, 80);
			Assert.Contains("elevator floor 1 y 0.02", Run("wait 2\nlook"));
			Drag("Elevator", 0, 200);
			Assert.Contains("elevator floor 2 y 3.80", Run("wait 2\nlook"));
		}

		[Fact]
		public void DoctorWaitsInLineUntilTheElevatorComesForHim()
		{
			Saved(0);
			Start();
			Drag("Elevator", 0, 230);
			Run("wait 2");
			Route("Elevator", 5);
			string waiting = Run("look");
			Assert.Contains("doctor Doctor waitElevator floor 1", waiting);
			Assert.Contains("image IcoElevator", waiting);
			// Dragging the elevator back down brings it to the waiting doctor, who then boards.
			Drag("Elevator", 0, -230);
			Assert.Contains("doctor Doctor idleElevator floor 1", Run("wait 4\nlook"));
		}
	}
}
