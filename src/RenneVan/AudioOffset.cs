/*
 * Plays a list of child audio events on a timeline. Play resets an elapsed-time counter, and each
 * Update starts every child whose offset has been reached, in list order. Once all children have
 * started and the elapsed time reaches m_TimeMax, the timeline either restarts from zero or stops
 * every child and raises the ended notification. Pause, resume, stop, volume and mute are passed
 * on to the children. The component counts as playing while its Update is enabled or it is paused.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using RenneVan;

namespace RenneVan
{
    [RequireComponent(typeof(AudioController))]
    public class AudioOffset : AudioEventBase
    {
        [Serializable]
        public class AudioEventCollection
        {
            public AudioEventBase m_AudioEvent;
            public float          m_TimeOffset;
        }

        public float m_TimeMax = 10.0f;
        public bool  m_Looping;

        /// <summary>
        /// Must be sorted by ascending m_TimeOffset. Update stops at the first entry whose offset
        /// is still ahead, so a later entry with a smaller offset waits for it.
        /// </summary>
        public List<AudioEventCollection> m_AudioEventList = new List<AudioEventCollection>();

        public  float Timer { get { return m_Timer; } }

        private int m_CurrentIndex;
        private float m_Timer;

        protected override void Awake()
        {
            base.Awake();

            m_CurrentIndex = 0;

            enabled = false;
        }

        private void Update()
        {
            m_Timer += Time.deltaTime;

            // With offsets 0, 0.5 and 2, a timer at 0.6 starts the first two entries in one frame
            // and then waits for 2.
            while (m_CurrentIndex < m_AudioEventList.Count)
            {
                AudioEventCollection e = m_AudioEventList[m_CurrentIndex];
                if (e.m_TimeOffset <= m_Timer)
                {
                    // Null entries and children that are still playing are not started, but the
                    // index moves past them anyway.
                    if (e.m_AudioEvent != null && !e.m_AudioEvent.IsPlaying())
                    {
                        e.m_AudioEvent.Play();
                    }
                }
                else
                {
                    break;
                }
                m_CurrentIndex++;
            }

            // The end waits for both the last offset and m_TimeMax. With m_TimeMax 1 and a last
            // offset of 2, the timeline ends at 2 seconds.
            if (m_CurrentIndex >= m_AudioEventList.Count && m_TimeMax <= m_Timer)
            {
                // loop sound
                if (m_Looping)
                {
                    // Any time past m_TimeMax in this frame is dropped when the timeline loops.
                    m_Timer = 0.0f;
                    m_CurrentIndex = 0;
                }
                else
                {
                    Stop();
                    enabled = false;
                }
            }
        }

        public override void Play(Transform i_Transform = null)
        {
            base.Play();

            // On resume the timer and index are kept, so the timeline continues from where it
            // paused.
            if (Paused)
            {
                for (int i = 0; i < m_AudioEventList.Count; i++)
                {
                    if (m_AudioEventList[i].m_AudioEvent != null && m_AudioEventList[i].m_AudioEvent.IsPlaying())
                    {
                        m_AudioEventList[i].m_AudioEvent.Play();
                    }
                }
                enabled = true;

                return;
            }

            m_Timer = 0.0f;
            m_CurrentIndex = 0;

            enabled = true;
        }

        public override void Stop()
        {
            base.Stop();

            for (int i = 0; i < m_AudioEventList.Count; i++)
            { 
                if (m_AudioEventList[i].m_AudioEvent != null && m_AudioEventList[i].m_AudioEvent.IsPlaying())
                {
                    m_AudioEventList[i].m_AudioEvent.Stop();
                }
            }

            Paused = false;
            enabled = false;

            SendAudioEnded();
        }

        public override bool IsPlaying()
        {
            return enabled || Paused;
        }

        public override void Pause()
        {
            base.Pause();

            for (int i = 0; i < m_AudioEventList.Count; i++)
            {
                if (m_AudioEventList[i].m_AudioEvent != null && m_AudioEventList[i].m_AudioEvent.IsPlaying())
                {
                    m_AudioEventList[i].m_AudioEvent.Pause();
                }
            }

            enabled = false;
        }

        public override void SetVolume(float i_Volume)
        {
            for (int i = 0; i < m_AudioEventList.Count; i++)
            {
                // Only children playing now get the new volume; a child started later keeps its
                // own.
                if (m_AudioEventList[i].m_AudioEvent != null && m_AudioEventList[i].m_AudioEvent.IsPlaying())
                {
                    m_AudioEventList[i].m_AudioEvent.SetVolume(i_Volume);
                }
            }
        }

        public override void Mute(bool i_Enable)
        {
            base.Mute(i_Enable);

            for (int i = 0; i < m_AudioEventList.Count; i++)
            {
                if (m_AudioEventList[i].m_AudioEvent != null)
                    m_AudioEventList[i].m_AudioEvent.Mute(i_Enable);
            }
        }
    }
}
