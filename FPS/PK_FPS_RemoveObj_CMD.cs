/*
 * Carries a removal request naming an actor, a target actor, a list of actor IDs and extra string
 * pairs, all written after the base packet header. Write and Read must keep the same field order,
 * or every later field is misread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using System.IO;

namespace FPS
{
    /// <summary>
    /// 移除对应的ObjectID
    /// </summary>
    [Serializable]
    public class PK_FPS_RemoveObj_CMD : IMapPacket
    {
        public int ActorID;
        public int TargetActorID;
        public List<int> ActorID_List = new List<int>();

        public Dictionary<string, string> data = new Dictionary<string, string>();

        public PK_FPS_RemoveObj_CMD()
        {
            ActorID = 0;
            TargetActorID = 0;
            type = (int)PacketType.PT_FPS_RemoveObj_CMD;
        }

        /// <summary>
        /// Returns a fresh instance, so a Read into it starts with an empty list and dictionary.
        /// </summary>
        public override IMapPacket CreateInstance()
        {
            return new PK_FPS_RemoveObj_CMD();
        }

        /// <summary>
        /// The order is actor, target, the id list with its count, then the dictionary with its
        /// count.
        /// </summary>
        public override void Read(System.IO.BinaryReader reader)
        {
            base.Read(reader);
            ActorID = reader.ReadInt32();
            TargetActorID = reader.ReadInt32();

            // The list is appended to rather than replaced; an empty list is sent as a single zero
            // count.
            int ActorID_Count = reader.ReadInt32();
            for (int i = 0; i < ActorID_Count; ++i)
            {
                ActorID_List.Add(reader.ReadInt32());
            }

            // Pairs are merged into the dictionary, so a repeated key keeps the last value read.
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
            writer.Write(ActorID);
            writer.Write(TargetActorID);

            // Each ID is a four-byte int after its count, e.g. the list {7, 9} writes 2, 7, 9 as
            // twelve bytes.
            writer.Write(ActorID_List.Count);
            for (int i = 0; i < ActorID_List.Count; ++i)
            {
                writer.Write(ActorID_List[i]);
            }

            // Pairs are written in the dictionary's enumeration order.
            writer.Write(data.Count);
            foreach (var o in data)
            {
                writer.Write(o.Key);
                writer.Write(o.Value);
            }
        }
    }
}
