/*
 * Sends a list of rooms as an int count followed by each RoomData in list order. CreateInstance
 * gives the factories an instance with an empty list for Read to fill.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using System.IO;

namespace FPS
{
    [Serializable]
    public class PK_FPS_BattleGetList_ACK : IMapPacket
    {
        public List<RoomData> RoomDataList = new List<RoomData>();

        public PK_FPS_BattleGetList_ACK()
        {
            type = (int)PacketType.PT_FPS_BattleGetList_ACK;
        }

        public override IMapPacket CreateInstance()
        {
            return new PK_FPS_BattleGetList_ACK();
        }

        public override void Read(System.IO.BinaryReader reader)
        {
            base.Read(reader);

            // A count of 0 or less leaves the list empty. A count larger than the rooms present
            // ends in an EndOfStreamException, which the factories turn into PacketExecption.
            int Count = reader.ReadInt32();

            for (int i = 0; i < Count; i++)
            {
                RoomData roomData = new RoomData();
                roomData.Read(reader);
                // Read appends without clearing the list, so on a reused instance earlier rooms
                // would stay.
                RoomDataList.Add(roomData);
            }
        }

        public override void Write(System.IO.BinaryWriter writer)
        {
            base.Write(writer);

            writer.Write(RoomDataList.Count);

            for (int i = 0; i < RoomDataList.Count; i++)
            {
                RoomDataList[i].Write(writer);
            }

        }
    }
}
