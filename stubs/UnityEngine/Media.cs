// Stand-in for UnityEngine's audio, animation and particle components: not Unity's code. They keep
// their state (playing, paused, clip, volume) and sound or show nothing.
using System.Collections.Generic;

namespace UnityEngine
{
    /// A clip lasts one second of game time.
    public class AudioClip : Object
    {
        /// <summary>
        /// Playback state here is only flags plus the Time.time of the last Play, which isPlaying
        /// checks against a fixed length; Unity takes a clip's length from its audio data.
        /// </summary>
        internal const float Length = 1;
    }

    public static class AudioListener
    {
        /// <summary>
        /// Starts at 0 here and is never applied to any source; Unity's listener volume starts at
        /// 1.
        /// </summary>
        public static float volume { get; set; }
    }

    public class AudioSource : Behaviour
    {
        [SerializeField] AudioClip m_clip;
        [SerializeField] float m_volume = 1;
        public bool loop;
        public bool playOnAwake = true;
        bool m_playing;
        float m_startedAt;

        public AudioClip clip { get { return m_clip; } set { m_clip = value; } }
        public float volume { get { return m_volume; } set { m_volume = value; } }

        public bool isPlaying
        {
            get { return m_playing && m_clip != null && (loop || Time.time - m_startedAt < AudioClip.Length); }
        }

        public void Play()
        {
            m_playing = true;
            m_startedAt = Time.time;
        }

        public void Pause() { m_playing = false; }

        internal void Activated()
        {
            if (playOnAwake && !m_playing) Play();
        }
    }

    public sealed class AnimationState
    {
        public float speed { get; set; }
    }

    public class Animation : Behaviour
    {
        readonly Dictionary<string, AnimationState> m_states = new Dictionary<string, AnimationState>();
        bool m_playing;

        public AnimationState this[string name]
        {
            get
            {
                AnimationState state;
                if (!m_states.TryGetValue(name, out state)) m_states[name] = state = new AnimationState { speed = 1 };
                return state;
            }
        }

        internal bool isPlaying { get { return m_playing; } }

        public void Play() { m_playing = true; }
        public void Stop() { m_playing = false; }
    }

    /// A system plays for one second of game time unless it loops.
    public class ParticleSystem : Component
    {
        public bool loop;
        public bool playOnAwake = true;
        [SerializeField] bool m_enableEmission = true;
        bool m_playing;
        bool m_paused;
        float m_startedAt;

        internal const float Duration = 1;

        public bool enableEmission { get { return m_enableEmission; } set { m_enableEmission = value; } }
        public bool isPlaying { get { return m_playing && !m_paused && (loop || Time.time - m_startedAt < Duration); } }
        public bool isPaused { get { return m_paused; } }

        public void Play()
        {
            if (!m_paused || !m_playing) m_startedAt = Time.time;
            m_playing = true;
            m_paused = false;
        }

        public void Pause()
        {
            if (m_playing) m_paused = true;
        }

        internal void Activated()
        {
            if (playOnAwake) Play();
        }
    }
}
