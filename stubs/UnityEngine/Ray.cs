// Stand-in for the Unity engine: Ray and RaycastHit (filled by Physics).
namespace UnityEngine
{
	public struct Ray
	{
		Vector3 m_Origin;
		Vector3 m_Direction;

		public Ray(Vector3 origin, Vector3 direction)
		{
			m_Origin = origin;
			m_Direction = direction.normalized;
		}

		/// <summary>
		/// Both properties are read-only in this stub, unlike Unity, where origin and direction can
		/// be set and a new direction is normalized.
		/// </summary>
		public Vector3 origin { get { return m_Origin; } }
		public Vector3 direction { get { return m_Direction; } }
	}

	public struct RaycastHit
	{
		Collider m_Collider;
		Vector3 m_Point;
		Vector3 m_Normal;
		float m_Distance;

		internal RaycastHit(Collider collider, Vector3 point, Vector3 normal, float distance)
		{
			m_Collider = collider;
			m_Point = point;
			m_Normal = normal;
			m_Distance = distance;
		}

		public Collider collider { get { return m_Collider; } }
		public Vector3 point { get { return m_Point; } }
		public float distance { get { return m_Distance; } }
	}
}
