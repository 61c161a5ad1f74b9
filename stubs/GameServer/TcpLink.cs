// Stands in for one client connection of the game server's TCP battle channel (port 9999):
// frames are read and written by the project's own FPS.PacketFactory.
using System;
using System.IO;
using System.Net.Sockets;
using System.Text;
using Common;
using FPS;

namespace GameServer
{
    public class TcpLink
    {
        public Socket Socket;
        /// <summary>Set by Global_CMD SetUserID; 0 before.</summary>
        public int UserID;
        public string PlayerName = "";
        public Room Room;
        /// <summary>The member's own ball in Room.</summary>
        public int ActorID;
        public DateTime JoinTime;
        /// <summary>When the client's last Heart event came.</summary>
        public DateTime LastHeart;

        private readonly IPacketFactory factory = new PacketFactory();

        public TcpLink(Socket socket)
        {
            Socket = socket;
            Socket.NoDelay = true;
        }

        /// <summary>One whole frame per send, as the client's PeerLinkNB expects.</summary>
        public void Send(IMapPacket packet)
        {
            lock (this)
            {
                try
                {
                    MemoryStream ms = new MemoryStream();
                    int len = factory.Write(new BinaryWriter(ms, Encoding.UTF8), packet);
                    Socket.Send(ms.GetBuffer(), 0, len, SocketFlags.None);
                }
                catch (Exception) { }
            }
        }

        /// <summary>Reads frames until the peer closes, handing each packet to onPacket.</summary>
        public void Run(Action<TcpLink, IMapPacket> onPacket)
        {
            byte[] buffer = new byte[2048000];
            MemoryStream stream = new MemoryStream(buffer);
            BinaryReader reader = new BinaryReader(stream, Encoding.UTF8);
            int cursor = 0;
            try
            {
                int received;
                while ((received = Socket.Receive(buffer, cursor, buffer.Length - cursor, SocketFlags.None)) > 0)
                {
                    int end = cursor + received;
                    IMapPacket packet;
                    while ((packet = factory.Next(reader, end, ref cursor)) != null)
                    {
                        onPacket(this, packet);
                    }
                    // A partial frame is moved to the front; Next rewound everything if none is left.
                    int start = (int)stream.Position;
                    if (cursor != 0 && start > 0)
                    {
                        Buffer.BlockCopy(buffer, start, buffer, 0, end - start);
                        stream.Position = 0;
                        cursor = end - start;
                    }
                }
            }
            catch (Exception) { }
            try { Socket.Close(); } catch (Exception) { }
        }
    }
}
