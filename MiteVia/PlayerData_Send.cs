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
	public class PlayerData_Send:IData
    {
        //字段31
        public int _id;//玩家的ID
        public BagData_Skill SkillBag = new BagData_Skill();//技能背包
        public List<int> QuickSkillBag = new List<int>();//快捷技能背包
        public MachineData UseMachineData = new MachineData();//当前机器





    }
}
