namespace Common
{
    /// <summary>
    /// Kind of the condition of an achievement.
    /// </summary>
    public enum AchievementLimitType
    {
        NullType = 0,
    }
}
