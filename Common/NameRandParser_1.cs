/*
 * Appends each config line to NameRandParser.NameRandInfos_1, the first part of generated names;
 * OnReset clears that list.
 */
namespace Common
{
    public class NameRandParser_1 : ConfigParserBase
    {
        public override void ReadOneLine()
        {
            string str = base.ReadString();

            NameRandParser.NameRandInfos_1.Add(str);
        }

        public override void OnReset()
        {
            NameRandParser.NameRandInfos_1.Clear();
        }
    }
}
