/*
 * Start makes one panel per value of SceneID.ID under m_Content, handing each its scene and this
 * window. When a scene is chosen, OnSelectScene closes the window and loads the scene named after
 * the enum value.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using DRAVATRO_Window;

//----------------------------------------------------------------------------------------------
// Template test screen: one TestScrollPanel per scene; GO loads it.
public class TestSelectorWindow : Window
{
	[SerializeField] public TestScrollPanel m_PanelPrefab;
	[SerializeField] public Transform m_Content;

	//--------------------------------------
	protected override void Start()
	{
		base.Start();

		// Panels follow the enum's value order; each value's name must match a scene name for
		// LoadScene to find it.
		foreach (SceneID.ID _scene in Enum.GetValues(typeof(SceneID.ID)))
		{
			TestScrollPanel _panel = Instantiate(m_PanelPrefab);
			_panel.transform.SetParent(m_Content, false);
			_panel.SetupPanel(_scene, this);
		}
	}

	//--------------------------------------
	public void OnSelectScene(SceneID.ID _scene)
	{
		CloseWindow(false);
		SceneManager.LoadScene(_scene.ToString());
	}
}
