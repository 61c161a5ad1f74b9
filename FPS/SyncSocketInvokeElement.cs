using System;
using System.Net.Sockets;
using Common;
using System.Net;

namespace FPS
{
    /// <summary>
    /// Wraps a blocking TcpClient that sends one packet at a time and receives one length-prefixed
    /// frame per Recv call. Recv parses with GlobalFunc.Read, so GlobalFunc.RegPacket must have run
    /// first. Disconnect swaps in a new client with the same blocking mode and timeouts, and
    /// ReConnect relies on that.
    /// </summary>
    public class SyncSocketInvokeElement
    {
        protected TcpClient m_tcpClient;

        protected string m_host;
        protected int m_port;

        protected int SocketTimeOutMS
        {
            // Returns only the send timeout. The setter keeps the send and receive timeouts equal.
            get { return m_tcpClient.SendTimeout; }
            set
            {
                m_tcpClient.SendTimeout = value;
                m_tcpClient.ReceiveTimeout = value;
            }
        }

        bool m_netByteOrder;
        /// <summary>
        /// When set, Recv converts the received length from network to host order. Send does not
        /// use this flag.
        /// </summary>
        public bool NetByteOrder
        {
            get { return m_netByteOrder; }
            set { m_netByteOrder = value; }
        }

        public SyncSocketInvokeElement()
        {
            m_tcpClient = new TcpClient();
            m_tcpClient.Client.Blocking = true;
            SocketTimeOutMS = GlobalFunc.SocketTimeOutMS;

            m_recvBuffer = new DynamicBufferManager(GlobalFunc.ReceiveBufferSize);
            // Both buffers start at GlobalFunc.ReceiveBufferSize.
            m_sendBuffer = new DynamicBufferManager(GlobalFunc.ReceiveBufferSize);
        }

        public bool ReConnect()
        {
            // ReConnect uses the host and port of the last successful Connect. Before any, m_host
            // is null, TcpClient.Connect throws, and this returns false.
            if (m_tcpClient.Connected) return true;

            if (!m_tcpClient.Connected)
            {
                try
                {
                    // A dropped TcpClient cannot be connected again, so it is replaced first.
                    Disconnect();
                    Connect(m_host, m_port);
                    return true;
                }
                catch (System.Exception)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Runs the same steps as ReConnect.
        /// </summary>
        public bool ReConnectAndLogin()
        {
            if (m_tcpClient.Connected)
            {
                return true;
            }

            if (!m_tcpClient.Connected)
            {
                try
                {
                    Disconnect();
                    Connect(m_host, m_port);

                    return true;
                }
                catch (System.Exception)
                {
                    return false;
                }
            }
            return true;
        }

        public void Connect(string host,int port)
        {
            m_tcpClient.Connect(host, port);
            // Host and port are stored only after the connect succeeds, so a failed attempt keeps
            // the previous target for ReConnect.
            m_host = host;
            m_port = port;
        }

        public void Disconnect()
        {
            m_tcpClient.Close();
            // The new client gets the blocking flag and the timeouts that the constructor set.
            m_tcpClient = new TcpClient();
            m_tcpClient.Client.Blocking = true;
            SocketTimeOutMS = GlobalFunc.SocketTimeOutMS;
        }

        /// <summary>
        /// Raw receive scratch space of ReceiveBufferSize bytes. It holds the length prefix and
        /// then the body in turn, so its size caps the body that Recv accepts.
        /// </summary>
        byte[] Buffer = new byte[GlobalFunc.ReceiveBufferSize];

        protected DynamicBufferManager m_recvBuffer;
        protected DynamicBufferManager m_sendBuffer;

        public void Send(IMapPacket packet)
        {
            // Clearing first means only this packet's frame is sent, taken as the first DataCount
            // bytes of the backing array.
            m_sendBuffer.Clear();
            m_sendBuffer.Write(packet);

            m_tcpClient.Client.Send(m_sendBuffer.mem.GetBuffer(), 0, m_sendBuffer.DataCount, SocketFlags.None);
        }

        /// <summary>
        /// 从TCP流中读取一个包
        /// </summary>
        public void Recv()
        {
            // With no client or no connection, Recv returns without reading.
            if (m_tcpClient == null) return;
            if (!m_tcpClient.Connected) return;

            // The four byte length prefix is read first, looping as the body does, and then
            // rewound so the reader can parse it as an int.
            int head = 0;
            while (head < 4)
            {
                int count = m_tcpClient.Client.Receive(Buffer, head, 4 - head, SocketFlags.None);
                // Receive returns 0 once the peer has closed; Recv then returns and drops the
                // partial header.
                if (count <= 0) return;
                head += count;
            }
            m_recvBuffer.Clear();
            m_recvBuffer.RecvBufferFunc(Buffer, 0, 4);
            // The position moves back four so that ReadInt32 reads the header bytes just passed
            // in.
            m_recvBuffer.mem.Position -= 4;
            int len = m_recvBuffer.reader.ReadInt32();
            if (NetByteOrder) len = IPAddress.NetworkToHostOrder(len);
            // len counts its own four bytes, so anything under 4 cannot be a frame and is skipped.
            if (len < 4) return;

            // Example: len 16 leaves needlen at 12 body bytes. A len above Buffer.Length + 4
            // (10244 by default) throws.
            int needlen = len - 4;
            if (needlen < 0 || needlen > Buffer.Length)
                throw new PacketExecption("包解析错误！");
            int received = 0;
            // Receive may return fewer bytes than requested, so the loop continues until all
            // needlen bytes have arrived or the peer closes.
            while (received < needlen)
            {
                int count = m_tcpClient.Client.Receive(Buffer, received, needlen - received, SocketFlags.None);
                if (count <= 0) return;
                received += count;
            }
            // After ReadInt32 the stream position is back at 4. The body is passed in there, and
            // GlobalFunc.Read looks for the type at that same position.
            m_recvBuffer.RecvBufferFunc(Buffer, 0, needlen);

            IMapPacket packet = GlobalFunc.Read(m_recvBuffer.reader);
            // Each Recv call parses and dispatches at most one packet.
            ProcessPacket(packet);
        }

        /// <summary>
        /// 处理一个包
        /// 用户覆盖
        /// 只需将packet干掉 PeerLink自动干掉packet
        /// </summary>
        public virtual bool ProcessPacket(IMapPacket packet)
        {
            // The base version does nothing and returns true; subclasses override it to act on
            // received packets.
            return true;
        }
    }
}
