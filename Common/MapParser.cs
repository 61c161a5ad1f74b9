/*
 * Builds a static table from map name to a list of 3D points, deriving the name from the parser's
 * file name and parsing each line as comma-separated coordinate triples. GetMapPos later draws a
 * random point from the table through GlobalDefine.rand, and OnReset empties it so files can be
 * loaded again.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Common
{
    public class MapParser : ConfigParserBase
    {
        public static Dictionary<string, MapDef> Infos = new Dictionary<string, MapDef>();

        /// <summary>
        /// Returns the stored MapPos object itself, not a copy, so changing it alters the table. It
        /// returns null for an unknown map or one with no points.
        /// </summary>
        static public MapPos GetMapPos(string MapName)
        {
            if (!Infos.ContainsKey(MapName))
                return null;

            MapDef mapDef = Infos[MapName];
            if (mapDef.PosLIst.Count == 0)
                return null;

            int index = GlobalDefine.rand.Next(0, mapDef.PosLIst.Count);
            return mapDef.PosLIst[index];
        }

        public override void ReadOneLine()
        {
            MapDef info = new MapDef();
            // Drops the first five and the last four characters of szFileName, so a 20-character
            // name yields the 11 between them; names shorter than nine characters cannot be cut
            // this way.
            string szMapName = szFileName.Substring(5, szFileName.Length - 9);

            // Removing empty entries means doubled or trailing commas leave no gaps. Values are
            // consumed three at a time, so "1,2,3,4,5,6" gives two points, and a trailing one or
            // two values start a point that is never added.
            string[] values = base.ReadString().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

            MapPos pos = null;

            int index = 0;
            foreach (string curValue in values)
            {
                // Parsing with the invariant culture expects '.' as the decimal separator whatever
                // the machine's locale.
                switch (index)
                {
                    case 0:
                        {
                            pos = new MapPos();
                            pos.PosX = float.Parse(curValue, System.Globalization.CultureInfo.InvariantCulture);
                            index++;
                            break;
                        }
                    case 1:
                        {
                            pos.PosY = float.Parse(curValue, System.Globalization.CultureInfo.InvariantCulture);
                            index++;
                            break;
                        }
                    case 2:
                        {
                            pos.PosZ = float.Parse(curValue, System.Globalization.CultureInfo.InvariantCulture);
                            info.PosLIst.Add(pos);
                            index = 0;
                            break;
                        }
                }
            }

            // Only the first line of each map file is kept, until a reset clears them.
            if (Infos.ContainsKey(szMapName))
                return;

            Infos[szMapName] = info;
        }

        public override void OnReset()
        {
            Infos.Clear();
        }
    }
}
