/*
 * Serializable shop config row; BuyPrice has eight zeroed slots, and ShopItemIndex starts at -1
 * rather than 0.
 */
using System;

namespace Common
{
    [Serializable]
    public class ShopDef : IData
    {
        public int ShopDefID = 0;
        public int DefId = 0;
        public int CurStack = 0;
        public int[] BuyPrice = new int[8];
        public int GuildLimitLevel = 0;
        public int VIP_Lv = 0;
        public int BuyNum = 0;
        public bool IsRMB = false;
        public int ShopItemIndex = -1;
    }
}
