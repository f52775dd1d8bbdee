using System.Collections.Generic;
using UnityEngine;


public class LocalizationManager : Singleton<LocalizationManager>
{
	[System.Serializable]
	public class LanguageFontInfo
	{
		public LanguageCode m_Language;
		public Font m_OriginalFont;
		public Font m_NewFont;
	}

	public LanguageCode m_Language = LanguageCode.EN;
	public List<LanguageFontInfo> m_LanguageFonts = new List<LanguageFontInfo>();

	// Switched in Awake, so texts asked for from other Awakes are there
	public override void Awake()
	{
		base.Awake();
		LanguageLocalizer.SwitchLanguage(m_Language);
	}

	public string GetString(string aID)
	{
		return LanguageLocalizer.Get(aID);
	}

	public string GetString(LocID aID)
	{
		return GetString(aID.ToString());
	}

	// The font the current language uses instead of aFont, or null when it keeps it
	public LanguageFontInfo GetLanguageNewFontInfo(Font aFont)
	{
		foreach (LanguageFontInfo l_Info in m_LanguageFonts)
		{
			if (l_Info.m_Language == m_Language && l_Info.m_OriginalFont == aFont)
			{
				return l_Info;
			}
		}
		return null;
	}

	// The current language's version of a texture (Resources/Languages/<code>/<name>), or null when it keeps it
	public Texture GetAsset(string aName)
	{
		return Resources.Load<Texture>(@"Languages/" + m_Language + @"/" + aName);
	}
}
