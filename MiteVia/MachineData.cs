using System;
using System.Collections.Generic;
using Common;

#if UNITY
using UnityEngine;
#else
using UnityCore;
using Network;
#endif

namespace MiteVia
{
    [Serializable]
    public class MachineData:TimeData
    {
        public int _id = 0;
        public int MachineDefID = 0;
        public string name = "";
        //等级
        public int Level = 1;
        //装备背包
        public BagDataConst_Item EquipBag = new BagDataConst_Item((int)EquipPos.EquipPosMax);
        //技能包
        public BagData_Skill SkillBag = new BagData_Skill();

        public void Copy(MachineData otherMachineData)
        {
            if (otherMachineData == null)
                return;
            base.Copy(otherMachineData);

            _id = otherMachineData._id;
            MachineDefID = otherMachineData.MachineDefID;
            name = otherMachineData.name;
            Level = otherMachineData.Level;
            SkillBag.SkillPoint = otherMachineData.SkillBag.SkillPoint;
            SkillBag.items.Clear();
            SkillBag.items.AddRange(otherMachineData.SkillBag.items);
            EquipBag = otherMachineData.EquipBag;
        }

        public int GetLevelUpMoney()
        {
            if(!MachineParser.MachineDefInfos.ContainsKey(MachineDefID))
                return 0;
            MachineDef machinedef = MachineParser.MachineDefInfos[MachineDefID];
            return (int)(Level * (Level - 0.9f)* 25 * machinedef.LevelUpRate);
        }
    }
}
