/*
 * Keeps the sound and music switches in a save record and applies them by muting audio banks. It
 * registers its load, save and reset methods with the save manager under its own type name. Start
 * assigns each property to itself so the stored values reach the audio manager. If no record
 * exists yet, the getters return false and every bank is muted.
 */
using System.IO;
using UnityEngine.Audio;
using UnityEngine;

using RenneVan;
using RenvoTec;


public class OptionsManager : Singleton<OptionsManager>
{
    #region Private Members
    /// <summary>
    /// Null until ResetData or LoadGame sets it; both properties check for null before touching it.
    /// </summary>
    private OptionsSaveInfo m_SaveGameInfo;
	public AudioMixer MasterMixer;
    #endregion

    
    #region Set Game Methode
    
    public override void Awake()
    {
        //Dont destroy
        m_DontDestroyOnLoad = true;
        
        base.Awake();
    }
    
    void Start()
    {
		Singleton<SaveGameManager>.Instance.Register(base.GetType().ToString(), LoadGame, SaveGame, ResetData);
		SoundsActive = SoundsActive;
		MusicActive = MusicActive;
        
    }
    #endregion
    
    
    #region OnDestroy()
    
    public override void OnDestroy()
    {
        base.OnDestroy();
    }
    #endregion

    #region SaveGameReferenceMethode
	/// <summary>
	/// Replaces the record with a fresh one whose switches are both on, calling Clean on the old
	/// record first.
	/// </summary>
	public void ResetData()
	{
        if (m_SaveGameInfo != null)
        {
            m_SaveGameInfo.Clean();
        }
        m_SaveGameInfo = new OptionsSaveInfo();
        m_SaveGameInfo.ResetData();
	}
	
	
	
    /// <summary>
    /// Writes the whole record; LoadGame reads it back with the same serializer and replaces
    /// m_SaveGameInfo.
    /// </summary>
    public void SaveGame(BinaryWriter ao_OutputStream)
    {
        DravatroSerializerClass<OptionsSaveInfo>.Write(ao_OutputStream, m_SaveGameInfo);
    }
    public void LoadGame(BinaryReader ao_InputStream)
    {
        DravatroSerializerClass<OptionsSaveInfo>.Read(ao_InputStream, out m_SaveGameInfo);
    }
    #endregion
    
    #region option properties

    public bool SoundsActive
    {
        get
        {
            return m_SaveGameInfo != null ? m_SaveGameInfo.m_SoundsActive : false;
        }
        set
        {
            // Mutes every listed bank except music when value is false and unmutes them when true.
            // The audio changes even with no record, but the value is then not stored.
            AudioManager.Instance.MuteBank(AudioBankID.Audio_Characters, !value);
            AudioManager.Instance.MuteBank(AudioBankID.Audio_MG01_Bandages, !value);
            AudioManager.Instance.MuteBank(AudioBankID.Audio_MG02_Serum, !value);
            AudioManager.Instance.MuteBank(AudioBankID.Audio_MG03_Checkup, !value);
            AudioManager.Instance.MuteBank(AudioBankID.Audio_MG04_Heartbeat, !value);
            AudioManager.Instance.MuteBank(AudioBankID.Audio_MG05_Measurements, !value);
            AudioManager.Instance.MuteBank(AudioBankID.Audio_MG06_Bones, !value);
            AudioManager.Instance.MuteBank(AudioBankID.Audio_MG07_Files, !value);
            AudioManager.Instance.MuteBank(AudioBankID.Audio_MG08_Blood, !value);
            AudioManager.Instance.MuteBank(AudioBankID.Audio_MG09_Hands, !value);
            AudioManager.Instance.MuteBank(AudioBankID.Audio_MG10_Wheelchair, !value);
            AudioManager.Instance.MuteBank(AudioBankID.Audio_MG11_Find_Bones, !value);
            AudioManager.Instance.MuteBank(AudioBankID.Audio_MG12_Scanner, !value);
            AudioManager.Instance.MuteBank(AudioBankID.Audio_Misc, !value);
			AudioManager.Instance.MuteBank(AudioBankID.Audio_UI, !value);            
			AudioManager.Instance.MuteBank(AudioBankID.test, !value);
			
            if (m_SaveGameInfo != null)
            {
                m_SaveGameInfo.m_SoundsActive = value;
            }
        }
    }
    
    public bool MusicActive
    {
        get
        {
            return m_SaveGameInfo != null ? m_SaveGameInfo.m_MusicActive : false;
        }
        set
        {
            // Music has its own bank, so it can be switched separately from the other sounds.
            AudioManager.Instance.MuteBank(AudioBankID.Audio_Music, !value);
            
            if (m_SaveGameInfo != null)
            {
                m_SaveGameInfo.m_MusicActive = value;
            }
        }
    }

    #endregion
	
	#region options save info
	
	public class OptionsSaveInfo : IDravatroSerializable
    {
        /// <summary>
        /// Both switches default to on for a new record, the same values ResetData sets.
        /// </summary>
        public bool m_SoundsActive = true;
        public bool m_MusicActive = true;
        public OptionsSaveInfo()
        {
        }

        public void Clean()
        {
        }

        public void ResetData()
        {
            m_SoundsActive = true;
            m_MusicActive = true;
        }

        public IDravatroSerializable ReadBinary(BinaryReader aInput)
        {
            // For file versions below 1 nothing is read, so both switches keep their current
            // values. The read order must match WriteBinary: sounds, then music.
            if (SaveGameManager.Instance.GetCurrentFileVersion() >= 1)
            {
                DravatroSerializer<bool>.Read(aInput, ref m_SoundsActive);
                DravatroSerializer<bool>.Read(aInput, ref m_MusicActive);
            }
            return this;
        }

        public void WriteBinary(BinaryWriter aOutput)
        {
            DravatroSerializer<bool>.Write(aOutput, m_SoundsActive);
            DravatroSerializer<bool>.Write(aOutput, m_MusicActive);
        }
    }
	#endregion
} // class
