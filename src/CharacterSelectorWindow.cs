/*
 * Builds the character list when the window starts: after Window's Start sets up the closing
 * state, one copy of the panel prefab is made per entry of m_Characters, in array order, and
 * handed this window and its data.
 */
using UnityEngine;
using DRAVATRO_Window;

//----------------------------------------------------------------------------------------------
// Template character list: one CharacterScrollPanel per character.
public class CharacterSelectorWindow : Window
{
	[System.Serializable]
	public class CharacterData
	{
		public string m_CharacterName;
		public int m_Health;
		public int m_Attack;
		public int m_Defence;
	}

	[SerializeField] public CharacterData[] m_Characters;
	[SerializeField] public CharacterScrollPanel m_PanelPrefab;
	[SerializeField] public Transform m_Content;

	//--------------------------------------
	protected override void Start()
	{
		base.Start();

		foreach (CharacterData _data in m_Characters)
		{
			CharacterScrollPanel _panel = Instantiate(m_PanelPrefab);
			// The false argument keeps the panel's local position, rotation and scale from the
			// prefab instead of its world placement.
			_panel.transform.SetParent(m_Content, false);
			_panel.SetupPanel(this, _data);
		}
	}
}
