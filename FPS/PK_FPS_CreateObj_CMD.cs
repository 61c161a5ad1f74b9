/*
 * Packet carrying one object-list string after the base fields. In TcpChannel the string is JSON
 * of the GZip bytes of a JSON list of SceneObjectData, built with CompressHelper and read back the
 * same way. The constructor sets the packet type and an empty default.
 */
using System;
using Common;
using System.IO;

namespace FPS
{
    /// <summary>
    /// 创建对应的Object对象
    /// </summary>
    [Serializable]
    public class PK_FPS_CreateObj_CMD : IMapPacket
    {
        public string ObjectListStr;

        public PK_FPS_CreateObj_CMD()
        {
            // An empty default, because BinaryWriter.Write(string) throws on null.
            ObjectListStr = "";
            type = (int)PacketType.PT_FPS_CreateObj_CMD;
        }

        public override IMapPacket CreateInstance()
        {
            return new PK_FPS_CreateObj_CMD();
        }

        /// <summary>
        /// A single length-prefixed string; it must not be null when written.
        /// </summary>
        public override void Read(System.IO.BinaryReader reader)
        {
            base.Read(reader);
            ObjectListStr = reader.ReadString();
        }

        public override void Write(System.IO.BinaryWriter writer)
        {
            base.Write(writer);
            // The length prefix written here is what ReadString reads back.
            writer.Write(ObjectListStr);
        }
    }
}
