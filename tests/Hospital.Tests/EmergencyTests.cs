/*
 * Starts from Saved(3), waits 9 s for the ambulance to arrive closed, and drags its door by
 * different amounts to see whether it opens.
 */
using Xunit;

namespace Hospital.Tests
{
	// Emergencies come by ambulance; its door is dragged open, its patient treated, and it leaves.
	public class EmergencyTests : Play
	{
		[Fact]
		public void AmbulanceArrivesIsOpenedTreatedAndLeaves()
		{
			Saved(3);
			Start();
			Assert.Contains("furniture Ambulance patient yes bubble yes treatment no door closed", Run("wait 9\nlook"));
			Drag("Ambulance/Door", -150, 0);
			Assert.Contains("furniture Ambulance patient yes bubble yes treatment no door open", Run("wait 0.5\nlook"));
			Assert.Contains("healed 4", Heal("Ambulance"));
			// Eight seconds after the healing, the ambulance is no longer listed.
			Assert.DoesNotContain("furniture Ambulance", Run("wait 8\nlook"));
		}

		[Fact]
		public void DoorDraggedTooLittleStaysShutAndTheDoctorCannotTreat()
		{
			Saved(3);
			Start();
			Run("wait 9");
			// 40 px is too little: the door stays closed and the routed doctor gets no tap icon.
			Drag("Ambulance/Door", -40, 0);
			Assert.Contains("door closed", Run("wait 0.5\nlook"));
			Route("Ambulance");
			Assert.DoesNotContain("image IcoTap", Run("look"));
		}
	}
}
