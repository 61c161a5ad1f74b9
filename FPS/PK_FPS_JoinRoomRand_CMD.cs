/*
 * Carries an actor ID, a player name, a RoomData and a string dictionary, in that order after the
 * base fields. The dictionary is framed the same way as in PK_FPS_Global_CMD, as an int count and
 * then key and value strings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using System.IO;

namespace FPS
{
    /// <summary>
    /// 随机加入房间
    /// </summary>
    [Serializable]
    public class PK_FPS_JoinRoomRand_CMD : IMapPacket
    {
        public int ActorID;
        public string PlayerName;

        public RoomData roomData = new RoomData();

        public Dictionary<string, string> data = new Dictionary<string, string>();

        public PK_FPS_JoinRoomRand_CMD()
        {
            ActorID = 0;
            PlayerName = "";
            type = (int)PacketType.PT_FPS_JoinRoomRand_CMD;
        }

        public override IMapPacket CreateInstance()
        {
            return new PK_FPS_JoinRoomRand_CMD();
        }

        public override void Read(System.IO.BinaryReader reader)
        {
            base.Read(reader);

            ActorID = reader.ReadInt32();
            PlayerName = reader.ReadString();
            roomData.Read(reader);

            // The count comes after RoomData's own fields, so any change to RoomData's layout
            // shifts where the count is read.
            int count = reader.ReadInt32();
            for (int i = 0; i < count; ++i)
            {
                string key = reader.ReadString();
                string value = reader.ReadString();
                // A repeated key keeps its last value.
                data[key] = value;
            }

        }

        public override void Write(System.IO.BinaryWriter writer)
        {
            base.Write(writer);

            writer.Write(ActorID);
            writer.Write(PlayerName);
            roomData.Write(writer);

            // The count is taken from the same dictionary that is then enumerated, so it matches
            // the number of pairs written.
            writer.Write(data.Count);
            foreach (var o in data)
            {
                writer.Write(o.Key);
                writer.Write(o.Value);
            }

        }
    }
}
