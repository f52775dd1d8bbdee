/*
 * Plays one child audio event, picked at random each time, and passes pause, stop and end notices
 * through to it. Awake sums the weights into m_WeightMax and, in Shuffle mode, builds a buffer of
 * event indices. FullRandom and NoRepeat draw against the weight total, while Shuffle walks that
 * buffer. Each pick subscribes CallbackAudioEnded to the chosen child. That callback reports the
 * end upward, unsubscribes and clears m_CurrentPlayedAudio. Weights and the buffer are built only
 * in Awake, so later changes to the list or to m_RandomType do not take effect.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace RenneVan
{
    [RequireComponent(typeof(AudioController))]
    public class AudioRandom : AudioEventBase 
    {
        [Serializable]
        public class AudioEventCollection
        {
            // Reference to the audio event
            public AudioEventBase m_AudioEvent;
            // Weight of the event
            public float m_Weight = 100f;
        }

        // Max value of the weight
        public const float m_SliderWeightMax = 100.0f;
        /// <summary>
        /// Number of copies of the event list held in the shuffle buffer; once every copy has been
        /// played, the index wraps and the same order repeats.
        /// </summary>
        public const int m_ShuffleLoopMax = 4;
        // list of audioevent 
        public List<AudioEventCollection> m_AudioEventList = new List<AudioEventCollection>();
        // Random type of the event
        public RandomType m_RandomType;
        public enum RandomType
        {
            FullRandom, NoRepeat, Shuffle
        };
        // Maximum weight value
        private float m_WeightMax;
        // Currently played event
        private AudioEventCollection m_CurrentPlayedAudio;
        //for random suffle
        private byte[] m_RandomShuffle; // if null shuffling is not activated
        /// <summary>
        /// Grows by one on every Shuffle play and is taken modulo the buffer length, so it never
        /// has to be reset between rounds.
        /// </summary>
        private int m_RandomShuffleIndex;

        // Use this for initialization
        protected override void Awake()
        {
            base.Awake();

            m_CurrentPlayedAudio = null;
            CalcutWeight();
            
            enabled = false;
            
            PrepareShuffleBuffer();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            m_CurrentPlayedAudio = null;
        }

        public override void Play(Transform i_Transform = null)
        {
            if (Paused)
            {
                Paused = false;

                // On resume, the same child continues through its own Play with no transform; if
                // no child is current, control falls through and a new child is picked.
                if (m_CurrentPlayedAudio != null)
                {
                    m_CurrentPlayedAudio.m_AudioEvent.Play();
                    return;
                }
            }

            base.Play();
            if (i_Transform == null)
                i_Transform = transform;

            switch (m_RandomType)
            {
                case RandomType.FullRandom:
                    PlayFullRandom(i_Transform);
                    break;

                // Same as FullRandom but can't repeat
                case RandomType.NoRepeat:
                    // NoRepeat shares the weighted draw; PlayFullRandom checks m_RandomType itself
                    // to avoid picking the same event twice in a row.
                    PlayFullRandom(i_Transform);
                    break;
                case RandomType.Shuffle:
                    // The buffer is null when m_RandomType was not Shuffle during Awake, and then
                    // nothing plays.
                    if (m_RandomShuffle != null)
                    {
                        // With 3 events the buffer holds 12 entries, so the 13th play reads entry
                        // 0 again.
                        m_CurrentPlayedAudio = m_AudioEventList[m_RandomShuffle[m_RandomShuffleIndex++ % m_RandomShuffle.Length]];
                        m_CurrentPlayedAudio.m_AudioEvent.m_AudioEnded += CallbackAudioEnded;
                        m_CurrentPlayedAudio.m_AudioEvent.Play(i_Transform);
                    }
                    break;
            }
        }

        public override void Stop()
        {
            Paused = false;
            base.Stop();

            if (m_CurrentPlayedAudio != null)
            {
                m_CurrentPlayedAudio.m_AudioEvent.Stop();
                m_CurrentPlayedAudio = null;
            }
        }

        public override bool IsPlaying()
        {
            if (m_CurrentPlayedAudio != null)
                return m_CurrentPlayedAudio.m_AudioEvent.IsPlaying();

            return false;
        }

        public override void Pause()
        {
            base.Pause();

            // Paused is set only when a child was actually playing, so a later Play can tell a
            // resume from a fresh start.
            if (m_CurrentPlayedAudio != null && m_CurrentPlayedAudio.m_AudioEvent.IsPlaying())
            {
                m_CurrentPlayedAudio.m_AudioEvent.Pause();
                Paused = true;
            }
        }

        public override void Mute(bool i_Enable)
        {
            base.Mute(i_Enable);

            // Only the enabling case is handled here; unmuting relies on base.Mute alone.
            if (i_Enable)
            {
                SetVolume(0);
               
            }

        }
        /// <summary>
        /// Weighted pick over a running sum. Example: weights 50, 30 and 20 give m_WeightMax 100. A
        /// draw of 65 passes 50, then reaches 80 at index 1, so the second event plays. With an
        /// empty list, or a zero total, the loop plays nothing.
        /// </summary>
        private void PlayFullRandom(Transform i_Transform)
        {
            float l_WeightSum = 0f;
            // Random Range
            float l_RdmValue = UnityEngine.Random.Range(0f, m_WeightMax);
            for (int i = 0; i < m_AudioEventList.Count; i++)
            {
                l_WeightSum += m_AudioEventList[i].m_Weight;
                if (l_WeightSum >= l_RdmValue)
                {
                    // if the pick is the same as the current one take the next one
                    if (m_RandomType == RandomType.NoRepeat && m_CurrentPlayedAudio == m_AudioEventList[i])
                    {
                        // Steps to the next entry and wraps from the last entry to index 0,
                        // without looking at that entry's weight; with a single event, the same
                        // one plays again.
                        i = ++i % m_AudioEventList.Count;
                    }
                    m_CurrentPlayedAudio = m_AudioEventList[i];
                    // The handler is added again on every pick, which is why CallbackAudioEnded
                    // removes it.
                    m_CurrentPlayedAudio.m_AudioEvent.m_AudioEnded += CallbackAudioEnded;
                    m_CurrentPlayedAudio.m_AudioEvent.Play(i_Transform);
                    break;
                }
            }
        }
        private void PrepareShuffleBuffer()
        {
            if (m_RandomType != RandomType.Shuffle)
                return;
            m_RandomShuffle = new byte[m_AudioEventList.Count * m_ShuffleLoopMax];
            //duplicate our events m_ShuffleLoopMax times
            for (int i = 0; i < m_ShuffleLoopMax; i++)
            {
                for (int j = 0; j < m_AudioEventList.Count; j++)
                {
                    // Fills the buffer in blocks of 0..Count-1; with 3 events it holds
                    // 0,1,2,0,1,2,0,1,2,0,1,2.
                    m_RandomShuffle[i * m_AudioEventList.Count + j] = (byte)j;
                } 
            }

            //shuffle each part on its own
            for (int i = 0; i < m_ShuffleLoopMax; i++)
            {
                // Each block is shuffled on its own, so every event still appears exactly once per
                // block.
                Shuffle(m_RandomShuffle, i * m_AudioEventList.Count, m_AudioEventList.Count);
            }
            // if the last of a part and the first of the next part are the same
            // we replace the first of the new part with the next one
            for (int i = 1; i < m_ShuffleLoopMax; i++)
            {
                int l_Seam = i * m_AudioEventList.Count;
                // Checks where two blocks meet: if block one ends with 2 and block two starts
                // 2,0,1, swapping the first two entries of the new block gives 0,2,1, which avoids
                // a back-to-back repeat.
                if ( l_Seam + 1 < m_RandomShuffle.Length && m_RandomShuffle[l_Seam - 1 ] == m_RandomShuffle[l_Seam ])
                {
                    // swap our pick
                    
                    byte b = m_RandomShuffle[l_Seam];
                    m_RandomShuffle[l_Seam] = m_RandomShuffle[l_Seam+1];
                    m_RandomShuffle[l_Seam + 1] = b;
                }
               
            }

            m_RandomShuffleIndex = 0;
        }
        private void Shuffle(byte[] list, int i_StartIndex, int i_Size)
        {
            
            // Fisher–Yates over the slice starting at i_StartIndex; the integer Random.Range
            // excludes its max, so i + 1 lets pos equal i.
            for (int i = i_Size-1; i > 0; i--)
            {
                int pos = UnityEngine.Random.Range(0, (i + 1));
                byte value = list[pos + i_StartIndex];
                list[pos + i_StartIndex] = list[i+ i_StartIndex];
                list[i + i_StartIndex] = value;
            }
        }

        private void CallbackAudioEnded(AudioEventBase i_Event)
        {
            SendAudioEnded();
            // Without removal, a child picked again later would call this handler once per
            // subscription.
            i_Event.m_AudioEnded -= CallbackAudioEnded;

            m_CurrentPlayedAudio = null;
        }

        private void CalcutWeight()
        {
            // Recomputed from scratch, so the total is simply the sum of all current weights.
            m_WeightMax = 0;
            for (int i = 0; i < m_AudioEventList.Count; i++)
            {
                m_WeightMax += m_AudioEventList[i].m_Weight;
            }
        }
    }
}
