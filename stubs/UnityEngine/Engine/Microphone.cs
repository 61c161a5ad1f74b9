// Stands in for the Unity engine: UnityEngine.Microphone. One device that records silence: the clip has
// the asked length, and the recording position follows the game clock.
namespace UnityEngine
{
    public sealed class Microphone
    {
        const string Device = "Microphone";
        static AudioClip s_Clip;
        static float s_Start;
        static bool s_Loop;

        public static string[] devices { get { return new string[] { Device }; } }

        public static AudioClip Start(string deviceName, bool loop, int lengthSec, int frequency)
        {
            s_Clip = AudioClip.Create(Device, lengthSec * frequency, 1, frequency, false);
            s_Start = Time.realtimeSinceStartup;
            s_Loop = loop;
            return s_Clip;
        }

        public static bool IsRecording(string deviceName)
        {
            return s_Clip != null && (s_Loop || Time.realtimeSinceStartup - s_Start < s_Clip.length);
        }

        public static int GetPosition(string deviceName)
        {
            if (s_Clip == null) return 0;
            int pos = (int)((Time.realtimeSinceStartup - s_Start) * s_Clip.frequency);
            return s_Loop ? pos % s_Clip.samples : Mathf.Min(pos, s_Clip.samples);
        }

        public static void End(string deviceName)
        {
            s_Clip = null;
        }
    }
}
