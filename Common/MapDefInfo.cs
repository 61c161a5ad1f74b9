/*
 * Serializable map definition: a map name and a list of MapPos points of three float coordinates
 * each, filled by MapParser.
 */
using System;
using System.Collections.Generic;

namespace Common
{
    public class MapPos
    {
        public float PosX = 0;
        public float PosY = 0;
        public float PosZ = 0;
    }

    [Serializable]
    public class MapDef : IData
    {
        public string MapName = "";
        public List<MapPos> PosLIst = new List<MapPos>();
    }
}
