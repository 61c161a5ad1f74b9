/*
 * Reads each config line as a file name followed by an MD5 string into the static DownloadDefInfos
 * map. Both strings are read before the duplicate check, so a repeated name still consumes its
 * line, while the first entry is kept.
 */
using System.Collections.Generic;

namespace Common
{
    public class DownloadParser : ConfigParserBase
    {
        public static Dictionary<string, DownloadDef> DownloadDefInfos = new Dictionary<string, DownloadDef>();

        public override void ReadOneLine()
        {
            string szFileName = base.ReadString();

            DownloadDef newDef = new DownloadDef();
            newDef.MD5_Code = base.ReadString();

            if (DownloadDefInfos.ContainsKey(szFileName))
                return;

            DownloadDefInfos[szFileName] = newDef;
        }
    }
}
