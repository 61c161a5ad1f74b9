/*
 * Serializable definition of a playable machine: identity, texts, prefab, starting skill IDs,
 * level cap and per-level rate, filled by MachineParser.
 */
using System;
using Common;

namespace MiteVia
{
    [Serializable]//主角定义表
    public class MachineDef : IData
    {
        public int DefID = 0;                                                //机器ID
        public string Name = "";                                                 //名称
        public string Desc = "";                                                 //描述
        public string PrefabName = "";                                           //形象 Prefab
        /// <summary>
        /// There are six slots, but MachineParser fills only the first two; the rest stay 0.
        /// </summary>
        public int[] InitSkillID = new int[6];                       //初始化获得技能
        public int MaxLevel = 0;                                        //最大等级
        public float LevelUpRate = 0f;                                    //等级上升增加属性  几率  %1
              
    }
}
