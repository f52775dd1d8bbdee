/*
 * Boots the scene and checks small components through their visible effects: how far a slide on
 * the shop list may go and still count as a tap, a label moving while pressed, footstep sounds,
 * and an animation order inside a pooled effect.
 */
using UnityEngine;
using Xunit;

namespace Hospital.Tests
{
	// The scene's small components doing their part where the scene puts them.
	public class SceneComponentTests : Play
	{
		[Fact]
		public void ScrollListTakesAShortSlideAsATapAndALongOneAsAScroll()
		{
			Boot("wait 0.1\nopen ShopWindow\nwait 0.1");
			// A 60-pixel slide on the buy button still counts as a tap and opens the message
			// popup; a 200-pixel slide scrolls the list and opens nothing.
			Assert.Contains("open MessagePopup", Drag("Btn_Buy", 0, 60) + Run("wait 0.1"));
			Run("click Btn_OK\nwait 0.1");
			Assert.DoesNotContain("open MessagePopup", Drag("Btn_Buy", 0, 200) + Run("wait 0.1"));
		}

		[Fact]
		public void PressedButtonLabelSinksAndComesBack()
		{
			Boot("wait 0.1\nopen ShopWindow\nwait 0.1");
			string[] up = At("Btn_Buy/Label").Split(' ');
			Run("press Btn_Buy");
			// Pressed, the label sits 6 pixels lower in Y; once released it is back at exactly its
			// former position.
			Assert.Equal(up[0] + " " + (int.Parse(up[1]) - 6), At("Btn_Buy/Label"));
			Run("up");
			Assert.Equal(string.Join(" ", up), At("Btn_Buy/Label"));
		}

		[Fact]
		public void WalkingDoctorPlaysFootsteps()
		{
			Saved(0);
			Start();
			// Either of the two looks, a tenth of a second apart, may show the footstep sound.
			Assert.Contains("ch_pl_footsteps0", Run("press Doctor\nmove 600 250\nup\nwait 0.3\nlook\nwait 0.1\nlook"));
		}

		[Fact]
		public void UpgradeBurstStartsItsRingFromTheStarsClip()
		{
			Boot("wait 0.1");
			// The burst is taken from the pool directly; its ring is not yet in Expand at 0.3
			// seconds but is by 0.8 seconds.
			GameObject burst = PoolManager.Instance.GetObjectForType("fxNewUpgrade", false);
			Animator ring = burst.transform.Find("Ring").GetComponent<Animator>();
			Run("wait 0.3");
			Assert.False(ring.GetCurrentAnimatorStateInfo(0).IsName("Expand"));
			Run("wait 0.5");
			Assert.True(ring.GetCurrentAnimatorStateInfo(0).IsName("Expand"));
		}
	}
}
