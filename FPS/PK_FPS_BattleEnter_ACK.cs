/*
 * Carries an actor ID, a body size and a player name after the base fields, read and written in
 * that order. CreateInstance supplies a blank copy for Read to fill.
 */
using System;
using Common;
using System.IO;

namespace FPS
{
    /// <summary>
    /// 加入对战结果
    /// </summary>
    [Serializable]
    public class PK_FPS_BattleEnter_ACK : IMapPacket
    {
        public int ActorID;
        public int BodySize;
        public string PlayerName;

        public PK_FPS_BattleEnter_ACK()
        {
            ActorID = 0;
            // BodySize defaults to 1, not 0, so a packet sent without setting it carries 1.
            BodySize = 1;
            PlayerName = "";
            type = (int)PacketType.PT_FPS_BattleEnter_ACK;
        }

        public override IMapPacket CreateInstance()
        {
            return new PK_FPS_BattleEnter_ACK();
        }

        public override void Read(System.IO.BinaryReader reader)
        {
            base.Read(reader);
            ActorID = reader.ReadInt32();
            BodySize = reader.ReadInt32();
            PlayerName = reader.ReadString();
        }

        public override void Write(System.IO.BinaryWriter writer)
        {
            base.Write(writer);
            writer.Write(ActorID);
            writer.Write(BodySize);
            // PlayerName must be non-null, or BinaryWriter throws.
            writer.Write(PlayerName);
        }
    }
}
