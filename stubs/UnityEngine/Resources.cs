// Stand-in for the Unity engine: Resources serves the assets the host registers and the files under Resources/.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class Resources
	{
		internal static readonly Dictionary<string, Object> s_Assets = new Dictionary<string, Object>();

		// A registered GameObject becomes an asset: it leaves the scene (no messages, not found) and
		// Object.Instantiate makes live copies of it.
		public static void Register(string path, Object asset)
		{
			s_Assets[path] = asset;
			if (asset is GameObject go)
			{
				go.m_Transform.AttachTo(null);
				MakeAsset(go);
			}
		}

		static void MakeAsset(GameObject go)
		{
			go.m_IsAsset = true;
			PlayerLoop.s_Objects.Remove(go);
			foreach (Component c in go.m_Components)
			{
				if (c is Behaviour b)
					PlayerLoop.s_Behaviours.Remove(b);
			}
			foreach (Transform child in go.m_Transform.m_Children)
				MakeAsset(child.m_GameObject);
		}

		public static Object Load(string path)
		{
			return Load(path, typeof(Object));
		}

		public static T Load<T>(string path) where T : Object
		{
			return Load(path, typeof(T)) as T;
		}

		// A registered asset of that type (or that component of a registered prefab), else a TextAsset read from
		// Resources/<path>.txt or .bytes under the app's folder, else null.
		public static Object Load(string path, Type systemTypeInstance)
		{
			if (s_Assets.TryGetValue(path, out Object asset))
			{
				if (systemTypeInstance.IsInstanceOfType(asset))
					return asset;
				if (asset is GameObject go && typeof(Component).IsAssignableFrom(systemTypeInstance))
					return go.GetComponent(systemTypeInstance);
				return null;
			}
			if (!systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
				return null;
			foreach (string extension in new[] { ".txt", ".bytes" })
			{
				string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + extension);
				if (File.Exists(file))
					return new TextAsset(Path.GetFileName(path), File.ReadAllBytes(file));
			}
			return null;
		}

		public static AsyncOperation UnloadUnusedAssets()
		{
			return new AsyncOperation();
		}
	}

	public class TextAsset : Object
	{
		readonly byte[] m_Bytes;

		internal TextAsset(string name, byte[] bytes)
		{
			this.name = name;
			m_Bytes = bytes;
		}

		public byte[] bytes { get { return m_Bytes; } }

		public string text
		{
			get
			{
				using (StreamReader reader = new StreamReader(new MemoryStream(m_Bytes), Encoding.UTF8, true))
					return reader.ReadToEnd();
			}
		}
	}

	// Finished at once (nothing loads in the background in the stand-in).
	public class AsyncOperation : YieldInstruction
	{
	}
}
