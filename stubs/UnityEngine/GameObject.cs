// Stand-in for the Unity engine: GameObject, a named holder of components in the Transform hierarchy.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_Components = new List<Component>();
		internal Transform m_Transform;
		internal bool m_ActiveSelf = true;
		internal bool m_IsAsset;
		internal bool m_DontDestroyOnLoad;

		/// <summary>
		/// Any string is kept as the tag in this stub, unlike Unity, which throws when the tag is
		/// not defined in the project.
		/// </summary>
		public string tag { get; set; } = "Untagged";
		/// <summary>
		/// Any int is kept as the layer in this stub, unlike Unity, which accepts only layers 0 to
		/// 31.
		/// </summary>
		public int layer { get; set; }

		public GameObject() : this("New Game Object", false)
		{
		}

		public GameObject(string name) : this(name, false)
		{
		}

		internal GameObject(string name, bool rectTransform)
		{
			this.name = name;
			m_Transform = rectTransform ? new RectTransform() : new Transform();
			m_Transform.m_GameObject = this;
			m_Components.Add(m_Transform);
			PlayerLoop.s_Objects.Add(this);
		}

		public Transform transform { get { return m_Transform; } }
		public bool activeSelf { get { return m_ActiveSelf; } }

		public bool activeInHierarchy
		{
			get
			{
				if (m_IsAsset || m_Destroyed || !m_ActiveSelf)
					return false;
				Transform parent = m_Transform.m_Parent;
				return parent == null || parent.m_GameObject.activeInHierarchy;
			}
		}

		public void SetActive(bool value)
		{
			if (m_ActiveSelf != value)
				PlayerLoop.ChangeHierarchy(this, () => m_ActiveSelf = value);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		// As in Unity: required components come first; on an object active in the hierarchy Awake and OnEnable run at once.
		public Component AddComponent(Type componentType)
		{
			foreach (RequireComponent require in componentType.GetCustomAttributes(typeof(RequireComponent), true))
			{
				foreach (Type required in new[] { require.m_Type0, require.m_Type1 })
				{
					if (required != null && GetComponent(required) == null)
						AddComponent(required);
				}
			}
			if (componentType == typeof(RectTransform) && !(m_Transform is RectTransform))
				UseRectTransform();
			if (typeof(Transform).IsAssignableFrom(componentType))
				return m_Transform;
			Component component = (Component)Activator.CreateInstance(componentType, true);
			AttachComponent(component);
			if (component is Behaviour behaviour && activeInHierarchy)
				PlayerLoop.Activate(behaviour);
			return component;
		}

		internal void AttachComponent(Component component)
		{
			component.m_GameObject = this;
			m_Components.Add(component);
			if (component is Behaviour behaviour && !m_IsAsset)
				PlayerLoop.s_Behaviours.Add(behaviour);
		}

		// Unity swaps the Transform for a RectTransform when a UI component is added.
		void UseRectTransform()
		{
			Transform old = m_Transform;
			RectTransform rect = new RectTransform();
			rect.m_GameObject = this;
			rect.CopyLocalFrom(old);
			rect.m_Parent = old.m_Parent;
			if (old.m_Parent != null)
				old.m_Parent.m_Children[old.m_Parent.m_Children.IndexOf(old)] = rect;
			rect.m_Children.AddRange(old.m_Children);
			foreach (Transform child in rect.m_Children)
				child.m_Parent = rect;
			m_Components[m_Components.IndexOf(old)] = rect;
			m_Transform = rect;
			old.m_Destroyed = true;
		}

		public T GetComponent<T>()
		{
			return (T)(object)GetComponent(typeof(T));
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in m_Components)
			{
				if (!c.m_Destroyed && type.IsInstanceOfType(c))
					return c;
			}
			return null;
		}

		public T[] GetComponents<T>()
		{
			List<T> result = new List<T>();
			foreach (Component c in m_Components)
			{
				if (!c.m_Destroyed && c is T t)
					result.Add(t);
			}
			return result.ToArray();
		}

		public T GetComponentInChildren<T>(bool includeInactive = false)
		{
			T[] all = GetComponentsInChildren<T>(includeInactive);
			return all.Length > 0 ? all[0] : default(T);
		}

		// This object and its descendants, depth first; objects inactive in the hierarchy are skipped unless asked.
		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			List<T> result = new List<T>();
			CollectInChildren(includeInactive, result);
			return result.ToArray();
		}

		void CollectInChildren<T>(bool includeInactive, List<T> result)
		{
			if (!includeInactive && !activeInHierarchy)
				return;
			result.AddRange(GetComponents<T>());
			foreach (Transform child in m_Transform.m_Children)
				child.m_GameObject.CollectInChildren(includeInactive, result);
		}

		// Calls the named method on every MonoBehaviour of this object; no error when none has it.
		public void SendMessage(string methodName, object value = null)
		{
			// Unity's two-argument SendMessage requires a receiver by default and logs an error
			// when none has the method.
			PlayerLoop.SendMessage(this, methodName, value);
		}

		// An active scene object by name, or by path "parent/child" ("/root/child" from a root).
		public static GameObject Find(string name)
		{
			string[] parts = name.Split('/', StringSplitOptions.RemoveEmptyEntries);
			foreach (GameObject go in PlayerLoop.s_Objects)
			{
				if (!go.activeInHierarchy)
					continue;
				Transform t = go.m_Transform;
				int i = parts.Length - 1;
				while (i >= 0 && t != null && t.m_GameObject.name == parts[i])
				{
					t = t.m_Parent;
					i--;
				}
				if (i < 0 && (!name.StartsWith("/") || t == null))
					return go;
			}
			return null;
		}
	}
}
