/*
 * Serializable pair of an item ID and a count, used in SignDef's reward fields.
 */
using System;

namespace Common
{
    [Serializable]
    public class ItemArrayDef : IData
    {
        public int ItemID = 0;
        public int ItemNum = 0;
    }
}
