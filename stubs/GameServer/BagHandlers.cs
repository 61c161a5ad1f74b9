// Stands in for the game's server: the bag, machines and quick skills. The client changes these
// locally through MiteVia.GlobalFunc; the server runs the same rules on its copy.
using System.Collections.Generic;
using Common;
using MiteVia;

namespace GameServer
{
    public static class BagHandlers
    {
        public static void Reg()
        {
            HttpChannel.On<PK_ItemEquip_MiteVia_CMD>(ItemEquip);
            HttpChannel.On<PK_ItemUse_MiteVia_CMD>(ItemUse);
            HttpChannel.On<PK_EditMachine_MiteVia_CMD>(EditMachine);
            HttpChannel.On<PK_EditQuickSkill_MiteVia_CMD>(EditQuickSkill);
            HttpChannel.On<PK_MachineLevelUp_MiteVia_CMD>(MachineLevelUp);
        }

        /// <summary>A machine as the client builds one: its id is its definition id, level 1.</summary>
        public static MachineData NewMachine(int machineDefId)
        {
            MachineData machine = new MachineData();
            machine._id = machineDefId;
            machine.MachineDefID = machineDefId;
            machine.name = MachineParser.MachineDefInfos[machineDefId].Name;
            machine.Level = 1;
            return machine;
        }

        /// <summary>The client equipped or took off already; no answer unless the server's copy refuses.</summary>
        static void ItemEquip(PK_ItemEquip_MiteVia_CMD pk, Reply reply)
        {
            if (!GlobalFunc.EquipItem(reply.Me, pk.MachineDefID, pk.ItemIndex, pk.UnEquipPos))
                reply.Error("装备失败");
        }

        /// <summary>Using an item spends one of its kind.</summary>
        static void ItemUse(PK_ItemUse_MiteVia_CMD pk, Reply reply)
        {
            BagData_Item bag = reply.Me.InventoryBag;
            if (pk.ItemIndex < 0 || pk.ItemIndex >= bag.items.Count)
            {
                reply.Error("该物品不存在");
                return;
            }
            int itemDefId = bag.items[pk.ItemIndex].DefId;
            bag.DelItemByCode(itemDefId, 1);
            reply.Add(new PK_ItemLose_MiteVia_CMD { ItemList = new List<ItemArrayDef> { new ItemArrayDef { ItemID = itemDefId, ItemNum = 1 } } });
        }

        static void EditMachine(PK_EditMachine_MiteVia_CMD pk, Reply reply)
        {
            if (!reply.Me.MachineDataList.ContainsKey(pk.EditMachineDefID))
            {
                reply.Error("未拥有该角色");
                return;
            }
            reply.Me.UseMachineDefID = pk.EditMachineDefID;
            reply.Add(new PK_EditMachine_MiteVia_CMD { EditMachineDefID = pk.EditMachineDefID });
        }

        /// <summary>The echo makes the client run the same edit on its copy.</summary>
        static void EditQuickSkill(PK_EditQuickSkill_MiteVia_CMD pk, Reply reply)
        {
            if (!GlobalFunc.EditQuickSkill(reply.Me.SkillBag, reply.Me.QuickSkillBag, pk.SkillIndex, pk.QuickSkillIndex, pk.IsDelete))
            {
                reply.Error("技能设置失败");
                return;
            }
            reply.Add(new PK_EditQuickSkill_MiteVia_CMD { IsDelete = pk.IsDelete, SkillIndex = pk.SkillIndex, QuickSkillIndex = pk.QuickSkillIndex });
        }

        /// <summary>
        /// The echo makes the client level up its copy, which takes the gold itself, so no
        /// MoneyChange goes with it.
        /// </summary>
        static void MachineLevelUp(PK_MachineLevelUp_MiteVia_CMD pk, Reply reply)
        {
            if (!GlobalFunc.MachineLevelUp(pk.MachineDefID, reply.Me.Money, reply.Me.MachineDataList))
            {
                reply.Error("升级失败");
                return;
            }
            reply.Add(new PK_MachineLevelUp_MiteVia_CMD { MachineDefID = pk.MachineDefID });
        }
    }
}
