/*
 * Carries an actor ID and an animation name. The constructor tags the packet with its type, and
 * CreateInstance gives the factories a blank copy to fill. Read and Write handle the base fields
 * first, then ActorID and AnimationName in the same order.
 */
using System;
using Common;
using System.IO;

namespace FPS
{
    [Serializable]
    public class PK_FPS_AnimationUpdate_CMD : IMapPacket
    {
        /// <summary>
        /// 角色的ID
        /// </summary>
        public int ActorID;
        /// <summary>
        /// 动画名 包含循环动画和攻击动画
        /// </summary>
        public string AnimationName;
        public PK_FPS_AnimationUpdate_CMD()
        {
            ActorID = 0;
            AnimationName = "";
            type = (int)PacketType.PT_FPS_AnimationUpdate_CMD;
        }

        public override IMapPacket CreateInstance()
        {
            return new PK_FPS_AnimationUpdate_CMD();
        }

        public override void Read(System.IO.BinaryReader reader)
        {
            base.Read(reader);

            ActorID = reader.ReadInt32();
            AnimationName = reader.ReadString();
        }

        public override void Write(System.IO.BinaryWriter writer)
        {
            base.Write(writer);

            writer.Write(ActorID);
            // BinaryWriter writes the string with a length prefix and cannot write null; the
            // constructor starts it as empty.
            writer.Write(AnimationName); 
        }
    }
}
