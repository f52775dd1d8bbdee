/*
 * Loads localized strings from Resources text assets named "Languages/<code>_<sheet>" and answers
 * key lookups from one shared dictionary. ReadLanguages probes every LanguageCode name for a sheet
 * 0 asset to build the list that GetAllLanguages returns. That list is null until ReadLanguages
 * has run. SwitchLanguage replaces the entries that Get reads.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using RenvoTec;
using UnityEngine;


public class LanguageLocalizer
{
    public const string LocScriptPath = @"Assets/Scripts/Manager";

    /// <summary>
    /// Null until ReadLanguages runs.
    /// </summary>
    static List<string> m_AvailableLanguages;
    static Dictionary<string,string> m_CurrentEntrySheets = new Dictionary<string,string>();

	public static void SwitchLanguage( LanguageCode i_Code )
	{
        TextAsset l_ResourceTable = Resources.Load<TextAsset>(@"Languages/" + i_Code + @"_0");
        if (l_ResourceTable != null)
        {
            // The entries are cleared only after the asset has loaded, so a missing language
            // leaves the current strings in place.
            m_CurrentEntrySheets.Clear();

            MemoryStream l_Stream = new MemoryStream(l_ResourceTable.bytes);

            using (BinaryReader l_Reader = new BinaryReader(l_Stream))
            {
                DravatroSerializer<Dictionary<string, string>, string, string>.Read(l_Reader, ref m_CurrentEntrySheets);
            }
        }
	}

    public static void ReadLanguages()
    {
        m_AvailableLanguages=new List<string>();
        string[] CodeList = System.Enum.GetNames(typeof(LanguageCode));
        foreach ( string Code in CodeList )
        {
            // Only sheet 0 is probed; for example, a code is listed exactly when
            // "Languages/<code>_0" exists.
            if (HasLanguageFile(Code, 0) )
            {
                m_AvailableLanguages.Add(Code);
            }
        }
    		
	    Resources.UnloadUnusedAssets();
    }
	
	public static string Get( string i_Key )
    {	
		// Before any language has loaded, and for unknown keys, this returns string.Empty rather
		// than null or the key.
		if( m_CurrentEntrySheets.ContainsKey( i_Key ) )
        { 
			return m_CurrentEntrySheets[ i_Key ];
        }
		else
        {
			return string.Empty;
        }
    }


    static bool HasLanguageFile(string i_Lang, int i_Sheet)
    {
        return (Resources.Load(@"Languages/" + i_Lang + @"_" + i_Sheet, typeof(TextAsset)) as TextAsset) != null;
    }

    static string GetLanguageFileContents(LanguageCode i_Code, int i_Sheet)
    {
        TextAsset l_TextAsset = Resources.Load(@"Languages/" + i_Code + @"_" + i_Sheet, typeof(TextAsset)) as TextAsset;
        return l_TextAsset.text;

    }


    public static string[] GetAllLanguages()
    {
        return m_AvailableLanguages.ToArray();
    }
}
