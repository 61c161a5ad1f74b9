using System;
using System.IO;

namespace Common
{
    /// <summary>
    /// A player packet with a binary body; Read and Write must handle the same fields in the same
    /// order, and every override calls the base first.
    /// </summary>
    [Serializable]
    public abstract class IUserPacket_FPS : IUserPacket
    {
        public virtual void Read(BinaryReader reader)
        {
            userID = reader.ReadInt32();
        }

        public virtual void Write(BinaryWriter writer)
        {
            writer.Write(userID);
        }
    }
}
