// Stand-in for the Unity engine: Rigidbody sleep state (no physics simulation runs).
namespace UnityEngine
{
	public class Rigidbody : Component
	{
		bool m_Sleeping;

		public bool IsSleeping()
		{
			return m_Sleeping;
		}

		public void WakeUp()
		{
			m_Sleeping = false;
		}
	}
}
