// Stand-in for the Unity engine: audio sources play their clip's length in time (no sound is made).
namespace UnityEngine
{
	public class AudioClip : Object
	{
		public int samples { get; private set; }
		public int channels { get; private set; }
		public int frequency { get; private set; }

		public float length { get { return (float)samples / frequency; } }

		// A blank clip of lengthSamples samples per channel.
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			AudioClip clip = new AudioClip();
			clip.name = name;
			clip.samples = lengthSamples;
			clip.channels = channels;
			clip.frequency = frequency;
			return clip;
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public bool mute;
		public float panStereo;
		public float pitch = 1f;
		public float volume = 1f;
		public float time;

		bool m_Playing;
		bool m_Paused;

		// A paused source does not count as playing.
		public bool isPlaying { get { return m_Playing && !m_Paused; } }

		// Restarts the clip, or resumes it if paused; as in Unity a disabled source does not play.
		public void Play()
		{
			if (!isActiveAndEnabled || clip == null)
				return;
			if (m_Paused)
			{
				m_Paused = false;
				return;
			}
			if (m_Playing)
				time = 0f;
			m_Playing = true;
		}

		public void Stop()
		{
			m_Playing = false;
			m_Paused = false;
			time = 0f;
		}

		public void Pause()
		{
			if (m_Playing)
				m_Paused = true;
		}

		// Disabling the source (or its object) stops it, as in Unity.
		void OnDisable()
		{
			Stop();
		}

		internal override void EngineUpdate()
		{
			if (!m_Playing || m_Paused)
				return;
			time += Time.deltaTime * pitch;
			if (time >= clip.length)
			{
				if (loop && clip.length > 0f)
					time %= clip.length;
				else
					Stop();
			}
		}
	}

	public class AudioReverbZone : Behaviour
	{
	}
}

namespace UnityEngine.Audio
{
	public class AudioMixer : Object
	{
	}
}
