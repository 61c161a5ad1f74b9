namespace Common
{
    /// <summary>
    /// Relation of a Common.FriendData.
    /// </summary>
    public enum FriendType
    {
        GoodFriend = 0,
    }
}
