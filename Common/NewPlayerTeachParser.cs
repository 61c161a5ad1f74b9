using System.Collections.Generic;

namespace Common
{
    /// <summary>
    /// Reads the tutorial steps: id, NextID, JumpID, SendID, Limit_Level, FuncName, NeedLock (1 =
    /// true); the first row of an id is kept.
    /// </summary>
    public class NewPlayerTeachParser : ConfigParserBase
    {
        public static Dictionary<int, NewPlayerTeachDef> NewPlayerTeachDefInfos = new Dictionary<int, NewPlayerTeachDef>();

        public override void ReadOneLine()
        {
            int id = ReadNumber();
            NewPlayerTeachDef def = new NewPlayerTeachDef();
            def.NextID = ReadNumber();
            def.JumpID = ReadNumber();
            def.SendID = ReadNumber();
            def.Limit_Level = ReadNumber();
            def.FuncName = ReadString();
            def.NeedLock = ReadNumber() == 1;
            if (NewPlayerTeachDefInfos.ContainsKey(id))
                return;
            NewPlayerTeachDefInfos[id] = def;
        }

        public override void OnReset()
        {
            NewPlayerTeachDefInfos.Clear();
        }
    }
}
