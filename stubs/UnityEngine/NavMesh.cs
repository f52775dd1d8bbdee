// Stand-in for the Unity engine: NavMeshAgent walks straight toward its destination (no navigation mesh is baked).
namespace UnityEngine
{
	public class NavMeshPath
	{
		public Vector3[] corners { get; internal set; } = new Vector3[0];
	}

	public class NavMeshAgent : Behaviour
	{
		public float speed = 3.5f;
		public float angularSpeed = 120f;

		bool m_HasDestination;
		bool m_HasPath;
		bool m_Stopped;
		Vector3 m_Destination;
		NavMeshPath m_Path = new NavMeshPath();

		public Vector3 velocity { get; set; }

		public Vector3 destination
		{
			get { return m_HasDestination ? m_Destination : transform.position; }
		}

		// The straight path: from where the agent stands to its destination while it has one.
		public NavMeshPath path
		{
			get
			{
				m_Path.corners = m_HasPath ? new Vector3[] { transform.position, m_Destination } : new Vector3[0];
				return m_Path;
			}
		}

		// As in Unity, only an active and enabled agent accepts a destination.
		public bool SetDestination(Vector3 target)
		{
			if (!isActiveAndEnabled)
				return false;
			m_Destination = target;
			m_HasDestination = true;
			m_HasPath = true;
			return true;
		}

		public void Stop()
		{
			m_Stopped = true;
			velocity = Vector3.zero;
		}

		public void Resume()
		{
			m_Stopped = false;
		}

		internal override void OnCloned()
		{
			m_Path = new NavMeshPath();
		}

		// As in Unity, a disabled agent leaves the navigation mesh and loses its path.
		void OnDisable()
		{
			m_HasPath = false;
			m_Stopped = false;
			velocity = Vector3.zero;
		}

		internal override void EngineUpdate()
		{
			if (m_Stopped || !m_HasPath)
			{
				velocity = Vector3.zero;
				return;
			}
			Transform t = transform;
			Vector3 toTarget = m_Destination - t.position;
			float step = speed * Time.deltaTime;
			if (toTarget.magnitude <= step)
			{
				t.position = m_Destination;
				m_HasPath = false;
				velocity = Vector3.zero;
				return;
			}
			Vector3 direction = toTarget.normalized;
			t.position += direction * step;
			velocity = direction * speed;
			Vector3 flat = new Vector3(direction.x, 0f, direction.z);
			if (flat.sqrMagnitude > 1e-6f)
				t.rotation = Quaternion.RotateTowards(t.rotation, Quaternion.LookRotation(flat), angularSpeed * Time.deltaTime);
		}
	}
}
