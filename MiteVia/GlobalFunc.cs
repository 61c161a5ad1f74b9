/*
 * Game-rule helpers that change player state in place: equipping and unequipping between the
 * inventory and a machine's slots, picking a head photo, paying for a machine level, and editing
 * quick-skill slots. It also stamps the login code and registers packets. The rule methods return
 * false on refusal, and some of those paths put a message into the shared static ErrorStr.
 * Definitions come from the static parser maps, so those tables must be loaded before these rules
 * run.
 */
using Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace MiteVia
{
    public static class GlobalFunc
    {
        /// <summary>
        /// Shared by all callers and never cleared here, so it keeps the last message until another
        /// failure overwrites it.
        /// </summary>
        public static string ErrorStr = "";
        public static string LoginCode = "<LOGIN_CODE>";
        /// <summary>
        /// 使用物品
        /// </summary>
        public static bool EquipItem(PlayerData playerData, int MachineDefID, int ItemIndex,EquipPos UnEquipPos = EquipPos.EquipPos_Null)
        {
            if(!playerData.MachineDataList.ContainsKey(MachineDefID))
            {
                ErrorStr = "ItemIndex:" + ItemIndex + "非法值";
                return false;
            }
            MachineData machineData = playerData.MachineDataList[MachineDefID];
            // Unequip mode ignores ItemIndex. It copies the item in UnEquipPos to the end of the
            // inventory, then empties the slot.
            if(UnEquipPos != EquipPos.EquipPos_Null)
            {
                if (machineData.EquipBag.items[(int)UnEquipPos] == null)
                    return false;
                ItemData ExchangeItem = new ItemData();
                ExchangeItem.Copy(machineData.EquipBag.items[(int)UnEquipPos]);

                playerData.InventoryBag.items.Add(ExchangeItem);
                machineData.EquipBag.items[(int)UnEquipPos] = null;
            }
            else
            {
                // Equip mode needs a valid inventory index, and the item's definition must exist
                // and pass ItemDef.CanEquip.
                if (ItemIndex < 0 || ItemIndex >= playerData.InventoryBag.items.Count)
                {
                    ErrorStr = "ItemIndex:" + ItemIndex + "非法值";
                    return false;
                }
                ItemData iteminfo = playerData.InventoryBag.items[ItemIndex];
                if (!ItemParser.ItemDefInfos.ContainsKey(iteminfo.DefId))
                    return false;
                ItemDef itemDef = ItemParser.ItemDefInfos[iteminfo.DefId];
                if (!itemDef.CanEquip())
                    return false;
                // The target slot is always itemDef.equipPos, never a slot the caller picks.
                if (machineData.EquipBag.items[(int)itemDef.equipPos] == null)
                {
                    machineData.EquipBag.items[(int)itemDef.equipPos] = new ItemData();
                    machineData.EquipBag.items[(int)itemDef.equipPos].Copy(playerData.InventoryBag.items[ItemIndex]);
                    // Removing the item shifts later inventory items down one place: equipping B
                    // from [A, B, C] leaves [A, C].
                    playerData.InventoryBag.items.RemoveAt(ItemIndex);
                }
                else
                {
                    // When the slot is occupied, the two items swap by value through a temporary
                    // copy. The inventory keeps its length, and the old equipment ends up at
                    // ItemIndex.
                    ItemData ExchangeItem = new ItemData();
                    ExchangeItem.Copy(machineData.EquipBag.items[(int)itemDef.equipPos]);

                    machineData.EquipBag.items[(int)itemDef.equipPos].Copy(playerData.InventoryBag.items[ItemIndex]);
                    playerData.InventoryBag.items[ItemIndex].Copy(ExchangeItem);

                }
            }
            
            return true;
        }
        public static bool Set_HeadPhoto(string DefaultPhotoStr,int PhotoIndex, PlayerData playerData)
        {
            // -1 takes the caller's default photo string with no check; any other index must point
            // at a photo whose CanUse is set.
            if (PhotoIndex == -1)
            {
                playerData.HeadPhoto = DefaultPhotoStr;
            }
            else
            {
                if(PhotoIndex < 0 || PhotoIndex>=playerData.PhotoList.Count)
                {
                    ErrorStr = "该照片不存在";
                    return false;
                }
                PhotoData photoData = playerData.PhotoList[PhotoIndex];
                if(!photoData.CanUse)
                {
                    ErrorStr = "该照片未审核通过";
                    return false;
                }
                playerData.HeadPhoto = photoData.PhotoStr;
            }
            return true;
        }
        /// <summary>
        /// 机器升级
        /// </summary>
        public static bool MachineLevelUp(int MachineDefID, int[] Money, Dictionary<int, MachineData> MachineDataList)
        {
            if (!MachineParser.MachineDefInfos.ContainsKey(MachineDefID))
                return false;
            MachineDef machineDef = MachineParser.MachineDefInfos[MachineDefID];
            if (!MachineDataList.ContainsKey(MachineDefID))
                return false;
            MachineData machineData = MachineDataList[MachineDefID];
            // A MaxLevel of 0 blocks every level-up.
            if (machineData.Level >= machineDef.MaxLevel)
            {
                ErrorStr = "升级角色等级满";
                return false;
            }
            // The cost is looked up for the level before the increment; a missing row gives 0,
            // which makes that step free.
            int CostMoney = MachineLevelUpParser.GetCostMoney(MachineDefID, machineData.Level);
            if (Money[0] < CostMoney)
            {
                ErrorStr = "升级角色金钱不足";
                return false;
            }
            // Only Money[0] is spent, and the caller's array changes in place: Level 3 costing 500
            // with Money[0] = 800 leaves 300 and Level 4.
            Money[0] -= CostMoney;
            machineData.Level++;
            return true;
        }
        public static bool EditQuickSkill(BagData_Skill SkillBag, List<int> QuickSkillBag, int SkillIndex, int QuickSkillIndex, bool IsDelete)
        {
            // Four quick slots exist; an index past the list's current length returns true and
            // changes nothing.
            if (QuickSkillIndex < 0 || QuickSkillIndex >= 4)
                return false;
            if (QuickSkillIndex >= QuickSkillBag.Count)
            {
                return true;
            }
            if (IsDelete)
            {
                QuickSkillBag[QuickSkillIndex] = -1;
                return true;
            }
            if (SkillIndex < 0 || SkillIndex >= SkillBag.items.Count)
                return false;
            if (QuickSkillBag[QuickSkillIndex] == SkillIndex)
                return false;
            // A skill sits in at most one slot: moving skill 5 to slot 1 in [2, -1, 5, -1] first
            // clears slot 2, giving [2, 5, -1, -1].
            int oldIndex = QuickSkillBag.IndexOf(SkillIndex);
            if (oldIndex != -1)
            {
                QuickSkillBag[oldIndex] = -1;
            }
            QuickSkillBag[QuickSkillIndex] = SkillIndex;
            return true;
        }
        /// <summary>
        /// 设置code的值，以后任何地方登陆都用这个跳转登陆
        /// </summary>
        public static void SetCode(IUserPacket pk)
        {
            // Only login request packets get the code; every other packet passes through
            // untouched.
            if (pk is PK_Login_MiteVia_SYN)
            {
                (pk as PK_Login_MiteVia_SYN).code = GlobalFunc.LoginCode;
            }
        }
        public static void RegPacket()
        {
            // Shared registrations run first. Then RegAllPack gets the game name, this assembly,
            // the range 6001 to 6039 and the PacketType enum.
            GlobalDefine.RegPacket();

            string GameName = "MiteVia";
            Assembly clientAssembly = Assembly.GetExecutingAssembly(); 
            int start = 6001;
            int end = 6039;
            Type type = typeof(Common.PacketType);
            PackTool.RegAllPack(GameName, clientAssembly, start, end, type); 
        }
}
}
