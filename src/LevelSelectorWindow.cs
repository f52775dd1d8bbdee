/*
 * Lays the levels out in pages, one LevelScrollPanel copy per group of levels, and loads the
 * chosen level's scene by its SceneID name.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using DRAVATRO_Window;

//----------------------------------------------------------------------------------------------
// Template level select: the levels in pages of LevelScrollPanels; a level starts its scene.
public class LevelSelectorWindow : Window
{
	[SerializeField] public SceneID.ID[] m_LevelScenes;
	[SerializeField] public int m_CurrentLevel;
	[SerializeField] public LevelScrollPanel m_PanelPrefab;
	[SerializeField] public Transform m_Content;

	//--------------------------------------
	protected override void Start()
	{
		base.Start();

		// Each page covers as many levels as the prefab has m_Panels slots: with 10 scenes and 4
		// slots, pages start at 0, 4 and 8.
		for (int _first = 0; _first < m_LevelScenes.Length; _first += m_PanelPrefab.m_Panels.Length)
		{
			LevelScrollPanel _panel = Instantiate(m_PanelPrefab);
			_panel.transform.SetParent(m_Content, false);
			_panel.SetupPanel(_first, m_CurrentLevel, m_LevelScenes.Length, this);
		}
	}

	//--------------------------------------
	public void OnSelectLevel(int _level)
	{
		CloseWindow(false);
		SceneManager.LoadScene(m_LevelScenes[_level].ToString());
	}
}
