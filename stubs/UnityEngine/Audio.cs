// Stand-in for Unity's audio (AudioSource, AudioClip): keeps the values and play clock, sounds nothing.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        int m_Samples, m_Channels = 1, m_Frequency = 44100;

        public int frequency => m_Frequency;
        public float length => m_Frequency > 0 ? (float)m_Samples / m_Frequency : 0f;

        /// <summary>A blank clip of the given size (also how the start makes placeholder sounds).</summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, m_Samples = lengthSamples, m_Channels = channels, m_Frequency = frequency };
    }

    /// <summary>Play state is a clock: playing from Play until the clip's length (divided by pitch) has passed in
    /// unscaled time, or for ever when looping; silent while disabled or inactive. playOnAwake is kept, not acted on.</summary>
    public class AudioSource : Behaviour
    {
        AudioClip m_Clip;
        bool playing, paused;
        float startAt, offset, pausedPos, oneShotEnd = float.NegativeInfinity;

        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float spatialBlend { get; set; }
        public float maxDistance { get; set; } = 500f;

        static float Now => Time.unscaledTime;
        /// <summary>
        /// Negative pitch only sets the rate here, so the position still moves forward, while Unity
        /// plays the clip backwards.
        /// </summary>
        float Rate => Mathf.Abs(pitch);
        float Length => m_Clip != null ? m_Clip.length : 0f;

        public AudioClip clip
        {
            get => m_Clip;
            set { if (value != m_Clip) { playing = paused = false; } m_Clip = value; }
        }

        /// <summary>Seconds played of the clip, wrapped when looping.</summary>
        float Position
        {
            get
            {
                if (paused) return pausedPos;
                if (!playing) return offset;
                float p = offset + Mathf.Max(0f, Now - startAt) * Rate;
                float len = Length;
                if (len <= 0f) return 0f;
                return loop ? p % len : Mathf.Min(p, len);
            }
        }

        public bool isPlaying
        {
            get
            {
                if (!isActiveAndEnabled) return false;
                if (Now < oneShotEnd) return true;
                if (!playing || paused || m_Clip == null) return false;
                if (loop) return true;
                return Rate > 0f ? offset + (Now - startAt) * Rate < Length : true;
            }
        }

        public float time
        {
            get => isPlaying || paused ? Position : offset;
            set { offset = Mathf.Clamp(value, 0f, Length); pausedPos = offset; if (playing) startAt = Now; }
        }

        public int timeSamples
        {
            get => m_Clip != null ? (int)(time * m_Clip.frequency) : 0;
            set => time = m_Clip != null && m_Clip.frequency > 0 ? (float)value / m_Clip.frequency : 0f;
        }

        public void Play() => PlayDelayed(0f);

        public void PlayDelayed(float delay)
        {
            if (m_Clip == null) return;
            float from = playing || paused ? 0f : offset;
            playing = true; paused = false;
            offset = from;
            startAt = Now + Mathf.Max(0f, delay);
        }

        public void Stop()
        {
            playing = paused = false;
            offset = 0f;
            oneShotEnd = float.NegativeInfinity;
        }

        public void Pause()
        {
            if (!playing || paused) return;
            pausedPos = Position;
            paused = true;
        }

        public void UnPause()
        {
            if (!paused) return;
            paused = false;
            offset = pausedPos;
            startAt = Now;
        }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip == null) return;
            float end = Now + (Rate > 0f ? clip.length / Rate : float.PositiveInfinity);
            if (end > oneShotEnd) oneShotEnd = end;
        }
    }
}
