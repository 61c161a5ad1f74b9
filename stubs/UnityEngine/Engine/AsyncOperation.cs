// Stands in for the Unity engine: UnityEngine.AsyncOperation, work a coroutine can wait on.
namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        internal volatile bool m_Done;

        public bool isDone { get { return m_Done; } }
    }
}
