/*
 * Packet carrying one 4-byte int after the base fields. TcpChannel sends it to a player entering a
 * running room, filled with the room's Remaining value. The constructor zeroes it and sets the
 * packet type.
 */
using System;
using Common;
using System.IO;

namespace FPS
{
    /// <summary>
    /// 更新时间
    /// </summary>
    [Serializable]
    public class PK_FPS_UpdateTime_CMD : IMapPacket
    {
        public int TimeNum;
        public PK_FPS_UpdateTime_CMD()
        {
            // Zero is the default value here.
            TimeNum = 0;
            type = (int)PacketType.PT_FPS_UpdateTime_CMD;
        }

        public override IMapPacket CreateInstance()
        {
            return new PK_FPS_UpdateTime_CMD();
        }

        /// <summary>
        /// A single four byte int.
        /// </summary>
        public override void Read(System.IO.BinaryReader reader)
        {
            base.Read(reader);
            TimeNum = reader.ReadInt32();
        }

        public override void Write(System.IO.BinaryWriter writer)
        {
            base.Write(writer);
            // Exactly 4 bytes, which Read reads with ReadInt32 after base.Read.
            writer.Write(TimeNum);
        }
    }
}
