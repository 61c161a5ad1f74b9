/*
 * Nonblocking TCP client link that carries packets encoded by factory. Connect resolves the host
 * and starts an asynchronous connect whose result sets Connected and raises OnConnectSuccess or
 * OnConnectFail. Send encodes a packet into SendBuffer through Writer and pushes it out in a loop;
 * Poll receives into RecvBuffer when data waits and hands each decoded packet to OnRecv.
 * HaveBreak, checked first by Send, Poll, PollState and Disconnect, turns a dropped socket into
 * one OnDisconnect.
 */
using Common;
using System;
using System.Text;
using System.Net;
using System.Net.Sockets;
using System.Net.NetworkInformation;
using System.IO;

namespace FPS
{
    // 不受Unity和.NET版本影响的代码
    // 当然unity里面的不能用/提示无法解析的代码就不能放这里了
    public class PeerLinkNB : IPeerLink
    {
        public Socket socket;

        public object owner;

        private byte[] SendBuffer;

        private byte[] RecvBuffer;

        private MemoryStream SendStream;

        private MemoryStream RecvStream;

        private BinaryReader Reader;

        private BinaryWriter Writer;

        /// <summary>
        /// Bytes already held in RecvBuffer; the next receive writes at this offset, and
        /// factory.Next gets it by reference.
        /// </summary>
        private int Cursor;

        /// <summary>
        /// 80 KB (81920 bytes) by default and replaced by the constructor; it sizes both buffers
        /// and the socket's OS buffers.
        /// </summary>
        public int BufferSize = 1024 * 80;
        public PeerLinkNB(int bufferSize)
        {
            BufferSize = bufferSize;
        }
        /// <summary>
        /// Buffers and the read cursor are recreated on every Connect. The call returns at once, and the result arrives
        /// through e_Connected.
        /// </summary>
        public override void Connect(string hostNameOrAddress, int port)
        {
            SocketAsyncEventArgs socketEventArgs = new SocketAsyncEventArgs();

            SendBuffer = new byte[BufferSize];
            RecvBuffer = new byte[BufferSize];
            Cursor = 0;
            // Only the first resolved address is used and its family picks the socket's; an empty
            // result throws here.
            var ip = Dns.GetHostAddresses(hostNameOrAddress)[0];
            SendStream = new MemoryStream(SendBuffer);// 尝试过putsStream，似乎没有性能差别
            RecvStream = new MemoryStream(RecvBuffer);
            Reader = new BinaryReader(RecvStream, Encoding.UTF8);
            Writer = new BinaryWriter(SendStream, Encoding.UTF8);

            socket = new Socket(ip.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
            socket.NoDelay = true;

            // 使用IOCP形式的API，以便在IL2CPP平台Work
            // 确实会影响性能，不使用IOCP在Android平台只能收发3~4次就卡住

            socket.ReceiveBufferSize = BufferSize;
            socket.SendBufferSize = BufferSize;
            IPEndPoint remoteEP = new IPEndPoint(ip, port);
            socketEventArgs.Completed += new EventHandler<SocketAsyncEventArgs>(e_Connected);
            socketEventArgs.RemoteEndPoint = remoteEP;
            socketEventArgs.UserToken = socket;
            // A connect that completes at once raises no Completed event, so e_Connected is called here.
            if (!socket.ConnectAsync(socketEventArgs))
                e_Connected(socket, socketEventArgs);

        }

        //判断在Blocking模式的时候，连接是否正常
        bool IsSocketConnectedBlocking()
        {
            //This is how you can determine whether a socket is still connected.
            bool blockingState = socket.Blocking;
            try
            {
                // A zero-byte send probes without transmitting data; finally restores the original
                // blocking mode whatever happens.
                byte[] tmp = new byte[1];
                socket.Blocking = false;
                socket.Send(tmp, 0, SocketFlags.None);
                return true;
            }
            catch (SocketException e)
            {
                // 产生 10035 == WSAEWOULDBLOCK 错误，说明被阻止了，但是还是连接的
                if (e.NativeErrorCode.Equals((int)SocketError.WouldBlock))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            finally
            {
                socket.Blocking = blockingState;
            }
        }

        //判断在No Blocking模式的时候，连接是否正常
        bool IsSocketConnectedNonBlocking()
        {
            if (socket == null)
            {
                return false;
            }
            // Poll waits up to 1000 microseconds; readable with nothing available means the peer
            // closed, and that or socket.Connected false counts as disconnected.
            return !((socket.Poll(1000, SelectMode.SelectRead) && (socket.Available == 0)) || !socket.Connected);
        }


        public override void Disconnect()
        {
			// A drop found here has already cleared Connected and raised OnDisconnect.
			if (HaveBreak ()) {
                return;
			}
            if (socket == null)
            {
                return;
            }
            if (!socket.Connected)
            {
                return;
            }
            socket.Disconnect(false);
            Connected = false;
        }

        void e_Connected(object sender, SocketAsyncEventArgs e)
        {
            // When ConnectAsync completes asynchronously this runs on a thread-pool I/O thread, so
            // these callbacks may fire off the caller's thread.
            if (e.SocketError == SocketError.Success)
            {
                socket.Blocking = false;
                Connected = true;
                if (OnConnectSuccess != null)
                {
                    OnConnectSuccess(this, null);
                }
            }
            else
            {
                if (OnConnectFail != null)
                {
                    OnConnectFail(this, null);
                }
            }

        }

        /// <summary>
        /// 断线检测
        /// </summary>
        /// <returns></returns>
        public bool HaveBreak()
        {

            // A break needs this object to still mark Connected while socket.Connected is false;
            // both branches then clear Connected and raise OnDisconnect, so it fires once per
            // drop.
            if (Connected)
            {
                if (!socket.Connected)
                {
                    if (!IsSocketConnectedNonBlocking())
                    {
                        Connected = false;
                        if (OnDisconnect != null)
                        {
                            OnDisconnect(this, null);
                        }

                        return true;
                    }
                    else
                    {
                        Connected = false;
                        if (OnDisconnect != null)
                        {
                            OnDisconnect(this, null);
                        }

                        return true;
                    }
                }
            }
            return false;
        }

        public override void Send(IMapPacket packet)
        {
            if (socket == null)
            {
                return;
            }
            if (!socket.Connected)
            {
                return;
            }
			if (HaveBreak ()) {
                
                return;
            }

            if (SendStream == null)
            {
                return;
            }
            // Each packet is encoded from the start of SendBuffer, overwriting the last, and
            // factory.Write returns its byte count.
            SendStream.Position = 0;
            int finalSize = factory.Write(Writer, packet);
            int index = 0;
            while (index < finalSize)
            {
                try
                {
                    // Partial sends advance index: with finalSize 300 and a first return of 200,
                    // the next call sends the last 100 from offset 200.
                    index += socket.Send(SendBuffer, index, finalSize - index, SocketFlags.None);

                }
                catch (SocketException ex)
                {
                    if (ex.ErrorCode == (int)SocketError.WouldBlock) // 尝试继续发送
                    {

                    }
                    // Any SocketException, WouldBlock or not, leads to a 1 ms sleep and a retry;
                    // the loop ends only when all bytes are out or HaveBreak reports a drop.
                    System.Threading.Thread.Sleep(1);
                }
				if (HaveBreak ()) {
                    return;
				}
            }
        }

        public override void PollState()
        {
			if (HaveBreak ()) {
                return;
			}
            {
                // The zero-byte send refreshes socket.Connected so that HaveBreak can notice a
                // drop; before a connect there is nothing to probe, and a failed probe is a break.
                if (socket == null) return;
                try
                {
                    socket.Send(SendBuffer, 0, SocketFlags.None);
                }
                catch (SocketException)
                {
                    // The failed probe counts as a break only if socket.Connected has turned false
                    // by then.
                    HaveBreak();
                }
            }
        }

        void Recv()
        {
            int received = 0;
            if ((received = socket.Receive(RecvBuffer, Cursor, BufferSize - Cursor, SocketFlags.None)) > 0)
            {
                IMapPacket packet = null;
                // With Cursor 40 and 100 bytes received, valid data ends at 140; Next is called
                // until it returns null, and OnRecv runs synchronously on the polling thread.
                int finalSize = Cursor + received;
                while ((packet = factory.Next(Reader, finalSize, ref Cursor)) != null)
                {
                    if (OnRecv != null)
                    {
                        OnRecv(this, packet);
                    }
                }
            }
        }



        public override void Poll()
        {
			if (HaveBreak ()) {
                return;
			}
            // Recv runs only when bytes wait, so the nonblocking Receive does not hit WouldBlock
            // on an empty socket.
            if (socket.Available > 0)
            {
                Recv();
            }
        }
    }
}
