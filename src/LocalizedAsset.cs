/*
 * Replaces the content of one target object with its localized version when the component wakes.
 * The target's exact runtime type picks the branch. For a GUITexture, a Material or a
 * MeshRenderer's material, the replacement texture is looked up by the current texture's name. For
 * a Text, the font may be swapped and the string is set from m_LocalizedID. All lookups go through
 * the LocalizationManager singleton.
 */
using System;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class LocalizedAsset : MonoBehaviour {

	public UnityEngine.Object m_LocalizeTarget;
	public string m_LocalizedID;
	
	public void Awake()
	{
		LocalizeAsset();
	}
	
	public void LocalizeAsset()
	{
		if ( m_LocalizeTarget == null )
        {
			return;
        }
        // Only the Text branch uses this ID, yet an empty ID skips every target type; a null ID
        // does not equal string.Empty and passes this check.
        if (m_LocalizedID == string.Empty)
        {
            return;
        }

        // This compares exact types, so a subclass of any of these four types matches no branch
        // and is left unchanged.
        if (m_LocalizeTarget.GetType() == typeof(GUITexture))
        {
            GUITexture l_GUITextureComponent = (GUITexture) m_LocalizeTarget;
            if (l_GUITextureComponent.texture != null)
            {
                // The lookup key is the current texture's name rather than m_LocalizedID; a null
                // result keeps the original texture.
                Texture l_GUITexture = Singleton<LocalizationManager>.Instance.GetAsset(l_GUITextureComponent.texture.name);
                if (l_GUITexture != null)
                {
                    l_GUITextureComponent.texture = l_GUITexture;
                }
            }

        }
        else if (m_LocalizeTarget.GetType() == typeof(Text))
        {
            // The font is replaced only when the manager returns font info for the current font;
            // the text is assigned in either case.
            if (Singleton<LocalizationManager>.Instance.GetLanguageNewFontInfo((m_LocalizeTarget as Text).font) != null)
            {
                (m_LocalizeTarget as Text).font = Singleton<LocalizationManager>.Instance.GetLanguageNewFontInfo((m_LocalizeTarget as Text).font).m_NewFont;
            }
            (m_LocalizeTarget as Text).text = Singleton<LocalizationManager>.Instance.GetString(m_LocalizedID);
        }
        else if (m_LocalizeTarget.GetType() == typeof(Material))
        {
            Material l_Material = (Material)m_LocalizeTarget;
            if (l_Material.mainTexture != null)
            {
                Texture l_MaterialTexture = Singleton<LocalizationManager>.Instance.GetAsset(l_Material.mainTexture.name);
                if (l_MaterialTexture != null)
                {
                    l_Material.mainTexture = l_MaterialTexture;
                }
            }

        }
        else if (m_LocalizeTarget.GetType() ==typeof(MeshRenderer))
        {
            MeshRenderer l_MeshRenderer = (MeshRenderer)m_LocalizeTarget;
            if (l_MeshRenderer.material.mainTexture != null)
            {
                Texture l_MaterialTexture = Singleton<LocalizationManager>.Instance.GetAsset(l_MeshRenderer.material.mainTexture.name);
                if (l_MaterialTexture != null)
                {
                    l_MeshRenderer.material.mainTexture = l_MaterialTexture;
                }
            }
        }
	}	
}
