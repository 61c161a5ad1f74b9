// Stands in for the Unity engine: UnityEngine.AsyncOperation, work a coroutine can wait on.
namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        internal volatile bool m_Done;

        public bool isDone { get { return m_Done; } }

        public float progress { get { return m_Done ? 1f : 0f; } }

        public bool allowSceneActivation { get; set; } = true;
    }
}
