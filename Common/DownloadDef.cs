/*
 * Serializable row holding one MD5 string, keyed by file name in DownloadParser.
 */
using System;

namespace Common
{
    [Serializable]
    public class DownloadDef : IData
    {
        public string MD5_Code = "";
    }
}
