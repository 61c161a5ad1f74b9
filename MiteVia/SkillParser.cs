using System.Collections.Generic;
using Common;

namespace MiteVia
{
    /// <summary>
    /// Reads skill rows; the ID column is used only as the key.
    /// </summary>
    public class SkillParser : ConfigParserBase
    {
        public static volatile Dictionary<int, SkillDef> SkillDefInfos = new Dictionary<int, SkillDef>();

        /// <summary>
        /// Scene name of the online PVE battle.
        /// </summary>
        public const string WJZC_MiteVia_OnLinePVE = "MiteVia_OnLinePVE";
        /// <summary>
        /// Skill ids are a slot base plus a skill number: base row 4000N, its per-level row 5000N
        /// (Item_N reads the same pair).
        /// </summary>
        public static int WJZC_Skill_Slot1 = 40000;
        public static int WJZC_Skill_Slot1_Level = 50000;
        public static int WJZC_Skill_Slot1_SpeedUp_1 = 2;
        public static int WJZC_Skill_Slot1_KillSpeed_1 = 3;

        public override void ReadOneLine()
        {
            SkillDef skillDef = new SkillDef();
            int index = ReadNumber();
            skillDef.Name = ReadString();
            skillDef.ImageName = ReadString();
            skillDef.SkillType = ReadString();
            // Read and discarded to keep the columns aligned.
            string AttackType = ReadString();
            skillDef.Desc = ReadString();
            skillDef.CostPoint = ReadNumber();
            skillDef.MaxLevel = ReadNumber();
            skillDef.SkillTime = ReadFloat();
            skillDef.SkillValue = ReadFloat();
            skillDef.SkillTimeAdd = ReadFloat();
            skillDef.SkillValueAdd = ReadFloat();
            // The first definition with an index wins.
            if (SkillDefInfos.ContainsKey(index))
                return;
            SkillDefInfos[index] = skillDef;
        }
        public override void OnReset()
        {
            SkillDefInfos.Clear();
        }

        
    }
}
