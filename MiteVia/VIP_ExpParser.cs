/*
 * Level tables for VIP and PVP progression. Each is stored in a static map keyed by level, the
 * first row for a level is kept, and OnReset clears the map.
 */
using System.Collections.Generic;
using Common;

namespace MiteVia
{
    public class VIP_ExpParser : ConfigParserBase
    {
        /// <summary>
        /// Values are VIP_ExpDef objects stored as ExpDef, so reading the VIP perk fields needs a
        /// cast; VIP_Data.AddExp uses only maxExp.
        /// </summary>
        public static volatile Dictionary<int, ExpDef> VIP_ExpDefInfos = new Dictionary<int, ExpDef>();

        public override void ReadOneLine()
        {
            VIP_ExpDef expDef = new VIP_ExpDef();
            expDef.level = ReadNumber();
            // maxExp is read as a float; VIP_Data.AddExp truncates it to an int when subtracting.
            expDef.maxExp = ReadFloat();
            expDef.ShopCheapNum = ReadNumber();
            expDef.ItemGridNum = ReadNumber();
            expDef.ProtectedTime = ReadNumber();
            expDef.FreeResetNum = ReadNumber();
            expDef.Money_1_AddRate = ReadNumber();
            expDef.GiveItemDefID = ReadNumber();
            expDef.Desc = ReadString();
            if (VIP_ExpDefInfos.ContainsKey(expDef.level))
                return;
            VIP_ExpDefInfos[expDef.level] = expDef;
        }
        public override void OnReset()
        {
            VIP_ExpDefInfos.Clear();
        }

    }
    public class PVP_ExpParser : ConfigParserBase
    {
        public static volatile Dictionary<int, ExpDef> ExpDefInfos = new Dictionary<int, ExpDef>();
        public override void ReadOneLine()
        {
            PVP_ExpDef expDef = new PVP_ExpDef();
            expDef.level = ReadNumber();
            // PVP rows put the name between level and maxExp.
            expDef.PVPName = ReadString();
            expDef.maxExp = ReadFloat();
            if (ExpDefInfos.ContainsKey(expDef.level))
                return;
            ExpDefInfos[expDef.level] = expDef;
        }
        public override void OnReset()
        {
            ExpDefInfos.Clear();
        }


    }


    
}
