/*
 * Reads battle table rows into BattleDef objects and stores them in the static BattleDefInfos map,
 * keyed by BattleDefID. OnReset empties the map before a reload.
 */
using System.Collections.Generic;
using Common;

namespace MiteVia
{
    public class BattleParser : ConfigParserBase
    {
        public static Dictionary<int, BattleDef> BattleDefInfos = new Dictionary<int, BattleDef>();

        public override void ReadOneLine()
        {
            BattleDef battleDef = new BattleDef();
            battleDef.BattleDefID = ReadNumber();
            battleDef.NextBattleDefID = ReadNumber();
            battleDef.MapName = ReadString();
            battleDef.BattleName = ReadString();
            battleDef.Desc = ReadString();
            battleDef.CreatePrefabName = ReadString();
            // Only 1 marks the battle as a stage; any other value clears the flag.
            int isItem = ReadNumber();
            if (isItem == 1) battleDef.IsItem = true; else battleDef.IsItem = false;
            battleDef.LimitEatItemNum = ReadNumber();
            battleDef.LimitEatPlayerNum = ReadNumber();
            battleDef.LimitEatBallsNum = ReadNumber();
            battleDef.LimitUseSplitNum = ReadNumber();
            battleDef.LimitUseSkillDefID = ReadNumber();
            battleDef.LimitUseSkillNum = ReadNumber();
            battleDef.AddMoney_1 = ReadNumber();

            // Each row gives two item ID and count pairs, and each pair becomes a list entry even
            // when its ID is zero.
            for (int i = 0; i < 2; i++)
            {
                ItemArrayDef itemArrayDef = new ItemArrayDef();
                itemArrayDef.ItemID = ReadNumber();
                itemArrayDef.ItemNum = ReadNumber();
                battleDef.GiveItemList.Add(itemArrayDef);
            }
            battleDef.CostTime = ReadNumber();
            // A repeated BattleDefID keeps the first definition; the later row is still read in
            // full before it is dropped.
            if (BattleDefInfos.ContainsKey(battleDef.BattleDefID))
                return;
            BattleDefInfos[battleDef.BattleDefID] = battleDef;
        }

        public override void OnReset()
        {
            BattleDefInfos.Clear();
        }
    }
}
