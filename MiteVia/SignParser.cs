/*
 * Stores one SignDef per DayIndex in the static SignDefInfos map from table rows, keeping the
 * first row for a repeated day. OnReset empties the map.
 */
using System.Collections.Generic;
using Common;

namespace MiteVia
{
    public class SignParser : ConfigParserBase
    {
        public static volatile Dictionary<int, SignDef> SignDefInfos = new Dictionary<int, SignDef>();

        public override void ReadOneLine()
        {
            SignDef signDef = new SignDef();
            signDef.DayIndex = ReadNumber();
            signDef.RewardsType = ReadNumber();
            signDef.RewardsNum = ReadNumber();
            if (SignDefInfos.ContainsKey(signDef.DayIndex))
                return;
            SignDefInfos[signDef.DayIndex] = signDef;
        }
        public override void OnReset()
        {
            SignDefInfos.Clear();
        }
        
    }
}
