// Stand-in for UnityEngine.AudioSource and AudioClip: keeps the settings and whether a clip is playing, for as long as the clip lasts; plays no sound.
using System;

namespace UnityEngine
{
    // A clip lasts `length` seconds: 1 s for a blank one.
    public sealed class AudioClip : Object
    {
        private float m_Length = 1f;

        public float length
        {
            get { return m_Length; }
        }
    }

    // Play starts the clip (nothing without one); it plays for clip.length / |pitch| seconds of
    // game time unless it loops, after a PlayDelayed delay. Disabling the source stops it, and
    // playOnAwake starts it when enabled.
    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;

        public bool loop;

        public bool playOnAwake = true;

        public float volume = 1f;

        public float pitch = 1f;

        public float dopplerLevel = 1f;

        private bool m_Playing;

        private float m_Delay;

        private float m_Time;

        public bool isPlaying
        {
            get { return m_Playing; }
        }

        public void Play()
        {
            PlayDelayed(0f);
        }

        public void PlayDelayed(float delay)
        {
            if (clip == null)
            {
                return;
            }
            m_Playing = true;
            m_Delay = delay;
            m_Time = 0f;
        }

        public void PlayOneShot(AudioClip clip)
        {
        }

        public void Stop()
        {
            m_Playing = false;
            m_Delay = 0f;
            m_Time = 0f;
        }

        private void OnEnable()
        {
            if (playOnAwake && clip != null)
            {
                Play();
            }
        }

        private void OnDisable()
        {
            Stop();
        }

        private void Update()
        {
            if (!m_Playing)
            {
                return;
            }
            float dt = Time.deltaTime;
            if (m_Delay > 0f)
            {
                m_Delay -= dt;
                if (m_Delay > 0f)
                {
                    return;
                }
                dt = -m_Delay;
                m_Delay = 0f;
            }
            m_Time += dt * Math.Abs(pitch);
            if (clip == null || (!loop && m_Time >= clip.length))
            {
                Stop();
            }
            else if (loop && clip.length > 0f)
            {
                m_Time %= clip.length;
            }
        }
    }
}
