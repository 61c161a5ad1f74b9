/*
 * Carries one actor ID after the base fields. Read and Write handle it in the same order, and
 * CreateInstance gives the factories a blank copy.
 */
using System;
using Common;
using System.IO;

namespace FPS
{
    /// <summary>
    /// 向服务端发送离开房间请求
    /// </summary>
    [Serializable]
    public class PK_FPS_BattleLeave_CMD : IMapPacket
    {
        /// <summary>
        /// 角色的ID
        /// </summary>
        public int ActorID;

        public PK_FPS_BattleLeave_CMD()
        {
            // A blank copy from CreateInstance holds 0 here until Read fills it.
            ActorID = 0;
            type = (int)PacketType.PT_FPS_BattleLeave_CMD;
        }

        public override IMapPacket CreateInstance()
        {
            return new PK_FPS_BattleLeave_CMD();
        }

        public override void Read(System.IO.BinaryReader reader)
        {
            base.Read(reader);
            ActorID = reader.ReadInt32();
        }

        public override void Write(System.IO.BinaryWriter writer)
        {
            base.Write(writer);
            writer.Write(ActorID);
        }
    }
}
