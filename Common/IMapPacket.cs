using System;
using System.IO;

namespace Common
{
    /// <summary>
    /// Base of the binary battle packets. The header is userID, MapID (the room) and SendOther
    /// (1 = relay to the other players of the room); the packet's own fields follow it.
    /// </summary>
    [Serializable]
    public abstract class IMapPacket : IUserPacket_FPS
    {
        public int MapID = 0;
        public byte SendOther = 0;

        /// <summary>
        /// A new empty packet of the same class, filled by Read.
        /// </summary>
        public abstract IMapPacket CreateInstance();

        public override void Read(BinaryReader reader)
        {
            base.Read(reader);
            MapID = reader.ReadInt32();
            SendOther = reader.ReadByte();
        }

        public override void Write(BinaryWriter writer)
        {
            base.Write(writer);
            writer.Write(MapID);
            writer.Write(SendOther);
        }
    }
}
