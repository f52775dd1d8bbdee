using UnityEngine;
using Xunit;

namespace Hospital.Tests
{
	// Job 28: pooled bubbles, tutorial hands and effects go back to their pool and are taken again.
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

		[Fact]
		public void EffectGivenBackByItsTimerIsTakenAgain()
		{
			Boot("wait 0.1");
			GameObject effect = PoolManager.Instance.GetObjectForType("fxMGSuccess", false);
			Run("wait 2");
			Assert.False(effect.activeSelf);
			Assert.Same(effect, PoolManager.Instance.GetObjectForType("fxMGSuccess", false));
			Assert.True(effect.activeSelf);
		}
	}
}
