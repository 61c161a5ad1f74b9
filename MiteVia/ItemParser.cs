/*
 * Fills the static ItemDefInfos map from item table rows, keyed by the row's leading number, which
 * is not stored on the ItemDef itself. OnReset empties the map.
 */
using System.Collections.Generic;
using Common;

namespace MiteVia
{
    public class ItemParser : ConfigParserBase
    {    
         public static volatile Dictionary<int, ItemDef> ItemDefInfos = new Dictionary<int, ItemDef>();

        public override void ReadOneLine()
        {   
            ItemDef itemDef = new ItemDef();
            int index = ReadNumber();
            itemDef.itemName = ReadString();
            itemDef.Desc = ReadString();
            itemDef.ImageName = ReadString();
            itemDef.PrefabName = ReadString();
            // Item type is read before equip position, the reverse of their order in ItemDef.
            itemDef.itemType = (ItemType)ReadNumber();
            itemDef.equipPos = (EquipPos)ReadNumber();
            itemDef.MaxStack = ReadNumber();
            itemDef.SexLimit = ReadNumber();
            // The first row for an index wins.
            if(ItemDefInfos.ContainsKey(index))
                return;
            ItemDefInfos[index] = itemDef;
        }
        public override void OnReset()
        {
            ItemDefInfos.Clear();
        }
        
    }
}
