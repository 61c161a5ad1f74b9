// Stands in for the Unity engine: UnityEngine.Input. No button or touch is ever down; a key is down
// or up only when a test's own call presses or releases it.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        static readonly LocationService s_Location = new LocationService();
        static readonly Dictionary<KeyCode, int> s_Down = new Dictionary<KeyCode, int>();
        static readonly Dictionary<KeyCode, int> s_Up = new Dictionary<KeyCode, int>();

        /// <summary>Presses (down) or releases a key: GetKeyDown / GetKeyUp report it during the next frame.</summary>
        public static void SetKey(KeyCode key, bool down)
        {
            (down ? s_Down : s_Up)[key] = Time.frameCount + 1;
        }

        internal static void Reset()
        {
            s_Down.Clear();
            s_Up.Clear();
        }

        public static bool GetKeyDown(KeyCode key) { int f; return s_Down.TryGetValue(key, out f) && f == Time.frameCount; }

        public static bool GetKeyUp(KeyCode key) { int f; return s_Up.TryGetValue(key, out f) && f == Time.frameCount; }

        public static float GetAxis(string axisName) { return 0f; }

        public static Vector3 mousePosition { get { return Vector3.zero; } }

        public static LocationService location { get { return s_Location; } }
    }
}
