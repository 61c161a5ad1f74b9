using System;

namespace Common
{
    /// <summary>
    /// Root of every packet. type is the packet number (PacketType); JsonStr carries the JSON body
    /// of a packet that arrives inside a PK_JsonPack.
    /// </summary>
    [Serializable]
    public class IPacket
    {
        public short type = 0;
        public string JsonStr;
    }
}
