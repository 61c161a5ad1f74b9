// Stands in for the Unity engine: UnityEngine.AudioSource, keeping its values; playing only moves the clock.
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        float m_PlayStart = -1f;

        public AudioClip clip { get; set; }
        public bool mute { get; set; }
        public float volume { get; set; } = 1f;
        public float spatialBlend { get; set; }

        public void Play()
        {
            m_PlayStart = Time.time;
        }

        bool isPlaying
        {
            get { return m_PlayStart >= 0f && clip != null && Time.time - m_PlayStart < clip.length; }
        }

        /// <summary>Seconds played of the clip.</summary>
        public float time
        {
            get { return isPlaying ? Time.time - m_PlayStart : 0f; }
            set { if (isPlaying) m_PlayStart = Time.time - value; }
        }
    }
}
