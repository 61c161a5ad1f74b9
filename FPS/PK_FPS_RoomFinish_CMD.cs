/*
 * Packet carrying one end-of-round string after the base fields. In TcpChannel.Finish it is a JSON
 * list of PlayerData_Finish, largest ShowNum first. The constructor sets the packet type and an
 * empty default.
 */
using System;
using Common;
using System.IO;

namespace FPS
{
    /// <summary>
    /// 房间游戏结束
    /// </summary>
    [Serializable]
    public class PK_FPS_RoomFinish_CMD : IMapPacket
    {
        public string FinishShowInfo;

        public PK_FPS_RoomFinish_CMD()
        {
            // An empty default, because BinaryWriter.Write(string) throws on null.
            FinishShowInfo = "";
            type = (int)PacketType.PT_FPS_RoomFinish_CMD;
        }

        public override IMapPacket CreateInstance()
        {
            return new PK_FPS_RoomFinish_CMD();
        }

        /// <summary>
        /// A single string; it must not be null when written.
        /// </summary>
        public override void Read(System.IO.BinaryReader reader)
        {
            base.Read(reader);
            FinishShowInfo = reader.ReadString();
        }

        public override void Write(System.IO.BinaryWriter writer)
        {
            base.Write(writer);
            // The base fields go first, matching Read.
            writer.Write(FinishShowInfo);
        }
    }
}
