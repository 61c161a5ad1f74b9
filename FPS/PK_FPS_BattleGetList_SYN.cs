/*
 * Room-list request holding one filter string. UI_Room sends "MiteVia_WaitRoom", and
 * TcpChannel.GetList returns only rooms whose RoomCreateType equals it exactly. The constructor
 * sets the packet type, and Read and Write follow the base fields with the string.
 */
using System;
using Common;
using System.IO;

namespace FPS
{
    /// <summary>
    /// 向服务端发送请求房间列表
    /// </summary>
    [Serializable]
    public class PK_FPS_BattleGetList_SYN : IMapPacket
    {
        public string RoomCreateType;
        public PK_FPS_BattleGetList_SYN()
        {
            // An empty default, because BinaryWriter.Write(string) throws on null.
            RoomCreateType = "";
            type = (int)PacketType.PT_FPS_BattleGetList_SYN;
        }

        public override IMapPacket CreateInstance()
        {
            return new PK_FPS_BattleGetList_SYN();
        }

        /// <summary>
        /// A single string that must not be null when written.
        /// </summary>
        public override void Read(System.IO.BinaryReader reader)
        {
            base.Read(reader);
            RoomCreateType = reader.ReadString();
        }

        public override void Write(System.IO.BinaryWriter writer)
        {
            base.Write(writer);
            // Written with a 7-bit encoded length prefix, which ReadString expects.
            writer.Write(RoomCreateType);
        }
    }
}
