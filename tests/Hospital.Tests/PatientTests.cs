/*
 * Patients appear on unlocked furniture after a few seconds with a need bubble, and the doctor,
 * routed to one of them with Play.Route, taps that bubble to open the minigame presentation. The
 * tests check which furniture gets patients, when a bubble is shown or hidden, and that the
 * treatment tutorial opens only for the first patient.
 */
using Xunit;

namespace Hospital.Tests
{
	// Patients arrive on the furniture; the doctor at a patient starts the treatment.
	public class PatientTests : Play
	{
		[Fact]
		public void PatientsArriveWithBubblesAndOnlyTheFirstOpensTheTreatmentTutorial()
		{
			// Without Saved the save is fresh and no tutorial has been seen: OK closes the
			// movement tutorial, and within seven seconds the first patient's arrival opens the
			// treatment tutorial.
			Start();
			Assert.Contains("open HelpPopup", Run("click Btn_OK\nwait 7"));
			string shown = Run("look");
			Assert.Contains("text Title \"Treating Patients\"", shown);
			Assert.Contains("furniture Reception patient yes bubble yes", shown);
			// Closing it and waiting for more patients does not open it a second time.
			Assert.DoesNotContain("open HelpPopup", Run("click Btn_OK\nwait 8"));
		}

		[Fact]
		public void OnlyUnlockedFurnitureThatTakesPatientsGetsThem()
		{
			// With no healed patients the bed takes patients, the bathroom is shown but takes
			// none, and the locked baby bed is not listed at all.
			Saved(0);
			Start();
			string shown = Run("wait 15\nlook");
			Assert.Contains("furniture Bed patient yes bubble yes", shown);
			Assert.Contains("furniture Bathroom patient no", shown);
			Assert.DoesNotContain("furniture BabyBed", shown);
		}

		// A furniture with no spawn effect gets its patients all the same, with their bubbles.
		[Fact]
		public void FurnitureWithoutSpawnEffectGetsPatientsWithBubbles()
		{
			Saved(0);
			Start();
			// The spawn effect is cleared after Start, before any patient has arrived.
			UnityEngine.GameObject.Find("Reception").GetComponent<FurnitureBehavior>().fx_Spawn = null;
			Assert.Contains("furniture Reception patient yes bubble yes", Run("wait 5\nlook"));
		}

		[Fact]
		public void DoctorAtAPatientTapsHisBubbleAndTheMinigameIsPresented()
		{
			Saved(0);
			Start();
			Run("wait 5");
			Route("Reception");
			// Tapping the bubble opens the presentation and hides the HUD; its Start button then
			// opens a popup whose name begins with "mg".
			string shown = Run("click NeedBubble/Popup\nwait 2\nlook");
			Assert.Contains("open MinigamePresentPopup", shown);
			Assert.Contains("window HUDWindow (hidden)", shown);
			Assert.Contains("close MinigamePresentPopup\nopen mg", Run("click Btn_Start\nwait 1"));
		}

		[Fact]
		public void ClosedPresentationLeavesThePatientToTreatAgainWithTheSameMinigame()
		{
			Saved(0);
			Start();
			Run("wait 5");
			Route("Reception");
			// The title line is cut from "text Title" to the end of its line, then must appear
			// again when the same patient's bubble is tapped after the presentation was closed.
			string first = Run("click NeedBubble/Popup\nwait 2\nlook");
			string closed = Run("click Btn_Close\nwait 3\nlook");
			Assert.Contains("furniture Reception patient yes bubble no treatment no", closed);
			Assert.DoesNotContain("healed", closed);
			string title = first.Substring(first.IndexOf("text Title"));
			title = title.Substring(0, title.IndexOf('\n'));
			Assert.Contains(title, Run("click NeedBubble/Popup\nwait 2\nlook"));
		}

		[Fact]
		public void DoctorWalkingAwayGivesThePatientItsBubbleBack()
		{
			Saved(0);
			Start();
			Run("wait 5");
			Route("Reception");
			// With the doctor standing at the patient the bubble is hidden; dragging him away
			// brings it back.
			Assert.Contains("furniture Reception patient yes bubble no", Run("look"));
			Run("press Doctor\nmove 600 250\nup\nwait 3");
			Assert.Contains("furniture Reception patient yes bubble yes", Run("look"));
		}
	}
}
