using System;

namespace Common
{
    /// <summary>
    /// Envelope of the HTTP protocol: the packet number in type, the game in GameType and the
    /// packet itself serialised to JSON in JsonStr.
    /// </summary>
    [Serializable]
    public class PK_JsonPack : IPacket
    {
        public string GameType = "";
    }
}
