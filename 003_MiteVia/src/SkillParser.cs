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
