/*
 * Keeps a registry of audio banks and routes play, stop, pause, mute, volume and query calls to
 * them. Each AudioHandler registers under a bank ID parsed from its controller's bank name.
 * Registration also maps every sound ID in that bank to the bank, so callers can address a sound
 * without knowing its bank. Calls that name a bank look it up directly, and calls that name only a
 * sound go through that map. String names are parsed to enum values first. Calls for unregistered
 * banks or unmapped sounds do nothing, and queries return false. Mute state is remembered per bank
 * so a bank registered later starts with it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;

namespace RenneVan
{
	public class AudioManager : Singleton<AudioManager>
    {
        public string m_SFXVolumeParameter;
        public string m_MusicVolumeParameter;

        public Transform m_ListenerContainer;
        public AudioReverbZone m_ReverbZone;

        private AudioMixer m_MainMixer;
        private string     m_MainSnapshot = "Main";

        /// <summary>
        /// Registered handler for each bank ID; the first handler to register a bank keeps it.
        /// </summary>
        private Dictionary<AudioBankID,  AudioHandler> m_AudioHandler = new Dictionary<AudioBankID,  AudioHandler>();
        /// <summary>
        /// Bank that owns each sound ID. When two banks hold the same sound, the bank registered
        /// first owns it.
        /// </summary>
        private Dictionary<AudioID_Global, AudioBankID> m_UnifyAudioID = new Dictionary<AudioID_Global, AudioBankID>();
        /// <summary>
        /// Mute state set through MuteBank. It is kept even for banks not yet registered and
        /// applied when they register.
        /// </summary>
        private Dictionary<AudioBankID, bool> m_BankMuted = new Dictionary<AudioBankID, bool>();

        /// <summary>
        /// True after SetVolumeAll with a volume below 1; while it is set, SetVolumeBank is
        /// ignored.
        /// </summary>
        private bool m_AllSoundsModified;


        public override void Awake()
        {
            // Set before base.Awake so the flag is in place when the base's Awake runs.
            Singleton<AudioManager>.m_DontDestroyOnLoad = true;
            base.Awake();

            // Resources.Load returns null if no mixer exists at this path.
            m_MainMixer = Resources.Load<AudioMixer>("Audio/Master");
        }

        /// <summary>
        /// Moves the listener container, if one is assigned, to the given position.
        /// </summary>
        public void UpdateListenerPos(Vector3 pos)
        {
            if (m_ListenerContainer != null)
            {
                m_ListenerContainer.position = pos;
            }
        }

        public void Register(string i_BankName, AudioHandler i_AudioHandler)
        {
            AudioBankID id = GetBankID(i_BankName);

            // Bank names that do not parse give NONE and are not registered.
            if (id != AudioBankID.NONE)
            {
                if (!m_AudioHandler.ContainsKey(id))
                {
                    m_AudioHandler.Add(id, i_AudioHandler);
                    if (m_BankMuted.ContainsKey(id))
                    {
                        // A bank that was muted before it registered picks up that state here.
                        MuteHandler(i_AudioHandler, m_BankMuted[id]);
                    }

                    foreach (AudioID_Global soundID in i_AudioHandler.m_controller.m_AudioEvents.Keys)
                    {
                        try
                        {
                            // Dictionary.Add throws on a sound ID another bank already mapped. The
                            // exception is swallowed, so the earlier mapping stays.
                            m_UnifyAudioID.Add(soundID, id);
                        }
                        catch
                        {
                        }
                    }
                }
            }
        }

        public void Unregister(string i_BankName)
        {
            AudioBankID id = GetBankID(i_BankName);

            if (m_AudioHandler.ContainsKey(id))
            {
                foreach (AudioID_Global soundID in m_AudioHandler[id].m_controller.m_AudioEvents.Keys)
                {
                    // Only mappings that point to this bank are removed, so sounds owned by other
                    // banks keep their owner. A shared sound owned by this bank is dropped, not
                    // moved to another registered bank that also holds it.
                    if (m_UnifyAudioID.ContainsKey(soundID) && m_UnifyAudioID[soundID] == id)
                        m_UnifyAudioID.Remove(soundID);
                }

                m_AudioHandler.Remove(id);
            }
        }


        /// <summary>
        /// Bank overloads skip the sound map and go straight to the named bank, so they also reach
        /// sounds whose mapping went to another bank.
        /// </summary>
        public void Play(AudioBankID i_BankName, string i_SoundEvent, Transform i_Transform = null)
        {
            if (m_AudioHandler.ContainsKey(i_BankName))
            {
                m_AudioHandler[i_BankName].Play(i_SoundEvent, i_Transform);
            }
        }

        public void Play(AudioBankID i_BankName, AudioID_Global i_SoundEvent, Transform i_Transform = null)
        {
            if (m_AudioHandler.ContainsKey(i_BankName))
            {
                m_AudioHandler[i_BankName].Play(i_SoundEvent, i_Transform);
            }
        }

        /// <summary>
        /// Resolves the bank through m_UnifyAudioID; a sound that no registered bank holds is
        /// ignored.
        /// </summary>
        public void Play(AudioID_Global i_SoundEvent, Transform i_Transform = null)
        {
            if (m_UnifyAudioID.ContainsKey(i_SoundEvent))
            {
                m_AudioHandler[m_UnifyAudioID[i_SoundEvent]].Play(i_SoundEvent, i_Transform);
            }
        }

        public void Play(string i_SoundEvent, Transform i_Transform = null)
        {
            // An unparsable name gives NONE, which is played only if some bank mapped NONE as a
            // sound.
            AudioID_Global ID = GetSoundID(i_SoundEvent);
            if (m_UnifyAudioID.ContainsKey(ID))
            {
                m_AudioHandler[m_UnifyAudioID[ID]].Play(ID, i_Transform);
            }
        }

        public void Stop(AudioBankID i_BankName, string i_SoundEvent)
        {
            if (m_AudioHandler.ContainsKey(i_BankName))
            {
                m_AudioHandler[i_BankName].Stop(i_SoundEvent);
            }
        }

        public void Stop(AudioBankID i_BankName, AudioID_Global i_SoundEvent)
        {
            if (m_AudioHandler.ContainsKey(i_BankName))
            {
                m_AudioHandler[i_BankName].Stop(i_SoundEvent);
            }
        }

        public void Stop(AudioID_Global i_SoundEvent)
        {
            if (m_UnifyAudioID.ContainsKey(i_SoundEvent))
            {
                m_AudioHandler[m_UnifyAudioID[i_SoundEvent]].Stop(i_SoundEvent);
            }
        }

        public void Stop(string i_SoundEvent, Transform i_Transform = null)
        {
            AudioID_Global ID = GetSoundID(i_SoundEvent);
            if (m_UnifyAudioID.ContainsKey(ID))
            {
                m_AudioHandler[m_UnifyAudioID[ID]].Stop(ID);
            }
        }

        public void Pause(AudioBankID i_BankName, string i_SoundEvent)
        {
            if (m_AudioHandler.ContainsKey(i_BankName))
            {
                m_AudioHandler[i_BankName].Pause(i_SoundEvent);
            }
        }

        public void Pause(AudioBankID i_BankName, AudioID_Global i_SoundEvent)
        {
            if (m_AudioHandler.ContainsKey(i_BankName))
            {
                m_AudioHandler[i_BankName].Pause(i_SoundEvent);
            }
        }

        public void Pause(AudioID_Global i_SoundEvent)
        {
            if (m_UnifyAudioID.ContainsKey(i_SoundEvent))
            {
                m_AudioHandler[m_UnifyAudioID[i_SoundEvent]].Pause(i_SoundEvent);
            }
        }

        public void Pause(string i_SoundEvent, Transform i_Transform = null)
        {
            AudioID_Global ID = GetSoundID(i_SoundEvent);
            if (m_UnifyAudioID.ContainsKey(ID))
            {
                m_AudioHandler[m_UnifyAudioID[ID]].Pause(ID);
            }
        }


        public void PauseBank(AudioBankID i_BankName)
        {
            if (m_AudioHandler.ContainsKey(i_BankName))
            {
                // Pauses only events that report playing, so stopped ones are left alone.
                foreach (KeyValuePair<AudioID_Global, AudioEventBase> kvp in m_AudioHandler[i_BankName].m_controller.m_AudioEvents)
                {
                    if (kvp.Value.IsPlaying())
                    {
                        kvp.Value.Pause();
                    }
                }
            }
        }

        public void ResumeBank(AudioBankID i_BankName)
        {
            if (m_AudioHandler.ContainsKey(i_BankName))
            {
                foreach (KeyValuePair<AudioID_Global, AudioEventBase> kvp in m_AudioHandler[i_BankName].m_controller.m_AudioEvents)
                {
                    // Resumes by calling Play on each paused event, which relies on Play resuming
                    // a paused event, as it does in AudioOffset and AudioIncrementalPlay.
                    if (kvp.Value.Paused)
                    {
                        kvp.Value.Play();
                    }
                }
            }
        }

        public bool IsPlaying(AudioBankID i_BankName, string i_SoundEvent)
        {
            if (m_AudioHandler.ContainsKey(i_BankName))
            {
                return m_AudioHandler[i_BankName].IsPlaying(i_SoundEvent);
            }
            return false;
        }

        public bool IsPlaying(AudioBankID i_BankName, AudioID_Global i_SoundEvent)
        {
            if (m_AudioHandler.ContainsKey(i_BankName))
            {
                return m_AudioHandler[i_BankName].IsPlaying(i_SoundEvent);
            }
            return false;
        }

        public bool IsPlaying(AudioID_Global i_SoundEvent)
        {
            // Sound-only queries return false when no registered bank owns the sound.
            if (m_UnifyAudioID.ContainsKey(i_SoundEvent))
            {
                return m_AudioHandler[m_UnifyAudioID[i_SoundEvent]].IsPlaying(i_SoundEvent);
            }
            return false;
        }

        public bool IsPlaying(string i_SoundEvent, Transform i_Transform = null)
        {
            AudioID_Global ID = GetSoundID(i_SoundEvent);
            if (m_UnifyAudioID.ContainsKey(ID))
            {
                return m_AudioHandler[m_UnifyAudioID[ID]].IsPlaying(ID);
            }
            return false;
        }

        public bool IsLooping(AudioBankID i_BankName, string i_SoundEvent)
        {
            if (m_AudioHandler.ContainsKey(i_BankName))
            {
                return m_AudioHandler[i_BankName].IsLooping(i_SoundEvent);
            }
            return false;
        }

        public bool IsLooping(AudioBankID i_BankName, AudioID_Global i_SoundEvent)
        {
            if (m_AudioHandler.ContainsKey(i_BankName))
            {
                return m_AudioHandler[i_BankName].IsLooping(i_SoundEvent);
            }
            return false;
        }

        public bool IsLooping(AudioID_Global i_SoundEvent)
        {
            if (m_UnifyAudioID.ContainsKey(i_SoundEvent))
            {
                return m_AudioHandler[m_UnifyAudioID[i_SoundEvent]].IsLooping(i_SoundEvent);
            }
            return false;
        }

        public bool IsLooping(string i_SoundEvent, Transform i_Transform = null)
        {
            AudioID_Global ID = GetSoundID(i_SoundEvent);
            if (m_UnifyAudioID.ContainsKey(ID))
            {
                return m_AudioHandler[m_UnifyAudioID[ID]].IsLooping(ID);
            }
            return false;
        }

        public void MuteAll(bool i_Mute)
        {
            // Mutes every registered bank's events directly without touching m_BankMuted, so banks
            // registered afterwards do not inherit this state.
            foreach (KeyValuePair<AudioBankID, AudioHandler> kvpo in m_AudioHandler)
            {
                foreach (KeyValuePair<AudioID_Global, AudioEventBase> kvp in kvpo.Value.m_controller.m_AudioEvents)
                {
                    kvp.Value.Mute(i_Mute);
                }
            }
        }

        public void MuteBank(AudioBankID i_BankName, bool i_Mute)
        {
            // Recorded before the lookup, so a bank that is not yet registered gets the state when
            // it registers.
            m_BankMuted[i_BankName] = i_Mute;
            if (m_AudioHandler.ContainsKey(i_BankName))
            {
                MuteHandler(m_AudioHandler[i_BankName], i_Mute);
            }
        }

        private void MuteHandler(AudioHandler i_Handler, bool i_Enable)
        {
            foreach (KeyValuePair<AudioID_Global, AudioEventBase> kvp in i_Handler.m_controller.m_AudioEvents)
            {
                kvp.Value.Mute(i_Enable);
            }
        }


        public void SetVolumeAll(float i_Volume)
        {
            // For example, SetVolumeAll(0.5) makes later SetVolumeBank calls do nothing until
            // SetVolumeAll(1) or a higher value clears the flag.
            m_AllSoundsModified = (i_Volume < 1.0f);

            foreach (KeyValuePair<AudioBankID, AudioHandler> kvpo in m_AudioHandler)
            {
                SetVolumeHandler(kvpo.Value, i_Volume);
            }
        }

        public void SetVolumeBank(AudioBankID i_BankName, float i_Volume)
        {
            if (m_AllSoundsModified)
            {
                // Lets a global volume below 1 override any per-bank setting.
                return;
            }

            if (m_AudioHandler.ContainsKey(i_BankName))
            {
                SetVolumeHandler(m_AudioHandler[i_BankName], i_Volume);
            }
        }

        private void SetVolumeHandler(AudioHandler i_Handler, float i_Volume)
        {
            // Sets the same volume on every event of the bank, whether or not it is playing.
            foreach (KeyValuePair<AudioID_Global, AudioEventBase> kvp in i_Handler.m_controller.m_AudioEvents)
            {
                kvp.Value.SetVolume(i_Volume);
            }
        }


        public void SetSnapshot(string i_Snapshot, float i_Transition)
        {
            
        }

        public void RemoveSnapshot(float i_Transition)
        {
            
        }


        private AudioBankID GetBankID(string i_ID)
        {
            try
            {
                // Enum.Parse throws on null, empty or unknown names; all of these become
                // AudioBankID.NONE, which Register treats as no bank.
                return (AudioBankID)Enum.Parse(typeof(AudioBankID), i_ID);
            }
            catch
            {
                return AudioBankID.NONE;
            }
        }

        private AudioID_Global GetSoundID(string i_ID)
        {
            try
            {
                // Same parsing rule for sound names, falling back to AudioID_Global.NONE.
                return (AudioID_Global)Enum.Parse(typeof(AudioID_Global), i_ID);
            }
            catch
            {
                return AudioID_Global.NONE;
            }
        }
    }
}
