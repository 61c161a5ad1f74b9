/*
 * Serializable row with a level and five CostMoney slots that start at zero.
 */
using System;

namespace Common
{
    [Serializable]
    public class ItemLevelUpDef : IData
    {
        public int CurLevel = 0;
        public int[] CostMoney = new int[5];
    }
}
