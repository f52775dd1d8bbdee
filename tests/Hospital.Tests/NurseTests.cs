using Xunit;

namespace Hospital.Tests
{
	// The nurse, once unlocked, looks after the patients by herself.
	public class NurseTests : Play
	{
		[Fact]
		public void UnlockedNurseVisitsPatientsByHerself()
		{
			// This save has the nurse unlocked.
			Saved(2);
			Start();
			Assert.Contains("nurse Nurse nursing floor 1", Run("wait 8\nlook"));
		}

		// Her patient's furniture let go of while she is at it: she stops nursing.
		[Fact]
		public void NurseWhoseTargetIsClearedStopsNursing()
		{
			Saved(2);
			Start();
			Run("wait 8");
			// The target is cleared directly, as letting go of the furniture clears it.
			UnityEngine.GameObject.Find("Nurse").GetComponent<CharacterBehavior>().oNurseTarget = null;
			Assert.DoesNotContain("nurse Nurse nursing", Run("wait 0.5\nlook"));
		}

		[Fact]
		public void NurseCannotBeRoutedByHand()
		{
			Saved(2);
			Start();
			// Pressing and moving her prints no route.
			Assert.DoesNotContain("route ", Run("press Nurse\nmove 600 300\nlook"));
		}
	}
}
