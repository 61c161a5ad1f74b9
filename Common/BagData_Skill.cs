/*
 * Keeps a serializable list of skill records and answers lookups and edits by definition id.
 * IsHaveCalc reads an id as a base in the hundreds plus a level in the last two digits; the other
 * methods compare ids exactly and act only on the first match.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

namespace Common
{
    /// <summary>
    /// 背包 数据
    /// </summary>
    [System.Serializable]
    public class BagData_Skill : IData
    {
        // 技能列表
        public List<SkillData> items = new List<SkillData>();
	
 
        public BagData_Skill()
        {
        }

        public bool IsHaveCalc(int SkillDefId)
        {
            int SkillDefIdBase;
            int level;
            foreach (SkillData item in items)
            {
                // For DefId 1203 the base is 1200 and the level is 3, so queries 1201 to 1203
                // match; 1200, 1204 and any held level of 0 never do.
                SkillDefIdBase = item.DefId / 100 * 100;
                level = item.DefId % 100;
                for (int i = level; i > 0; i--)
                {
                    if (SkillDefId == SkillDefIdBase + i)
                    {
                        return true;
                    }
                }
            }
            return false;
        }



        public bool IsHave(int SkillDefId)
        {
            foreach (SkillData item in items)
            {
                if (SkillDefId == item.DefId)
                {
                    return true;
                }
            }
            return false;
        }


        /// <summary>
        /// Appends without checking for an existing id, so duplicates are possible; it always
        /// returns true.
        /// </summary>
        public bool AddSkill(int SkillDefId)
        {
            SkillData SkillAdd = new SkillData();
            SkillAdd.DefId = SkillDefId;
            items.Add(SkillAdd);
            return true;
        }

        public bool DelSkillByCode(int DefId)
        {
            foreach (SkillData item in items)
            {
                if (item.DefId == DefId)
                {
                    // Removing during the foreach is only sound because the return follows at
                    // once, ending enumeration.
                    items.Remove(item);
                    return true;
                }
            }
            return false;
        }

        public bool ChangeSkillCode(int DefId, int newDefID)
        {
            foreach (SkillData item in items)
            {
                if (item.DefId == DefId)
                {
                    item.DefId = newDefID;
                    return true;
                }
            }
            return false;
        }


    }
}
