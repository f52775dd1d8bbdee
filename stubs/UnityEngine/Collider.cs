// Stand-in for the Unity engine: colliders (only boxes are raycast by Physics).
namespace UnityEngine
{
	public class Collider : Component
	{
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = new Vector3(1f, 1f, 1f);

		// Slab test in the box's own axes; the box follows the object's position, rotation and lossyScale.
		// As in Unity, a ray that starts inside the box does not hit it.
		internal bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			Transform t = transform;
			Vector3 scale = t.lossyScale;
			Quaternion rotation = t.rotation;
			Vector3 worldCenter = t.position + rotation * new Vector3(center.x * scale.x, center.y * scale.y, center.z * scale.z);
			Quaternion toLocal = Quaternion.Inverse(rotation);
			Vector3 o3 = toLocal * (ray.origin - worldCenter);
			Vector3 d3 = toLocal * ray.direction;
			float[] origin = { o3.x, o3.y, o3.z };
			float[] direction = { d3.x, d3.y, d3.z };
			float[] half = { Mathf.Abs(size.x * scale.x) * 0.5f, Mathf.Abs(size.y * scale.y) * 0.5f, Mathf.Abs(size.z * scale.z) * 0.5f };

			float tMin = float.NegativeInfinity;
			float tMax = float.PositiveInfinity;
			int enterAxis = 0;
			for (int axis = 0; axis < 3; axis++)
			{
				float o = origin[axis];
				float d = direction[axis];
				float h = half[axis];
				if (Mathf.Abs(d) < 1e-8f)
				{
					if (o < -h || o > h)
						return false;
					continue;
				}
				float t1 = (-h - o) / d;
				float t2 = (h - o) / d;
				if (t1 > t2)
				{
					float swap = t1;
					t1 = t2;
					t2 = swap;
				}
				if (t1 > tMin)
				{
					tMin = t1;
					enterAxis = axis;
				}
				if (t2 < tMax)
					tMax = t2;
				if (tMin > tMax)
					return false;
			}
			if (tMin < 0f || tMin > maxDistance)
				return false;

			float[] normal = { 0f, 0f, 0f };
			normal[enterAxis] = direction[enterAxis] > 0f ? -1f : 1f;
			Vector3 localNormal = new Vector3(normal[0], normal[1], normal[2]);
			hitInfo = new RaycastHit(this, ray.origin + ray.direction * tMin, rotation * localNormal, tMin);
			return true;
		}
	}
}
