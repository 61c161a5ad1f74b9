/*
 * Two table readers for machines. MachineParser stores one MachineDef per DefID.
 * MachineLevelUpParser builds a DefID-to-level-to-cost table, which GlobalFunc.MachineLevelUp
 * reads through GetCostMoney. Each OnReset clears its own static map.
 */
using System.Collections.Generic;
using Common;

namespace MiteVia
{
    public class MachineParser : ConfigParserBase
    {
        public static volatile Dictionary<int, MachineDef> MachineDefInfos = new Dictionary<int, MachineDef>();

        public override void ReadOneLine()
        {
            MachineDef machineDef = new MachineDef();
            machineDef.DefID = ReadNumber();
            machineDef.Name = ReadString();
            machineDef.PrefabName = ReadString();
            string TankName = ReadString();
            machineDef.Desc = ReadString();
            for (int i = 0; i < 2; i++)
            {
                machineDef.InitSkillID[i] = ReadNumber();
            }
            machineDef.MaxLevel = ReadNumber();
            machineDef.LevelUpRate = ReadFloat();
            // Duplicate DefIDs keep the first row.
            if (MachineDefInfos.ContainsKey(machineDef.DefID))
                return;
            MachineDefInfos[machineDef.DefID] = machineDef;
        }
        public override void OnReset()
        {
            MachineDefInfos.Clear();
        }
        
    }

    public class MachineLevelUpParser : ConfigParserBase
    {
        /// <summary>
        /// The outer key is the machine DefID, the inner key is the current level, and the value is
        /// the money cost of leveling up from that level.
        /// </summary>
        public static volatile Dictionary<int, Dictionary<int, int>> Infos = new Dictionary<int, Dictionary<int, int>>();
        public override void ReadOneLine()
        {
            int DefID = ReadNumber();
            int NowLevel = ReadNumber();
            int CostMoney = ReadNumber();
            // The inner map is created on a machine's first row. Later rows with the same DefID
            // and level overwrite the earlier cost, unlike the first-wins parsers.
            if(!Infos.ContainsKey(DefID))
            {
                Infos[DefID] = new Dictionary<int, int>();
            }
            Infos[DefID][NowLevel] = CostMoney;
        }
        public override void OnReset()
        {
            Infos.Clear();
        }

        public static int GetCostMoney(int MachineDefID,int Level)
        {
            // A missing machine or level yields 0, which MachineLevelUp treats as a free step.
            if (!Infos.ContainsKey(MachineDefID))
                return 0;
            Dictionary<int, int> costlist = Infos[MachineDefID];
            if (!costlist.ContainsKey(Level))
                return 0;
            return costlist[Level];
        }
    }
}
