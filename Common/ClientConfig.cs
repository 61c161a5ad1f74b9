using System;

namespace Common
{
    /// <summary>
    /// Client settings, read from the ClientConfig resource (XML).
    /// </summary>
    [Serializable]
    public class ClientConfig
    {
        /// <summary>
        /// Game server host: HTTP port 10000, battle TCP port 9999.
        /// </summary>
        public string ServerIp = "";
        public string Download_IP = "";
        public string Download_Path = "";
    }
}
