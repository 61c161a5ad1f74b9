namespace Common
{
    /// <summary>
    /// Player sex, as PlayerData.Sex and NameRandParser.GetNewName take it.
    /// </summary>
    public enum SexType
    {
        Sex_Woman = 0,
        Sex_Man = 1,
    }
}
