using System.Collections.Generic;
using System.IO;
using UnityEngine;


// Keeps one save file per registered name: <persistentDataPath>/<name>.sav = the file version (int), then the registrant's data.
public class SaveGameManager : Singleton<SaveGameManager>
{
	public delegate void LoadCallback(BinaryReader aInput);
	public delegate void SaveCallback(BinaryWriter aOutput);
	public delegate void ResetCallback();

	const int FileVersion = 1;

	int m_CurrentFileVersion = FileVersion;
	Dictionary<string, SaveCallback> m_SaveCallbacks = new Dictionary<string, SaveCallback>();

	// Survives scene loads, as OptionsManager, which registers once, does
	public override void Awake()
	{
		m_DontDestroyOnLoad = true;
		base.Awake();
	}

	// Loads the registrant's save file, or resets it when there is none. A name registered again (a new scene's
	// registrant) first has what the one before it holds saved, so the new one goes on from there.
	public void Register(string aName, LoadCallback aLoad, SaveCallback aSave, ResetCallback aReset)
	{
		if (m_SaveCallbacks.ContainsKey(aName))
		{
			// Saves every registered name, not only this one, with the old callbacks still in
			// place.
			SaveAll();
		}
		m_SaveCallbacks[aName] = aSave;

		string l_Path = GetFilePath(aName);
		if (File.Exists(l_Path))
		{
			using (BinaryReader l_Reader = new BinaryReader(File.OpenRead(l_Path)))
			{
				m_CurrentFileVersion = l_Reader.ReadInt32();
				aLoad(l_Reader);
			}
		}
		else
		{
			aReset();
		}
	}

	// The version of the file being loaded
	public int GetCurrentFileVersion()
	{
		// Stays at the last file read, so a registration that finds no file leaves it unchanged.
		return m_CurrentFileVersion;
	}

	void SaveAll()
	{
		Directory.CreateDirectory(Application.persistentDataPath);
		foreach (KeyValuePair<string, SaveCallback> l_Entry in m_SaveCallbacks)
		{
			// File.Create replaces the previous file whole.
			using (BinaryWriter l_Writer = new BinaryWriter(File.Create(GetFilePath(l_Entry.Key))))
			{
				// Always the current version, whatever version the file had when it was loaded.
				l_Writer.Write(FileVersion);
				l_Entry.Value(l_Writer);
			}
		}
	}

	string GetFilePath(string aName)
	{
		return Path.Combine(Application.persistentDataPath, aName + ".sav");
	}

	void OnApplicationQuit()
	{
		SaveAll();
	}

	void OnApplicationPause(bool aPaused)
	{
		// Only on going to the background, not on coming back.
		if (aPaused)
		{
			SaveAll();
		}
	}
}
