namespace Common
{
    /// <summary>
    /// Fills the female suffix list that NameRandParser draws from.
    /// </summary>
    public class NameRandParser_3 : ConfigParserBase
    {
        public override void ReadOneLine()
        {
            string str = base.ReadString();

            NameRandParser.NameRandInfos_3.Add(str);
        }

        public override void OnReset()
        {
            NameRandParser.NameRandInfos_3.Clear();
        }
    }
}
