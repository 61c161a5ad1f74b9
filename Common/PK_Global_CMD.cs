using System;
using System.Collections.Generic;

namespace Common
{
    /// <summary>
    /// A generic command; data["Event"] names it (e.g. "ServerList").
    /// </summary>
    [Serializable]
    public class PK_Global_CMD : IPacket
    {
        public Dictionary<string, string> data = new Dictionary<string, string>();
    }
}
