// Stands in for the Unity engine: UnityEngine.Handheld. Movies are skipped.
namespace UnityEngine
{
    public static class Handheld
    {
        public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode)
        {
            Debug.Log("Movie skipped: " + path);
            return true;
        }
    }
}
