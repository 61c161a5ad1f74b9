/*
 * Serializable config row holding a single GemItemID value.
 */
using System;

namespace Common
{
    [Serializable]
    public class ItemInlayDef : IData
    {
        public int GemItemID = 0;
    }
}
