namespace Common
{
    /// <summary>
    /// Kind of an NpcDef.
    /// </summary>
    public enum NpcType
    {
        NullType = 0,
    }
}
