/*
 * Collects each config line as a notice string in a static list, which OnReset empties.
 * GetRandomStr picks an entry uniformly through the shared GlobalDefine.rand and expects at least
 * one line to be loaded.
 */
using System.Collections.Generic;

namespace Common
{
    public class LoadingNoticeParser : ConfigParserBase
    {
        public static List<string> LoadingNoticeDefInfos = new List<string>();

        public override void ReadOneLine()
        {
            string str = base.ReadString();

            LoadingNoticeDefInfos.Add(str);
        }

        public override void OnReset()
        {
            LoadingNoticeDefInfos.Clear();
        }

        public static string GetRandomStr()
        {
            int iRand = GlobalDefine.rand.Next(0, LoadingNoticeDefInfos.Count);
            return LoadingNoticeDefInfos[iRand];
        }
    }
}
