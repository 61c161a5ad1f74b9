using System;
using System.Collections.Generic;

namespace Common
{
    /// <summary>
    /// Uploads analytics counters, by event name.
    /// </summary>
    [Serializable]
    public class PK_AnalyticsEvent_CMD : IPacket
    {
        public string GameName = "";
        public Dictionary<string, int> EventList = new Dictionary<string, int>();
    }
}
