using System;

namespace Common
{
    /// <summary>
    /// A packet that carries the index of the player's character.
    /// </summary>
    [Serializable]
    public class IRPG_Packet : IPacket
    {
        public int PlayerIndex = 0;
    }
}
