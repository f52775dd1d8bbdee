// Stand-in for the Unity engine: raycasts against the BoxColliders of objects active in the scene.
namespace UnityEngine
{
	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = new RaycastHit();
			bool found = false;
			foreach (BoxCollider collider in Object.FindObjectsOfType<BoxCollider>())
			{
				if ((layerMask & (1 << collider.gameObject.layer)) == 0)
					continue;
				RaycastHit hit;
				if (collider.Raycast(ray, out hit, maxDistance) && (!found || hit.distance < hitInfo.distance))
				{
					hitInfo = hit;
					found = true;
				}
			}
			return found;
		}
	}
}
