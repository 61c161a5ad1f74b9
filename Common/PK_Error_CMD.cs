using System;

namespace Common
{
    /// <summary>
    /// An error notice from the server.
    /// </summary>
    [Serializable]
    public class PK_Error_CMD : IPacket
    {
        public string ErrorStr = "";
    }
}
