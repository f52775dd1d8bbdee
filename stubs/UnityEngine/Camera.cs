// Stand-in for the Unity engine: Camera with real perspective and orthographic projection over the full screen.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public bool orthographic;
		public float orthographicSize = 5f;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000f;

		// The enabled camera whose GameObject is tagged "MainCamera".
		public static Camera main
		{
			get
			{
				foreach (Camera cam in FindObjectsOfType<Camera>())
				{
					if (cam.isActiveAndEnabled && cam.gameObject.tag == "MainCamera")
						return cam;
				}
				return null;
			}
		}

		public float aspect { get { return (float)Screen.width / Screen.height; } }
		public int pixelWidth { get { return Screen.width; } }
		public int pixelHeight { get { return Screen.height; } }

		// Half the height of the view at depth z (in camera space).
		float HalfHeight(float z)
		{
			return orthographic ? orthographicSize : z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
		}

		// Screen x, y in pixels (origin bottom-left); z = depth along the camera's forward, in world units.
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float halfH = HalfHeight(local.z);
			float halfW = halfH * aspect;
			return new Vector3((local.x / halfW * 0.5f + 0.5f) * pixelWidth, (local.y / halfH * 0.5f + 0.5f) * pixelHeight, local.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float halfH = HalfHeight(position.z);
			float halfW = halfH * aspect;
			Vector3 local = new Vector3((position.x / pixelWidth * 2f - 1f) * halfW, (position.y / pixelHeight * 2f - 1f) * halfH, position.z);
			return transform.position + transform.rotation * local;
		}

		// A ray from the near plane through the screen point (along forward for an orthographic camera).
		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 origin = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
			Vector3 direction = orthographic ? transform.forward : (origin - transform.position).normalized;
			return new Ray(origin, direction);
		}
	}
}
