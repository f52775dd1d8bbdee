/*
 * Seeds saves with a given healed count, or heals a patient through Play.Heal, and checks which
 * furniture and staff are unlocked and which popups follow.
 */
using Xunit;

namespace Hospital.Tests
{
	// Healed patients unlock the hospital's furniture and staff, one after another, to the last.
	public class UpgradeTests : Play
	{
		[Fact]
		public void HealingUnlocksTheNextItemAndOkPansToItWithAnEffect()
		{
			Saved(0);
			Start();
			Run("wait 5");
			// The first heal prints "healed 1"; two seconds later the level-up popup names the
			// baby bed.
			Assert.Contains("healed 1", Heal("Reception"));
			Assert.Contains("open LevelUpPopup", Run("wait 2"));
			Assert.Contains("text Item \"A baby bed\"", Run("look"));
			// After OK the baby bed is listed, and the new-upgrade effect sits under
			// HospitalManager.
			string shown = Run("click Btn_OK\nwait 1.5\nlook\nwhere HospitalManager/fxNewUpgrade");
			Assert.Contains("furniture BabyBed patient no", shown);
			Assert.Contains("HospitalManager/fxNewUpgrade at", shown);
		}

		[Fact]
		public void EachItemUnlocksAtItsHealedCount()
		{
			// Four healed patients unlock the nurse and GrowUp, but not yet the wheelchair.
			Saved(4);
			Start();
			string shown = Run("look");
			Assert.Contains("nurse Nurse", shown);
			Assert.Contains("furniture GrowUp", shown);
			Assert.DoesNotContain("furniture Wheelchair", shown);
		}

		[Fact]
		public void EverythingUnlockedShowsTheMaxUpgradeMessageOnce()
		{
			// Eight healed patients unlock everything: the start shows the complete-progress
			// popup, which after OK and a quit does not show again.
			Saved(8);
			Assert.Contains("open LevelUpPopup", Start());
			Assert.Contains("image Item_ProgressComplete", Run("look"));
			Run("click Btn_OK\nquit");
			Assert.DoesNotContain("open LevelUpPopup", Start());
		}
	}
}
