using System;
using Common;

namespace MiteVia
{
    /// <summary>
    /// Item definition keyed by the first column of the item table.
    /// </summary>
    [Serializable]//物品定义表
    public class ItemDef : IData
    {
        public string itemName = "";                                                   //名称
        public string Desc = "";                                                    //描述
        public string ImageName = "";                                                  //图标
        public string PrefabName = "";                                                  //模型
        public EquipPos equipPos = EquipPos.EquipPos_Null;           //装备位置 枚举 EquipPos PlugIn 插件
        public ItemType itemType = ItemType.NullType;             //装备位置 枚举 ItemType Magic 魔术 Armor护甲 Comsumable消耗品 Stuff物品 Waste废品
        /// <summary>
        /// 0 means the item does not stack.
        /// </summary>
        public int MaxStack = 0;                                         //最大叠加数	//0不叠加
        /// <summary>
        /// 0 means anyone can use it, 1 is male, 2 is female.
        /// </summary>
        public int SexLimit = 0;                                                  //性别限制	//int    //0都能用 1男 2女
        /// <summary>
        /// Types Type_0, Type_3 and Waste can never be equipped; EquipItem rejects them.
        /// </summary>
        public bool CanEquip()
        {
            if (itemType == ItemType.Type_0 || itemType == ItemType.Type_3 || itemType == ItemType.Waste)
            { return false; }
            return true;
        }
    }
}
