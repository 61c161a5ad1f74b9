using System;

namespace Common
{
    /// <summary>
    /// Constants and services shared by the games.
    /// </summary>
    public static class GlobalDefine
    {
        /// <summary>
        /// Client version: digits one and two and the last two digits make "r1.0.0".
        /// </summary>
        public static int Version = 100;

        public static Random rand = new Random();

        /// <summary>
        /// Registers the packets of Common (PK_Global_CMD, PK_Error_CMD, PK_AnalyticsEvent_CMD).
        /// </summary>
        public static void RegPacket()
        {
            PackTool.RegAllPack("Common", typeof(GlobalDefine).Assembly, 1001, 1003, typeof(PacketType));
        }
    }
}
