// Stands in for the Unity engine: UnityEngine.Input. No key, button or touch is ever down.
namespace UnityEngine
{
    public static class Input
    {
        static readonly LocationService s_Location = new LocationService();

        public static bool GetKeyDown(KeyCode key) { return false; }

        public static bool GetKeyUp(KeyCode key) { return false; }

        public static float GetAxis(string axisName) { return 0f; }

        public static Vector3 mousePosition { get { return Vector3.zero; } }

        public static LocationService location { get { return s_Location; } }
    }
}
