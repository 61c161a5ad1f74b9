/*
 * Packet with an actor id and a player name. The constructor sets empty defaults and the packet
 * type. CreateInstance gives a blank copy to read into. Read and Write first handle the base
 * fields, then a 4-byte int and a length-prefixed string.
 */
using System;
using Common;
using System.IO;

namespace FPS
{
    /// <summary>
    /// 创建房间确认
    /// </summary>
    [Serializable]
    public class PK_FPS_BattleCreate_ACK : IMapPacket
    {
        public int ActorID;
        public string PlayerName;

        public PK_FPS_BattleCreate_ACK()
        {
            ActorID = 0;
            // An empty default, because BinaryWriter.Write(string) throws on null.
            PlayerName = "";
            type = (int)PacketType.PT_FPS_BattleCreate_ACK;
        }

        public override IMapPacket CreateInstance()
        {
            return new PK_FPS_BattleCreate_ACK();
        }

        /// <summary>
        /// The actor ID comes before the name; the order must match Write.
        /// </summary>
        public override void Read(System.IO.BinaryReader reader)
        {
            base.Read(reader);
            ActorID = reader.ReadInt32();
            PlayerName = reader.ReadString();
        }

        public override void Write(System.IO.BinaryWriter writer)
        {
            // The base fields go first; if either side changes the order, every later read is
            // shifted.
            base.Write(writer);
            writer.Write(ActorID);
            writer.Write(PlayerName);
        }
    }
}
