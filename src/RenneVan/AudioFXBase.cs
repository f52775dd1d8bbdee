/*
 * Base for audio effects placed beside an AudioEvent; it caches that component in Awake for
 * subclasses.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace RenneVan
{
	[RequireComponent( typeof( AudioSource ), typeof( AudioEvent ) )]
	[ExecuteInEditMode]
	public class AudioFXBase : MonoBehaviour
	{
		public AudioEvent m_AudioEvent;
		
		protected virtual void Awake()
		{
			m_AudioEvent = GetComponent< AudioEvent >();
		}
		
	}

}
