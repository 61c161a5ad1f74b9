/*
 * Serializable skill definition filled by SkillParser. SkillParser keys it by a leading row number
 * that is not kept in the object, and reads the four float fields with ReadFloat in declaration
 * order.
 */
using System;
using Common;

namespace MiteVia
{
    [Serializable]//技能表
    public class SkillDef : IData
    {
        public string Name = "";                                                  //名字
        public string ImageName = "";                                                  //ICON
        /// <summary>
        /// Held as a string straight from the table, not as an enum.
        /// </summary>
        public string SkillType = "";                                        //效果类型
        public string Desc = "";                                //技能描述
        public int CostPoint = 0;                                            //每次消耗点数
        public int MaxLevel = 0;                                            //最大等级
        public float SkillTime = 0.0f;                                           //技能持续时间 s秒
        public float SkillValue = 0.0f;                                           //技能特殊数值
        public float SkillTimeAdd = 0.0f;                                           //技能持续时间 s秒升级
        public float SkillValueAdd = 0.0f;                                           //技能特殊数值升级
    }
}
