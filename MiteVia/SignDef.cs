/*
 * Serializable per-day sign-in reward row, keyed by DayIndex in SignParser.
 */
using System;
using Common;

namespace MiteVia
{
    [Serializable]//升级累计签到
    public class SignDef : IData
    {
        public int DayIndex = 0;
        public int RewardsType = 0;       //是否双倍
        public int RewardsNum = 0;
    }
}
