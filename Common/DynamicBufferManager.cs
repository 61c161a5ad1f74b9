using System.IO;
using System.Text;

namespace Common
{
    /// <summary>
    /// A growing byte buffer for the blocking TCP client: received bytes are appended to mem, and
    /// Write puts one framed packet (int length including itself, short type, body) into it.
    /// </summary>
    public class DynamicBufferManager
    {
        public MemoryStream mem;
        public BinaryReader reader;
        BinaryWriter writer;

        /// <summary>
        /// Number of valid bytes in mem.
        /// </summary>
        public int DataCount
        {
            get { return (int)mem.Length; }
        }

        public DynamicBufferManager(int size)
        {
            mem = new MemoryStream(size);
            reader = new BinaryReader(mem, Encoding.UTF8);
            writer = new BinaryWriter(mem, Encoding.UTF8);
        }

        public void Clear()
        {
            mem.SetLength(0);
            mem.Position = 0;
        }

        /// <summary>
        /// Appends count bytes of buffer and leaves the position after them.
        /// </summary>
        public void RecvBufferFunc(byte[] buffer, int offset, int count)
        {
            mem.Position = mem.Length;
            mem.Write(buffer, offset, count);
        }

        public void Write(IMapPacket packet)
        {
            int startPos = (int)mem.Position;
            writer.Write(0);
            writer.Write(packet.type);
            packet.Write(writer);
            int endPos = (int)mem.Position;
            mem.Position = startPos;
            writer.Write(endPos - startPos);
            mem.Position = endPos;
        }
    }
}
