/*
 * Carries only a string dictionary after the base fields. It is framed as an int count followed by
 * key and value strings, exactly like PK_FPS_Global_CMD.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using System.IO;

namespace FPS
{
    /// <summary>
    /// 每秒钟更新玩家的状态
    /// </summary>
    [Serializable]
    public class PK_FPS_UpdateDateInfo_CMD : IMapPacket
    {
        public Dictionary<string, string> data = new Dictionary<string, string>();

        public PK_FPS_UpdateDateInfo_CMD()
        {
            type = (int)PacketType.PT_FPS_UpdateDateInfo_CMD;
        }

        public override IMapPacket CreateInstance()
        {
            return new PK_FPS_UpdateDateInfo_CMD();
        }

        public override void Read(System.IO.BinaryReader reader)
        {
            base.Read(reader);

            // A count of 0 or below reads no pairs; a repeated key ends up with its last value.
            int count = reader.ReadInt32();
            for (int i = 0; i < count; ++i)
            {
                string key = reader.ReadString();
                string value = reader.ReadString();
                data[key] = value;
            }

        }

        public override void Write(System.IO.BinaryWriter writer)
        {
            base.Write(writer);
           
            writer.Write(data.Count);
            // Pairs go out in dictionary enumeration order, which is not defined. A null value
            // makes BinaryWriter throw.
            foreach (var o in data)
            {
                writer.Write(o.Key);
                writer.Write(o.Value);
            }
        }
    }
}
