// Stands in for the Unity engine: UnityEngine.Application. Scene changes destroy what DontDestroyOnLoad
// does not keep and build the named scene through EngineHost.SceneBuilder.
using System;

namespace UnityEngine
{
    public static class Application
    {
        public static int targetFrameRate { get; set; } = -1;

        public static string loadedLevelName { get; private set; } = "";

        public static void LoadLevel(string name)
        {
            EngineHost.DestroyRoots(go => !go.m_KeepOnLoad);
            loadedLevelName = name;
            Action<string> build = EngineHost.SceneBuilder;
            if (build != null) build(name);
        }

        /// <summary>Loads the scene at the next frame step; the operation is done once it is built.</summary>
        public static AsyncOperation LoadLevelAsync(string name)
        {
            AsyncOperation op = new AsyncOperation();
            EngineHost.pendingScene = () =>
            {
                LoadLevel(name);
                op.m_Done = true;
            };
            return op;
        }

        public static void OpenURL(string url)
        {
            Debug.Log("OpenURL " + url);
        }

        internal static void ResetLevel()
        {
            loadedLevelName = "";
        }
    }
}
