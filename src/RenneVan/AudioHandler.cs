/*
 * Gives a game object access to one AudioController bank and forwards play, stop, pause and query
 * calls to it. The controller comes from one of three places: a child object, a prefab cloned in
 * Awake, or an asset bundle whose load callback sets it after Start. m_RessourcesLoaded turns true
 * only once a controller is assigned. Until then every forwarded call does nothing and queries
 * return false. When m_RegisterBank is set, the handler registers itself with AudioManager under
 * the controller's bank name and unregisters on destroy.
 */
using System;
using UnityEngine;
using SoldaNor;

namespace RenneVan
{
	public class AudioHandler : MonoBehaviour
    {
        public AudioController m_Resource;
        public string m_BundleName;
        public AudioType m_AudioType;
        public bool m_RegisterBank;

        [HideInInspector]
        public AudioController m_controller;

        /// <summary>
        /// Gate for every forwarded call; it becomes true only after a controller has been
        /// assigned.
        /// </summary>
        private bool m_RessourcesLoaded;

        public enum AudioType
        {
            Resource,
            Bundle,
            Object
        }

        void Awake()
        {
            switch (m_AudioType)
            {
                case AudioType.Object:
                {
                    m_controller = GetComponentInChildren<AudioController>();
                    m_RessourcesLoaded = true;
                }
                break;

                case AudioType.Resource:
                {
                    if (m_Resource != null)
                    {
                        m_controller = Instantiate(m_Resource);
                        m_controller.transform.parent = transform;
                        m_RessourcesLoaded = true;
                    }
                    else
                    {
                        // Without a prefab there is no controller and no bank name, so
                        // registration is switched off and Start and OnDestroy skip the manager.
                        m_RegisterBank = false;
                    }
                }
                break;
            }
        }

        void Start()
        {
            // For the Bundle type the flag is still false at this point, so registration happens
            // in AssetLoaded instead.
            if (m_RegisterBank && m_RessourcesLoaded)
            {
                Singleton<AudioManager>.Instance.Register(m_controller.m_BankName, this);
            }
            if (m_AudioType == AudioType.Bundle)
            {
                Singleton<BundleManager>.Instance.LoadBundle(m_BundleName, AssetLoaded);
            }
            enabled = false;
        }

        void OnDestroy()
        {
            // Checks Exists first so teardown does not go through Instance when no manager is
            // present.
            if (Singleton<AudioManager>.Exists() && m_RegisterBank && m_RessourcesLoaded)
            {
            	Singleton<AudioManager>.Instance.Unregister(m_controller.m_BankName);
            }
        }


        /// <summary>
        /// String IDs are parsed by GetID. An unknown name becomes AudioID_Global.NONE and is
        /// passed on as that value.
        /// </summary>
        public void Play(string i_ID, Transform i_Transform = null)
        {
            Play(GetID(i_ID), i_Transform);
        }

        public void Play(AudioID_Global i_Event, Transform i_Transform = null)
        {
            if (m_RessourcesLoaded)
            {
                m_controller.Play(i_Event, i_Transform);
            }
        }

        public void Stop(string i_ID)
        {
            Stop(GetID(i_ID));
        }

        public void Stop(AudioID_Global i_Event)
        {
            if (m_RessourcesLoaded)
            {
                m_controller.Stop(i_Event);
            }
        }

        public void Pause(string i_ID)
        {
            Pause(GetID(i_ID));
        }

        public void Pause(AudioID_Global i_Event)
        {
            if (m_RessourcesLoaded)
            {
                m_controller.Pause(i_Event);
            }
        }
        
        public bool IsPlaying(string i_ID)
        {
            return IsPlaying(GetID(i_ID));
        }

        public bool IsPlaying(AudioID_Global i_Event)
        {
            if (m_RessourcesLoaded)
            {
                return m_controller.IsPlaying(i_Event);
            }
            return false;
        }

        public bool IsLooping(string i_ID)
        {
            return IsLooping(GetID(i_ID));
        }

        public bool IsLooping(AudioID_Global i_Event)
        {
            if (m_RessourcesLoaded)
            {
                return m_controller.IsLooping(i_Event);
            }
            return false;
        }


        private void AssetLoaded(GameObject i_GameObject)
        {
            if (i_GameObject == null)
            {
                return;
            }

            // The loaded object is used as is and only re-parented. If it has no AudioController,
            // the handler stays unloaded.
            m_controller = i_GameObject.GetComponent<AudioController>();
            if (m_controller != null)
            {
                m_controller.transform.parent = transform;
                m_RessourcesLoaded = true;

                if (m_RegisterBank)
                {
                    Singleton<AudioManager>.Instance.Register(m_controller.m_BankName, this);
                }
            }
        }

        private AudioID_Global GetID(string i_ID)
        {
            try
            {
                // Enum.Parse is case-sensitive and throws on null, empty or unknown names, and all
                // of these map to NONE. A numeric string such as "3" parses even when no member
                // has that value.
                return (AudioID_Global)Enum.Parse(typeof(AudioID_Global), i_ID);
            }
            catch
            {
                return AudioID_Global.NONE;
            }
        }
    }
}
