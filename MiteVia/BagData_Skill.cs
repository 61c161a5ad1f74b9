using System;
using System.Collections.Generic;
using Common;

namespace MiteVia
{
    /// <summary>
    /// Adds a skill point count to the shared skill bag.
    /// </summary>
    [Serializable]
    public class BagData_Skill : Common.BagData_Skill
    {
        /// <summary>
        /// 技能点
        /// </summary>
        public int SkillPoint = 0;

        /// <summary>
        /// The owned skills by DefId (a later entry of the same DefId wins).
        /// </summary>
        public Dictionary<int, SkillData> skillDict
        {
            get
            {
                Dictionary<int, SkillData> dict = new Dictionary<int, SkillData>();
                foreach (SkillData item in items)
                {
                    dict[item.DefId] = item;
                }
                return dict;
            }
        }

        /// <summary>
        /// Sets the level of every owned entry of the skill, e.g. one just added by AddSkill.
        /// </summary>
        public void SetSkillLevel(int DefId, int Level)
        {
            foreach (SkillData item in items)
            {
                if (item.DefId == DefId)
                {
                    item.Level = Level;
                }
            }
        }

        /// <summary>
        /// Raises an owned skill to a new level.
        /// </summary>
        public void UpdateSkillLevel(int DefId, int Level)
        {
            SetSkillLevel(DefId, Level);
        }
    }
}
