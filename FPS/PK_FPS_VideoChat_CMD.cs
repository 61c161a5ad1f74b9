/*
 * Packet carrying one string after the base fields. The constructor sets the packet type and an
 * empty default, and CreateInstance gives the blank copy that Read fills.
 */
using System;
using Common;
using System.IO;

namespace FPS
{
    /// <summary>
    /// 全局广播聊天信息
    /// </summary>
    [Serializable]
    public class PK_FPS_VideoChat_CMD : IMapPacket
    {
        public string CompressStr;

        public PK_FPS_VideoChat_CMD()
        {
            // An empty default, because BinaryWriter.Write(string) throws on null.
            CompressStr = "";
            type = (int)PacketType.PT_FPS_VideoChat_CMD;
        }

        public override IMapPacket CreateInstance()
        {
            return new PK_FPS_VideoChat_CMD();
        }

        /// <summary>
        /// A single string; it must not be null when written.
        /// </summary>
        public override void Read(System.IO.BinaryReader reader)
        {
            base.Read(reader);
            CompressStr = reader.ReadString();
        }

        public override void Write(System.IO.BinaryWriter writer)
        {
            base.Write(writer);
            // The base fields go first; ReadString expects the length prefix written here.
            writer.Write(CompressStr);
        }
    }
}
