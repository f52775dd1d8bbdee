// Stand-in for the Unity engine: Object, the root of the object model (a destroyed object equals null).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class Object
	{
		string m_Name = "";
		internal bool m_Destroyed;

		public string name
		{
			get { return this is Component c ? c.gameObject.name : m_Name; }
			set
			{
				if (this is Component c)
					c.gameObject.name = value;
				else
					m_Name = value;
			}
		}

		public override string ToString()
		{
			return name + " (" + GetType().FullName + ")";
		}

		static bool IsNull(Object o)
		{
			return ReferenceEquals(o, null) || o.m_Destroyed;
		}

		public static implicit operator bool(Object exists)
		{
			return !IsNull(exists);
		}

		public static bool operator ==(Object x, Object y)
		{
			bool xNull = IsNull(x), yNull = IsNull(y);
			return xNull || yNull ? xNull && yNull : ReferenceEquals(x, y);
		}

		public static bool operator !=(Object x, Object y)
		{
			return !(x == y);
		}

		// Destroyed at the end of the frame (or once t seconds have passed); the earliest of several calls wins.
		public static void Destroy(Object obj)
		{
			Destroy(obj, 0f);
		}

		public static void Destroy(Object obj, float t)
		{
			if (!IsNull(obj))
				PlayerLoop.QueueDestroy(obj, t);
		}

		// The object's root and everything under it survive scene loads.
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? ((Component)target).gameObject;
			while (go.m_Transform.m_Parent != null)
				go = go.m_Transform.m_Parent.m_GameObject;
			go.m_DontDestroyOnLoad = true;
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			return (T)FindObjectOfType(typeof(T));
		}

		public static Object FindObjectOfType(Type type)
		{
			Object[] found = FindObjectsOfType(type);
			return found.Length > 0 ? found[0] : null;
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			Object[] found = FindObjectsOfType(typeof(T));
			T[] result = new T[found.Length];
			Array.Copy(found, result, found.Length);
			return result;
		}

		// Scene objects only (no assets), on objects active in the hierarchy.
		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> result = new List<Object>();
			foreach (GameObject go in PlayerLoop.s_Objects)
			{
				if (go.m_Destroyed || !go.activeInHierarchy)
					continue;
				if (type.IsInstanceOfType(go))
					result.Add(go);
				foreach (Component c in go.m_Components)
				{
					if (!c.m_Destroyed && type.IsInstanceOfType(c))
						result.Add(c);
				}
			}
			return result.ToArray();
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Clone(original);
		}

		// Hook for the stand-in's own components: deep-copy private state after a clone's fields were copied.
		internal virtual void OnCloned()
		{
		}

		// ---- cloning ----------------------------------------------------------------------------------

		static Object Clone(Object original)
		{
			GameObject sourceRoot = original as GameObject ?? (original as Component)?.gameObject;
			if (sourceRoot == null)
			{
				Object copy = (Object)original.MemberwiseClone();
				copy.m_Destroyed = false;
				copy.m_Name = original.m_Name + "(Clone)";
				copy.OnCloned();
				return copy;
			}

			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject root = CloneTree(sourceRoot, map);
			root.m_Name = sourceRoot.m_Name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in map)
			{
				if (pair.Key is Component source && !(source is Transform))
					CopyFields(source, (Component)pair.Value, map);
			}
			foreach (Object copy in map.Values)
				copy.OnCloned();

			// the copy is a root, where the original is in the world
			if (sourceRoot.transform.parent != null)
			{
				root.transform.position = sourceRoot.transform.position;
				root.transform.rotation = sourceRoot.transform.rotation;
			}
			root.SetActive(sourceRoot.m_ActiveSelf);
			return map[original];
		}

		// New scene objects, still inactive, with components created but fields not yet copied.
		static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(source.m_Name, source.transform is RectTransform);
			go.m_ActiveSelf = false;
			go.tag = source.tag;
			go.layer = source.layer;
			map[source] = go;
			Transform from = source.transform, to = go.transform;
			map[from] = to;
			to.CopyLocalFrom(from);
			foreach (Component c in source.m_Components)
			{
				if (c is Transform || c.m_Destroyed)
					continue;
				Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
				if (c is Behaviour b)
					((Behaviour)copy).m_IsEnabled = b.m_IsEnabled;
				go.AttachComponent(copy);
				map[c] = copy;
			}
			foreach (Transform child in from.m_Children)
			{
				if (child.gameObject.m_Destroyed)
					continue;
				GameObject childCopy = CloneTree(child.gameObject, map);
				childCopy.transform.AttachTo(to);
				childCopy.m_ActiveSelf = child.gameObject.m_ActiveSelf;
			}
			return go;
		}

		// Fields declared by the stand-in's own types are all copied; the game's scripts get Unity's serialized
		// fields (public or [SerializeField], of a serializable type) and keep their initial values for the rest.
		static void CopyFields(Component source, Component copy, Dictionary<Object, Object> map)
		{
			Assembly engine = typeof(Object).Assembly;
			for (Type t = source.GetType(); t != typeof(Behaviour) && t != typeof(Component) && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				bool builtIn = t.Assembly == engine;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!builtIn && !IsSerialized(f))
						continue;
					f.SetValue(copy, CopyValue(f.GetValue(source), map, builtIn, 0));
				}
			}
		}

		static bool IsSerialized(FieldInfo f)
		{
			if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false))
				return false;
			return (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && IsSerializableType(f.FieldType);
		}

		static bool IsSerializableType(Type t)
		{
			if (t.IsArray)
				return t.GetArrayRank() == 1 && IsSerializableElement(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
				return IsSerializableElement(t.GetGenericArguments()[0]);
			return IsSerializableElement(t);
		}

		static bool IsSerializableElement(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
				return true;
			return (t.Assembly == typeof(Object).Assembly && t.IsValueType) || IsSerializableClass(t);
		}

		// A [Serializable] class or struct of the game or the stand-in (Unity copies those by value).
		static bool IsSerializableClass(Type t)
		{
			return t.IsDefined(typeof(SerializableAttribute), false) && !t.IsGenericType && !typeof(Delegate).IsAssignableFrom(t)
				&& t.Assembly != typeof(object).Assembly && !t.Assembly.GetName().Name.StartsWith("System");
		}

		static object CopyValue(object value, Dictionary<Object, Object> map, bool builtIn, int depth)
		{
			if (value == null)
				return null;
			if (value is Object o)
				return map.TryGetValue(o, out Object mapped) ? mapped : o;
			if (value is Delegate d)
				return CopyDelegate(d, map);
			Type t = value.GetType();
			if (t.IsPrimitive || t.IsEnum || value is string)
				return value;
			if (depth > 7)
				return builtIn ? value : null;
			if (value is Array array && t.GetArrayRank() == 1)
			{
				Array result = Array.CreateInstance(t.GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++)
					result.SetValue(CopyValue(array.GetValue(i), map, builtIn, depth + 1), i);
				return result;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList list = (IList)Activator.CreateInstance(t);
				foreach (object item in (IList)value)
					list.Add(CopyValue(item, map, builtIn, depth + 1));
				return list;
			}
			if (IsSerializableClass(t))
			{
				// The stand-in's own serializable classes (UnityEvent...) are copied whole, listeners included,
				// as Unity copies the listeners set in the editor.
				bool whole = t.Assembly == typeof(Object).Assembly;
				object result = t.IsValueType ? value : Activator.CreateInstance(t, true);
				for (Type bt = t; bt != null && bt != typeof(object) && bt != typeof(ValueType); bt = bt.BaseType)
				{
					foreach (FieldInfo f in bt.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (whole || IsSerialized(f))
							f.SetValue(result, CopyValue(f.GetValue(value), map, builtIn || whole, depth + 1));
					}
				}
				return result;
			}
			return value;
		}

		// A method bound to an object of the copied hierarchy is bound to its copy instead.
		static Delegate CopyDelegate(Delegate d, Dictionary<Object, Object> map)
		{
			Delegate result = null;
			foreach (Delegate part in d.GetInvocationList())
			{
				Delegate copy = part;
				if (part.Target is Object target && map.TryGetValue(target, out Object mapped))
					copy = Delegate.CreateDelegate(part.GetType(), mapped, part.Method);
				else if (part.Target != null && part.Target.GetType().IsDefined(typeof(CompilerGeneratedAttribute), false))
					copy = Delegate.CreateDelegate(part.GetType(), CopyClosure(part.Target, map), part.Method);
				result = Delegate.Combine(result, copy);
			}
			return result;
		}

		// A lambda's captured objects and delegates are remapped too, as Unity's listeners with an argument are.
		static object CopyClosure(object closure, Dictionary<Object, Object> map)
		{
			object copy = closure.GetType().GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(closure, null);
			foreach (FieldInfo f in closure.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
			{
				object value = f.GetValue(closure);
				if (value is Object || value is Delegate)
					f.SetValue(copy, CopyValue(value, map, true, 0));
				else if (value != null && value.GetType().IsDefined(typeof(CompilerGeneratedAttribute), false))
					f.SetValue(copy, CopyClosure(value, map));
			}
			return copy;
		}
	}
}
