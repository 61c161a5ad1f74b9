/*
 * Serializable config row; FuncName defaults to the string "0", not an empty string.
 */
using System;

namespace Common
{
    [Serializable]
    public class NewPlayerTeachDef : IData
    {
        public int NextID = 0;
        public int JumpID = 0;
        public int SendID = 0;
        public int Limit_Level = 0;
        public string FuncName = "0";
        public bool NeedLock = false;
    }
}
