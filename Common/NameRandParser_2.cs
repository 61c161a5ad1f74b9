/*
 * Appends each config line to NameRandParser.NameRandInfos_2, the part added for Sex_Man; OnReset
 * clears that list.
 */
namespace Common
{
    public class NameRandParser_2 : ConfigParserBase
    {
        public override void ReadOneLine()
        {
            string str = base.ReadString();

            NameRandParser.NameRandInfos_2.Add(str);
        }

        public override void OnReset()
        {
            NameRandParser.NameRandInfos_2.Clear();
        }
    }
}
