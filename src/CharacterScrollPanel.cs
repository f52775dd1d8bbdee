/*
 * Shows one character's name and three rows of stat pips, and opens or closes the panel with an
 * animation. SetupPanel has to store the data before Start runs, because Start reads it only once
 * to color the pips. OnClick_Character starts the animation, and Update then copies the animated
 * background width into the layout until the animation stops.
 */
using UnityEngine;
using UnityEngine.UI;

public class CharacterScrollPanel : MonoBehaviour
{
	public Text m_NameLabel;
	public Image[] m_Health;
	public Image[] m_Attack;
	public Image[] m_Defence;
	public Button m_ButtonMoreLess;
	public Image m_IconBtnMoreLess;
	public Sprite m_IconMore;
	public Sprite m_IconLess;
	public AnimationClip m_AnimationOpen;
	public AnimationClip m_AnimationClose;
	public Color m_Color_Active;
	public Color m_Color_Inactive;
	public LayoutElement m_LayoutElement;
	public RectTransform m_BG;
	public Animation m_Animation;

	private CharacterSelectorWindow.CharacterData m_Data;
	private bool m_PanelOpen;
	private bool m_UpdatePanelOpen;

	private void Start()
	{
		if(m_Data != null)
		{
			m_NameLabel.text = m_Data.m_CharacterName;
			for (int i = 0; i < m_Health.Length; i++)
			{
				// A pip is active when its index is at most the stat value, so a stat of 2 lights
				// pips 0, 1 and 2, and a stat of -1 lights none.
				if(i <= m_Data.m_Health)
				{
					m_Health[i].color = m_Color_Active;
				}
				else
				{
					m_Health[i].color = m_Color_Inactive;
				}
			}
			for (int i = 0; i < m_Attack.Length; i++)
			{
				if(i <= m_Data.m_Attack)
				{
					m_Attack[i].color = m_Color_Active;
				}
				else
				{
					m_Attack[i].color = m_Color_Inactive;
				}
			}
			for (int i = 0; i < m_Defence.Length; i++)
			{
				if(i <= m_Data.m_Defence)
				{
					m_Defence[i].color = m_Color_Active;
				}
				else
				{
					m_Defence[i].color = m_Color_Inactive;
				}
			}
		}
	}

	private void Update()
	{
		if(m_UpdatePanelOpen)
		{
			// Once the animation has stopped, the final width is copied one last time and the
			// button, which OnClick_Character disabled, is enabled again.
			if(!m_Animation.isPlaying)
			{
				m_LayoutElement.minWidth = m_BG.rect.width;
				m_UpdatePanelOpen = false;
				m_ButtonMoreLess.interactable = true;
			}
			else
			{
				m_LayoutElement.minWidth = m_BG.rect.width;
			}
		}
	}

	/// <summary>
	/// _window is not kept; only the data is stored for Start to read.
	/// </summary>
	public void SetupPanel(CharacterSelectorWindow _window, CharacterSelectorWindow.CharacterData _data)
	{
		m_Data = _data;
	}

	public void OnClick_Character()
	{
		m_ButtonMoreLess.interactable = false;
		m_UpdatePanelOpen = true;
		m_PanelOpen = !m_PanelOpen;

		if(m_PanelOpen)
		{
			m_IconBtnMoreLess.sprite = m_IconLess;
			m_Animation.Play(m_AnimationOpen.name);
		}
		else
		{
			m_IconBtnMoreLess.sprite = m_IconMore;
			m_Animation.Play(m_AnimationClose.name);
		}
	}

	public void OnSelect_Character()
	{

	}
}
