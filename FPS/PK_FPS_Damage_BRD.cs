/*
 * Carries an actor ID and a damage value as two ints after the base fields, read and written in
 * that order. CreateInstance gives the factories a blank copy with both set to 0 for Read to fill.
 */
using System;
using Common;
using System.IO;

namespace FPS
{
    /// <summary>
    /// 服务器返回角色伤害信息
    /// </summary>
    [Serializable]
    public class PK_FPS_Damage_BRD : IMapPacket
    {
        /// <summary>
        /// 角色ID
        /// </summary>
        public int ActorID;
        /// <summary>
        /// 伤害值
        /// </summary>
        public int Damage;
        public PK_FPS_Damage_BRD()
        {
            ActorID = 0;
            Damage = 0;
            type = (int)PacketType.PT_FPS_Damage_BRD;
        }

        public override IMapPacket CreateInstance()
        {
            return new PK_FPS_Damage_BRD();
        }

        public override void Read(System.IO.BinaryReader reader)
        {
            base.Read(reader);
            ActorID = reader.ReadInt32();
            // The order must match Write. Both fields are bare ints, so a swap would parse without
            // any error.
            Damage = reader.ReadInt32();
        }

        public override void Write(System.IO.BinaryWriter writer)
        {
            base.Write(writer);
            writer.Write(ActorID);
            writer.Write(Damage);
        }
    }
}
