/*
 * Base class for audio events. It holds the event name, the mute flag, the pause state and a list
 * of actions that play or stop other events by ID through AudioManager when this event plays or
 * stops. Subclasses raise the events through the Send methods. The boolean results of
 * SendAudioHookPlay and SendAudioStop tell the caller whether an effect hook took over.
 * ExecuteInEditMode makes Awake run in the editor as well.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace RenneVan
{
	[ExecuteInEditMode]
	public class AudioEventBase : MonoBehaviour
	{
		[Serializable]
		public class ActionInfo
		{
			public ActionIf m_If;
			public ActionThen m_Then;

			/// <summary>
			/// The editable name; it is parsed into m_AudioEvent in Awake, so changes to this
			/// string take effect only after Awake runs again.
			/// </summary>
			[Enum( typeof( AudioID_Global ) )]
			public string m_sAudioEvent = "NONE"; // show in inspector

			public AudioID_Global m_AudioEvent;


			/// <summary>
			/// Only fires when the triggering action equals m_If; for example, with m_If Stop and
			/// m_Then Play, stopping this event plays m_AudioEvent.
			/// </summary>
			public void Action( ActionIf i_Action )
			{
				if( i_Action != m_If )
				{
					return;
				}

				switch( m_Then )
				{
				case ActionThen.NONE:
				break;
				
				case ActionThen.Play:
					Singleton< AudioManager >.Instance.Play( m_AudioEvent, null );
				break;
				
				case ActionThen.Stop:
					Singleton< AudioManager >.Instance.Stop( m_AudioEvent );
				break;
				
				default:
				break;
				}
				
			}	
		}

		public enum ActionIf
		{
			NONE			=	0,
			Play,
			Stop,
		}

		public enum ActionThen
		{
			NONE			=	0,
			Play,
			Stop,
		}

		public delegate void AudioEnded( AudioEventBase i_Event ); 
		public event AudioEnded m_AudioEnded;

		public delegate void AudioUpdate( AudioEventBase i_Event, float i_deltaTime ); 

		public delegate void AudioEffect( AudioEventBase i_Event ); 
		public event AudioEffect m_AudioEffectHookStop;
		public event AudioEffect m_AudioEffectHookPlay;
		public event AudioEffect m_AudioStop; // called , but no hook required.
		public event AudioEffect m_AudioPlay;
		public event AudioEffect m_AudioPause;

		

		bool m_Pause = false;
		public bool Paused
		{
			get
			{
				return m_Pause;
			}
			// Raises m_AudioPause on every assignment, even when the value does not change.
			set
			{
				m_Pause = value;

				if( m_AudioPause != null )
				{
					m_AudioPause( this );
				}
			}
		}

		public string	m_EventName = string.Empty;

		public List< ActionInfo > m_ActionList;

		public bool m_Mute = false;

		public Color m_DisplayColor; // for editor only.

		// ---------------------------------------------

		protected virtual void Awake()
		{
			ReplaceActionTargetID();
			enabled = false;
		}

		protected virtual void OnDestroy()
		{

		}

		// -------------------------------------------------

		public virtual void Play( Transform i_Transform = null )
		{
			UpdateAction( ActionIf.Play );
		}

		public virtual void Stop()
		{
			UpdateAction( ActionIf.Stop );
		}

		public virtual void Pause()
		{

		}

		public virtual bool IsPlaying()
		{
			return false;
		}

		public virtual bool IsLooping()
		{
			return false;
		}

		public virtual void Mute( bool i_Enable )
		{
			m_Mute = i_Enable;
		}

		public virtual void SetVolume( float i_Volume )
		{

		}

		// -------------------------------------------------

		protected bool SendAudioEnded()
		{
			if( m_AudioEnded != null )
			{
				m_AudioEnded( this );
				return true;
			}
			
			return false;
		}

		/// <summary>
		/// m_AudioStop is always raised. The method returns true only when a stop hook exists,
		/// which tells Stop that the hook handles the actual stop.
		/// </summary>
		protected bool SendAudioStop()
		{
			if( m_AudioStop != null )
			{
				m_AudioStop( this );
			}

			// fx hook stop -------------

			if( m_AudioEffectHookStop != null )
			{
				m_AudioEffectHookStop( this );
				return true;
			}

			return false;
		}

		protected bool SendAudioHookPlay()
		{
			if( m_AudioEffectHookPlay != null )
			{
				m_AudioEffectHookPlay( this );
				return true;
			}

			return false;
		}

		protected void SendAudioPlay()
		{
			if( m_AudioPlay != null )
			{
				m_AudioPlay( this );
			}
		}

		// -------------------------------------------------

		void UpdateAction( ActionIf i_Action )
		{
			if( m_ActionList != null )
			{
				int count = m_ActionList.Count;
				
				// Runs the actions in reverse list order.
				for( int i = count - 1; i >= 0; --i )
				{
					m_ActionList[ i ].Action( i_Action );
				}
			}
		}

		void ReplaceActionTargetID()
		{
			if( m_ActionList != null )
			{
				foreach( var action in m_ActionList )
				{
					try
					{
						// Enum.Parse throws on a name that is not an enum member; such actions
						// fall back to NONE.
						action.m_AudioEvent = (AudioID_Global)Enum.Parse( typeof( AudioID_Global ), action.m_sAudioEvent ); // replace enum
					}
					catch
					{
						action.m_AudioEvent = AudioID_Global.NONE;
					}
				}
			}
		}
	}

}
