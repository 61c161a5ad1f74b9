/*
 * Serializable NPC config row whose npcType defaults to NpcType.NullType.
 */
using System;

namespace Common
{
    [Serializable]
    public class NpcDef : IData
    {
        public string NpcName = "";
        public string Desc = "";
        public string ModelName = "";
        public NpcType npcType = NpcType.NullType;
    }
}
