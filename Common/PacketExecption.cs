using System;

namespace Common
{
    /// <summary>
    /// Thrown on a malformed or unregistered packet.
    /// </summary>
    public class PacketExecption : Exception
    {
        public PacketExecption(string msg) : base(msg)
        {
        }
    }
}
