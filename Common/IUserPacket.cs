using System;

namespace Common
{
    /// <summary>
    /// A packet sent on behalf of a player; the sender stamps userID before sending.
    /// </summary>
    [Serializable]
    public class IUserPacket : IPacket
    {
        public int userID = 0;
    }
}
