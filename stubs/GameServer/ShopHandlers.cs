// Stands in for the game's server: buying from the shop table, the daily sign-in and the offline
// stage finish, with the money and items they move.
using System;
using System.Collections.Generic;
using Common;
using MiteVia;

namespace GameServer
{
    public static class ShopHandlers
    {
        /// <summary>
        /// The money shop (UI_MoneyShopItem): a row that is not real money sells the gold it shows
        /// as BuyPrice[0] for BuyPrice[1] diamonds.
        /// </summary>
        public const int MoneyShopIndex = 20003;

        /// <summary>Days a rental lasts by TimeIndex, as the shop table's TimeLabel reads (0: always).</summary>
        static readonly int[] RentDays = { 7, 30, 0 };

        public static void Reg()
        {
            HttpChannel.On<PK_Buy_MiteVia_SYN>(Buy);
            HttpChannel.On<PK_SignWrite_MiteVia_CMD>(SignWrite);
            HttpChannel.On<PK_BattleFinish_MiteVia_CMD>(BattleFinish);
        }

        /// <summary>
        /// Charges as the client checks before sending: a timed row (TimeIndex 0-2) costs
        /// TimeItemCostMoney[TimeIndex] diamonds, or that many NeedItemDefID vouchers; any other
        /// buy costs BuyPrice[1] diamonds when set, else BuyPrice[0] gold. Real-money rows are paid
        /// through the payment channel, never here. Then grants the gold, skill, machine or item.
        /// </summary>
        static void Buy(PK_Buy_MiteVia_SYN pk, Reply reply)
        {
            PlayerData me = reply.Me;
            List<ShopDef_MiteVia> shop;
            if (!ShopParser.ShopDefInfos.TryGetValue(pk.ShopIndex, out shop) || pk.BuyItemIndex < 0 || pk.BuyItemIndex >= shop.Count)
            {
                reply.Error("该商品不存在");
                return;
            }
            ShopDef_MiteVia row = shop[pk.BuyItemIndex];
            if (row.IsRMB)
            {
                reply.Error("未支付");
                return;
            }
            bool isSkill = row.ItemType == (int)EM_SellItemsType.Skill;
            if (isSkill && me.SkillBag.IsHave(row.DefId))
            {
                reply.Error("已拥有该技能");
                return;
            }
            bool isMachine = !isSkill && MachineParser.MachineDefInfos.ContainsKey(row.DefId);
            if (isMachine && me.MachineDataList.ContainsKey(row.DefId))
            {
                reply.Error("已拥有该角色");
                return;
            }

            int gold = 0, diamonds = 0, vouchers = 0;
            if (pk.TimeIndex >= 0 && pk.TimeIndex < row.TimeItemCostMoney.Length)
            {
                if (row.NeedItemDefID == 0)
                    diamonds = row.TimeItemCostMoney[pk.TimeIndex];
                else
                    vouchers = row.TimeItemCostMoney[pk.TimeIndex];
            }
            else if (row.BuyPrice[1] != 0)
                diamonds = row.BuyPrice[1];
            else
                gold = row.BuyPrice[0];

            if (me.Money[0] < gold)
            {
                reply.Error("金币不足");
                return;
            }
            if (me.Money[1] < diamonds)
            {
                reply.Error("钻石不足");
                return;
            }
            if (me.InventoryBag.GetItemNum(row.NeedItemDefID) < vouchers)
            {
                reply.Error("兑换券不足");
                return;
            }

            if (gold != 0 || diamonds != 0)
            {
                me.Money[0] -= gold;
                me.Money[1] -= diamonds;
                reply.Add(new PK_MoneyChange_MiteVia_CMD { ChangeMoney = new List<int> { -gold, -diamonds } });
            }
            if (vouchers != 0)
            {
                me.InventoryBag.DelItemByCode(row.NeedItemDefID, vouchers);
                reply.Add(new PK_ItemLose_MiteVia_CMD { ItemList = new List<ItemArrayDef> { new ItemArrayDef { ItemID = row.NeedItemDefID, ItemNum = vouchers } } });
            }

            int days = pk.TimeIndex >= 0 && pk.TimeIndex < RentDays.Length ? RentDays[pk.TimeIndex] : 0;
            if (pk.ShopIndex == MoneyShopIndex)
                GiveMoney(me, row.BuyPrice[0], 0, reply);
            else if (isSkill)
                me.SkillBag.AddSkill(row.DefId); // the client adds it itself on Buy_ACK
            else if (isMachine)
            {
                me.MachineDataList[row.DefId] = BagHandlers.NewMachine(row.DefId);
                if (days > 0)
                    me.MachineDataList[row.DefId].UseTimer = DateTime.Now.AddDays(days);
                reply.Add(new PK_GivePlayer_MiteVia_CMD { newMachineData = me.MachineDataList[row.DefId] });
            }
            else
                GiveItem(me, row.DefId, Math.Max(row.CurStack, 1), reply, days);

            reply.Add(new PK_Buy_MiteVia_ACK { ShopIndex = pk.ShopIndex, BuyItemIndex = pk.BuyItemIndex });
        }

        /// <summary>
        /// Marks today as the client's handler does (a full cycle of 28 starts again first) and
        /// gives the reward of the new sign count from the Sign table: 1 gold, 2 diamonds, 3 an item.
        /// </summary>
        static void SignWrite(PK_SignWrite_MiteVia_CMD pk, Reply reply)
        {
            SignData sign = reply.Me.signData;
            int day = DateTime.Now.Day - 1;
            if (sign.SignList[day] == 1)
            {
                reply.Error("今天已签到");
                return;
            }
            if (sign.GetSignNum() >= 28)
                sign.Reset();
            sign.SignList[day] = 1;
            sign.LastTime = DateTime.Now;
            reply.Add(new PK_SignWrite_MiteVia_CMD { DayIndex = day });

            MiteVia.SignDef reward;
            if (!SignParser.SignDefInfos.TryGetValue(sign.GetSignNum(), out reward))
                return;
            switch (reward.RewardsType)
            {
                case 1:
                    GiveMoney(reply.Me, reward.RewardsNum, 0, reply);
                    break;
                case 2:
                    GiveMoney(reply.Me, 0, reward.RewardsNum, reply);
                    break;
                case 3:
                    GiveItem(reply.Me, reward.RewardsNum, 1, reply);
                    break;
            }
        }

        /// <summary>
        /// The client sends this once the stage's goals are met, again until the result window
        /// opens. The first clear unlocks the next stage as the client's handler does and pays the
        /// stage's reward; every answer carries the three stars.
        /// </summary>
        static void BattleFinish(PK_BattleFinish_MiteVia_CMD pk, Reply reply)
        {
            BattleDef battle;
            if (!BattleParser.BattleDefInfos.TryGetValue(pk.BattleID, out battle))
            {
                reply.Error("该关卡不存在");
                return;
            }
            MiteVia.BattleData data = reply.Me.battleData;
            BattleFinishData stars = new BattleFinishData { FinishData = new[] { 1, 1, 1 } };
            bool firstClear = data.CanAttackBattleIDList.Contains(pk.BattleID) && !data.BattleFinishList.ContainsKey(pk.BattleID);
            if (!data.BattleFinishList.ContainsKey(pk.BattleID))
                data.BattleFinishList[pk.BattleID] = new BattleFinishData();
            stars.FinishData.CopyTo(data.BattleFinishList[pk.BattleID].FinishData, 0);
            if (firstClear)
            {
                data.CanAttackBattleIDList.Remove(pk.BattleID);
                if (battle.NextBattleDefID != 0 && !data.CanAttackBattleIDList.Contains(battle.NextBattleDefID))
                    data.CanAttackBattleIDList.Add(battle.NextBattleDefID);

                if (battle.AddMoney_1 != 0)
                    GiveMoney(reply.Me, battle.AddMoney_1, 0, reply);
                foreach (ItemArrayDef item in battle.GiveItemList)
                {
                    if (item.ItemID != 0 && item.ItemNum > 0)
                        GiveItem(reply.Me, item.ItemID, item.ItemNum, reply);
                }
            }
            reply.Add(new PK_BattleFinish_MiteVia_CMD { BattleID = pk.BattleID, battleFinishData = stars });
        }

        static void GiveMoney(PlayerData me, int gold, int diamonds, Reply reply)
        {
            me.Money[0] += gold;
            me.Money[1] += diamonds;
            reply.Add(new PK_MoneyChange_MiteVia_CMD { ChangeMoney = new List<int> { gold, diamonds } });
        }

        /// <summary>A rental (days above 0) makes the items of that kind in the bag last that long from now.</summary>
        static void GiveItem(PlayerData me, int itemDefId, int count, Reply reply, int days = 0)
        {
            if (!ItemParser.ItemDefInfos.ContainsKey(itemDefId))
                return;
            me.InventoryBag.AddItem(itemDefId, count);
            ItemData given = new ItemData { DefId = itemDefId, CurStack = count };
            if (days > 0)
            {
                given.UseTimer = DateTime.Now.AddDays(days);
                foreach (ItemData item in me.InventoryBag.items)
                    if (item.DefId == itemDefId) item.UseTimer = given.UseTimer;
            }
            reply.Add(new PK_ItemGive_MiteVia_CMD { ItemList = new List<ItemData> { given } });
        }
    }
}
