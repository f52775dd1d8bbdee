/*
 * Fades an AudioEvent from silence to full volume over m_FadingTime seconds after each ForcePlay.
 * It listens to the play, stop and pause events and steps SetVolume in Update. A pause suspends
 * the fade, and unpausing resumes it only if it had not finished.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace RenneVan
{
	public class AudioFXFadeIn : AudioFXBase
	{
		public float m_FadingTime = 1.0f;
		
		private float m_Timer;

		private bool m_FxEnable;
		
		protected override void Awake()
		{
			base.Awake();
			
			m_AudioEvent.m_AudioPlay += PlayEvent;
			m_AudioEvent.m_AudioStop += StopEvent;
			m_AudioEvent.m_AudioPause += PauseEvent;
			m_FxEnable = false;
		
			enabled = false;
		}

		void Update()
		{
			// Ends the fade when the sound is no longer playing; a paused sound still counts as
			// playing.
			if( !m_AudioEvent.IsPlaying() )
			{
				m_FxEnable = false;
				enabled = false;
				return;
			}

			m_Timer += Time.deltaTime;

			if( m_Timer >= m_FadingTime )
			{
				m_AudioEvent.SetVolume( 1.0f );
				m_FxEnable = false;
				enabled = false;
				return;
			}

			// Example: with m_FadingTime 2 and m_Timer 0.5, the factor is 0.25.
			m_AudioEvent.SetVolume( Mathf.Clamp01( m_Timer/m_FadingTime ) );
		}

		void OnDestroy()
		{

		}

		void PlayEvent( AudioEventBase i_Audio )
		{
			m_Timer = 0.0f;
			m_AudioEvent.SetVolume( 0.0f );
			m_FxEnable = true;
			enabled = true;
		}
		
		void StopEvent( AudioEventBase i_Audio )
		{
			m_FxEnable = false;
			enabled = false;
		}
		
		void PauseEvent( AudioEventBase i_Audio )
		{
			if( i_Audio.Paused )
			{
				enabled = false;
			}
			else
			{
				// Re-enables only when a fade was still running before the pause.
				if( m_FxEnable )
				{
					enabled = true;
				}
			}
		}
	}

}
