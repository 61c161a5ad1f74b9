// Stands in for the Unity engine: UnityEngine.Networking.DownloadHandler, the body of an answer.
using System.Text;

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        internal byte[] m_Data;

        public string text { get { return m_Data == null ? null : new UTF8Encoding(false).GetString(m_Data); } }
    }
}
