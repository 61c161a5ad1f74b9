/*
 * Abstract base for a network peer. Subclasses implement connecting, disconnecting, sending and
 * polling, and report through the public delegate fields for connect success, connect failure,
 * disconnect, received packets and log text. Each link gets its own PacketFactory instance for
 * framing.
 */
using System.Net.Sockets;
using Common;
using System.Security.Cryptography;

namespace FPS
{
    public abstract class IPeerLink
    {
        #region 通知处理
        public delegate void LogHandle(IPeerLink sender, string text);

        public delegate void NetEventHandle(IPeerLink sender, IMapPacket packet);

        //确认连接成功
        public NetEventHandle OnConnectSuccess;
        //确认连接失败
        public NetEventHandle OnConnectFail;
        //断开连接
        public NetEventHandle OnDisconnect;
        //接收后包
        public NetEventHandle OnRecv;
        //记录ERROR
        public LogHandle OnLog;
        #endregion

        public abstract void Connect(string hostNameOrAddress, int port);
        //断开连接
        public abstract void Disconnect();
        //发包
        public abstract void Send(IMapPacket packet);

        public bool Connected = false;

        public IPacketFactory factory = new PacketFactory();

        //查询状态并通知处理包 仅供同步的类型调用
        public abstract void PollState();
        public abstract void Poll();
    }
}
