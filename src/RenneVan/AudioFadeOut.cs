/*
 * Fades an audio event out instead of cutting it off. The first stop request through the effect
 * hook starts a countdown, and Update lowers the event's volume as it runs. A second stop request,
 * or the end of the countdown, stops the event for real. Play cancels the fade, pause suspends it,
 * and Update runs only while a fade is armed.
 */
using UnityEngine;
using RenneVan;

namespace RenneVan
{
    public class AudioFadeOut : AudioFXBase
    {
        public float m_FadingTime = 1.0f;

        private float m_Timer;
        private bool m_FxEnable;

        protected override void Awake()
        {
            base.Awake();

            m_AudioEvent.m_AudioEffectHookStop   += EffectHookStopEvent;
            m_AudioEvent.m_AudioPlay             += PlayEvent;
            m_AudioEvent.m_AudioPause            += PauseEvent;
            m_AudioEvent.m_AudioStop             += StopEvent;

            m_FxEnable = false;

            // Stays disabled until a fade begins, so idle sounds cost no per-frame work.
            enabled = false;
        }

        void Update()
        {
            if (!m_AudioEvent.IsPlaying())
            {
                m_FxEnable = false;
                enabled = false;
                return;
            }

            m_Timer -= Time.deltaTime;

            if (m_Timer <= 0.0f && m_FxEnable)
            {
                m_AudioEvent.StopFromFX();
                m_FxEnable = false;
                enabled = false;
            }
            else
            {
                // Volume is the timer divided by the fade time, clamped to 0..1. With m_FadingTime
                // 1 and m_VolumeFactor 0.5 the timer starts at 0.5, so the volume falls from 0.5
                // to 0 over half a second.
                m_AudioEvent.SetVolume(Mathf.Clamp01(m_Timer / m_FadingTime));
            }
        }

        void OnDestroy()
        {
        }

        void EffectHookStopEvent(AudioEventBase i_Audio)
        {
            // A stop request during the fade skips the rest of it.
            if (m_FxEnable)
            {
                m_FxEnable = false;
                enabled = false;
                m_AudioEvent.StopFromFX();
            }
            else
            {
                m_Timer = m_FadingTime * m_AudioEvent.m_VolumeFactor;
                m_FxEnable = true;

                // A paused event keeps the armed fade, but it does not count down until PauseEvent
                // re-enables it.
                if (m_AudioEvent.Paused)
                {
                    enabled = false;
                }
                else
                {
                    enabled = true;
                }
            }
        }

        void PlayEvent(AudioEventBase i_Audio)
        {
            m_FxEnable = false;
            enabled = false;
        }

        void StopEvent(AudioEventBase i_Audio)
        {
        }

        void PauseEvent(AudioEventBase i_Audio)
        {
            if (i_Audio.Paused)
            {
                enabled = false;
            }
            else if (m_FxEnable)
            {
                enabled = true;
            }
        }
    }
}
