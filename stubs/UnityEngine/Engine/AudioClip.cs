// Stands in for the Unity engine: UnityEngine.AudioClip, samples kept in memory and never played.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        float[] m_Data = new float[0];
        int m_Channels = 1, m_Frequency = 44100;

        /// <summary>
        /// The stream flag is ignored; samples live only in this array and start at zero.
        /// </summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            AudioClip c = new AudioClip();
            c.name = name;
            c.m_Channels = channels;
            c.m_Frequency = frequency;
            c.m_Data = new float[lengthSamples * channels];
            return c;
        }

        public int channels { get { return m_Channels; } }
        public int frequency { get { return m_Frequency; } }
        public int samples { get { return m_Data.Length / m_Channels; } }
        public float length { get { return m_Frequency == 0 ? 0f : (float)samples / m_Frequency; } }

        public bool GetData(float[] data, int offsetSamples)
        {
            for (int i = 0; i < data.Length && offsetSamples * m_Channels + i < m_Data.Length; i++)
                data[i] = m_Data[offsetSamples * m_Channels + i];
            return true;
        }

        public bool SetData(float[] data, int offsetSamples)
        {
            for (int i = 0; i < data.Length && offsetSamples * m_Channels + i < m_Data.Length; i++)
                m_Data[offsetSamples * m_Channels + i] = data[i];
            return true;
        }
    }
}
