/*
 * Holds one player's activity timestamps and counters as a serializable IData, with every DateTime
 * defaulting to DateTime.MinValue.
 */
using System;
using System.Collections.Generic;

namespace Common
{
    [Serializable]
    public class ActivityData : IData
    {
        public DateTime EatPeachTime = DateTime.MinValue;

        public int SecretShopRenewNum = 0;
        public DateTime SecretShopTime = DateTime.MinValue;
        public List<int> SecretShopIndexList = new List<int>();

        public DateTime MonthCard_BuyTime = DateTime.MinValue;

        public DateTime Plan_BuyTime = DateTime.MinValue;
        public DateTime PlanTreeTime = DateTime.MinValue;

        public int GetCardTime_Num = 0;
        public DateTime GetCardTime = DateTime.MinValue;

        /// <summary>
        /// Converts each of the six DateTime fields in place, leaving the counters and the index
        /// list untouched. Unspecified values, including the MinValue defaults, are treated as UTC
        /// and shifted by the local offset; values already marked Local come back unchanged.
        /// </summary>
        public void ToLocalTime()
        {
            EatPeachTime = EatPeachTime.ToLocalTime();
            SecretShopTime = SecretShopTime.ToLocalTime();
            MonthCard_BuyTime = MonthCard_BuyTime.ToLocalTime();
            Plan_BuyTime = Plan_BuyTime.ToLocalTime();
            PlanTreeTime = PlanTreeTime.ToLocalTime();
            GetCardTime = GetCardTime.ToLocalTime();
        }
    }
}
