using System;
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
    }
}
