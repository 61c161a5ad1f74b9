/*
 * Carries an open set of string pairs, framed as an int count followed by a key string and a value
 * string for each pair. CreateInstance gives the factories an empty dictionary for Read to fill.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using System.IO;

namespace FPS
{
    /// <summary>
    /// 该包 作为数据的扩展包
    /// 将程序中所用到的数据统一存储到 Dictionary<string, string> data 字典中
    /// </summary>
    [Serializable]
    public class PK_FPS_Global_CMD : IMapPacket
    {
        public Dictionary<string, string> data = new Dictionary<string, string>();

        public PK_FPS_Global_CMD()
        {
            type = (int)PacketType.PT_FPS_Global_CMD;
        }

        public override IMapPacket CreateInstance()
        {
            return new PK_FPS_Global_CMD();
        }

        public override void Read(System.IO.BinaryReader reader)
        {
            base.Read(reader);

            // A count of 0 or less reads no pairs. Duplicate keys in the stream collapse to the
            // last value, since each pair is stored through the indexer.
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
            // Dictionary enumeration order is not defined, so the order of pairs carries no
            // meaning. Values must be non-null for BinaryWriter.
            foreach (var o in data)
            {
                writer.Write(o.Key);
                writer.Write(o.Value);
            }
        }
    }
}
