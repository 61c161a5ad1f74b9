using System.Collections.Generic;

namespace Common
{
    /// <summary>
    /// UI texts by language: each row is the source text (the key, as labels and tables hold it),
    /// then its text in each StringInfoType, in the enum's order.
    /// </summary>
    public class StringInfoParser : ConfigParserBase
    {
        public static Dictionary<string, string[]> StringInfoDefInfos = new Dictionary<string, string[]>();

        public override void ReadOneLine()
        {
            string key = ReadString();
            string[] texts = new string[2];
            texts[(int)StringInfoType.Chinese] = ReadString();
            texts[(int)StringInfoType.Japanese] = ReadString();
            if (StringInfoDefInfos.ContainsKey(key))
                return;
            StringInfoDefInfos[key] = texts;
        }

        public override void OnReset()
        {
            StringInfoDefInfos.Clear();
        }

        /// <summary>
        /// The text of key in the language type; key itself when no row has it.
        /// </summary>
        public static string GetString(string key, StringInfoType type)
        {
            string[] texts;
            if (!StringInfoDefInfos.TryGetValue(key, out texts))
                return key;
            return texts[(int)type];
        }
    }
}
