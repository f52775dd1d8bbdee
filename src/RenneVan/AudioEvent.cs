/*
 * Plays one AudioSource for an audio event and can play overlapping copies of itself. When
 * m_AllowMultipleAudio is set, the original registers its own GameObject with PoolManager at
 * Start. While the original is already playing, Play fetches a pooled copy, parents it under the
 * original and plays that copy instead. Effects can take over playing and stopping by subscribing
 * to the hook events, and are then responsible for calling ForcePlay, ForceStop or StopFromFX.
 * Update runs only while a sound plays, follows the target transform and, when the clip ends,
 * raises the ended event and returns clones to the pool.
 */
using System;
using UnityEngine;

namespace RenneVan
{
	[RequireComponent( typeof( AudioSource ) )]
	public class AudioEvent : AudioEventBase
	{

		public AudioSource m_MySource;

		/// <summary>
		/// Set in Awake when an AudioSource is found; every access to m_MySource is gated on it.
		/// </summary>
		bool m_ContainAudioSource = false;

		bool m_CreatePool = false;

		/// <summary>
		/// The transform the sound follows: the one passed to Play, or this object's own.
		/// </summary>
		Transform m_TargetTransform;

		Transform m_MyTransform;

		[HideInInspector]
		public bool m_Clone = false;

		[HideInInspector]
		public float m_VolumeFactor = 1.0f;

		// Editor --------------------------------------------

		public bool	m_AllowMultipleAudio = false;

		public int	m_AudioInstanceMax = 0;

		public float m_Volume = 1.0f;
	
		public float m_Pitch = 1.0f;

		public float m_Pan = 0.0f;

		//------------------------------------------------

		public float Volume
		{
			// Base volume before the SetVolume factor: 0 while muted, otherwise m_Volume.
			get
			{
				if( m_Mute )
				{
					return 0.0f;
				}

				return m_Volume;
			}
		}

		protected override void Awake()
		{
			base.Awake();
			
			m_MyTransform = transform;
			
			m_MySource = GetComponent< AudioSource >();

			if( m_MySource != null )
			{
				m_ContainAudioSource = true;

				// base.Awake disabled the component, and Unity only calls Start on enabled
				// scripts, so it is re-enabled here; Start disables it again unless the source is
				// already playing.
				enabled = true;

				m_MySource.enabled = false;
			}

			// fix editor case
			if( gameObject.name.Contains( "Clone" ) )
			{
				m_Clone = true;
			}

		}

		void Start()
		{
			if( m_MySource != null )
			{
				if( !m_MySource.isPlaying )
				{
					enabled = false;
				}
			}

			if( !m_Clone )
			{
				// Create Pool.
				if( m_AllowMultipleAudio )
				{
					// A limit of 0 or less becomes 1, so the pool always holds at least one copy.
					if( m_AudioInstanceMax <= 0 )
					{
						m_AudioInstanceMax = 1;
					}
					Singleton< PoolManager >.Instance.AddLoadedPrefabToPool( gameObject, m_EventName, null, m_AudioInstanceMax );
					m_CreatePool = true;
				}
			}
		}

		protected void Update()
		{
			if( m_ContainAudioSource )
			{
				// A paused AudioSource reports isPlaying as false, so without the Paused check a
				// pause would be handled as the end of the clip.
				if( !m_MySource.isPlaying && !Paused ) // stop play if PLAY FINISH.
				{		
					enabled = false;
					
					m_MySource.enabled = false;
					
					SendAudioEnded();

					StopAndReturnToPool();

				}

				// update pos here, change at ANY TIME.
				m_MyTransform.position = m_TargetTransform.position;
			}
		}

		/// <summary>
		/// Keeps a pooled copy silent and out of Update until it is played.
		/// </summary>
		void PoolOnStart() // send by pool manager.
		{
			enabled = false;

			m_MySource.enabled = false;
		}

		protected override void OnDestroy()
		{
		}

		// -------------------------------------------------

		public override void Play( Transform i_Transform = null )
		{

			// Play on a paused event resumes it instead of restarting, and skips the actions and
			// hooks.
			if( Paused )
			{
				Paused = false;
				ResumeSound();
				return;
			}

			// update pos here, ONLY ONE TIME ( maybe to early ).
			m_TargetTransform = i_Transform != null ? i_Transform : m_MyTransform;
			transform.position = m_TargetTransform.position;

			// If a pooled copy took the play, the original keeps its current sound; the copy's own
			// Play runs the actions and hooks.
			if( PlayFromPool( m_TargetTransform ) )
			{
				return;
			}

			base.Play( m_TargetTransform );

			// A play-hook subscriber replaces the direct start and must call ForcePlay itself.
			if( !SendAudioHookPlay() )
			{			
				ForcePlay();
			}
		}

		public void ForcePlay()
		{
			if( m_ContainAudioSource )
			{
				// Applies full volume before SendAudioPlay, so an m_AudioPlay listener such as a
				// fade can lower it before the source starts.
				m_VolumeFactor = 1.0f;
				
				m_MySource.volume = Volume;
				
				m_MySource.pitch = m_Pitch;
				
				m_MySource.panStereo = m_Pan;
				
				// Update.
				enabled = true;
				
				m_MySource.enabled = true;
				
				SendAudioPlay();
				
				m_MySource.Play();
			}
		}

		/// <summary>
		/// For a looping original, also stops every pooled copy. If a stop hook is subscribed, that
		/// hook performs the actual stop.
		/// </summary>
		public override void Stop()
		{
			base.Stop();

			if( !m_Clone )
			{
				if( m_ContainAudioSource )
				{
					if( m_MySource.loop )
					{
						StopAllSounds();
					}
				}
			}


			if( !SendAudioStop() )
			{
				ForceStop();
			}
		}

		public override void Pause()
		{
			base.Pause();

			if( m_ContainAudioSource )
			{
				m_MySource.Pause();
				
				// Set after pausing the source; the setter raises m_AudioPause.
				Paused = true;	
			}
		}

		/// <summary>
		/// Same as ForceStop, except that it leaves pooled copies of a looping original running.
		/// </summary>
		public void StopFromFX()
		{
			if( m_ContainAudioSource )
			{
				m_MySource.Stop();
				
				Paused = false;

				enabled = false;
				
				m_MySource.enabled = false;
				
				SendAudioEnded();
			}
			
			StopAndReturnToPool();
		}

		public void ForceStop()
		{
			if( m_ContainAudioSource )
			{
				
				m_MySource.Stop();
				
				Paused = false;

				enabled = false;
				
				m_MySource.enabled = false;

				SendAudioEnded();
			}
			
			StopAndReturnToPool();

			if( !m_Clone )
			{
				if( m_ContainAudioSource )
				{
					if( m_MySource.loop )
					{
						StopAllSounds();
					}
				}
			}
		}

		public override bool IsPlaying()
		{
			if( m_ContainAudioSource )
			{
				// A paused sound counts as playing, so Play routes it to resume and PlayFromPool
				// treats it as busy.
				return m_MySource.isPlaying || Paused;
			}

			return false;
		}

		public override bool IsLooping()
		{
			if( m_ContainAudioSource )
			{
				return m_MySource.loop;
			}

			return false;
		}

		public override void SetVolume( float i_Volume )
		{
			m_VolumeFactor = i_Volume;
			
			base.SetVolume( i_Volume );
			
			if( m_ContainAudioSource )
			{
				// Example: m_Volume 0.8 with i_Volume 0.5 gives 0.4; a muted event always gives 0.
				m_MySource.volume = ( i_Volume * Volume );
			}
		}

		public override void Mute( bool i_Enable )
		{
			base.Mute( i_Enable );
			
			if( m_ContainAudioSource )
			{
				m_MySource.mute = i_Enable;
				
				if( i_Enable )
				{
					// Unmuting restores a factor of 1, which drops any partial fade level.
					SetVolume( 0.0f );
				}
				else
				{
					SetVolume( 1.0f );
				}
				
				if( !m_Clone )
				{
					// Propagates the mute to the copies parented under the original by
					// PlayFromPool.
					int count = transform.childCount;
					
					for( int i = 0; i < count; ++i )
					{
						transform.GetChild( i ).GetComponent< AudioEvent >().Mute( i_Enable );
					}
				}	
			}
		}

		// -------------------------------------------------

		void ResumeSound()
		{
			if( m_ContainAudioSource )
			{
				m_MySource.Play();
			}
		}

		void StopAndReturnToPool()
		{
			if( m_Clone )
			{
				Singleton< PoolManager >.Instance.PoolObject( gameObject );
			}
		}

		/// <summary>
		/// Returns true only for a playing original with multiple audio allowed, even when no copy
		/// could be obtained. In that case the sound is dropped. When the pool is full, the first
		/// in-use copy is force-stopped and the request is retried.
		/// </summary>
		bool PlayFromPool( Transform i_Transform = null )
		{
			if( !m_Clone )
			{         
				if( IsPlaying() )
				{
					// fix stop and immediately play, should return from pool.
					
					if( m_AllowMultipleAudio )
					{
						GameObject instance = Singleton< PoolManager >.Instance.GetObjectForType( m_EventName, m_TargetTransform.position, m_TargetTransform.rotation, true );

						if( instance == null ) // pool is full, get first.
						{
							instance = Singleton< PoolManager >.Instance.GetUsePoolFirstObject( m_EventName );

							if( instance != null )
							{
								instance.GetComponent< AudioEvent >().ForceStop();
							}

							//... if still cannot get, it get when play.
							instance = Singleton< PoolManager >.Instance.GetObjectForType( m_EventName, m_TargetTransform.position, m_TargetTransform.rotation, true );

						}
						
						if( instance != null )
						{
							AudioEvent audioEvent = instance.GetComponent< AudioEvent >();

							// The copy inherits the original's mute state.
							audioEvent.Mute( m_MySource.mute );

							instance.transform.SetParent( transform );

							audioEvent.Play( m_TargetTransform );
						}

						return true;

					}
				}
			}

			return false;
		}

		/// <summary>
		/// Calls Stop on each in-use pooled copy; each copy's own Stop returns it to the pool.
		/// </summary>
		void StopAllSounds()
		{
			if( !m_Clone )
			{
				// stop multiply sound in the masters id.

				if( m_AllowMultipleAudio )
				{
					GameObject[] audioPool = Singleton< PoolManager >.Instance.GetUsePoolObject( m_EventName );

					if( audioPool != null )
					{
						foreach( var audioInstance in audioPool )
						{
							AudioEvent audioEvent = audioInstance.GetComponent< AudioEvent >();
							audioEvent.Stop();
						}
					}
					
				}
			}
		}
		
	}

}
