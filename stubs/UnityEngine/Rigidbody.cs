// Stand-in for the Unity engine: Rigidbody sleep state (no physics simulation runs).
namespace UnityEngine
{
	public class Rigidbody : Component
	{
		// With no simulation a body never comes to rest, so it is never asleep.
		public bool IsSleeping()
		{
			return false;
		}

		public void WakeUp()
		{
		}
	}
}
