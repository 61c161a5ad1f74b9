/*
 * Builds per-shop item lists from shop table rows into the static ShopDefInfos map, and lets
 * callers look up an entry by shop and item definition ID. OnReset empties the map.
 */
using System;
using System.Collections.Generic;
using Common;

namespace MiteVia
{
    public class ShopParser : ConfigParserBase
    {
        public static volatile Dictionary<int, List<ShopDef_MiteVia>> ShopDefInfos = new Dictionary<int, List<ShopDef_MiteVia>>();
        public override void ReadOneLine()
        {
            ShopDef_MiteVia shopdef = new ShopDef_MiteVia();
            int ShopDefId = ReadNumber();
            shopdef.DefId = ReadNumber();
            shopdef.ItemType = ReadNumber();
            shopdef.CurStack = ReadNumber();
            // Three buy prices are written into BuyPrice slots 0 to 2.
            for (int i = 0; i < 3; i++)
            {
                shopdef.BuyPrice[i] = ReadNumber();
            }
            int Type = ReadNumber();
            // A type of 1 sets IsRMB; any other value clears it.
            if (Type == 1)
            {
                shopdef.IsRMB = true;
            }
            else
            {
                shopdef.IsRMB = false;
            }
            shopdef.VIP_Lv = ReadNumber();
            shopdef.NeedItemDefID = ReadNumber();
            for (int i = 0; i < shopdef.TimeItemCostMoney.Length; i++)
            {
                shopdef.TimeItemCostMoney[i] = ReadNumber();
            }
            String Time = ReadString();
            if (!ShopDefInfos.ContainsKey(ShopDefId))
            {
                ShopDefInfos[ShopDefId] = new List<ShopDef_MiteVia>();
            }
            // Rows are kept in file order and never deduplicated. ShopItemIndex is the entry's
            // position, so the third row for shop 2 gets 2.
            shopdef.ShopItemIndex = ShopDefInfos[ShopDefId].Count;
            ShopDefInfos[ShopDefId].Add(shopdef);
        }

        public override void OnReset()
        {
            ShopDefInfos.Clear();
        }


        public static ShopDef_MiteVia GetItem(int ShopDefID, int ItemDefID)
        {
            if (!ShopDefInfos.ContainsKey(ShopDefID))
                return null;
            List<ShopDef_MiteVia> itemList = ShopDefInfos[ShopDefID];
            // A linear scan returns the first entry whose DefId matches, or null when the shop or
            // the item is absent.
            foreach (ShopDef_MiteVia def in itemList)
            {
                if (def.DefId == ItemDefID)
                {
                    return def;
                }
            }
            return null;
        }
    }
}
