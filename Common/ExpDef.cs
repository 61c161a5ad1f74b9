/*
 * Serializable config row pairing a level with a float maximum experience.
 */
using System;

namespace Common
{
    [Serializable]
    public class ExpDef : IData
    {
        public int level = 0;
        public float maxExp = 0;
    }

}
