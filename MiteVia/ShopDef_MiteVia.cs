/*
 * Extends ShopDef with a level limit, item type, required item ID and three time-based money
 * costs.
 */
using System;
using Common;

namespace MiteVia
{
    [Serializable]//商店定义表
    public class ShopDef_MiteVia : ShopDef
    {
        public int LimitLevel = 0;
        public int ItemType = 0;
        public int NeedItemDefID = 0;
        public int[] TimeItemCostMoney = new int[3];
    }
}
