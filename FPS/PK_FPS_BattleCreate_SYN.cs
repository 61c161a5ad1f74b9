/*
 * Wraps a single RoomData. After the base fields, Read and Write hand the stream to roomData, so
 * the payload layout is whatever RoomData writes. CreateInstance supplies a blank copy for the
 * factories.
 */
using System;
using Common;
using System.IO;

namespace FPS
{
    /// <summary>
    /// 创建房间
    /// </summary>
    [Serializable]
    public class PK_FPS_BattleCreate_SYN : IMapPacket
    {
        /// <summary>
        /// Created together with the packet, so Read can fill it without a null check.
        /// </summary>
        public RoomData roomData = new RoomData();

        public PK_FPS_BattleCreate_SYN()
        {
            type = (int)PacketType.PT_FPS_BattleCreate_SYN;
        }

        public override IMapPacket CreateInstance()
        {
            return new PK_FPS_BattleCreate_SYN();
        }

        public override void Read(System.IO.BinaryReader reader)
        {
            base.Read(reader);
            roomData.Read(reader);
        }

        public override void Write(System.IO.BinaryWriter writer)
        {
            base.Write(writer);
            roomData.Write(writer);
        }
    }
}
