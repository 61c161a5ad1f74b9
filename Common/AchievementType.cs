namespace Common
{
    /// <summary>
    /// Kind of an achievement; EveryDay ones are cleared each day.
    /// </summary>
    public enum AchievementType
    {
        None = 0,
        EveryDay = 1,
    }
}
