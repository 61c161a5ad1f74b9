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
            EngineHost.s_BulkDestroy = true;
            foreach (GameObject go in EngineHost.objects.ToArray())
                if (!go.m_Destroyed && go.transform.parent == null && !go.m_KeepOnLoad)
                    EngineHost.DestroyNow(go);
            EngineHost.s_BulkDestroy = false;
            EngineHost.objects.RemoveAll(go => go.m_Destroyed);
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
