/*
 * Serializable VIP level and experience for a player. AddExp advances the level using the maxExp
 * thresholds in VIP_ExpParser's table.
 */
using System;
using Common;
namespace MiteVia
{
    [Serializable]
    public class VIP_Data : IData
    {
        public int Level = 0;
        public int Exp = 0;
        public void ToLocalTime()
        {

        }
        public void AddExp(int AddExp)
        {
            // With no row for the current level, or a maxExp of 0, the added experience is not
            // applied at all.
            if (!VIP_ExpParser.VIP_ExpDefInfos.ContainsKey(Level))
                return;
            ExpDef expDef = VIP_ExpParser.VIP_ExpDefInfos[Level];
            if (expDef.maxExp == 0)
                return;
            Exp += AddExp;

            // Can rise several levels at once: at Level 1 with maxExp 100, Exp 50 plus 180 gives
            // 230, then 130 at Level 2 if its maxExp is 200.
            while (Exp >= expDef.maxExp)
            {
                if (expDef.maxExp == 0)
                    return;
                Exp -= (int)expDef.maxExp;
                Level++;
                if (!VIP_ExpParser.VIP_ExpDefInfos.ContainsKey(Level))
                    return;
                expDef = VIP_ExpParser.VIP_ExpDefInfos[Level];
            }
        }
    }
}
