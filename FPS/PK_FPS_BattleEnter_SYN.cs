/*
 * Carries a map ID, a password string and a RoomData, in that order after the base fields. Read
 * and Write must keep the same order, because nothing in the stream marks where one field ends and
 * the next begins.
 */
using System;
using Common;
using System.IO;

namespace FPS
{
    /// <summary>
    /// 请求加入对战
    /// </summary>
    [Serializable]
    public class PK_FPS_BattleEnter_SYN : IMapPacket
    {
        public int EnterMapID;
        public string Password;

        /// <summary>
        /// RoomData reads and writes itself, so its own layout sits at the end of this packet.
        /// </summary>
        public RoomData roomData = new RoomData();

        public PK_FPS_BattleEnter_SYN()
        {
            EnterMapID = 0;
            Password = "";
            type = (int)PacketType.PT_FPS_BattleEnter_SYN;
        }

        public override IMapPacket CreateInstance()
        {
            return new PK_FPS_BattleEnter_SYN();
        }

        public override void Read(System.IO.BinaryReader reader)
        {
            base.Read(reader);
            EnterMapID = reader.ReadInt32();
            Password = reader.ReadString();
            roomData.Read(reader);
        }

        public override void Write(System.IO.BinaryWriter writer)
        {
            base.Write(writer);
            writer.Write(EnterMapID);
            writer.Write(Password);
            roomData.Write(writer);
        }
    }
}
