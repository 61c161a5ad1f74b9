/*
 * Serializable reward row keyed by DayIndex; the three ItemArray slots start null, while
 * RewardsItem starts allocated.
 */
using System;

namespace Common
{
    [Serializable]
    public class SignDef : IData
    {
        public int DayIndex = 0;
        public ItemArrayDef[] ItemArray = new ItemArrayDef[3];//道具ID，道具数量
        public int Rewards_Money1 = 0;//金钱
        public int Rewards_Money2 = 0;//钻石

        public ItemArrayDef RewardsItem = new ItemArrayDef();
        public int RewardsMachineID = 0;//机甲
    }
}
