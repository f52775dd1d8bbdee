// Stand-in for the Unity engine: Transform hierarchy with real TRS math, RectTransform and Rect.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		internal Transform m_Parent;
		internal readonly List<Transform> m_Children = new List<Transform>();
		Vector3 m_LocalPosition = Vector3.zero;
		Quaternion m_LocalRotation = Quaternion.identity;
		Vector3 m_LocalScale = Vector3.one;

		internal Transform()
		{
		}

		internal void CopyLocalFrom(Transform other)
		{
			m_LocalPosition = other.m_LocalPosition;
			m_LocalRotation = other.m_LocalRotation;
			m_LocalScale = other.m_LocalScale;
			if (this is RectTransform rect && other is RectTransform otherRect)
				rect.sizeDelta = otherRect.sizeDelta;
		}

		public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
		public Quaternion localRotation { get { return m_LocalRotation; } set { m_LocalRotation = value; } }
		public Vector3 localScale { set { m_LocalScale = value; } }

		public Vector3 position
		{
			get { return m_Parent == null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition); }
			set { m_LocalPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation; }
			set { m_LocalRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
		}

		public Vector3 eulerAngles { set { rotation = Quaternion.Euler(value); } }
		public Vector3 localEulerAngles { get { return m_LocalRotation.eulerAngles; } set { m_LocalRotation = Quaternion.Euler(value); } }

		// The scale along each of this object's own axes in world space.
		public Vector3 lossyScale
		{
			get
			{
				Quaternion r = rotation;
				return new Vector3(Vector3.Dot(r * Vector3.right, TransformVector(Vector3.right)),
					Vector3.Dot(r * Vector3.up, TransformVector(Vector3.up)),
					Vector3.Dot(r * Vector3.forward, TransformVector(Vector3.forward)));
			}
		}

		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 right { get { return rotation * Vector3.right; } }

		public Vector3 TransformPoint(Vector3 position)
		{
			Vector3 p = m_LocalPosition + m_LocalRotation * Vector3.Scale(m_LocalScale, position);
			return m_Parent == null ? p : m_Parent.TransformPoint(p);
		}

		public Vector3 InverseTransformPoint(Vector3 position)
		{
			Vector3 p = m_Parent == null ? position : m_Parent.InverseTransformPoint(position);
			p = Quaternion.Inverse(m_LocalRotation) * (p - m_LocalPosition);
			return new Vector3(p.x / m_LocalScale.x, p.y / m_LocalScale.y, p.z / m_LocalScale.z);
		}

		public Vector3 TransformVector(Vector3 vector)
		{
			Vector3 v = m_LocalRotation * Vector3.Scale(m_LocalScale, vector);
			return m_Parent == null ? v : m_Parent.TransformVector(v);
		}

		// Turns the object by 'angle' degrees around the world axis through 'point'.
		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}

		public void LookAt(Vector3 worldPosition)
		{
			LookAt(worldPosition, Vector3.up);
		}

		public void LookAt(Vector3 worldPosition, Vector3 worldUp)
		{
			Vector3 direction = worldPosition - position;
			if (direction.sqrMagnitude > 1e-12f)
				rotation = Quaternion.LookRotation(direction, worldUp);
		}

		public Transform parent
		{
			get { return m_Parent; }
			set { SetParent(value, true); }
		}

		public void SetParent(Transform parent)
		{
			SetParent(parent, true);
		}

		// With worldPositionStays the world position, rotation and scale are kept; otherwise the local ones.
		public void SetParent(Transform parent, bool worldPositionStays)
		{
			if (parent == m_Parent)
				return;
			Vector3 worldPosition = position;
			Quaternion worldRotation = rotation;
			Vector3 worldScale = lossyScale;
			PlayerLoop.ChangeHierarchy(m_GameObject, () => AttachTo(parent));
			if (worldPositionStays)
			{
				position = worldPosition;
				rotation = worldRotation;
				Vector3 parentScale = parent == null ? Vector3.one : parent.lossyScale;
				m_LocalScale = new Vector3(worldScale.x / parentScale.x, worldScale.y / parentScale.y, worldScale.z / parentScale.z);
			}
		}

		internal void AttachTo(Transform parent)
		{
			if (m_Parent != null)
				m_Parent.m_Children.Remove(this);
			m_Parent = parent;
			if (parent != null)
				parent.m_Children.Add(this);
		}

		public int childCount { get { return m_Children.Count; } }

		public Transform GetChild(int index)
		{
			return m_Children[index];
		}

		/// <summary>
		/// A root object gives 0 here; Unity gives its index among the scene's root objects.
		/// </summary>
		public int GetSiblingIndex()
		{
			return m_Parent == null ? 0 : m_Parent.m_Children.IndexOf(this);
		}

		// A child by name, or a descendant by path "child/grandchild".
		public Transform Find(string name)
		{
			Transform current = this;
			foreach (string part in name.Split('/'))
			{
				Transform next = null;
				foreach (Transform child in current.m_Children)
				{
					if (child.m_GameObject.name == part)
					{
						next = child;
						break;
					}
				}
				if (next == null)
					return null;
				current = next;
			}
			return current;
		}
	}

	// The pivot is the centre and the anchors meet at the parent's centre, so anchoredPosition is the local x, y.
	public class RectTransform : Transform
	{
		internal RectTransform()
		{
		}

		public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);

		public Vector2 anchoredPosition
		{
			get { return localPosition; }
			set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
		}

		public Rect rect { get { return new Rect(-sizeDelta.x * 0.5f, -sizeDelta.y * 0.5f, sizeDelta.x, sizeDelta.y); } }
	}

	public struct Rect
	{
		public float x;
		public float y;
		public float width;
		public float height;

		public Rect(float x, float y, float width, float height)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}
	}
}
