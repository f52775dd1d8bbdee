/*
 * Labels a fixed row of level buttons starting at a first shown level. Each button is marked
 * current, unlocked, locked or disabled by comparing its level with the current level and the
 * level count; SetupPanel must run before Start.
 */
using UnityEngine;

public class LevelScrollPanel : MonoBehaviour
{
	public LevelPanel[] m_Panels;
	private int m_CurrentShowLevel;
	private int m_CurrentLevel;
	private int m_LevelCount;

	private LevelSelectorWindow m_Window;

	private void Start()
	{
		for (int i = 0; i < m_Panels.Length; i++)
		{
			// Example: first shown 10, current 12, count 13 and four panels give 10 and 11
			// unlocked, 12 current, 13 disabled, labelled 11 to 14.
			int _level = m_CurrentShowLevel + i;
			m_Panels[i].m_Level.text = (_level+1).ToString();
			if(_level == m_CurrentLevel)
			{
				m_Panels[i].SetCurrentLevel();
			}
			else if(_level < m_CurrentLevel)
			{
				m_Panels[i].SetUnlockedLevel();
			}
			else if(_level < m_LevelCount)
			{
				m_Panels[i].SetLockLevel();
			}
			else
			{
				m_Panels[i].SetDisabledLevel();
			}
		}
	}

	public void SetupPanel(int _currentShowLevel, int _currentLevel, int _levelCount, LevelSelectorWindow _window)
	{
		m_Window = _window;
		m_CurrentShowLevel = _currentShowLevel;
		m_CurrentLevel = _currentLevel;
		m_LevelCount = _levelCount;
	}

	public void OnClick_Level(int _levelShow)
	{
		// The button's offset in the row becomes an absolute level.
		m_Window.OnSelectLevel(m_CurrentShowLevel + _levelShow);
	}
}
