/*
 * Broadcasts a batch of actor movement states. Each MoveData holds an actor ID, a moving flag, a
 * position and a rotation quaternion, and PK_FPS_Move_BRD writes an int count followed by each
 * entry. MoveData serializes itself without a type or length of its own, so its Read and Write
 * must stay in step field for field. Each entry takes 33 bytes: 4 for the int, 1 for the bool and
 * 28 for the seven floats.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using System.IO;

namespace FPS
{
    /// <summary>
    /// 存储移动的数据
    /// </summary>
    [Serializable]
    public class MoveData
    {
        /// <summary>
        /// 角色ID
        /// </summary>
        public int ActorID = 0;
        /// <summary>
        /// 是否在移动中
        /// </summary>
        public bool IsMove = false;

        /// <summary>
        /// 角色当前的 x 坐标
        /// </summary>
        public float Pos_X = 0;
        /// <summary>
        /// 角色当前的 y 坐标
        /// </summary>
        public float Pos_Y = 0;
        /// <summary>
        /// 角色当前的 z 坐标
        /// </summary>
        public float Pos_Z = 0;

        /// <summary>
        /// 角色当前的 四元数 x 坐标
        /// </summary>
        public float Rot_X = 0;
        /// <summary>
        /// 角色当前的 四元数 y 坐标
        /// </summary>
        public float Rot_Y = 0;
        /// <summary>
        /// 角色当前的 四元数 z 坐标
        /// </summary>
        public float Rot_Z = 0;
        /// <summary>
        /// 角色当前的 四元数 w 坐标
        /// </summary>
        public float Rot_W = 0;

        /// <summary>
        /// Fields are read in exactly the order Write puts them. With no per-entry length, one
        /// swapped or missing field misaligns every later entry.
        /// </summary>
        public void Read(BinaryReader reader)
        {
            ActorID = reader.ReadInt32();
            IsMove = reader.ReadBoolean();

            Pos_X = reader.ReadSingle();
            Pos_Y = reader.ReadSingle();
            Pos_Z = reader.ReadSingle();

            Rot_X = reader.ReadSingle();
            Rot_Y = reader.ReadSingle();
            Rot_Z = reader.ReadSingle();
            Rot_W = reader.ReadSingle();
        }
        public void Write(BinaryWriter writer)
        {
            writer.Write(ActorID);
            writer.Write(IsMove);

            writer.Write(Pos_X);
            writer.Write(Pos_Y);
            writer.Write(Pos_Z);

            writer.Write(Rot_X);
            writer.Write(Rot_Y);
            writer.Write(Rot_Z);
            writer.Write(Rot_W);
        }
    }

    /// <summary>
    /// 广播角色移动的数据
    /// </summary>
    [Serializable]
    public class PK_FPS_Move_BRD : IMapPacket
    {
        public List<MoveData> list = new List<MoveData>();

        public PK_FPS_Move_BRD()
        {
            type = (int)PacketType.PT_FPS_Move_BRD;
        }

        public override IMapPacket CreateInstance()
        {
            return new PK_FPS_Move_BRD();
        }

        public override void Read(System.IO.BinaryReader reader)
        {
            base.Read(reader);

            // Example: three entries take 4 + 3 × 33 = 103 bytes after the base fields. A count of
            // 0 or less adds none; a count beyond the data present throws EndOfStreamException.
            int Count = reader.ReadInt32();

            for (int i = 0; i < Count; ++i)
            {
                MoveData move = new MoveData();
                move.Read(reader);
                // Entries are appended, so on a reused instance earlier entries would stay in the
                // list.
                list.Add(move);
            }
        }

        public override void Write(System.IO.BinaryWriter writer)
        {
            base.Write(writer);
            writer.Write(list.Count);

            for (int i = 0; i < list.Count; ++i)
            {
                list[i].Write(writer);
            }
        }
    }
}
