namespace Common
{
    /// <summary>
    /// Channel of a ChatItem.
    /// </summary>
    public enum ChatChannel
    {
    }
}
