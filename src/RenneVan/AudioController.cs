/*
 * Builds a lookup from AudioID_Global values to the AudioEventBase components on this object and
 * its children, and forwards Play, Stop, Pause and the playing or looping queries to the matching
 * event. Each key comes from parsing the event's m_EventName as an enum member name. IDs with no
 * event are ignored, and queries on them return false. The lookup is built in Awake and rebuilt
 * when ValueChangeInInspector runs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace RenneVan
{
	public class AudioController : MonoBehaviour
	{
		public Dictionary<AudioID_Global, AudioEventBase> m_AudioEvents = null;

		public string m_BankName = string.Empty;

		void Awake()
		{
			BuildEventsDic();
			enabled = false;
		}

		public void Play( AudioID_Global i_ID, Transform i_Transform = null )
		{
			AudioEventBase myEvent;
			
			if( m_AudioEvents.TryGetValue( i_ID, out myEvent ) )
			{
				myEvent.Play( i_Transform );
			}
		}
		
		public void Stop( AudioID_Global i_ID )
		{
			AudioEventBase myEvent;

			if( m_AudioEvents.TryGetValue( i_ID, out myEvent ) )
			{
				myEvent.Stop();
			}
		}

		public void Pause( AudioID_Global i_ID )
		{
			AudioEventBase myEvent;

			if( m_AudioEvents.TryGetValue( i_ID, out myEvent ) )
			{
				myEvent.Pause();
			}
		}

		public bool IsPlaying( AudioID_Global i_ID )
		{
			AudioEventBase myEvent;

			if( m_AudioEvents.TryGetValue( i_ID, out myEvent ) )
			{
				return myEvent.IsPlaying();
			}

			return false;
		}

		public bool IsLooping( AudioID_Global i_ID )
		{
			AudioEventBase myEvent;

			if( m_AudioEvents.TryGetValue( i_ID, out myEvent ) )
			{
				return myEvent.IsLooping();
			}

			return false;
		}

		void BuildEventsDic()
		{
			if( m_AudioEvents != null )
			{
				m_AudioEvents.Clear();
			}
			else
			{
				m_AudioEvents = new Dictionary<AudioID_Global, AudioEventBase>();
			}

			// Includes components on this object itself; with the default argument, components on
			// inactive children are skipped.
			AudioEventBase[] allEvents = GetComponentsInChildren<AudioEventBase>();

			foreach( var ev in allEvents )
			{
				// Enum.Parse throws for a name that is not an enum member, and Add throws on a
				// repeated ID; both are swallowed, so such events are left out and the first event
				// with a given name wins.
				try
				{
					AudioID_Global enumID = (AudioID_Global)Enum.Parse( typeof( AudioID_Global ), ev.m_EventName );
					m_AudioEvents.Add( enumID, ev );
				}
				catch
				{

				}
			}
		}

		public void ValueChangeInInspector()
		{
			BuildEventsDic();
		}
	}

}
