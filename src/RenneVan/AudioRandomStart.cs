/*
 * Plays one child audio event after a delay of m_StartTime plus a random extra up to m_RandomPart,
 * and can repeat it. Play arms the countdown and enables the component. Update then counts down
 * each frame, plays the child at the stored position, subscribes to its end and disables itself.
 * When the child ends, the callback restarts the countdown only if m_Loop is set and Stop was not
 * called. While enabled, the component is waiting to start a sound.
 */
using UnityEngine;

namespace RenneVan
{
    [RequireComponent(typeof(AudioController))]
    public class AudioRandomStart : AudioEventBase 
    {
        public float m_SliderWeightMaxTime = 5f;



        public bool m_Loop = false;

        // Reference to the audio event
        public AudioEventBase m_AudioEvent;

        // Delay before the sound starts
        public float m_StartTime = 0; // in seconds

        // Random part added to the delay
        public float m_RandomPart = 5f; // in seconds

        // Position where the sound has to be played
        private Transform m_PlayPosition;

        // Did we stop sound manually?
        private bool m_SoundStopped;

        // Time left before the sound starts
        private float m_TimeToStart = 0;
        
        // Use this for initialization
        protected override void Awake()
        {
            base.Awake();

            enabled = false;

            m_SoundStopped = false;

        }

        protected void Update()
        {
            m_TimeToStart -= Time.deltaTime;
            if (m_TimeToStart <= 0)
            {
                // The next delay is drawn now, so a looped repeat waits a fresh random time; a
                // start time of 2 and a random part of 5 give 2 to 7 seconds.
                m_TimeToStart = m_StartTime + Random.Range(0, m_RandomPart); 
                m_AudioEvent.Play(m_PlayPosition);

                m_AudioEvent.m_AudioEnded += CallbackAudioEnded;


                // Disabling stops Update until the end callback or Play enables the component
                // again.
                enabled = false;
            }
        }

        public override void Play(Transform i_Transform = null)
        {
            if (Paused)
            {
                Paused = false;

                // If the child still reports playing, it resumes; otherwise the pause came during
                // the countdown, which carries on from the remaining m_TimeToStart.
                if (m_AudioEvent != null && m_AudioEvent.IsPlaying())
                    m_AudioEvent.Play(null);
                else
                    enabled = true;
            }
            else
            {
                base.Play();

                if (i_Transform == null)
                    m_PlayPosition = transform;
                else
                    m_PlayPosition = i_Transform;

                m_TimeToStart = m_StartTime + Random.Range(0, m_RandomPart);
                enabled = true;
                m_SoundStopped = false;
            }
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
           
        }

        public override void Stop()
        {
            Paused = false;
            base.Stop();

            if (m_AudioEvent != null)
            {
                // Checking enabled lets Stop also cancel a sound that is still counting down.
                if (m_AudioEvent.IsPlaying() || enabled)
                {
                    m_AudioEvent.Stop();
                    enabled = false;
                    // This flag stops CallbackAudioEnded from restarting a looped sound after a
                    // manual stop.
                    m_SoundStopped = true;
                }
            }
        }

        public override bool IsPlaying()
        {
            // The countdown phase and the paused state both count as playing, not only the child's
            // own sound.
            return (enabled || m_AudioEvent.IsPlaying() || Paused);
        }

        public override void Pause()
        {
            base.Pause();

            if (m_AudioEvent != null && m_AudioEvent.IsPlaying())
                m_AudioEvent.Pause();

            Paused = true;
            enabled = false;
        }

        public override void Mute(bool i_Enable)
        {
            base.Mute(i_Enable);

            if (m_AudioEvent != null && m_AudioEvent.IsPlaying())
                m_AudioEvent.Mute(i_Enable);
        }

        public override void SetVolume(float i_Volume)
        {
            base.SetVolume(i_Volume);

            if (m_AudioEvent != null && m_AudioEvent.IsPlaying())
                m_AudioEvent.SetVolume(i_Volume);
        }



        private void CallbackAudioEnded(AudioEventBase i_Event)
        {
            i_Event.m_AudioEnded -= CallbackAudioEnded;

            if (m_Loop && !m_SoundStopped)
            {
                enabled = true;
            }
        }
    }
}
