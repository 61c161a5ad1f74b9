/*
 * Packet naming an eater and the eaten actor as two 4-byte ints after the base fields. The
 * constructor zeroes both and sets the packet type, and CreateInstance gives the blank copy a
 * reader fills. TcpChannel.Eat ignores a packet whose ids are equal or not both in the room.
 */
using System;
using Common;
using System.IO;

namespace FPS
{
    /// <summary>
    /// 吃了其他玩家之后自己长大
    /// </summary>
    [Serializable]
    public class PK_FPS_EatOtherPlayer_CMD : IMapPacket
    {
        public int ActorID;
        public int TargetActorID;
        public PK_FPS_EatOtherPlayer_CMD()
        {
            ActorID = 0;
            // Zero is the default for both ids; TcpChannel's RemoveObj treats an ActorID of 0 as
            // no eater.
            TargetActorID = 0;
            type = (int)PacketType.PT_FPS_EatOtherPlayer_CMD;
        }

        public override IMapPacket CreateInstance()
        {
            return new PK_FPS_EatOtherPlayer_CMD();
        }

        /// <summary>
        /// The actor ID comes before the target ID; both sides must keep that order.
        /// </summary>
        public override void Read(System.IO.BinaryReader reader)
        {
            base.Read(reader);
            ActorID = reader.ReadInt32();
            TargetActorID = reader.ReadInt32();
        }

        public override void Write(System.IO.BinaryWriter writer)
        {
            base.Write(writer);
            // Read expects the same order, and each id is exactly 4 bytes.
            writer.Write(ActorID);
            writer.Write(TargetActorID);
        }
    }
}
