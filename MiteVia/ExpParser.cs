/*
 * Two serializable level-table rows built on ExpDef. VIP_ExpDef adds VIP perks and a description,
 * and PVP_ExpDef adds a rank name; VIP_ExpParser and PVP_ExpParser create them.
 */
using System;
using Common;

namespace MiteVia
{
    [Serializable]//VIP等级表
    public class VIP_ExpDef : ExpDef
    {
        public int ShopCheapNum = 0;//商城真消费折扣
        public int ItemGridNum = 0;//额外背包格子数
        public int ProtectedTime = 0;//保护时间
        public int FreeResetNum = 0;//免费重置抽卡次数
        public int Money_1_AddRate = 0;//金钱增加倍率
        public int GiveItemDefID = 0;//VIP可以每日领取的物品ID
        public string Desc = "";                                                            //描述
    }
    [Serializable]//PVP等级表
    public class PVP_ExpDef : ExpDef
    {
        public string PVPName = "";
    }
}
