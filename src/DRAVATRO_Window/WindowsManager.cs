using System.Collections.Generic;
using UnityEngine;

namespace DRAVATRO_Window
{
	// Opens the window prefabs (Resources "Windows/<ID>") under a layer (its child "Windows", or "Popups" drawn on top)
	// and keeps the stack of open windows. The back key goes to the top window, unless it is the only one (the screen).
	public class WindowsManager : Singleton<WindowsManager>
	{
		const string DefaultLayer = "Windows";

		Dictionary<string, Transform> m_Layers = new Dictionary<string, Transform>();
		List<Window> m_Windows = new List<Window>();

		public override void Awake()
		{
			base.Awake();

			AddLayer(DefaultLayer);
			AddLayer("Popups");
		}

		void AddLayer(string i_Name)
		{
			GameObject layer = new GameObject(i_Name);
			layer.transform.SetParent(transform, false);
			m_Layers.Add(i_Name, layer.transform);
		}

		void Update()
		{
			if (Input.GetKeyDown(KeyCode.Escape) && m_Windows.Count > 1)
			{
				m_Windows[m_Windows.Count - 1].OnBackAddedInstruction();
			}
		}

		// i_Layer null = "Windows"
		public void PushWindow(WindowID.ID i_ID, int i_Param = 0, object i_Data = null, string i_Layer = null, int i_Order = 0)
		{
			GameObject window = Instantiate(Resources.Load<GameObject>("Windows/" + i_ID));
			window.name = i_ID.ToString();
			window.transform.SetParent(m_Layers[i_Layer ?? DefaultLayer], false);
			m_Windows.Add(window.GetComponent<Window>());
		}

		// Closes the topmost open window of that ID (a window is named after its ID)
		public void RemoveWindow(WindowID.ID i_ID)
		{
			Window window = m_Windows.FindLast(w => w.name == i_ID.ToString());
			if (window != null)
			{
				window.CloseWindow(false);
			}
		}

		public void RemoveFromStack(Window i_Window)
		{
			m_Windows.Remove(i_Window);
		}
	}
}
