/*
 * Client networking for a multiplayer Unity game. It opens a connection through a shared
 * FPS.PeerLinkNB link, stamps each outgoing packet with the player's user ID and current room, and
 * routes each incoming packet type to a static handler registered in RegRecvFuncs. Most handlers
 * turn server messages into scene changes: they spawn, move, buff, revive and remove actors kept
 * in GameGlobal.OtherPlayerList, fill lobby and chat UI, and end rounds. Shared static state such
 * as IsMaster, JoinRoomID and Global.RoomID is written by the join and create acknowledgements and
 * read by later handlers, so those acknowledgements must arrive before in-room traffic. A second,
 * raw TcpClient path frames packets with an int length prefix and queues their dispatch on
 * ThreadHelper.actions.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
using Common;
using MiteVia;
using FPS;
using Newtonsoft.Json;
using UnityEngine;
using System.Net.Sockets;
using System.Threading;
/// <summary>
/// Web socket communication with server
/// </summary>
public static class WebSocketClient
{
    //攻击成功
    static Action onAttackSuccess;
    /// <summary>
    /// 是否可以连服务器
    /// </summary>
    public static bool IsCanConecting = false;
    /// <summary>
    /// 房主需要给服务器发信息
    /// </summary>
    public static bool IsMaster = false;
    /// <summary>
    /// Starts true and is cleared in FPS_CreateObj_CMD the first time an OtherPlayer object is
    /// spawned. Nothing in this class sets it back to true, so it stays false for the rest of the
    /// run.
    /// </summary>
    public static bool OnlyHero = true;
    /// <summary>
    /// The single link used by Send, SendByte, Close and InitWebSocket. It is built when the class
    /// is first touched, with 2048000 passed to its constructor. InitWebSocket attaches its connect
    /// and disconnect handlers later.
    /// </summary>
    public static FPS.PeerLinkNB Link = new FPS.PeerLinkNB(2048000);
    /// <summary>
    /// 房间是否结束
    /// </summary>
    public static bool IsEnd = true;
    /// <summary>
    /// Room (MapID) last joined or created, with -1 meaning none. FPS_JoinRoomRand_CMD,
    /// FPS_BattleCreate_ACK and the TeamJoin event set it. OnOpen resets it to -1 when a reconnect
    /// happens inside the team scene. LeaveRoom does not clear it.
    /// </summary>
    public static int JoinRoomID = -1;
    /// <summary>
    /// Guards InitWebSocket so the three Link handlers are assigned on the first call only, however
    /// often it is called afterwards.
    /// </summary>
    public static bool IsLoad = false;

    /// <summary>
    /// The fields from here to writer serve only the raw TcpClient path (Connect, TCPReadCallBack
    /// and SocketSend). The Link path never reads them.
    /// </summary>
    private static TcpClient tcp = null;
    private static NetworkStream workStream = null;
    /// <summary>
    /// Starts unsignalled. Connect resets it and blocks on it, and ConnectCallback sets it. This is
    /// how the completion of BeginConnect reaches the waiting thread.
    /// </summary>
    private static ManualResetEvent connectDone = new ManualResetEvent(false);
    /// <summary>
    /// Receive scratch buffer. Each completed read is copied to its start and then parsed through
    /// reader.
    /// </summary>
    private static System.IO.MemoryStream recvMem = null;
    private static System.IO.BinaryReader reader = null;
    /// <summary>
    /// Send buffer. SocketSend builds every frame here and writes the bytes of that frame straight
    /// from its backing array.
    /// </summary>
    private static System.IO.MemoryStream mem = null;
    private static System.IO.BinaryWriter writer = null;

    /// <summary>
    /// s是否能创建房间
    /// </summary>
    public static bool IsCreate = false;
    /// <summary>
    /// 初始化连接
    /// </summary>
    public static void InitWebSocket()
    {
        // The handlers are assigned with '=' rather than '+=', so a second assignment would
        // replace rather than duplicate them. IsLoad still limits the assignment to the first
        // call. Failure does nothing. Success replays login through OnOpen. Disconnect shows the
        // UI_Link interface and hides the joystick.
        if (!IsLoad)
        {
            Link.OnConnectFail = new FPS.IPeerLink.NetEventHandle(Link_OnConnectFail);
            Link.OnConnectSuccess = new FPS.IPeerLink.NetEventHandle(Link_OnConnectSuccess);
            Link.OnDisconnect = new FPS.IPeerLink.NetEventHandle(Link_OnDisconnect);
            IsLoad = true;
        }

        // Calling this while already connected does nothing, so it can be called again as a
        // reconnect attempt. When the connect succeeds, Link_OnConnectSuccess runs OnOpen.
        if (!Link.Connected)
        {
            Link.Connect(Global.Config.ServerIp, 9999);
        }
    }
    #region Socket
   
    /// <summary>
    /// Raw-socket connect. On the first call it allocates the send and receive buffers. If there is
    /// no live TcpClient, it starts an asynchronous connect and blocks the calling thread until
    /// ConnectCallback signals connectDone. On success it takes the network stream and starts the
    /// read loop. Any exception is caught and discarded, so tcp can be left unconnected without any
    /// report to the caller.
    /// </summary>
    private static void Connect()
    {
        // mem doubles as the "already allocated" flag for all four stream objects. They are
        // created together exactly once and reused across reconnects. 1024 is only the initial
        // capacity; a MemoryStream grows past it as needed.
        if (mem == null)
        {
            recvMem = new System.IO.MemoryStream(1024);
            reader = new System.IO.BinaryReader(recvMem, System.Text.Encoding.UTF8);

            mem = new System.IO.MemoryStream(1024);
            writer = new System.IO.BinaryWriter(mem, System.Text.Encoding.UTF8);
        }
        if (tcp == null || !tcp.Connected)
        {
            try
            {
                tcp = new TcpClient();
                tcp.ReceiveTimeout = 10;
                // Reset before BeginConnect, so a signal left over from an earlier attempt cannot
                // let WaitOne return before this attempt's callback has run.
                connectDone.Reset();
                Debug.Log("Establishing Connection to " + Global.Config.ServerIp);
                tcp.BeginConnect(Global.Config.ServerIp, 9999, new AsyncCallback(ConnectCallback), tcp);//AsyncCallback启动走ConnectCallback方法
                // Blocks with no timeout. It returns only after ConnectCallback runs. That happens
                // on both success and failure, because the callback sets the event before anything
                // that can throw.
                connectDone.WaitOne();
                // Connected is checked again because the callback only signals that the attempt
                // finished, not that it succeeded.
                if (tcp != null && tcp.Connected)
                {
                    workStream = tcp.GetStream();
                    Debug.Log("Connection established");
                    asyncread(tcp);
                }

            }
            catch (Exception e)
            { }
        }
    }
    /// <summary>
    /// Closes the stream and the client only while the client still reports itself connected. A
    /// client that has already dropped is left as it is.
    /// </summary>
    private static void DisConnect()
    {
        if (tcp != null && tcp.Connected)
        {
            workStream.Close();
            tcp.Close();
        }
    }
    //回调函数
    private static void ConnectCallback(IAsyncResult ar)
    {
        // Set first so that Connect's WaitOne is released even when EndConnect below throws a
        // SocketException.
        connectDone.Set();//终止线程阻塞状态
        TcpClient tc = (TcpClient)ar.AsyncState;//获取状态
        try
        {
            if (tc.Connected)//创建连接
            {
                Debug.Log("连接成功");
                // EndConnect completes the asynchronous operation in both branches. In the failure
                // branch, this is where the connect error surfaces and reaches the catch block.
                tc.EndConnect(ar);
                Debug.Log("连接线程完成");
                // OnOpen runs here on the callback's thread. That is why OnOpen only queues its
                // Unity work instead of doing it directly.
                OnOpen();
            }
            else
            {
                Debug.Log("连接失败");
                tc.EndConnect(ar);
            }

        }
        catch (SocketException e)
        {
            Debug.Log("连接发生错误ConnCallBack.......:" + e.Message);
        }
    }
    /// <summary>
    /// Per-read state passed through BeginRead's state argument. One instance is created per read
    /// loop and reused by every chained read.
    /// </summary>
    internal class StateObject
    {
        /// <summary>
        /// One read hands at most this many bytes to TCPReadCallBack. The callback parses them as a
        /// single packet starting at offset 0.
        /// </summary>
        public const int BufferSize = 4096;
        public byte[] buffer = new byte[BufferSize];
        public StringBuilder messageBuffer = new StringBuilder();
        public TcpClient client;
        public int totalBytesRead;
        public string readType;
    }
    //开始异步读取
    static private void asyncread(TcpClient sock)
    {
        StateObject so = new StateObject();
        so.client = sock;
        NetworkStream stream = sock.GetStream();
        if (stream.CanRead)
        {
            try
            {
                // Only the first read is started here. TCPReadCallBack starts the next BeginRead
                // after each successful read, which forms the loop.
                stream.BeginRead(so.buffer, 0, StateObject.BufferSize, new AsyncCallback(TCPReadCallBack), so);//服务器会将信息保存在这个so中
            }
            catch (Exception e)
            {
                Debug.Log("Network IO problem " + e.ToString());
            }
        }
    }

    //开始异步读取以后的回调函数
    static private void TCPReadCallBack(IAsyncResult ar)
    {
        // Completes one read. A missing or closed client ends the loop silently. Zero bytes means
        // the peer closed the stream, so the stream and client are closed. Otherwise the bytes are
        // parsed as one length-prefixed packet, its dispatch is queued, and the next read is
        // started.
        StateObject so = (StateObject)ar.AsyncState;

        if (so.client == null || !so.client.Connected)
        {
            return;
        }
        int bytesread;
        NetworkStream stream = so.client.GetStream();
        bytesread = stream.EndRead(ar);
        // Running total of bytes for the whole connection, kept on the shared StateObject.
        so.totalBytesRead += bytesread;
        Debug.Log(bytesread.ToString());
        if (bytesread > 0)
        {
            // Writing from position 0 overwrites the previous read in place. The stream is not
            // truncated, so its Length can be greater than this read.
            recvMem.Position = 0;
            recvMem.Write(so.buffer, 0, bytesread);
            recvMem.Position = 0;
            // Consumes the 4-byte length prefix so the reader is positioned at the type and body
            // that GlobalFunc.Read decodes. This matches the framing SocketSend writes.
            int packLen = reader.ReadInt32();
            IMapPacket pack = FPS.GlobalFunc.Read(reader);
            Debug.Log(string.Empty + bytesread + "---" + (PacketType)pack.type);
            // This callback runs on a socket I/O thread, while handlers touch Unity objects.
            // Dispatch is therefore handed to ThreadHelper.actions rather than called here. pack
            // is a local variable, so each queued closure keeps its own packet.
            ThreadHelper.actions.Enqueue(() => { OnRecvPacket(pack); });
            stream.BeginRead(so.buffer, 0, StateObject.BufferSize, new AsyncCallback(TCPReadCallBack), so);//继续进行异步读取
        }
        else
        {
            // Zero bytes from EndRead is the end-of-stream signal. No further read is started,
            // which ends the loop.
            stream.Close();
            so.client.Close();
            Debug.Log("Bytes read ------ " + bytesread);
            Debug.Log("不读了");
            stream = null;
            //清楚数据
            so = null;
        }

    }

    /// <summary>
    /// Frames a packet as [int32 total length][type][body] in mem and writes that frame to
    /// workStream. The length is not known until the body is written, so a 0 placeholder is written
    /// first and overwritten after measuring. Example: packPosition is 100 and the writer ends at
    /// 130, so packLen is 30 (the prefix counts itself). Bytes 100..103 become 30, the position
    /// returns to 130, and 30 bytes starting at offset 100 are sent.
    /// </summary>
    private static void SocketSend(IMapPacket packet)
    {
        int packPosition = (int)writer.BaseStream.Position;
        writer.Write(0);
        writer.Write(packet.type);
        packet.Write(writer);
        int packLen = (int)(writer.BaseStream.Position - packPosition);
        writer.BaseStream.Position = packPosition;
        writer.Write(packLen);
        // Restores the position to the end of the frame, so the next call appends after this frame
        // instead of overwriting its body. mem is never rewound in this class.
        writer.BaseStream.Position = packPosition + packLen;

        // GetBuffer exposes the backing array without copying it. Only the slice of this frame is
        // written, and any spare capacity after it is ignored.
        workStream.Write(mem.GetBuffer(), packPosition, packLen);
    }
    /// <summary>
    /// Raw-path counterpart of SendByte. It sets SendOther = 1 before framing and sending.
    /// </summary>
    private static void SendOther(IMapPacket packet)
    {
        packet.SendOther = 1;
        SocketSend(packet);
    }
    #endregion
    #region API
    /// <summary>
    /// Matches the link's receive handler signature and forwards to the dispatcher that the raw
    /// path also uses. Both transports therefore reach the same handlers.
    /// </summary>
    public static void Link_OnRecv(FPS.IPeerLink sender, IMapPacket packet)
    {
        OnRecvPacket(packet);
    }
    public static void CheckOpen()
    {
    }

    /// <summary>
    /// Only disconnects the link. IsMaster, JoinRoomID and Global.RoomID are left as they are.
    /// </summary>
    public static void Close()
    {
        Debug.Log("WebSocketClient Close");
        Link.Disconnect();
    }

    /// <summary>
    /// Tells the server that the player is leaving the current battle room, and drops local master
    /// status at once without waiting for a reply. JoinRoomID and Global.RoomID are not cleared, so
    /// packets sent afterwards still carry the old room in MapID.
    /// </summary>
    public static void LeaveRoom()
    {
        PK_FPS_BattleLeave_CMD m = new PK_FPS_BattleLeave_CMD();
        Send(m);
        IsMaster = false;
    }

    /// <summary>
    /// Runs after every successful connect, including reconnects. It re-sends the user's identity,
    /// removes the GameGlobal.Link object and re-enables the joystick, then recovers according to
    /// the scene. In City it asks whether an unfinished game exists; the answer arrives as the
    /// CheckDropLine event. In the team scene it drops the room and returns to City. In any other
    /// scene it clears remote-player state and reloads the current level.
    /// </summary>
    private static void OnOpen()
    {
        Debug.Log("The connection is successful!");
        // Queued because OnOpen can be reached from ConnectCallback on a socket thread, and this
        // block creates and destroys objects and loads levels.
        ThreadHelper.actions.Enqueue(() =>
        {
            PK_FPS_Global_CMD p = new PK_FPS_Global_CMD();
            p.data["Event"] = "SetUserID";
            p.data["PlayerName"] = Hero.playerData.PlayerName;
            p.data["UserID"] = Hero.playerData._id.ToString();
            // SetUserID goes out before CheckDropLine and everything else in this block. The link
            // therefore carries the name and ID before any recovery query.
            Send(p);

            if (GameGlobal.Link != null)
            {
                if (GameGlobal.Joystick != null)
                    GameGlobal.Joystick.SetActive(true);
                GameObject.Destroy(GameGlobal.Link);
            }

            if (GameGlobal.SceneName == "City")
            {
                PK_FPS_Global_CMD m = new PK_FPS_Global_CMD();
                m.data["Event"] = "CheckDropLine";
                m.data["UserID"] = Hero.playerData._id.ToString();
                Send(m);
            }
            else if (GameGlobal.SceneName == "MiteVia_OnLinePVP_Team")
            {
                // Reset so that no room is treated as joined after the reload into City.
                JoinRoomID = -1;
                GameGlobal.LoadLevel("City");
            }
            else
            {
                // The remote-actor table, move data and hero reference are cleared before the
                // reload. Actors from the dropped session are then not found by ActorID in the new
                // scene. The join or create acknowledgement in the new scene registers the hero
                // again.
                GameGlobal.MoveDataList.Clear();
                GameGlobal.OtherPlayerList.Clear();
                GameGlobal.curPlayerObj = null;
                GameGlobal.LoadLevel(Application.loadedLevelName);
            }
        });
    }

    /// <summary>
    /// Main send path. Any IUserPacket gets userID set to the hero's _id. The parameter is already
    /// typed IMapPacket, so the second check is true for every non-null packet and MapID is always
    /// overwritten with Global.RoomID. Callers never set MapID themselves. Global.RoomID must be
    /// updated by the join or create acknowledgement before in-room traffic is sent.
    /// </summary>
    public static void Send(IMapPacket packet)
    {
        if (packet is IUserPacket)
        {
            packet.userID = Hero.playerData._id;
        }
        if (packet is IMapPacket)
        {
            packet.MapID = Global.RoomID;
        }
        Link.Send(packet);
    }
    /// <summary>
    /// Same stamping as Send, plus SendOther = 1. It is used for lobby ready and map sync and for
    /// the team-skill fan-out. What SendOther changes is decided by the link or server, not here.
    /// </summary>
    public static void SendByte(IMapPacket packet)
    {
        if (packet is IUserPacket)
        {
            packet.userID = Hero.playerData._id;
        }
        if (packet is IMapPacket)
        {
            packet.MapID = Global.RoomID;
        }
        packet.SendOther = 1;
        Link.Send(packet);
    }
    /// <summary>
    /// Opens the UI_Link interface and hides the joystick. After a later successful reconnect,
    /// OnOpen destroys GameGlobal.Link (if it is set) and turns the joystick back on.
    /// </summary>
    private static void Link_OnDisconnect(IPeerLink sender, IMapPacket packet)
    {
        GameGlobal.OpenInterface("UI_Link");
        if (GameGlobal.Joystick != null)
        {
            GameGlobal.Joystick.SetActive(false);
        }
        Debug.LogError("掉线了");
    }
    private static void Link_OnConnectSuccess(IPeerLink sender, IMapPacket packet)
    {
        OnOpen();
    }

    private static void Link_OnConnectFail(IPeerLink sender, IMapPacket packet)
    {
    }
    /// <summary>
    /// Binds each packet type to its handler in PackTool.recvFunc. A handler below becomes
    /// reachable through OnRecvPacket only once its type is registered here. This must run before
    /// the first packet is dispatched.
    /// </summary>
    public static void RegRecvFuncs()
    {
        //regist your packet receive functions
        PackTool.recvFunc.RegRecvFunc(Common.PacketType.PACKET_FPS_BattleCreate_ACK, FPS_BattleCreate_ACK);
        PackTool.recvFunc.RegRecvFunc(Common.PacketType.PACKET_FPS_JoinRoomRand_CMD, FPS_JoinRoomRand_CMD);
        PackTool.recvFunc.RegRecvFunc(Common.PacketType.PACKET_FPS_Move_BRD, FPS_Move_BRD);
        PackTool.recvFunc.RegRecvFunc(Common.PacketType.PACKET_FPS_CreateObj_CMD, FPS_CreateObj_CMD);
        PackTool.recvFunc.RegRecvFunc(Common.PacketType.PACKET_FPS_RemoveObj_CMD, FPS_RemoveObj_CMD);
        PackTool.recvFunc.RegRecvFunc(Common.PacketType.PACKET_FPS_UpdateDateInfo_CMD, FPS_UpdateDateInfo_CMD);
        PackTool.recvFunc.RegRecvFunc(Common.PacketType.PACKET_FPS_VideoChat_CMD, FPS_VideoChat_CMD);
        PackTool.recvFunc.RegRecvFunc(Common.PacketType.PACKET_FPS_EatOtherPlayer_CMD, FPS_EatOtherPlayer_CMD);
        PackTool.recvFunc.RegRecvFunc(Common.PacketType.PACKET_FPS_UpdateTime_CMD, FPS_UpdateTime_CMD);
        PackTool.recvFunc.RegRecvFunc(Common.PacketType.PACKET_FPS_RoomFinish_CMD, FPS_RoomFinish_CMD);
        PackTool.recvFunc.RegRecvFunc(Common.PacketType.PACKET_FPS_Global_CMD, FPS_Global_CMD);

        PackTool.recvFunc.RegRecvFunc(Common.PacketType.PACKET_FPS_BattleGetList_ACK, FPS_BattleGetList_ACK);
    }

    /// <summary>
    /// Shared entry point for both transports. Link_OnRecv and the raw read loop both end here and
    /// look up the handler registered for the packet's type.
    /// </summary>
    public static void OnRecvPacket(IPacket packet)
    {
        PackTool.recvFunc.CallRecvFunc(packet);
    }

    #region --FPS--

    /// <summary>
    /// Replaces the cached room list. If a UI_Room exists in the scene, it is asked to redraw.
    /// Otherwise the list is only cached for a panel opened later.
    /// </summary>
    public static void FPS_BattleGetList_ACK(IPacket packet)
    {
        PK_FPS_BattleGetList_ACK p = packet as PK_FPS_BattleGetList_ACK;
        GameGlobal.RoomDataList = p.RoomDataList;
        UI_Room roomNBT = GameObject.FindObjectOfType<UI_Room>();

        if (roomNBT != null)
        {
            roomNBT.UpdateRoomList();
        }
    }
    /// <summary>
    /// Handles the general command whose payload is a string dictionary, branching on
    /// data["Event"]. Most branches check the keys they need with ContainsKey and return early when
    /// one is missing. Numbers travel as strings and are parsed with int.Parse. This client also
    /// sends several of these events (IsPrepare, TeamSkill, GetCreatePos, ClearSkillNum,
    /// UpdateMap), and other clients receive them here. An event name with no case does nothing.
    /// </summary>
    public static void FPS_Global_CMD(IPacket packet)
    {
        PK_FPS_Global_CMD p = packet as PK_FPS_Global_CMD;
        string Event = p.data["Event"];
        // ActorID is optional and stays 0 when missing. ChangeMahster, ClearSkillNum, Relive and
        // UseItem compare this value against actor IDs.
        int curActorID = 0;
        if (p.data.ContainsKey("ActorID"))
        {
            curActorID = int.Parse(p.data["ActorID"]);
        }
        switch (Event)
        {
            case "CheckDropLine":
                // The key is present only when the server reports an unfinished session for this
                // user. The stored CurDropLinePllayerData is what the confirm dialog's JoinRoom
                // action works with.
                if (!p.data.ContainsKey("DropLinePlayerData"))
                {
                    return;
                }
                GameGlobal.CurDropLinePllayerData = JsonConvert.DeserializeObject<DropLinePlayerData>(p.data["DropLinePlayerData"]);
                GameGlobal.OpenConfirm("你所进行游戏并没有结束,是否继续游戏?", UI_Confirm.JoinRoom, "继续", "退出");
                break;
            /**
            *设置用户名
            **/
            case "SetUserID":
                Debug.Log("1");
                break;
            /**
            *获取房间列表
            **/
            case "GetRoomList":
                if (!p.data.ContainsKey("RoomList"))
                {
                    return;
                }
                GameGlobal.RoomDataList = new List<RoomData>();
                // The empty list from the line above is replaced at once. If RoomList holds JSON
                // null, Newtonsoft returns null and RoomDataList becomes null.
                GameGlobal.RoomDataList = JsonConvert.DeserializeObject<List<RoomData>>(p.data["RoomList"]);
                UI_Room roomNBT = GameObject.FindObjectOfType<UI_Room>();
                if (roomNBT != null)
                {
                    roomNBT.UpdateRoomList();
                }
                break;
            /**
            *显示错误信息
            **/
            case "Error":
                if (!p.data.ContainsKey("msg"))
                {
                    return;
                }
                string msg = p.data["msg"];

                // The message is shown through GameGlobal.BuyCur. The room list for the
                // MiteVia_WaitRoom creation type is then requested again, so the waiting-room list
                // is refreshed after the error.
                GameGlobal.BuyCur(msg, 0.5f);

                //当进行大乱斗报错
                Send(new PK_FPS_BattleGetList_SYN() { RoomCreateType = "MiteVia_WaitRoom" });
                break;
            /**
            *获得城市好友
            **/
            case "GetCityFriends":
                if (!p.data.ContainsKey("CityFriendList"))
                {
                    return;
                }
                // Cached globally so panels opened later can read it. The friend-finder and invite
                // panels each refresh their city section only if they are currently open.
                GameGlobal.CityFriendList = JsonConvert.DeserializeObject<List<MiteVia.SearchFriendData_SameCity>>(p.data["CityFriendList"]);
                UI_FindFriend FindFriendNBT = GameObject.FindObjectOfType<UI_FindFriend>();
                if (FindFriendNBT != null) { FindFriendNBT.UpdateCity(); }

                UI_Invite inviteNBT = GameObject.FindObjectOfType<UI_Invite>();
                if (inviteNBT != null) { inviteNBT.UpdateCity(); }
                break;

            /**
            *是否准备
            **/
            case "IsPrepare":
                if (!p.data.ContainsKey("UseId"))
                {
                    return;
                }
                if (!p.data.ContainsKey("Prepare"))
                {
                    return;
                }
                // UseId is the sender's user ID, the same key this client writes in UpdateMap and
                // FPS_CreateObj_CMD. It is used as the key in GameGlobal.IsPrepare and to find the
                // matching player rows.
                int PrepareUseId = int.Parse(p.data["UseId"]);
                int Prepare = int.Parse(p.data["Prepare"]);
                UI_PropsItem propsItemNBT = UnityEngine.GameObject.FindObjectOfType<UI_PropsItem>();
                // Any Prepare value other than 1 counts as not ready.
                if (Prepare == 1)
                {
                    GameGlobal.IsPrepare[PrepareUseId] = true;
                    if (propsItemNBT != null)
                    {
                        // Every row whose UseID matches is updated, not only the first one.
                        for (int i = 0; i < propsItemNBT.OtherPlayerItemList.Count; i++)
                        {
                            if (propsItemNBT.OtherPlayerItemList[i].UseID == PrepareUseId)
                            {
                                propsItemNBT.OtherPlayerItemList[i].UpdateIsPrepare(true);
                            }
                        }
                    }
                }
                else
                {
                    GameGlobal.IsPrepare[PrepareUseId] = false;
                    if (propsItemNBT != null)
                    {
                        for (int i = 0; i < propsItemNBT.OtherPlayerItemList.Count; i++)
                        {
                            if (propsItemNBT.OtherPlayerItemList[i].UseID == PrepareUseId)
                            {
                                propsItemNBT.OtherPlayerItemList[i].UpdateIsPrepare(false);
                            }
                        }
                    }
                }
                break;
            /**
            *团队用技能
            **/
            case "TeamSkill":
                if (!p.data.ContainsKey("SkillIndex"))
                {
                    return;
                }
                if (!p.data.ContainsKey("TargetActorID"))
                {
                    return;
                }
                // Only SkillIndex values 1, 2 and 8 have cases. Any other value passes the key and
                // target checks and then changes nothing.
                int SkillIndex = int.Parse(p.data["SkillIndex"]);
                GameObject TeamSkillTarget;
                if (!GameGlobal.OtherPlayerList.TryGetValue(int.Parse(p.data["TargetActorID"]), out TeamSkillTarget))
                {
                    return;
                }
                switch (SkillIndex)
                {
                    case 1:
                        // Unity's Destroy takes effect at the end of the frame. The old Item_1
                        // therefore still exists when AddComponent runs, and the two briefly
                        // coexist until the old one is removed.
                        if (TeamSkillTarget.GetComponent<Item_1>() != null)
                        {
                            GameObject.Destroy(TeamSkillTarget.GetComponent<Item_1>());
                        }
                        TeamSkillTarget.AddComponent<Item_1>();
                        break;
                    //狂暴团队
                    case 2:
                        // Both the plain Item_2 and any earlier Item_Team_1 are removed. Once the
                        // deferred destroys complete, only the newly added Item_Team_1 of these
                        // remains.
                        if (TeamSkillTarget.GetComponent<Item_2>() != null)
                        {
                            GameObject.Destroy(TeamSkillTarget.GetComponent<Item_2>());
                        }
                        if (TeamSkillTarget.GetComponent<Item_Team_1>() != null)
                        {
                            GameObject.Destroy(TeamSkillTarget.GetComponent<Item_Team_1>());
                        }
                        TeamSkillTarget.AddComponent<Item_Team_1>();
                        break;
                    // Same replacement as case 2, using Item_8 and Item_Team_2.
                    case 8:
                        if (TeamSkillTarget.GetComponent<Item_8>() != null)
                        {
                            GameObject.Destroy(TeamSkillTarget.GetComponent<Item_8>());
                        }
                        if (TeamSkillTarget.GetComponent<Item_Team_2>() != null)
                        {
                            GameObject.Destroy(TeamSkillTarget.GetComponent<Item_Team_2>());
                        }
                        TeamSkillTarget.AddComponent<Item_Team_2>();
                        break;
                }
                break;
            /**
            *服务器聊天
            **/
            case "ServerTalk":
                if (!p.data.ContainsKey("Name"))
                {
                    return;
                }
                if (!p.data.ContainsKey("MessageStr"))
                {
                    return;
                }
                if (!p.data.ContainsKey("UserID"))
                {
                    return;
                }
                if (!p.data.ContainsKey("Type"))
                {
                    return;
                }
                // Type picks the channel. World is shown to every client and Personal only to the
                // addressed user. Other values match no case and are ignored.
                string messageType = p.data["Type"];
                int messageTypeUserID1 = int.Parse(p.data["UserID"]);
                switch (messageType)
                {
                    //世界类型
                    case "World":
                        {
                            // Every open UI_Message panel gets its own copy of the line, so the
                            // message appears in all chat panels at once.
                            UI_Message[] messageNBTList = GameObject.FindObjectsOfType<UI_Message>();
                            foreach (var messageNBT in messageNBTList)
                            {
                                GameObject curMessageGo = null;
                                // City panels use the UI_PropsMessageCityItem prefab and other
                                // panels use UI_PropsMessageItem. Both carry the same
                                // UI_PropsMessageItem component, which is configured the same way
                                // below.
                                if (messageNBT.IsCity)
                                {
                                    curMessageGo = NGUITools.AddChild(messageNBT.Message.gameObject, UnityEngine.Resources.Load(GameGlobal.GameUIPath + "UI_PropsMessageCityItem") as GameObject);
                                }
                                else
                                {
                                    curMessageGo = NGUITools.AddChild(messageNBT.Message.gameObject, UnityEngine.Resources.Load(GameGlobal.GameUIPath + "UI_PropsMessageItem") as GameObject);
                                }
                                curMessageGo.GetComponent<UI_PropsMessageItem>().Scroll = messageNBT.Scroll;
                                curMessageGo.GetComponent<UI_PropsMessageItem>().Message = messageNBT.Message;
                                // The bracketed hex values are NGUI inline color tags. The channel
                                // label and the sender's name get separate colors.
                                curMessageGo.GetComponent<UI_PropsMessageItem>().MessageStr.text = "[fd816cff][世界] [91e8f6ff] " + p.data["Name"] + ":" + p.data["MessageStr"];
                                curMessageGo.GetComponent<UI_PropsMessageItem>().UserID = messageTypeUserID1;
                                // Asks the NGUI container to re-layout its children on its next
                                // update, so the new line is placed with the others.
                                messageNBT.Message.repositionNow = true;

                                messageNBT.WordList.Add(curMessageGo);
                                messageNBT.AllList.Add(curMessageGo);
                                messageNBT.UpdateMessage();
                            }
                        }
                        break;
                    //私聊
                    case "Personal":
                        if (!p.data.ContainsKey("TriggerUserID"))
                        {
                            return;
                        }
                        // Lines addressed to another user are dropped here. Only the client whose
                        // hero _id equals TriggerUserID renders the message.
                        if (int.Parse(p.data["TriggerUserID"]) != Hero.playerData._id)
                        {
                            return;
                        }
                        {
                            UI_Message[] messageNBTList = GameObject.FindObjectsOfType<UI_Message>();
                            foreach (var messageNBT in messageNBTList)
                            {
                                GameObject curMessageGo = null;
                                if (messageNBT.IsCity)
                                {
                                    curMessageGo = NGUITools.AddChild(messageNBT.Message.gameObject, UnityEngine.Resources.Load(GameGlobal.GameUIPath + "UI_PropsMessageCityItem") as GameObject);
                                }
                                else
                                {
                                    curMessageGo = NGUITools.AddChild(messageNBT.Message.gameObject, UnityEngine.Resources.Load(GameGlobal.GameUIPath + "UI_PropsMessageItem") as GameObject);
                                }

                                curMessageGo.GetComponent<UI_PropsMessageItem>().Scroll = messageNBT.Scroll;
                                curMessageGo.GetComponent<UI_PropsMessageItem>().Message = messageNBT.Message;
                                curMessageGo.GetComponent<UI_PropsMessageItem>().MessageStr.text = "[fd816cff][私聊] [91e8f6ff] " + p.data["Name"] + "对你说:" + p.data["MessageStr"];
                                curMessageGo.GetComponent<UI_PropsMessageItem>().UserID = messageTypeUserID1;
                                messageNBT.Message.repositionNow = true;

                                messageNBT.PersonalList.Add(curMessageGo);
                                messageNBT.AllList.Add(curMessageGo);
                                messageNBT.UpdateMessage();
                            }
                        }
                        break;
                }
                break;
            /**
            *加入组队
            **/
            case "TeamJoin":
                if (!p.data.ContainsKey("JoinRoomID"))
                {
                    return;
                }
                // Honoured only from the City scene. The event is ignored in every other scene.
                if (GameGlobal.SceneName != "City")
                {
                    return;
                }
                JoinRoomID = int.Parse(p.data["JoinRoomID"]);
                GameGlobal.IsListPauseGame = false;
                GameGlobal.CloesInterface("UI_BagItemContent");
                GameGlobal.CloesInterface("UI_FindFriend");
                // LeaveRoom takes the player out of the lobby room before the scene switch.
                // JoinRoomID was set just above and LeaveRoom does not clear it, so the value
                // survives into the loaded scene.
                LeaveRoom();
                // SceneName is set before LoadLevel. Handlers that branch on SceneName, such as
                // FPS_JoinRoomRand_CMD and FPS_CreateObj_CMD, already see the team scene for
                // packets that arrive during the load.
                GameGlobal.SceneName = "MiteVia_OnLinePVP_Team";
                GameGlobal.LoadLevel(GameGlobal.MapName);

                break;
            /**
            *城市中得消息
            **/
            case "CityMessage":
                if (!p.data.ContainsKey("Name"))
                {
                    return;
                }
                if (!p.data.ContainsKey("MessageStr"))
                {
                    return;
                }
                if (!p.data.ContainsKey("UserID"))
                {
                    return;
                }
                int messageTypeUserID2 = int.Parse(p.data["UserID"]);
                {
                    UI_Message[] messageNBTList = GameObject.FindObjectsOfType<UI_Message>();
                    foreach (var messageNBT in messageNBTList)
                    {
                        GameObject curMessageGo = null;
                        // CityMessage lines go only to non-city panels. They carry the team tag
                        // and are stored in TroopsList.
                        if (messageNBT.IsCity)
                        {
                            continue;
                        }
                        curMessageGo = NGUITools.AddChild(messageNBT.Message.gameObject, UnityEngine.Resources.Load(GameGlobal.GameUIPath + "UI_PropsMessageItem") as GameObject);
                        curMessageGo.GetComponent<UI_PropsMessageItem>().Scroll = messageNBT.Scroll;
                        curMessageGo.GetComponent<UI_PropsMessageItem>().Message = messageNBT.Message;
                        curMessageGo.GetComponent<UI_PropsMessageItem>().MessageStr.text = "[8ff078ff][队伍]" + "[91e8f6ff]" + p.data["Name"] + ":" + p.data["MessageStr"];
                        curMessageGo.GetComponent<UI_PropsMessageItem>().UserID = messageTypeUserID2;
                        messageNBT.TroopsList.Add(curMessageGo);
                        messageNBT.AllList.Add(curMessageGo);
                        messageNBT.UpdateMessage();
                        messageNBT.Message.repositionNow = true;
                    }

                }
                break;
            /**
            *踢出玩家
            **/
            case "KickPlayer":
                // Only the presence of IsChange matters, not its value. It chooses between the
                // mode-change message (team dissolved) and the kicked message.
                if (p.data.ContainsKey("IsChange"))
                {
                    GameGlobal.BuyCur("队长已切换模式，队伍自动解散!", 0.5f);
                }
                else
                {
                    GameGlobal.BuyCur("你已被队长踢出队伍！", 0.5f);
                }
                PK_FPS_BattleLeave_CMD m = new PK_FPS_BattleLeave_CMD();
                Send(m);
                UI_PropsItem propsItemNBT1 = GameObject.FindObjectOfType<UI_PropsItem>();
                if (propsItemNBT1 != null)
                {
                    // DestroyImmediate is used so that a FindObjectOfType<UI_PropsItem> later in
                    // the same frame no longer finds the lobby panel. A deferred Destroy would
                    // still leave it findable.
                    GameObject.DestroyImmediate(propsItemNBT1.gameObject);
                }
                break;
            /**
            *更新地图
            **/
            case "UpdateMap":
                if (!p.data.ContainsKey("MapName"))
                {
                    return;
                }
                // Repeated announcements of the map already selected are ignored. A member's ready
                // state is reset only when the map really changes.
                if (GameGlobal.MapName == p.data["MapName"])
                {
                    return;
                }
                GameGlobal.MapName = p.data["MapName"];
                UI_PropsItem propsItemNBT2 = GameObject.FindObjectOfType<UI_PropsItem>();
                // UpdateMap is sent by the master (see FPS_CreateObj_CMD), so the master skips it.
                // Members sync the map picker, are marked not ready, and broadcast that.
                if (propsItemNBT2 != null && !IsMaster)
                {
                    propsItemNBT2.MapIndex = int.Parse(p.data["MapIndex"]);
                    propsItemNBT2.UpdateMap();
                    // The button label shows the whole-second countdown. The (int) cast truncates,
                    // so 9.7 is shown as 9.
                    propsItemNBT2.ButtonLabel.text = "准备" + (int)propsItemNBT2.PrepareTime;
                    PK_FPS_Global_CMD gm = new PK_FPS_Global_CMD();
                    gm.data["Event"] = "IsPrepare";
                    gm.data["Prepare"] = 0.ToString();
                    gm.data["UseId"] = Hero.playerData._id.ToString();
                    // Announces this member as not ready because the agreed map changed. The local
                    // flag is cleared and the timer restarts at 10 to match.
                    SendByte(gm);

                    propsItemNBT2.IsPrepare = false;
                    propsItemNBT2.PrepareTime = 10f;
                }


                break;
            /**
            *邀请玩家
            **/
            case "InvitePlayer":
                if (!p.data.ContainsKey("TargetUserID"))
                {
                    return;
                }

                if (!p.data.ContainsKey("RoomID"))
                {
                    return;
                }
                if (!p.data.ContainsKey("PlayerName"))
                {
                    return;
                }
                int RoomId = int.Parse(p.data["RoomID"]);
                int TargetUserId = int.Parse(p.data["TargetUserID"]);
                GameObject InviteRoomGo = GameObject.Find("UI_InviteRoom");
                if (InviteRoomGo != null)
                {
                    // Only one invite popup exists at a time. Any earlier one is removed
                    // immediately before the new one is created.
                    GameObject.DestroyImmediate(GameObject.Find("UI_InviteRoom"));
                }
                UnityEngine.GameObject InviteRoom = UnityEngine.Resources.Load(GameGlobal.GameUIPath + "UI_InviteRoom") as UnityEngine.GameObject;
                UnityEngine.GameObject UI_InviteRoomGo = UnityEngine.GameObject.Instantiate<UnityEngine.GameObject>(InviteRoom);
                // Instantiate appends "(Clone)", 7 characters, to the name. Stripping it lets
                // GameObject.Find("UI_InviteRoom") locate this popup when the next invite arrives.
                UI_InviteRoomGo.name = UI_InviteRoomGo.name.Substring(0, UI_InviteRoomGo.name.Length - 7);
                UI_InviteRoomGo.GetComponent<UI_InviteRoom>().RoomId = RoomId;
                UI_InviteRoomGo.GetComponent<UI_InviteRoom>().PlayerName = p.data["PlayerName"];
                UI_InviteRoomGo.GetComponent<UI_InviteRoom>().UpdateInfo();

                break;
            /**
            *邀请在线或不在线
            **/
            case "CheckOnline":
                if (!p.data.ContainsKey("TargetUserID"))
                {
                    return;
                }

                UI_Invite inviteNBT1 = GameObject.FindObjectOfType<UI_Invite>();
                if (inviteNBT1 != null)
                {
                    int UserId = int.Parse(p.data["TargetUserID"]);
                    // Only the presence of IsOnline marks the friend as online. An offline answer
                    // leaves the invite list unchanged.
                    if (p.data.ContainsKey("IsOnline"))
                    {
                        UnityEngine.GameObject InviteItem = UnityEngine.Resources.Load(GameGlobal.GameUIPath + "UI_InviteItem") as UnityEngine.GameObject;
                        UnityEngine.GameObject InviteItemGo = NGUITools.AddChild(inviteNBT1.Grid.gameObject, InviteItem);
                        InviteItemGo.GetComponent<UI_InviteItem>().UserID = UserId;
                        // The new row copies Invite from the row already stored under UserId, then
                        // replaces that row in ItemList.
                        InviteItemGo.GetComponent<UI_InviteItem>().Invite = inviteNBT1.ItemList[UserId].Invite;
                        InviteItemGo.GetComponent<UI_InviteItem>().UpdateInfo();

                        inviteNBT1.ItemList[UserId] = InviteItemGo.GetComponent<UI_InviteItem>();

                        inviteNBT1.Grid.repositionNow = true;
                    }
                }
                break;
            case "BossSkill":
                // Index selects the boss skill. 0 restarts SkillEffect_1, 1 to 3 restart
                // SkillEffect_2, and 4 and 5 only animate. Every case plays Skill01 with Idle
                // queued after it and binds a new skill effect to the boss's EffectPos. Case 5
                // also spawns a warning effect and plays a countdown sound. After the switch the
                // roar plays whenever sound is on, even for an index with no case.
                int index = int.Parse(p.data["Index"]);
                switch (index)
                {
                    case 0:
                        // Deactivating and then reactivating the effect object makes Unity enable
                        // it again, which restarts an effect that was already showing.
                        GameGlobal.PVEBoss.GetComponent<GameState_Boss>().SkillEffect_1.SetActive(false);
                        GameGlobal.PVEBoss.GetComponent<GameState_Boss>().SkillEffect_1.SetActive(true);
                        GameGlobal.PVEBoss.GetComponent<ActorBase>().ani.CrossFade("Skill01");
                        GameGlobal.PVEBoss.GetComponent<ActorBase>().ani.PlayQueued("Idle");
                        GameObject Effect_Skill1 = GameObject.Instantiate(Resources.Load(GameGlobal.GameEffectPath + "Effect_Player09_skill")) as GameObject;
                        Helper.Bind(GameGlobal.PVEBoss.GetComponent<ActorBase>().EffectPos.transform, Effect_Skill1);
                        break;
                    case 1:
                        GameGlobal.PVEBoss.GetComponent<GameState_Boss>().SkillEffect_2.SetActive(false);
                        GameGlobal.PVEBoss.GetComponent<GameState_Boss>().SkillEffect_2.SetActive(true);
                        GameGlobal.PVEBoss.GetComponent<ActorBase>().ani.CrossFade("Skill01");
                        GameGlobal.PVEBoss.GetComponent<ActorBase>().ani.PlayQueued("Idle");
                        GameObject Effect_Skill2 = GameObject.Instantiate(Resources.Load(GameGlobal.GameEffectPath + "Effect_Player09_skill")) as GameObject;
                        Helper.Bind(GameGlobal.PVEBoss.GetComponent<ActorBase>().EffectPos.transform, Effect_Skill2);
                        break;
                    case 2:
                        GameGlobal.PVEBoss.GetComponent<GameState_Boss>().SkillEffect_2.SetActive(false);
                        GameGlobal.PVEBoss.GetComponent<GameState_Boss>().SkillEffect_2.SetActive(true);
                        GameGlobal.PVEBoss.GetComponent<ActorBase>().ani.CrossFade("Skill01");
                        GameGlobal.PVEBoss.GetComponent<ActorBase>().ani.PlayQueued("Idle");
                        GameObject Effect_Skill3 = GameObject.Instantiate(Resources.Load(GameGlobal.GameEffectPath + "Effect_Player09_skill")) as GameObject;
                        Helper.Bind(GameGlobal.PVEBoss.GetComponent<ActorBase>().EffectPos.transform, Effect_Skill3);
                        break;
                    case 3:
                        GameGlobal.PVEBoss.GetComponent<GameState_Boss>().SkillEffect_2.SetActive(false);
                        GameGlobal.PVEBoss.GetComponent<GameState_Boss>().SkillEffect_2.SetActive(true);
                        GameGlobal.PVEBoss.GetComponent<ActorBase>().ani.CrossFade("Skill01");
                        GameGlobal.PVEBoss.GetComponent<ActorBase>().ani.PlayQueued("Idle");
                        GameObject Effect_Skill4 = GameObject.Instantiate(Resources.Load(GameGlobal.GameEffectPath + "Effect_Player09_skill")) as GameObject;
                        Helper.Bind(GameGlobal.PVEBoss.GetComponent<ActorBase>().EffectPos.transform, Effect_Skill4);
                        break;
                    case 4:
                        GameGlobal.PVEBoss.GetComponent<ActorBase>().ani.CrossFade("Skill01");
                        GameGlobal.PVEBoss.GetComponent<ActorBase>().ani.PlayQueued("Idle");
                        GameObject Effect_Skill5 = GameObject.Instantiate(Resources.Load(GameGlobal.GameEffectPath + "Effect_Player09_skill")) as GameObject;
                        Helper.Bind(GameGlobal.PVEBoss.GetComponent<ActorBase>().EffectPos.transform, Effect_Skill5);
                        break;
                    case 5:
                        GameGlobal.PVEBoss.GetComponent<ActorBase>().ani.CrossFade("Skill01");
                        GameGlobal.PVEBoss.GetComponent<ActorBase>().ani.PlayQueued("Idle");
                        GameObject Effect_Skill6 = GameObject.Instantiate(Resources.Load(GameGlobal.GameEffectPath + "Effect_Player09_skill")) as GameObject;
                        Helper.Bind(GameGlobal.PVEBoss.GetComponent<ActorBase>().EffectPos.transform, Effect_Skill6);
                        UnityEngine.GameObject dangerComingGo = UnityEngine.Resources.Load(GameGlobal.GameEffectPath + "Effect_guaiwulaixi_01") as UnityEngine.GameObject;
                        GameObject dangerComing = UnityEngine.GameObject.Instantiate<UnityEngine.GameObject>(dangerComingGo);
                        if (GameGlobal.Sound)
                        {
                            AudioClip bossSound = (AudioClip)UnityEngine.Resources.Load("Prefab/Sound/危险来袭倒计时");
                            GameGlobal.PlayClipAtPoint(bossSound, 1);
                        }
                        break;
                }
                if (GameGlobal.Sound)
                {
                    AudioClip bossSound = (AudioClip)UnityEngine.Resources.Load("Prefab/Sound/BOSS狮子怒吼");
                    GameGlobal.PlayClipAtPoint(bossSound, 1);
                }
                break;
            /**
            *房主切换
            **/
            case "ChangeMahster":
                if (!p.data.ContainsKey("UserID"))
                {
                    return;
                }
                // The master flag follows UserID, but the lobby rows are marked by ActorID. A
                // packet without ActorID leaves curActorID at 0, so every row is marked as not
                // master.
                int MasterUserId = int.Parse(p.data["UserID"]);
                if (MasterUserId == Hero.playerData._id)
                {
                    IsMaster = true;
                }
                else
                {
                    IsMaster = false;
                }

                UI_PropsItem propsItemNBT3 = GameObject.FindObjectOfType<UI_PropsItem>();
                if (propsItemNBT3 != null)
                {
                    foreach (var PlayerInfo in propsItemNBT3.PlayerInfo)
                    {
                        // Compared as strings because PlayerInfo rows store ActorID as the int's
                        // ToString() value.
                        if (curActorID.ToString() == PlayerInfo["ActorID"])
                        {
                            PlayerInfo["IsMaster"] = true.ToString();
                        }
                        else
                        {
                            PlayerInfo["IsMaster"] = false.ToString();
                        }
                    }
                    propsItemNBT3.UpdatePlayer();
                }
                break;
            /**
            *显示道具
            **/
            case "ShowItem":
                // Missing keys leave both values at 0. An ItemDefID of 0 matches no case, so
                // nothing is shown.
                int ItemDefID = 0;
                int ItemNum = 0;
                if (p.data.ContainsKey("ItemDefID"))
                {
                    ItemDefID = int.Parse(p.data["ItemDefID"]);
                }
                if (p.data.ContainsKey("ItemNum"))
                {
                    ItemNum = int.Parse(p.data["ItemNum"]);
                }
                switch (ItemDefID)
                {
                    case 20000:
                        // Reuses an existing UI_BattleFinsh panel, or creates one and strips the
                        // "(Clone)" suffix. Repeated ShowItem packets therefore fill the same
                        // panel instead of stacking new ones.
                        GameObject UI_BattleFinshGo1 = GameObject.Find("UI_BattleFinsh");
                        if (GameObject.Find("UI_BattleFinsh") == null)
                        {
                            UI_BattleFinshGo1 = GameObject.Instantiate(UnityEngine.Resources.Load(GameGlobal.GameUIPath + "UI_BattleFinsh")) as UnityEngine.GameObject;
                            UI_BattleFinshGo1.name = UI_BattleFinshGo1.name.Substring(0, UI_BattleFinshGo1.name.Length - 7);
                        }
                        // Only the online-PVE section and this ID's item row (Item_GetG here,
                        // Item_GetY for 20001) are turned on. ItemNum goes into Item_GetLabel.
                        UI_BattleFinshGo1.GetComponent<UI_BattleFinsh>().Pve.SetActive(false);
                        UI_BattleFinshGo1.GetComponent<UI_BattleFinsh>().PVP.SetActive(false);
                        UI_BattleFinshGo1.GetComponent<UI_BattleFinsh>().OnLinePVE.SetActive(true);

                        UI_BattleFinshGo1.GetComponent<UI_BattleFinsh>().Item_GetG.SetActive(true);
                        UI_BattleFinshGo1.GetComponent<UI_BattleFinsh>().Item_GetLabel.SetActive(true);
                        UI_BattleFinshGo1.GetComponent<UI_BattleFinsh>().Item_GetLabel.GetComponent<UILabel>().text = ItemNum.ToString();
                        break;
                    case 20001:
                        GameObject UI_BattleFinshGo2 = GameObject.Find("UI_BattleFinsh");
                        if (GameObject.Find("UI_BattleFinsh") == null)
                        {
                            UI_BattleFinshGo2 = GameObject.Instantiate(UnityEngine.Resources.Load(GameGlobal.GameUIPath + "UI_BattleFinsh")) as UnityEngine.GameObject;
                            UI_BattleFinshGo2.name = UI_BattleFinshGo2.name.Substring(0, UI_BattleFinshGo2.name.Length - 7);
                        }
                        UI_BattleFinshGo2.GetComponent<UI_BattleFinsh>().Pve.SetActive(false);
                        UI_BattleFinshGo2.GetComponent<UI_BattleFinsh>().PVP.SetActive(false);
                        UI_BattleFinshGo2.GetComponent<UI_BattleFinsh>().OnLinePVE.SetActive(true);

                        UI_BattleFinshGo2.GetComponent<UI_BattleFinsh>().Item_GetY.SetActive(true);
                        UI_BattleFinshGo2.GetComponent<UI_BattleFinsh>().Item_GetLabel.SetActive(true);
                        UI_BattleFinshGo2.GetComponent<UI_BattleFinsh>().Item_GetLabel.GetComponent<UILabel>().text = ItemNum.ToString();
                        break;
                }
                break;
            case "NewUseSkill":
                {
                    // Every data entry, including Event, is read as skill def ID → level. Keys
                    // whose ToInt() is not a key of SkillParser.SkillDefInfos are skipped. Skills
                    // the hero lacks are added at the given level. Skills it already has are only
                    // ever raised. Example: held at level 2, a value of 3 makes it 3; a value of 1
                    // leaves it at 2.
                    foreach (var curSkillDefID in p.data)
                    {
                        if (!SkillParser.SkillDefInfos.ContainsKey(curSkillDefID.Key.ToInt()))
                        {
                            continue;
                        }
                        if (!Hero.playerData.SkillBag.skillDict.ContainsKey(curSkillDefID.Key.ToInt()))
                        {
                            Debug.Log("curSkillDefID.Key " + curSkillDefID.Key);
                            curSkillDefID.Value.ToInt();
                            // The skill is added before its level is set, so SetSkillLevel finds
                            // an entry to update.
                            Hero.playerData.SkillBag.AddSkill(curSkillDefID.Key.ToInt());
                            Hero.playerData.SkillBag.SetSkillLevel(curSkillDefID.Key.ToInt(), curSkillDefID.Value.ToInt());
                            Debug.Log("new SKill DefID " + curSkillDefID.Key.ToInt().ToString());
                        }
                        else
                        {
                            int curSkillLevel = curSkillDefID.Value.ToInt();
                            if (curSkillLevel > Hero.playerData.SkillBag.skillDict[curSkillDefID.Key.ToInt()].Level)
                            {
                                Debug.Log("up SKill DefID " + curSkillDefID.Key.ToInt().ToString());
                                Hero.playerData.SkillBag.UpdateSkillLevel(curSkillDefID.Key.ToInt(), curSkillLevel);
                            }
                        }
                    }
                    // The lobby skill panel is rebuilt once after all entries are processed, not
                    // once per skill.
                    UI_PropsItem propsItemNBT4 = GameObject.FindObjectOfType<UI_PropsItem>();
                    if (propsItemNBT4 != null)
                    {
                        propsItemNBT4.CreateSkill();
                    }
                }
                break;
            case "ClearSkillNum":
                // Only the client whose hero has this ActorID acts. GameGlobal.curPlayerObj must
                // be set when this event arrives.
                if (curActorID == GameGlobal.curPlayerObj.GetComponent<ActorBase>().ActorID)
                {
                    // Points are zeroed first. A packet without SkillPoint leaves the hero at 0;
                    // with the key, the given value is used. FPS_EatOtherPlayer_CMD sends this
                    // event for an actor that was just eaten.
                    Hero.playerData.SkillBag.SkillPoint = 0;
                    if (p.data.ContainsKey("SkillPoint"))
                    {
                        Hero.playerData.SkillBag.SkillPoint = int.Parse(p.data["SkillPoint"]);
                    }
                    GameGlobal.UI_BattleObj.GetComponent<UI_Battle>().ShowItem();
                }
                break;
            /**
            *增加敌人
            **/
            case "AddOtherMachine":
                if (!p.data.ContainsKey("CreateNum"))
                {
                    return;
                }
                int CreateNum = int.Parse(p.data["CreateNum"]);
                // CreateNum is parsed on every client, but only the master builds and sends the AI
                // batch. Every other client returns here.
                if (!IsMaster)
                {
                    return;
                }
                PK_FPS_CreateObj_CMD pc = new PK_FPS_CreateObj_CMD();
                List<SceneObjectData> otherObjList = new List<SceneObjectData>();
                switch (GameGlobal.SceneName)
                {
                    case "MiteVia_OnLinePVP_Team":
                        // Team mode first fills each existing team up to 5 members with AIs,
                        // lowering CreateNum once per AI. Example: team 1 has 3 members, team 2
                        // has 5, and CreateNum is 12. Team 1 gets 2 AIs (CreateNum becomes 10) and
                        // team 2 gets none. The remainder is handled below.
                        foreach (var teamList in GameGlobal.TeamList)
                        {
                            int teamListCount = teamList.Value.Count;
                            while (teamListCount < 5)
                            {
                                int AIMachineDefID = 1008;
                                // GetCreatePos(1) returns a list, and its single element is this
                                // AI's spawn point.
                                MapPos mapPos = GameGlobal.GetCreatePos(1)[0];

                                SceneObjectData curObj = new SceneObjectData();
                                curObj.data["PrefabName"] = "AI_PVP_1";
                                curObj.data["Pos_X"] = mapPos.PosX.ToString();
                                curObj.data["Pos_Y"] = mapPos.PosY.ToString();
                                curObj.data["Pos_Z"] = mapPos.PosZ.ToString();
                                curObj.data["BodySize"] = "1";
                                curObj.data["PlayerName"] = NameRandParser.GetNewName(1);
                                curObj.data["Team"] = teamList.Key.ToString();
                                PlayerData_Send curBase = new PlayerData_Send();

                                MiteVia.BagData_Skill curBagData_Skill = new MiteVia.BagData_Skill();
                                // Two entries from StateMachineInfo.GetSkillBag go into the AI's
                                // skill bag. The quick bag holds 0, 1, -1, -1 in that order.
                                int[] skillArray = StateMachineInfo.GetSkillBag();
                                curBagData_Skill.AddSkill(skillArray[0]);
                                curBagData_Skill.AddSkill(skillArray[1]);

                                List<int> curQuickSkillBag = new List<int>();
                                curQuickSkillBag.Add(0);
                                curQuickSkillBag.Add(1);
                                curQuickSkillBag.Add(-1);
                                curQuickSkillBag.Add(-1);

                                curBase.SkillBag = curBagData_Skill;
                                curBase.QuickSkillBag = curQuickSkillBag;
                                MachineData curMachineData = new MachineData();
                                // Level-1 machine. _id and MachineDefID both take the def ID, and
                                // the name is looked up in MachineParser, which must contain that
                                // ID.
                                curMachineData.name = MachineParser.MachineDefInfos[AIMachineDefID].Name;
                                curMachineData._id = AIMachineDefID;
                                curMachineData.Level = 1;
                                curMachineData.MachineDefID = AIMachineDefID;
                                curBase.UseMachineData.Copy(curMachineData);
                                curObj.data["PlayerInfo"] = JsonConvert.SerializeObject(curBase);

                                otherObjList.Add(curObj);
                                teamListCount++;
                                CreateNum--;
                            }
                        }
                        // The remaining CreateNum becomes whole new teams of five, and integer
                        // division drops the rest. Continuing the example, 10 left gives 2 teams
                        // (10 AIs), while 12 left would give 2 teams and 2 AIs not created. If the
                        // filling step used more AIs than requested, CreateNum is negative and no
                        // new team is made.
                        int Team = CreateNum / 5;
                        int CurTeamListCount = GameGlobal.TeamList.Count;

                        for (int i = 0; i < Team; i++)
                        {
                            for (int j = 0; j < 5; j++)
                            {
                                // The random pick is overwritten on the next line, so every AI
                                // built here uses def ID 1008.
                                int AIMachineDefID = UnityEngine.Random.Range(1001, 1007);
                                AIMachineDefID = 1008;
                                MapPos mapPos = GameGlobal.GetCreatePos(1)[0];

                                SceneObjectData curObj = new SceneObjectData();
                                curObj.data["PrefabName"] = "AI_PVP_1";
                                curObj.data["Pos_X"] = mapPos.PosX.ToString();
                                curObj.data["Pos_Y"] = mapPos.PosY.ToString();
                                curObj.data["Pos_Z"] = mapPos.PosZ.ToString();
                                curObj.data["BodySize"] ="1";
                                curObj.data["PlayerName"] = NameRandParser.GetNewName(1);
                                // New team numbers continue after the current team count. With 2
                                // existing teams, the new ones are numbered 3, 4 and so on.
                                curObj.data["Team"] = (CurTeamListCount + i + 1).ToString();

                                PlayerData_Send curBase = new PlayerData_Send();

                                MiteVia.BagData_Skill curBagData_Skill = new MiteVia.BagData_Skill();
                                int[] skillArray = StateMachineInfo.GetSkillBag();
                                curBagData_Skill.AddSkill(skillArray[0]);
                                curBagData_Skill.AddSkill(skillArray[1]);

                                List<int> curQuickSkillBag = new List<int>();
                                curQuickSkillBag.Add(0);
                                curQuickSkillBag.Add(1);
                                curQuickSkillBag.Add(-1);
                                curQuickSkillBag.Add(-1);

                                curBase.SkillBag = curBagData_Skill;
                                curBase.QuickSkillBag = curQuickSkillBag;
                                MachineData curMachineData = new MachineData();
                                curMachineData.name = MachineParser.MachineDefInfos[AIMachineDefID].Name;
                                curMachineData._id = AIMachineDefID;
                                curMachineData.Level = 1;
                                curMachineData.MachineDefID = AIMachineDefID;
                                curBase.UseMachineData.Copy(curMachineData);
                                curObj.data["PlayerInfo"] = JsonConvert.SerializeObject(curBase);

                                otherObjList.Add(curObj);
                            }
                        }
                        // Encoding chain: object list → JSON → CompressHelper bytes → JSON.
                        // Newtonsoft writes a byte[] as a base64 string. FPS_CreateObj_CMD on each
                        // receiving client reverses these steps.
                        string playerStrSend1 = JsonConvert.SerializeObject(otherObjList);
                        byte[] SendplayerCompress = CompressHelper.CompressString(playerStrSend1);
                        pc.ObjectListStr = JsonConvert.SerializeObject(SendplayerCompress);
                        Send(pc);
                        break;
                    // Free-for-all: exactly CreateNum AIs, with no Team key, each at its own
                    // random spawn point.
                    case "PVP":
                        for (int i = 0; i < CreateNum; i++)
                        {
                            MapPos mapPos = GameGlobal.GetCreatePos(1)[0];

                            SceneObjectData curObj = new SceneObjectData();
                            curObj.data["PrefabName"] = "AI_PVP_1";
                            curObj.data["Pos_X"] = mapPos.PosX.ToString();
                            curObj.data["Pos_Y"] = mapPos.PosY.ToString();
                            curObj.data["Pos_Z"] = mapPos.PosZ.ToString();
                            curObj.data["BodySize"] = "1";
                            curObj.data["PlayerName"] = NameRandParser.GetNewName(1);
                            PlayerData_Send curBase = new PlayerData_Send();

                            MiteVia.BagData_Skill curBagData_Skill = new MiteVia.BagData_Skill();
                            int[] skillArray = StateMachineInfo.GetSkillBag();
                            curBagData_Skill.AddSkill(skillArray[0]);
                            curBagData_Skill.AddSkill(skillArray[1]);

                            List<int> curQuickSkillBag = new List<int>();
                            curQuickSkillBag.Add(0);
                            curQuickSkillBag.Add(1);
                            curQuickSkillBag.Add(-1);
                            curQuickSkillBag.Add(-1);

                            curBase.SkillBag = curBagData_Skill;
                            curBase.QuickSkillBag = curQuickSkillBag;
                            MachineData curMachineData = new MachineData();
                            int AIMachineDefID = UnityEngine.Random.Range(1001, 1007);
                            AIMachineDefID = 1008;
                            curMachineData.name = MachineParser.MachineDefInfos[AIMachineDefID].Name;
                            curMachineData._id = AIMachineDefID;
                            curMachineData.Level = 1;
                            curMachineData.MachineDefID = AIMachineDefID;
                            curBase.UseMachineData.Copy(curMachineData);
                            curObj.data["PlayerInfo"] = JsonConvert.SerializeObject(curBase);
                            otherObjList.Add(curObj);
                        }

                        string playerStrSend2 = JsonConvert.SerializeObject(otherObjList);
                        byte[] SendplayerCompress2 = CompressHelper.CompressString(playerStrSend2);
                        pc.ObjectListStr = JsonConvert.SerializeObject(SendplayerCompress2);
                        Send(pc);
                        break;
                }
                break;
            /**
            *小水跑
            **/
            case "Skill_XiaoShuiPao":
                if (!p.data.ContainsKey("TargetActorID"))
                {
                    return;
                }
                // TargetActorID must be a registered actor. Unknown targets are ignored.
                int curIndex = int.Parse(p.data["TargetActorID"]);
                if (!GameGlobal.OtherPlayerList.ContainsKey(curIndex))
                {
                    return;
                }
                GameObject curTarget = GameGlobal.OtherPlayerList[curIndex];
                // Item_ImmuneSkill blocks this effect outright. An Item_1 absorbs it instead: the
                // Item_1 is shredded and removed immediately, and the bubble is not applied.
                if (curTarget.GetComponent<Item_ImmuneSkill>() != null)
                {
                    return;
                }
                if (curTarget.GetComponent<Item_1>() != null)
                {
                    curTarget.GetComponent<Item_1>().Shred();
                    GameObject.DestroyImmediate(curTarget.GetComponent<Item_1>());
                    return;
                }
                // Added without checking for an existing copy, unlike Item_7, Item_6, Item_FuKong
                // and Item_4 below, which are added only when absent.
                curTarget.AddComponent<Item_ShuiPao>();
                break;
            /**
            **王跑
            **/
            case "Item_7":
                if (!p.data.ContainsKey("TargetActorID"))
                {
                    return;
                }
                int curIndex1 = int.Parse(p.data["TargetActorID"]);
                if (!GameGlobal.OtherPlayerList.ContainsKey(curIndex1))
                {
                    return;
                }
                GameObject curTarget1 = GameGlobal.OtherPlayerList[curIndex1];
                if (curTarget1.GetComponent<Item_1>() != null)
                {
                    curTarget1.GetComponent<Item_1>().Shred();
                    GameObject.DestroyImmediate(curTarget1.GetComponent<Item_1>());
                    return;
                }
                // An existing Item_7 is left as it is, so repeated hits do not stack.
                if (curTarget1.GetComponent<Item_7>() == null)
                {
                    curTarget1.AddComponent<Item_7>();
                }
                break;
            /**
            *齿轮
            **/
            case "Item_6":
                if (!p.data.ContainsKey("TargetActorID"))
                {
                    return;
                }
                int curIndex2 = int.Parse(p.data["TargetActorID"]);
                if (!GameGlobal.OtherPlayerList.ContainsKey(curIndex2))
                {
                    return;
                }
                GameObject curTarget2 = GameGlobal.OtherPlayerList[curIndex2];
                if (curTarget2.GetComponent<Item_1>() != null)
                {
                    curTarget2.GetComponent<Item_1>().Shred();
                    GameObject.DestroyImmediate(curTarget2.GetComponent<Item_1>());
                    return;
                }
                if (curTarget2.GetComponent<Item_6>() == null)
                {
                    curTarget2.AddComponent<Item_6>();
                }
                break;
            /**
            **幅控
            **/
            case "Skill_FuKong":
                if (!p.data.ContainsKey("TargetActorID"))
                {
                    return;
                }
                // The two branches differ only in whether the packet's DestroyTime is written onto
                // a newly added Item_FuKong. An Item_FuKong that already exists is never changed.
                if (p.data.ContainsKey("DestroyTime"))
                {
                    int DestroyTime = int.Parse(p.data["DestroyTime"]);
                    int curIndex3 = int.Parse(p.data["TargetActorID"]);
                    if (!GameGlobal.OtherPlayerList.ContainsKey(curIndex3))
                    {
                        return;
                    }
                    GameObject curTarget3 = GameGlobal.OtherPlayerList[curIndex3];
                    if (curTarget3.GetComponent<Item_1>() != null)
                    {
                        curTarget3.GetComponent<Item_1>().Shred();
                        GameObject.DestroyImmediate(curTarget3.GetComponent<Item_1>());
                        return;
                    }
                    if (curTarget3.GetComponent<Item_FuKong>() == null)
                    {
                        curTarget3.AddComponent<Item_FuKong>();
                        curTarget3.GetComponent<Item_FuKong>().DestroyTime = DestroyTime;
                    }
                }
                else
                {
                    int curIndex3 = int.Parse(p.data["TargetActorID"]);
                    if (!GameGlobal.OtherPlayerList.ContainsKey(curIndex3))
                    {
                        return;
                    }
                    GameObject curTarget3 = GameGlobal.OtherPlayerList[curIndex3];
                    if (curTarget3.GetComponent<Item_1>() != null)
                    {
                        curTarget3.GetComponent<Item_1>().Shred();
                        GameObject.DestroyImmediate(curTarget3.GetComponent<Item_1>());
                        return;
                    }
                    if (curTarget3.GetComponent<Item_FuKong>() == null)
                    {
                        curTarget3.AddComponent<Item_FuKong>();
                    }
                }
                break;
            /**
            *加磨
            **/
            case "Item_4":
                if (!p.data.ContainsKey("TargetActorID"))
                {
                    return;
                }
                int curIndex4 = int.Parse(p.data["TargetActorID"]);
                if (!GameGlobal.OtherPlayerList.ContainsKey(curIndex4))
                {
                    return;
                }
                GameObject curTarget4 = GameGlobal.OtherPlayerList[curIndex4];
                if (curTarget4.GetComponent<Item_1>() != null)
                {
                    curTarget4.GetComponent<Item_1>().Shred();
                    GameObject.DestroyImmediate(curTarget4.GetComponent<Item_1>());
                    return;
                }
                if (curTarget4.GetComponent<Item_4>() == null)
                {
                    curTarget4.AddComponent<Item_4>();
                }
                break;
            /**
            *复活
            **/
            case "Relive":
                if (!p.data.ContainsKey("PosX") && !p.data.ContainsKey("PosY") && !p.data.ContainsKey("PosZ"))
                {
                    return;
                }
                // Revive point built from the packet's PosX, PosY and PosZ strings.
                Vector3 RevivePos = new Vector3(float.Parse(p.data["PosX"]), float.Parse(p.data["PosY"]), float.Parse(p.data["PosZ"]));
                ActorBase MasterTarget = GameGlobal.curPlayerObj.GetComponent<ActorBase>();
                // On the master, a revived PVP AI is reactivated and allowed to move again. Its
                // head bar stays hidden.
                if (IsMaster && GameGlobal.OtherPlayerList.ContainsKey(curActorID) && GameGlobal.OtherPlayerList[curActorID].GetComponent<GameState_PVPAI>() != null)
                {
                    GameGlobal.OtherPlayerList[curActorID].SetActive(true);
                    GameGlobal.OtherPlayerList[curActorID].GetComponent<ActorBase>().NPC_HeadBar.SetActive(false);
                    GameGlobal.OtherPlayerList[curActorID].GetComponent<GameState_PVPAI>().CanMove = true;
                }

                // The local hero is reactivated and regains movement. RevivePos is not applied to
                // the hero here.
                if (curActorID == MasterTarget.ActorID)
                {
                    GameGlobal.curPlayerObj.SetActive(true);
                    GameGlobal.CanMove = true;
                }
                else
                {
                    if (!GameGlobal.OtherPlayerList.ContainsKey(curActorID))
                    {
                        return;
                    }
                    GameObject curOneRoundPlayer = GameGlobal.OtherPlayerList[curActorID];
                    curOneRoundPlayer.SetActive(true);
                    curOneRoundPlayer.GetComponent<ActorBase>().NPC_HeadBar.SetActive(true);
                    Lerp curLerp = curOneRoundPlayer.GetComponent<Lerp>();
                    if (curLerp == null)
                    {
                        return;
                    }
                    // A move of 2 units or more from Lerp's current target sets IsTeleport. A
                    // shorter move only updates newPos.
                    if (Vector3.Distance(RevivePos, curLerp.newPos) >= 2)
                    {
                        curLerp.IsTeleport = true;
                    }
                    curLerp.newPos = RevivePos;
                }
                if (!GameGlobal.OtherPlayerList.ContainsKey(curActorID))
                {
                    break;
                }
                if (GameGlobal.OtherPlayerList[curActorID].GetComponent<Item_12>() == null)
                {
                    GameGlobal.OtherPlayerList[curActorID].AddComponent<Item_12>();
                }
                // Item_12 is added if missing and then destroyed after 3 seconds either way, so
                // every revive gives a 3-second Item_12 window.
                GameObject.Destroy(GameGlobal.OtherPlayerList[curActorID].GetComponent<Item_12>(), 3);
                break;
            /**
            *从服务器获得坐标点
            **/
            case "GetCreatePos":
                if (!p.data.ContainsKey("CreateNum"))
                {
                    return;
                }
                if (!p.data.ContainsKey("PrefabName"))
                {
                    return;
                }
                // The request is answered in place. The positions are added to the same packet,
                // which keeps its Event, PrefabName and CreateNum. It is sent back through Send,
                // which stamps userID and MapID again.
                int ItemGetCreateNum = int.Parse(p.data["CreateNum"]);
                List<MapPos> CreatePosList = GameGlobal.GetCreatePos(ItemGetCreateNum);
                p.data["PosList"] = JsonConvert.SerializeObject(CreatePosList);
                Send(p);
                break;
            /**
            *玩家用道具
            **/
            case "UseItem":
                if (!p.data.ContainsKey("TargetActorID"))
                {
                    return;
                }
                int curTargetActorID = int.Parse(p.data["TargetActorID"]);
                if (!GameGlobal.OtherPlayerList.ContainsKey(curTargetActorID))
                {
                    return;
                }
                GameObject UseItemTarget = GameGlobal.OtherPlayerList[curTargetActorID];
                // SkillDefID is read without a key check, so it must be present. Def IDs unknown
                // to SkillParser end the handler.
                int SkillDefID = int.Parse(p.data["SkillDefID"]);
                if (!SkillParser.SkillDefInfos.ContainsKey(SkillDefID))
                {
                    return;
                }
                SkillDef skillDef = SkillParser.SkillDefInfos[SkillDefID];
                int SkillLevel = 0;
                if (p.data.ContainsKey("SkillLevel"))
                {
                    SkillLevel = int.Parse(p.data["SkillLevel"]);
                }
                // SkillType is a string code. Types 4, 5, 6, 7 and 9 are checked against
                // Item_ImmuneSkill and are absorbed by an Item_1. Types 1, 2 and 8 replace an
                // existing copy of their component. Types 51, 52 and 53 apply Item_2, Item_8 and
                // Item_1 and fan out to the caster's team.
                switch (skillDef.SkillType)
                {
                    case "4":
                        if (UseItemTarget.GetComponent<Item_ImmuneSkill>() != null)
                        {

                            // This is break, not return. An immune target still lets the cost
                            // deduction below run, while an Item_1 absorption returns and skips
                            // it.
                            break;
                        }
                        if (UseItemTarget.GetComponent<Item_1>() != null)
                        {
                            UseItemTarget.GetComponent<Item_1>().Shred();
                            GameObject.DestroyImmediate(UseItemTarget.GetComponent<Item_1>());
                            return;
                        }
                        Item_4 curItem_4 = UseItemTarget.AddComponent<Item_4>();
                        curItem_4.SkillLevel = SkillLevel;
                        break;
                    case "5":
                        if (UseItemTarget.GetComponent<Item_ImmuneSkill>() != null)
                        {
                            break;

                        }
                        if (UseItemTarget.GetComponent<Item_1>() != null)
                        {
                            UseItemTarget.GetComponent<Item_1>().Shred();
                            GameObject.DestroyImmediate(UseItemTarget.GetComponent<Item_1>());
                            return;
                        }
                        Item_5 curItem_5 = UseItemTarget.AddComponent<Item_5>();
                        curItem_5.SkillLevel = SkillLevel;

                        break;
                    case "6":
                        if (UseItemTarget.GetComponent<Item_ImmuneSkill>() != null)
                        {
                            break;

                        }
                        if (UseItemTarget.GetComponent<Item_1>() != null)
                        {
                            UseItemTarget.GetComponent<Item_1>().Shred();
                            GameObject.DestroyImmediate(UseItemTarget.GetComponent<Item_1>());
                            return;
                        }
                        Item_6 curItem_6 = UseItemTarget.AddComponent<Item_6>();
                        curItem_6.SkillLevel = SkillLevel;
                        break;
                    case "7":
                        if (UseItemTarget.GetComponent<Item_ImmuneSkill>() != null)
                        {
                            break;

                        }
                        if (UseItemTarget.GetComponent<Item_1>() != null)
                        {
                            UseItemTarget.GetComponent<Item_1>().Shred();
                            GameObject.DestroyImmediate(UseItemTarget.GetComponent<Item_1>());
                            return;
                        }
                        Item_7 curItem_7 = UseItemTarget.AddComponent<Item_7>();
                        curItem_7.SkillLevel = SkillLevel;
                        break;
                    case "9":
                        if (UseItemTarget.GetComponent<Item_ImmuneSkill>() != null)
                        {
                            break;

                        }
                        if (UseItemTarget.GetComponent<Item_1>() != null)
                        {
                            UseItemTarget.GetComponent<Item_1>().Shred();
                            GameObject.DestroyImmediate(UseItemTarget.GetComponent<Item_1>());
                            return;
                        }
                        // Type 9 looks at the user (curActorID), not the target. An AI user
                        // creates the effect only on the master, with IsHost set. The local hero's
                        // own use is also host. Use by a remote player creates a non-host copy.
                        // The lookup also works for the local hero because the join handlers
                        // register curPlayerObj in OtherPlayerList.
                        if (GameGlobal.OtherPlayerList[curActorID].GetComponent<GameState_PVPAI>() != null)
                        {

                            if (IsMaster)
                            {
                                Item_9 MasterAI_Item_9 = UseItemTarget.AddComponent<Item_9>();
                                MasterAI_Item_9.SkillLevel = SkillLevel;

                                MasterAI_Item_9.IsHost = true;
                            }
                        }
                        else if (curActorID == GameGlobal.curPlayerObj.GetComponent<ActorBase>().ActorID)
                        {
                            Item_9 Master_Item_9 = UseItemTarget.AddComponent<Item_9>();
                            Master_Item_9.SkillLevel = SkillLevel;

                            Master_Item_9.IsHost = true;
                        }
                        else
                        {
                            Item_9 Slave_Item_9 = UseItemTarget.AddComponent<Item_9>();
                            Slave_Item_9.SkillLevel = SkillLevel;

                        }
                        break;
                    case "1":
                        if (UseItemTarget.GetComponent<Item_1>() != null)
                        {
                            GameObject.Destroy(UseItemTarget.GetComponent<Item_1>());
                        }
                        Item_1 curItem_1 = UseItemTarget.AddComponent<Item_1>();
                        curItem_1.SkillLevel = SkillLevel;
                        break;
                    case "2":
                        if (UseItemTarget.GetComponent<Item_2>() != null)
                        {
                            GameObject.Destroy(UseItemTarget.GetComponent<Item_2>());
                        }
                        Item_2 curItem_2 = UseItemTarget.AddComponent<Item_2>();
                        curItem_2.SkillLevel = SkillLevel;
                        break;
                    case "8":
                        if (UseItemTarget.GetComponent<Item_8>() != null)
                        {
                            GameObject.Destroy(UseItemTarget.GetComponent<Item_8>());
                        }
                        Item_8 curItem_8 = UseItemTarget.AddComponent<Item_8>();
                        curItem_8.SkillLevel = SkillLevel;
                        break;
                    case "51":
                        if (UseItemTarget.GetComponent<Item_2>() != null)
                        {
                            GameObject.Destroy(UseItemTarget.GetComponent<Item_2>());
                        }
                        UseItemTarget.AddComponent<Item_2>();
                        // Only the caster's own client fans out. Every member of the hero's team
                        // in TeamList, including the hero, gets Item_2 locally. A TeamSkill 2 is
                        // broadcast for each member, which other clients' TeamSkill branch turns
                        // into Item_Team_1.
                        if (GameGlobal.curPlayerObj.GetComponent<ActorBase>().ActorID == curTargetActorID)
                        {
                            List<GameObject> TeamGoList = GameGlobal.TeamList[GameGlobal.curPlayerObj.GetComponent<ActorBase>().Team];
                            foreach (var item in TeamGoList)
                            {
                                if (item.GetComponent<Item_2>() != null)
                                {
                                    GameObject.Destroy(item.GetComponent<Item_2>());
                                }
                                item.AddComponent<Item_2>();

                                PK_FPS_Global_CMD gm = new PK_FPS_Global_CMD();
                                gm.data["Event"] = "TeamSkill";
                                gm.data["SkillIndex"] = "2";
                                gm.data["TargetActorID"] = item.GetComponent<ActorBase>().ActorID.ToString();
                                SendByte(gm);
                            }
                        }
                        break;
                    case "52":
                        if (UseItemTarget.GetComponent<Item_8>() != null)
                        {
                            GameObject.Destroy(UseItemTarget.GetComponent<Item_8>());
                        }
                        UseItemTarget.AddComponent<Item_8>();
                        // Same fan-out for type 52, with Item_8 locally and TeamSkill 8, which
                        // receivers apply as Item_Team_2.
                        if (GameGlobal.curPlayerObj.GetComponent<ActorBase>().ActorID == curTargetActorID)
                        {
                            List<GameObject> TeamGoList = GameGlobal.TeamList[GameGlobal.curPlayerObj.GetComponent<ActorBase>().Team];
                            foreach (var item in TeamGoList)
                            {
                                if (item.GetComponent<Item_8>() != null)
                                {
                                    GameObject.Destroy(item.GetComponent<Item_8>());
                                }
                                item.AddComponent<Item_8>();

                                PK_FPS_Global_CMD gm = new PK_FPS_Global_CMD();
                                gm.data["Event"] = "TeamSkill";
                                gm.data["SkillIndex"] = "8";
                                gm.data["TargetActorID"] = item.GetComponent<ActorBase>().ActorID.ToString();
                                SendByte(gm);
                            }
                        }
                        break;
                    case "53":
                        if (UseItemTarget.GetComponent<Item_1>() != null)
                        {
                            GameObject.Destroy(UseItemTarget.GetComponent<Item_1>());
                        }
                        UseItemTarget.AddComponent<Item_1>();
                        // Same fan-out for type 53, with Item_1 locally and TeamSkill 1, which
                        // receivers also apply as Item_1.
                        if (GameGlobal.curPlayerObj.GetComponent<ActorBase>().ActorID == curTargetActorID)
                        {
                            List<GameObject> TeamGoList = GameGlobal.TeamList[GameGlobal.curPlayerObj.GetComponent<ActorBase>().Team];
                            foreach (var item in TeamGoList)
                            {
                                if (item.GetComponent<Item_1>() != null)
                                {
                                    GameObject.Destroy(item.GetComponent<Item_1>());
                                }
                                item.AddComponent<Item_1>();

                                PK_FPS_Global_CMD gm = new PK_FPS_Global_CMD();
                                gm.data["Event"] = "TeamSkill";
                                gm.data["SkillIndex"] = "1";
                                gm.data["TargetActorID"] = item.GetComponent<ActorBase>().ActorID.ToString();
                                SendByte(gm);
                            }
                        }
                        break;
                }
                // The cost is paid only by the caster's own client and only when affordable. The
                // effect above has already been applied either way. Example: 5 points and cost 3
                // leave 2. Cost 6 leaves the 5 unchanged. 0 points skips the deduction.
                if (curActorID == GameGlobal.curPlayerObj.GetComponent<ActorBase>().ActorID)
                {
                    if (Hero.playerData.SkillBag.SkillPoint <= 0)
                    {
                        return;
                    }
                    if (Hero.playerData.SkillBag.SkillPoint < skillDef.CostPoint)
                    {
                        return;
                    }
                    Hero.playerData.SkillBag.SkillPoint -= skillDef.CostPoint;
                    UI_Battle battleNBT = UnityEngine.GameObject.FindObjectOfType<UI_Battle>();
                    battleNBT.ShowItem();
                }
                break;
        }
    }
    /// <summary>
    /// Ends the round. It stores the final results, shows the finish panel according to the scene,
    /// marks the room as finished through IsEnd, and disables touch input. In PVE the outcome comes
    /// from the local boss HP.
    /// </summary>
    public static void FPS_RoomFinish_CMD(IPacket packet)
    {
        PK_FPS_RoomFinish_CMD p = packet as PK_FPS_RoomFinish_CMD;
        GameGlobal.PlayerDataList = JsonConvert.DeserializeObject<List<PlayerData_Finish>>(p.FinishShowInfo);
        UnityEngine.GameObject EasyTouchGo = UnityEngine.GameObject.Find("EasyTouch");
        // GameObject.Find returns only active objects, and EasyTouch is deactivated at the end of
        // this handler. A second finish packet in the same scene therefore returns here and does
        // nothing.
        if (EasyTouchGo == null)
        {
            return;
        }
        // Scenes without a case still lose EasyTouch below, but keep IsEnd unchanged and show no
        // panel.
        switch (GameGlobal.SceneName)
        {
            case "PVP":
                GameGlobal.OpenInterface("UI_BattleFinsh");
                GameObject UI_BattleFinshGo3 = GameObject.Find("UI_BattleFinsh");
                if (GameObject.Find("UI_BattleFinsh") == null)
                {
                    UI_BattleFinshGo3 = GameObject.Instantiate(UnityEngine.Resources.Load(GameGlobal.GameUIPath + "UI_BattleFinsh")) as UnityEngine.GameObject;
                    UI_BattleFinshGo3.name = UI_BattleFinshGo3.name.Substring(0, UI_BattleFinshGo3.name.Length - 7);
                }
                UI_BattleFinshGo3.GetComponent<UI_BattleFinsh>().AddItem();
                IsEnd = false;
                break;
            case "MiteVia_OnLinePVP_Team":
                GameGlobal.OpenInterface("UI_BattleFinsh");
                GameObject UI_BattleFinshGo4 = GameObject.Find("UI_BattleFinsh");
                if (GameObject.Find("UI_BattleFinsh") == null)
                {
                    UI_BattleFinshGo4 = GameObject.Instantiate(UnityEngine.Resources.Load(GameGlobal.GameUIPath + "UI_BattleFinsh")) as UnityEngine.GameObject;
                    UI_BattleFinshGo4.name = UI_BattleFinshGo4.name.Substring(0, UI_BattleFinshGo4.name.Length - 7);
                }
                UI_BattleFinshGo4.GetComponent<UI_BattleFinsh>().AddItem();
                IsEnd = false;
                break;
            case "MiteVia_OnLinePVE":
                // Win or loss is read from the local boss HP when the packet arrives. HP ≤ 0 hides
                // the boss and plays the victory sound. Otherwise the loss and roar sounds play,
                // and the boss is frozen and plays its skill animation with an effect.
                if (GameGlobal.PVEBoss.GetComponent<StateMachineInfo>().Hp <= 0)
                {
                    GameObject UI_BattleFinshGo1 = GameObject.Find("UI_BattleFinsh");
                    if (GameObject.Find("UI_BattleFinsh") == null)
                    {
                        UI_BattleFinshGo1 = GameObject.Instantiate(UnityEngine.Resources.Load(GameGlobal.GameUIPath + "UI_BattleFinsh")) as UnityEngine.GameObject;
                        UI_BattleFinshGo1.name = UI_BattleFinshGo1.name.Substring(0, UI_BattleFinshGo1.name.Length - 7);
                    }
                    GameGlobal.PVEBoss.SetActive(false);
                    AudioClip win = (AudioClip)UnityEngine.Resources.Load("Prefab/Sound/战斗胜利");
                    GameGlobal.PlayClipAtPoint(win, 1);

                    UI_BattleFinshGo1.GetComponent<UI_BattleFinsh>().AddItem();
                }
                else
                {
                    GameObject UI_BattleFinshGo2 = GameObject.Find("UI_BattleFinsh");
                    if (GameObject.Find("UI_BattleFinsh") == null)
                    {
                        UI_BattleFinshGo2 = GameObject.Instantiate(UnityEngine.Resources.Load(GameGlobal.GameUIPath + "UI_BattleFinsh")) as UnityEngine.GameObject;
                        UI_BattleFinshGo2.name = UI_BattleFinshGo2.name.Substring(0, UI_BattleFinshGo2.name.Length - 7);
                    }
                    AudioClip lose = (AudioClip)UnityEngine.Resources.Load("Prefab/Sound/战斗失败");
                    GameGlobal.PlayClipAtPoint(lose, 1);

                    lose = (AudioClip)UnityEngine.Resources.Load("Prefab/Sound/BOSS狮子怒吼");
                    GameGlobal.PlayClipAtPoint(lose, 1);

                    UI_BattleFinshGo2.GetComponent<UI_BattleFinsh>().AddItem();
                    GameGlobal.PVEBoss.GetComponent<GameState_Boss>().IsCanMove = false;
                    GameGlobal.PVEBoss.GetComponent<ActorBase>().ani.CrossFade("Skill01");
                    GameObject Effect_Skill = GameObject.Instantiate(Resources.Load(GameGlobal.GameEffectPath + "Effect_Player09_skill")) as GameObject;
                    Helper.Bind(GameGlobal.PVEBoss.GetComponent<ActorBase>().EffectPos.transform, Effect_Skill);

                    // The effect is scaled by the boss body's x scale, so its size follows the
                    // boss model.
                    Effect_Skill.GetComponent<ParticleScaler>().particleScale = GameGlobal.PVEBoss.GetComponent<ActorBase>().BodyObj.transform.localScale.x;
                    Effect_Skill.GetComponent<ParticleScaler>().UpdateItem_2();
                }
                IsEnd = false;
                break;
        }
        EasyTouchGo.SetActive(false);
    }
    public static void FPS_UpdateTime_CMD(IPacket packet)
    {
        PK_FPS_UpdateTime_CMD p = packet as PK_FPS_UpdateTime_CMD;
        // Overwrites the round clock with the server's value. There is no clamping and no ordering
        // check.
        GameGlobal.OneRoundTime = p.TimeNum;
    }
    public static void FPS_EatOtherPlayer_CMD(IPacket packet)
    {
        // Handles one actor (ActorID) eating another (TargetActorID). The target gets Item_12 and
        // its skill points are cleared through ClearSkillNum. The target is then removed from play
        // in one of three ways: an AI is hidden (and respawned by the master), the local hero goes
        // through GameCtrl.Relive, and any other player is parked out of sight.
        PK_FPS_EatOtherPlayer_CMD p = packet as PK_FPS_EatOtherPlayer_CMD;

        if (!GameGlobal.OtherPlayerList.ContainsKey(p.TargetActorID))
        {
            return;
        }
        ActorBase heroActorBase = GameGlobal.curPlayerObj.GetComponent<ActorBase>();
        GameObject destoryTarget = GameGlobal.OtherPlayerList[p.TargetActorID];
        if (GameGlobal.OtherPlayerList[p.TargetActorID].GetComponent<Item_12>() == null)
        {
            GameGlobal.OtherPlayerList[p.TargetActorID].AddComponent<Item_12>();
        }
        PK_FPS_Global_CMD gmClear = new PK_FPS_Global_CMD();
        gmClear.data["Event"] = "ClearSkillNum";
        gmClear.data["ActorID"] = p.TargetActorID.ToString();
        // Every client that receives the eat sends this request. The returning ClearSkillNum event
        // resets points only on the client whose hero is the eaten actor.
        Send(gmClear);
        if (destoryTarget.GetComponent<GameState_PVPAI>() != null)
        {
            destoryTarget.SetActive(false);
            destoryTarget.GetComponent<ActorBase>().NPC_HeadBar.SetActive(false);
            // Only the master moves the AI to a new random point, freezes it, clears its Item_Base
            // and starts a UI_Revive on the main camera for it. Other clients only hide it.
            if (IsMaster)
            {
                MapPos mapPos = GameGlobal.GetCreatePos(1)[0];
                UnityEngine.Vector3 pos = new UnityEngine.Vector3(mapPos.PosX, mapPos.PosY, mapPos.PosZ);
                destoryTarget.GetComponent<GameState_PVPAI>().CanMove = false;
                UI_Revive curMasterUI_Revive = UnityEngine.Camera.main.gameObject.AddComponent<UI_Revive>();
                curMasterUI_Revive.ActorID = p.ActorID;
                curMasterUI_Revive.TargetActorID = p.TargetActorID;
                curMasterUI_Revive.IsFixedUpdate = false;
                destoryTarget.transform.position = pos;
                if (destoryTarget.GetComponent<Item_Base>() != null)
                {
                    GameObject.DestroyImmediate(destoryTarget.GetComponent<Item_Base>());
                }
            }
        }
        else if (heroActorBase.ActorID == p.TargetActorID)
        {
            GameCtrl gameCtrl = UnityEngine.GameObject.FindObjectOfType<GameCtrl>();
            if (gameCtrl != null)
            {
                gameCtrl.Relive(heroActorBase, p.ActorID, p.TargetActorID);
            }
        }
        else
        {
            GameObject curOneRoundPlayer = GameGlobal.OtherPlayerList[p.TargetActorID];
            Lerp curLerp = curOneRoundPlayer.GetComponent<Lerp>();
            if (curLerp == null)
            {
                return;
            }
            curOneRoundPlayer.SetActive(false);
            // Remote players are parked far below the map at y = -50000, the same height
            // FPS_CreateObj_CMD uses when it spawns new OtherPlayer objects. The Relive event
            // brings them back.
            UnityEngine.Vector3 pos = new UnityEngine.Vector3(0f, -50000f, 0f);
            curOneRoundPlayer.transform.position = pos;
            if (UnityEngine.Vector3.Distance(pos, curLerp.newPos) >= 2)
            {
                curLerp.IsTeleport = true;
            }
            curLerp.newPos = pos;
            if (curOneRoundPlayer.GetComponent<Item_Base>() != null)
            {
                GameObject.DestroyImmediate(curOneRoundPlayer.GetComponent<Item_Base>());
            }
        }
    }
    public static void FPS_VideoChat_CMD(IPacket packet)
    {
        PK_FPS_VideoChat_CMD p = packet as PK_FPS_VideoChat_CMD;
        // Reverses the base64 JSON → decompress → JSON chain used for object lists, producing
        // float samples for GameGlobal.PlayRecordData.
        byte[] sendBackBytes = JsonConvert.DeserializeObject<byte[]>(p.CompressStr);
        string sendBackStr = CompressHelper.DecompressString(sendBackBytes);
        float[] sendBackData = JsonConvert.DeserializeObject<float[]>(sendBackStr);
        GameGlobal.PlayRecordData(sendBackData);
    }
    static void FPS_UpdateDateInfo_CMD(IPacket packet)
    {
        PK_FPS_UpdateDateInfo_CMD p = packet as PK_FPS_UpdateDateInfo_CMD;
        // ActorID and BodySize are parsed before the actor is checked, so both keys must be
        // present even for an actor that is not known.
        int ActorID = int.Parse(p.data["ActorID"]);
        int BodySize = int.Parse(p.data["BodySize"]);
        if (!GameGlobal.OtherPlayerList.ContainsKey(ActorID))
        {
            return;
        }
        GameObject updateTarget = GameGlobal.OtherPlayerList[ActorID];
        if (p.data.ContainsKey("DamageNum"))
        {
            int curDamageNum = int.Parse(p.data["DamageNum"]);
            updateTarget.GetComponent<ActorBase>().DamageNum = curDamageNum;
        }
        updateTarget.GetComponent<ActorBase>().BodySize = BodySize;
        GameGlobal.UI_BattleObj.GetComponent<UI_Battle>().UpdateTeamNumList(updateTarget.GetComponent<ActorBase>().Team);
        updateTarget.GetComponent<ActorBase>().UpdateSubList();

        // Only the local hero's object carries the Player tag. SkillPoint and speed updates
        // therefore apply to this client's own hero.
        if (updateTarget.tag == "Player")
        {
            if (p.data.ContainsKey("SkillPoint"))
            {
                Hero.playerData.SkillBag.SkillPoint = int.Parse(p.data["SkillPoint"]);
                GameGlobal.UI_BattleObj.ShowItem();
            }
            updateTarget.GetComponent<ActorBase>().UpdateSpeed();
        }
        if (p.data.ContainsKey("IsBoss") && p.data.ContainsKey("HP"))
        {
            if (updateTarget.GetComponent<StateMachineInfo>() != null)
            {
                updateTarget.GetComponent<StateMachineInfo>().Hp = int.Parse(p.data["HP"]);
                updateTarget.GetComponent<StateMachineInfo>().UpdateHp();
                // Boss skills fire only on exact HP values. 900 triggers BossSkill_1, 800 triggers
                // BossSkill_2, and so on down to 10; 850 triggers nothing. HP that passes a listed
                // value between two updates does not fire that value's skill.
                switch (int.Parse(p.data["HP"]))
                {
                    case 900:
                        updateTarget.GetComponent<GameState_Boss>().BossSkill_1();
                        break;
                    case 800:
                        updateTarget.GetComponent<GameState_Boss>().BossSkill_2();
                        break;
                    case 700:
                        updateTarget.GetComponent<GameState_Boss>().BossSkill_1();
                        break;
                    case 600:
                        updateTarget.GetComponent<GameState_Boss>().BossSkill_2();
                        break;
                    case 500:
                        updateTarget.GetComponent<GameState_Boss>().BossSkill_1();
                        break;
                    case 400:
                        updateTarget.GetComponent<GameState_Boss>().BossSkill_2();
                        break;
                    case 300:
                        updateTarget.GetComponent<GameState_Boss>().BossSkill_1();
                        break;
                    case 200:
                        updateTarget.GetComponent<GameState_Boss>().BossSkill_2();
                        break;
                    case 100:
                        updateTarget.GetComponent<GameState_Boss>().BossSkill_2();
                        break;
                    case 75:
                        updateTarget.GetComponent<GameState_Boss>().BossSkill_1();
                        break;
                    case 50:
                        updateTarget.GetComponent<GameState_Boss>().BossSkill_2();
                        break;
                    case 30:
                        updateTarget.GetComponent<GameState_Boss>().BossSkill_2();
                        break;
                    case 20:
                        updateTarget.GetComponent<GameState_Boss>().BossSkill_2();
                        break;
                    case 10:
                        updateTarget.GetComponent<GameState_Boss>().BossSkill_2();
                        break;
                }
            }
        }

    }
    static void FPS_JoinRoomRand_CMD(IPacket packet)
    {
        // Acknowledges a random join. In City it adds the hero's row to the lobby panel. In a
        // battle scene it places and registers the hero, assigns a team in team mode, and lets a
        // team-mode master seed the map with pickups.
        FPS.PK_FPS_JoinRoomRand_CMD p = packet as FPS.PK_FPS_JoinRoomRand_CMD;
        // Global.RoomID feeds every later Send through MapID, so it is updated before anything
        // below is sent.
        Global.RoomID = p.MapID;
        JoinRoomID = p.MapID;
        switch (GameGlobal.SceneName)
        {
            case "City":
                GameGlobal.CityActorID = p.ActorID;
                // Lobby row for the hero. IsMaster is copied as the server sent it, or as "False"
                // when the key is missing.
                Dictionary<string, string> curData = new Dictionary<string, string>();
                if (p.data.ContainsKey("IsMaster"))
                {
                    Debug.Log("IsMaster");
                    IsMaster = bool.Parse(p.data["IsMaster"]);
                    curData["IsHero"] = true.ToString();
                    curData["ActorID"] = p.ActorID.ToString();
                    curData["IsMaster"] = p.data["IsMaster"];
                }
                else
                {
                    Debug.Log("NotMaster");
                    IsMaster = false;
                    curData["IsHero"] = true.ToString();
                    curData["ActorID"] = p.ActorID.ToString();
                    curData["IsMaster"] = false.ToString();
                }

                UI_PropsItem ui_PropsItem = UnityEngine.GameObject.FindObjectOfType<UI_PropsItem>();
                if (ui_PropsItem != null)
                {
                    ui_PropsItem.PlayerInfo.Add(curData);
                    ui_PropsItem.UpdatePlayer();
                    ui_PropsItem.UpdateIsMaster();
                }
                break;
            default:
                // Outside the lobby the hero object must already exist. If the scene has not built
                // it yet, the acknowledgement is dropped.
                if (GameGlobal.curPlayerObj == null)
                {
                    return;
                }
                if (p.data.ContainsKey("IsMaster"))
                {
                    IsMaster = bool.Parse(p.data["IsMaster"]);
                }
                else
                {
                    IsMaster = false;
                }
                if (p.data.ContainsKey("Team") && GameGlobal.SceneName == "MiteVia_OnLinePVP_Team")
                {
                    GameGlobal.curPlayerObj.GetComponent<ActorBase>().Team = int.Parse(p.data["Team"]);
                    // The first member seen for a team creates its TeamList entry and a
                    // UI_PlayerItem row in the battle UI. Later members only join the list.
                    if (!GameGlobal.TeamList.ContainsKey(GameGlobal.curPlayerObj.GetComponent<ActorBase>().Team))
                    {
                        GameGlobal.TeamList.Add(GameGlobal.curPlayerObj.GetComponent<ActorBase>().Team, new List<GameObject>());
                        UnityEngine.GameObject UI_PlayerItemGo = GameObject.Instantiate(UnityEngine.Resources.Load(GameGlobal.GameUIPath + "UI_PlayerItem")) as UnityEngine.GameObject;
                        Helper.Bind(GameGlobal.UI_BattleObj.PlayerGrid.transform, UI_PlayerItemGo);
                        GameGlobal.UI_BattleObj.GetComponent<UI_Battle>().TeamList.Add(GameGlobal.curPlayerObj.GetComponent<ActorBase>().Team, UI_PlayerItemGo.GetComponent<UI_PlayerItem>());
                        GameGlobal.UI_BattleObj.GetComponent<UI_Battle>().UpdateTeamNumList(GameGlobal.curPlayerObj.GetComponent<ActorBase>().Team);

                        GameGlobal.curPlayerObj.GetComponent<ActorBase>().curUI_PlayerItem = UI_PlayerItemGo.GetComponent<UI_PlayerItem>();
                    }


                    GameGlobal.TeamList[GameGlobal.curPlayerObj.GetComponent<ActorBase>().Team].Add(GameGlobal.curPlayerObj);
                    // Team members use the team's machine from GameGlobal.TeamMachine instead of
                    // their own, and the model is rebuilt to match.
                    GameGlobal.curPlayerObj.GetComponent<ActorBase>().MachineDefID = GameGlobal.TeamMachine[GameGlobal.curPlayerObj.GetComponent<ActorBase>().Team];
                    MachineData curMachineData = new MachineData();
                    curMachineData.Level = 1;
                    curMachineData.name = MachineParser.MachineDefInfos[GameGlobal.TeamMachine[GameGlobal.curPlayerObj.GetComponent<ActorBase>().Team]].Name;
                    curMachineData._id = GameGlobal.TeamMachine[GameGlobal.curPlayerObj.GetComponent<ActorBase>().Team];
                    curMachineData.MachineDefID = GameGlobal.TeamMachine[GameGlobal.curPlayerObj.GetComponent<ActorBase>().Team];
                    GameGlobal.curPlayerObj.GetComponent<ActorBase>().UseMachineData.Copy(curMachineData);
                    GameGlobal.curPlayerObj.GetComponent<ActorBase>().ChangeModel();
                  
                }
                List<MapPos> posList = GameGlobal.GetCreatePos(1);
                MapPos curMapPos = posList[0];
                UnityEngine.Vector3 curPos = new UnityEngine.Vector3(curMapPos.PosX, curMapPos.PosY, curMapPos.PosZ);
                GameGlobal.curPlayerObj.transform.position = curPos;
                GameGlobal.curPlayerObj.GetComponent<ActorBase>().ActorID = p.ActorID;
                GameGlobal.curPlayerObj.GetComponent<ActorBase>().PlayerName = p.PlayerName;
                GameGlobal.curPlayerObj.GetComponent<ActorBase>().InitHeadBar(true);
                // The hero is registered in OtherPlayerList under its own ActorID. Handlers that
                // look actors up by ID, such as Relive, UseItem and RemoveObj, can therefore reach
                // it too.
                GameGlobal.OtherPlayerList[p.ActorID] = GameGlobal.curPlayerObj;
                GameGlobal.curPlayerObj.GetComponent<HeroCtrl>().SendMove();
                GameGlobal.Delobj("UI_Loading");

                Debug.Log("5...... "+IsMaster);
                // The team-mode master repeats the hero setup, then seeds the map with 1200
                // TriggerBall, 100 Item and 10 Item_Team positions. Each request already carries
                // its positions in PosList.
                if (IsMaster && GameGlobal.SceneName == "MiteVia_OnLinePVP_Team")
                {
                    GameGlobal.curPlayerObj.transform.position = curPos;
                    GameGlobal.curPlayerObj.GetComponent<ActorBase>().ActorID = p.ActorID;
                    GameGlobal.curPlayerObj.GetComponent<ActorBase>().PlayerName = p.PlayerName;
                    GameGlobal.curPlayerObj.GetComponent<ActorBase>().InitHeadBar(true);
                    GameGlobal.OtherPlayerList[p.ActorID] = GameGlobal.curPlayerObj;
                    GameGlobal.curPlayerObj.GetComponent<HeroCtrl>().SendMove();

                    int TriggerBallGetCreateNum = 1200;
                    PK_FPS_Global_CMD gm = new PK_FPS_Global_CMD();
                    gm.data["Event"] = "GetCreatePos";
                    gm.data["PrefabName"] = "TriggerBall";
                    gm.data["CreateNum"] = TriggerBallGetCreateNum.ToString();
                    posList = GameGlobal.GetCreatePos(TriggerBallGetCreateNum);
                    gm.data["PosList"] = JsonConvert.SerializeObject(posList);
                    Send(gm);

                    int ItemGetCreateNum = 100;
                    PK_FPS_Global_CMD gm1 = new PK_FPS_Global_CMD();
                    gm1.data["Event"] = "GetCreatePos";
                    gm1.data["PrefabName"] = "Item";
                    gm1.data["CreateNum"] = ItemGetCreateNum.ToString();
                    posList = GameGlobal.GetCreatePos(ItemGetCreateNum);
                    gm1.data["PosList"] = JsonConvert.SerializeObject(posList);
                    Send(gm1);

                    ItemGetCreateNum = 10;
                    PK_FPS_Global_CMD gm2 = new PK_FPS_Global_CMD();
                    gm2.data["Event"] = "GetCreatePos";
                    gm2.data["PrefabName"] = "Item_Team";
                    gm2.data["CreateNum"] = ItemGetCreateNum.ToString();
                    posList = GameGlobal.GetCreatePos(ItemGetCreateNum);
                    gm2.data["PosList"] = JsonConvert.SerializeObject(posList);
                    Send(gm2);
                }
                if (GameGlobal.Joystick != null)
                {
                    GameGlobal.Joystick.SetActive(true);
                }
                break;
        }
    }
    static void FPS_BattleCreate_ACK(IPacket packet)
    {
        // Acknowledges that this client created a room, so the client is always master here. In
        // City it adds a master row to the lobby panel. Elsewhere it places and registers the
        // hero, then seeds TriggerBalls, optional Items and, in PVE, the boss.
        FPS.PK_FPS_BattleCreate_ACK p = packet as FPS.PK_FPS_BattleCreate_ACK;
        Global.RoomID = p.MapID;
        JoinRoomID = p.MapID;
        switch (GameGlobal.SceneName)
        {
            case "City":
                IsMaster = true;
                GameGlobal.CityActorID = p.ActorID;
                Dictionary<string, string> curData = new Dictionary<string, string>();
                curData["IsHero"] = true.ToString();
                curData["ActorID"] = p.ActorID.ToString();
                curData["IsMaster"] = true.ToString();
                UI_PropsItem ui_PropsItem = UnityEngine.GameObject.FindObjectOfType<UI_PropsItem>();
                if (ui_PropsItem != null)
                {
                    ui_PropsItem.PlayerInfo.Add(curData);
                    ui_PropsItem.UpdatePlayer();
                    ui_PropsItem.UpdateIsMaster();
                }
                break;
            default:
                if (GameGlobal.curPlayerObj == null)
                {
                    return;
                }
                List<MapPos> posList = GameGlobal.GetCreatePos(1);
                MapPos curMapPos = posList[0];
                UnityEngine.Vector3 curPos = new UnityEngine.Vector3(curMapPos.PosX, curMapPos.PosY, curMapPos.PosZ);
                GameGlobal.curPlayerObj.transform.position = curPos;
                GameGlobal.curPlayerObj.GetComponent<ActorBase>().ActorID = p.ActorID;
                GameGlobal.curPlayerObj.GetComponent<ActorBase>().PlayerName = p.PlayerName;
                GameGlobal.curPlayerObj.GetComponent<ActorBase>().InitHeadBar(true);
                GameGlobal.OtherPlayerList[p.ActorID] = GameGlobal.curPlayerObj;
                GameGlobal.curPlayerObj.GetComponent<HeroCtrl>().SendMove();
                IsMaster = true;
                int TriggerBallGetCreateNum = 1200;
                PK_FPS_Global_CMD gm = new PK_FPS_Global_CMD();
                gm.data["Event"] = "GetCreatePos";
                gm.data["PrefabName"] = "TriggerBall";
                gm.data["CreateNum"] = TriggerBallGetCreateNum.ToString();
                List<MapPos> CreatePosList = GameGlobal.GetCreatePos(TriggerBallGetCreateNum);
                gm.data["PosList"] = JsonConvert.SerializeObject(CreatePosList);
                Send(gm);

                // Item positions are requested here only when GameGlobal.IsItem is set. The PVE
                // branch below requests another 100 Items on its own.
                if (GameGlobal.IsItem)
                {
                  
                    int ItemGetCreateNum = 100;
                    PK_FPS_Global_CMD gm2 = new PK_FPS_Global_CMD();
                    gm2.data["Event"] = "GetCreatePos";
                    gm2.data["PrefabName"] = "Item";
                    gm2.data["CreateNum"] = ItemGetCreateNum.ToString();
                    List<MapPos> CreatePosList2 = GameGlobal.GetCreatePos(ItemGetCreateNum);
                    gm2.data["PosList"] = JsonConvert.SerializeObject(CreatePosList2);
                    Send(gm2);
                }
               
                if (GameGlobal.SceneName == "MiteVia_OnLinePVE")
                {
                    int ItemGetCreateNum = 100;
                    PK_FPS_Global_CMD gm1 = new PK_FPS_Global_CMD();
                    gm1.data["Event"] = "GetCreatePos";
                    gm1.data["PrefabName"] = "Item";
                    gm1.data["CreateNum"] = ItemGetCreateNum.ToString();
                    List<MapPos> CreatePosList1 = GameGlobal.GetCreatePos(ItemGetCreateNum);
                    gm1.data["PosList"] = JsonConvert.SerializeObject(CreatePosList1);
                    Send(gm1);

                    FPS.PK_FPS_CreateObj_CMD pc = new FPS.PK_FPS_CreateObj_CMD();
                    List<SceneObjectData> otherObjList = new List<SceneObjectData>();
                    // Requires a Boss_Pos object in the scene. The boss entry uses BodySize 2000
                    // and HP 30000 and is sent in the same compressed list format that
                    // FPS_CreateObj_CMD decodes.
                    UnityEngine.Vector3 mapPos = UnityEngine.GameObject.Find("Boss_Pos").transform.position;
                    SceneObjectData curObj = new SceneObjectData();
                    curObj.data["PrefabName"] = "AI_PVE_Boss_1";
                    curObj.data["Pos_X"] = mapPos.x.ToString();
                    curObj.data["Pos_Y"] = mapPos.y.ToString();
                    curObj.data["Pos_Z"] = mapPos.z.ToString();
                    curObj.data["BodySize"] = "2000";
                    curObj.data["IsBoss"] = "1";
                    curObj.data["HP"] = "30000";
                    otherObjList.Add(curObj);
                    // IsMaster was set to true earlier in this branch.
                    if (IsMaster)
                    {
                        string playerStrSend = JsonConvert.SerializeObject(otherObjList);
                        byte[] SendplayerCompress = CompressHelper.CompressString(playerStrSend);
                        pc.ObjectListStr = JsonConvert.SerializeObject(SendplayerCompress);
                        Send(pc);
                    }
                }
                GameGlobal.Delobj("UI_Loading");
                if (GameGlobal.Joystick != null)
                {
                    GameGlobal.Joystick.SetActive(true);
                }
                break;
        }
    }
    static void FPS_RemoveObj_CMD(IPacket packet)
    {
        // Removes a batch of actors. In City it also drops their lobby rows and ready flags. In
        // battle it returns pooled objects to GameGlobal.PoolList by tag and name, and destroys
        // the rest. In both cases it unregisters them from OtherPlayerList.
        FPS.PK_FPS_RemoveObj_CMD p = packet as FPS.PK_FPS_RemoveObj_CMD;
        List<int> removeList = new List<int>();
        removeList.Add(p.TargetActorID);
        // TargetActorID and ActorID_List are removed together. IDs that are not registered are
        // skipped, so duplicates and IDs already removed cause nothing.
        removeList.AddRange(p.ActorID_List);
        if (GameGlobal.SceneName == "City")
        {
            UI_PropsItem ui_PropsItem = UnityEngine.GameObject.FindObjectOfType<UI_PropsItem>();
            if (ui_PropsItem != null)
            {
                for (int j = 0; j < removeList.Count; j++)
                {
                    int remkey = removeList[j];
                    if (!GameGlobal.OtherPlayerList.ContainsKey(remkey))
                    {
                        continue;
                    }
                    GameObject value = GameGlobal.OtherPlayerList[remkey];
                    foreach (var curData in ui_PropsItem.PlayerInfo)
                    {

                        // Remove is followed immediately by break, so the foreach never advances
                        // after the list has changed and no enumeration error is raised.
                        if (curData["ActorID"] == remkey.ToString())
                        {
                            ui_PropsItem.PlayerInfo.Remove(curData);
                            GameGlobal.IsPrepare.Remove(int.Parse(curData["UserID"]));
                            Debug.Log(curData["PlayerName"] + "  " + ui_PropsItem.PlayerInfo.Count);
                            break;
                        }
                    }
                    // The object is destroyed and unregistered even when no lobby row matched it.
                    UnityEngine.GameObject.DestroyImmediate(value);
                    GameGlobal.OtherPlayerList.Remove(remkey);

                    ui_PropsItem.UpdatePlayer();

                }
            }
            return;
        }
        for (int j = 0; j < removeList.Count; j++)
        {
            int remkey = removeList[j];
            if (!GameGlobal.OtherPlayerList.ContainsKey(remkey))
            {
                continue;
            }
            GameObject value = GameGlobal.OtherPlayerList[remkey];

            switch (value.tag)
            {
                case "Out_Item_3":
                    // For Out_Item_3, p.ActorID is the actor that triggered it. An Item_1 on that
                    // actor is shredded. Otherwise an explosion effect plays at the object's
                    // position for 2 seconds. In every case the object is then destroyed and
                    // unregistered.
                    if (GameGlobal.OtherPlayerList.ContainsKey(p.ActorID))
                    {
                        GameObject curKillPlayer = GameGlobal.OtherPlayerList[p.ActorID];
                        if (curKillPlayer.GetComponent<Item_1>() != null)
                        {
                            curKillPlayer.GetComponent<Item_1>().Shred();
                            GameObject.DestroyImmediate(curKillPlayer.GetComponent<Item_1>());
                        }
                        else
                        {
                            GameObject curEffect = UnityEngine.GameObject.Instantiate(UnityEngine.Resources.Load(GameGlobal.GameEffectPath + "Effect_dileibaozha"), value.transform.position, UnityEngine.Quaternion.identity) as UnityEngine.GameObject;
                            GameObject.Destroy(curEffect, 2f);
                            UnityEngine.GameObject.DestroyImmediate(value);
                        }
                    }
                    UnityEngine.GameObject.DestroyImmediate(value);
                    GameGlobal.OtherPlayerList.Remove(remkey);
                    break;
                case "Ball":
                    // Balls go back to the pool matching their object name. A ball with any other
                    // name is only unregistered.
                    switch (value.name)
                    {
                        case "AddBall":
                            GameGlobal.PoolList["AddBall"].FastDestroy(value);
                            break;
                        case "TriggerBall":
                            GameGlobal.PoolList["TriggerBall"].FastDestroy(value);
                            break;
                    }
                    GameGlobal.OtherPlayerList.Remove(remkey);
                    break;
                case "Item":
                    GameGlobal.PoolList["Item"].FastDestroy(value);
                    GameGlobal.OtherPlayerList.Remove(remkey);
                    break;
                case "Item_Team":
                    GameGlobal.PoolList["Item_Team"].FastDestroy(value);
                    GameGlobal.OtherPlayerList.Remove(remkey);
                    break;
                case "AI_PVP_1":
                case "Effect_boss_jingtaohailang":
                case "Effect_boss_yunshitianjiang":
                case "Skill_Dici":
                    // These tags double as pool keys, so PoolList must contain a pool named after
                    // each one.
                    GameGlobal.PoolList[value.tag].FastDestroy(value);
                    GameGlobal.OtherPlayerList.Remove(remkey);
                    break;
                default:
                    // Anything without a pool is destroyed outright.
                    UnityEngine.GameObject.DestroyImmediate(value);
                    GameGlobal.OtherPlayerList.Remove(remkey);
                    break;

            }
        }

    }

    static void FPS_CreateObj_CMD(IPacket packet)
    {
        // Builds objects from a compressed object list. In City it adds OtherPlayer rows to the
        // lobby panel and answers with ready or map state. In battle it creates each unregistered
        // actor, from a pool or a prefab, sets its ID and body data, configures players' machines
        // and teams, and registers it in OtherPlayerList.
        FPS.PK_FPS_CreateObj_CMD p = packet as FPS.PK_FPS_CreateObj_CMD;
        // Reverses the sender's chain: the base64 JSON string becomes bytes, the bytes are
        // decompressed to a JSON string, and that string becomes the list of SceneObjectData.
        byte[] playerBytes = JsonConvert.DeserializeObject<byte[]>(p.ObjectListStr);
        string playerStr = CompressHelper.DecompressString(playerBytes);
        List<SceneObjectData> ObjectList = JsonConvert.DeserializeObject<List<SceneObjectData>>(playerStr);
        if (GameGlobal.SceneName == "City")
        {
            UI_PropsItem ui_PropsItem = UnityEngine.GameObject.FindObjectOfType<UI_PropsItem>();
            // In the lobby the UI_PropsItem panel is created when it is missing. Its "(Clone)"
            // suffix is removed, as with the other UI instantiations.
            if (ui_PropsItem == null)
            {
                UnityEngine.GameObject ui_PropsItemGo = UnityEngine.Resources.Load(GameGlobal.GameUIPath + "UI_PropsItem") as UnityEngine.GameObject;
                UnityEngine.GameObject ui_PropsItemLoad = UnityEngine.GameObject.Instantiate<UnityEngine.GameObject>(ui_PropsItemGo);
                ui_PropsItemLoad.name = ui_PropsItemLoad.name.Substring(0, ui_PropsItemLoad.name.Length - 7);
                ui_PropsItem = ui_PropsItemLoad.GetComponent<UI_PropsItem>();
            }

            for (int j = 0; j < ObjectList.Count; j++)
            {
                SceneObjectData v = ObjectList[j];
                if (v.data["PrefabName"] == "OtherPlayer")
                {
                    if (!v.data.ContainsKey("PlayerInfo"))
                    {
                        // A lobby player entry without PlayerInfo ends the whole handler, skipping
                        // the remaining entries and the UpdatePlayer call.
                        return;
                    }
                    Dictionary<string, string> curData = new Dictionary<string, string>();
                    curData["PrefabName"] = v.data["PrefabName"];
                    curData["ActorID"] = v.data["ActorID"];
                    curData["UserID"] = v.data["UserID"];
                    curData["PlayerInfo"] = v.data["PlayerInfo"];
                    curData["PlayerName"] = v.data["PlayerName"];
                    curData["IsHero"] = false.ToString();
                    if (v.data.ContainsKey("IsMaster"))
                    {
                        curData["IsMaster"] = v.data["IsMaster"];
                    }
                    else
                    {
                        curData["IsMaster"] = false.ToString();
                    }
                    ui_PropsItem.PlayerInfo.Add(curData);
                }

                // This reply is inside the loop, so it is sent once for each entry in ObjectList.
                // Members resend their ready state and the master resends the selected map and
                // index.
                if (!IsMaster)
                {
                    PK_FPS_Global_CMD pg = new PK_FPS_Global_CMD();
                    pg.data["Event"] = "IsPrepare";
                    pg.data["Prepare"] = (ui_PropsItem.IsPrepare) ? 1.ToString() : 0.ToString();
                    pg.data["UseId"] = Hero.playerData._id.ToString();
                    SendByte(pg);
                }
                else
                {
                    PK_FPS_Global_CMD pg = new PK_FPS_Global_CMD();
                    pg.data["Event"] = "UpdateMap";
                    pg.data["MapName"] = GameGlobal.MapName;
                    // GameGlobal.MapIndex is the position of the chosen level within the camera
                    // target's ActivateList.
                    GameGlobal.MapIndex = ui_PropsItem.UICameraTarget.GetComponent<UIToggledObjects>().ActivateList.IndexOf(ui_PropsItem.MapNameLabel.GetComponent<NGUIButtonScenes>().LevelToLoad);
                    pg.data["MapIndex"] = ui_PropsItem.MapIndex.ToString();
                    SendByte(pg);
                }
            }

            ui_PropsItem.UpdatePlayer();
            return;
        }

        UnityEngine.GameObject go = UnityEngine.GameObject.Find("Obj_List");

        // In battle scenes an Obj_List object must exist. Otherwise the whole batch is ignored.
        if (go == null)
        {
            return;
        }
        for (int j = 0; j < ObjectList.Count; j++)
        {
            SceneObjectData v = ObjectList[j];
            int curKey = int.Parse(v.data["ActorID"]);
            // IDs that are already registered are skipped, so a resent batch does not create
            // duplicates.
            if (GameGlobal.OtherPlayerList.ContainsKey(curKey))
            {
                continue;
            }
            GameObject obj = null;
            ActorBase Act_Base = null;
            // BaseActorID marks a sub-object split off another actor. If the base is the local
            // hero, the HeroSub prefab is used, named with the user ID, and its SubMove moves it
            // toward NewPos. Otherwise the prefab named in the entry is spawned.
            if (v.data.ContainsKey("BaseActorID"))
            {

                int BaseActorInstanceID = int.Parse(v.data["BaseActorID"]);
                if (BaseActorInstanceID == GameGlobal.curPlayerObj.GetComponent<ActorBase>().ActorID)
                {
                    obj = UnityEngine.GameObject.Instantiate(Resources.Load("HeroSub"), new UnityEngine.Vector3(float.Parse(v.data["Pos_X"]), float.Parse(v.data["Pos_Y"]), float.Parse(v.data["Pos_Z"])), UnityEngine.Quaternion.identity) as UnityEngine.GameObject;
                    obj.name = Hero.playerData._id.ToString() + "_Hero_" + v.data["ActorID"];
                    obj.GetComponent<SubMove>().IsMove = true;
                    obj.GetComponent<SubMove>().Pos = new UnityEngine.Vector3(float.Parse(v.data["NewPos_X"]), float.Parse(v.data["NewPos_Y"]), float.Parse(v.data["NewPos_Z"]));

                }
                else
                {
                    obj = UnityEngine.GameObject.Instantiate(Resources.Load(v.data["PrefabName"]), new UnityEngine.Vector3(float.Parse(v.data["Pos_X"]), float.Parse(v.data["Pos_Y"]), float.Parse(v.data["Pos_Z"])), UnityEngine.Quaternion.identity) as UnityEngine.GameObject;
                    obj.name = "Obj_" + v.data["ActorID"];
                }
                Act_Base = obj.GetComponent<ActorBase>();
                Act_Base.BaseActorID = int.Parse(v.data["BaseActorID"]);
            }
            else
            {
                // Pooled prefabs are taken from GameGlobal.PoolList and parented under ItemPool.
                // The others are loaded from Resources, with skill pickups under GameSkillPath,
                // and most are named Obj_<ActorID>.
                switch (v.data["PrefabName"])
                {
                    case "TriggerBall":
                        UnityEngine.Vector3 pos10 = new UnityEngine.Vector3(float.Parse(v.data["Pos_X"]), float.Parse(v.data["Pos_Y"]), float.Parse(v.data["Pos_Z"]));
                        obj = GameGlobal.PoolList["TriggerBall"].FastInstantiate(pos10, UnityEngine.Quaternion.identity, GameGlobal.ItemPool.transform);
                        Act_Base = obj.GetComponent<ActorBase>();
                        break;
                    case "Item":
                        UnityEngine.Vector3 pos9 = new UnityEngine.Vector3(float.Parse(v.data["Pos_X"]), float.Parse(v.data["Pos_Y"]), float.Parse(v.data["Pos_Z"]));
                        obj = GameGlobal.PoolList["Item"].FastInstantiate(pos9, UnityEngine.Quaternion.identity, GameGlobal.ItemPool.transform);
                        Act_Base = obj.GetComponent<ActorBase>();
                        break;
                    case "AddBall":
                        UnityEngine.Vector3 pos4 = new UnityEngine.Vector3(float.Parse(v.data["Pos_X"]), float.Parse(v.data["Pos_Y"]), float.Parse(v.data["Pos_Z"]));
                        UnityEngine.Vector3 newPos = new UnityEngine.Vector3(float.Parse(v.data["NewPos_X"]), float.Parse(v.data["NewPos_Y"]), float.Parse(v.data["NewPos_Z"]));
                        obj = GameGlobal.PoolList["AddBall"].FastInstantiate(pos4, UnityEngine.Quaternion.identity, GameGlobal.ItemPool.transform);
                        Act_Base = obj.GetComponent<ActorBase>();
                        // The ball's type string is stored before BallType() is called, so that
                        // call reads the new value.
                        obj.GetComponent<BallMove>().BallTypeStr = v.data["BallType"];
                        obj.GetComponent<BallMove>().IsMove = true;
                        obj.GetComponent<BallMove>().Pos = newPos;
                        obj.GetComponent<BallMove>().BallType();
                        break;
                    case "Item_Team":
                        UnityEngine.Vector3 TeampPos = new UnityEngine.Vector3(float.Parse(v.data["Pos_X"]), float.Parse(v.data["Pos_Y"]), float.Parse(v.data["Pos_Z"]));
                        obj = GameGlobal.PoolList["Item_Team"].FastInstantiate(TeampPos, UnityEngine.Quaternion.identity, GameGlobal.ItemPool.transform);
                        Act_Base = obj.GetComponent<ActorBase>();
                        break;
                    case "OtherPlayer":
                        // New remote players spawn at y = -50000 with Lerp's target set to that
                        // same spot, so they stay out of sight until a move broadcast gives them a
                        // real position. The local hero sends its own position at once so the
                        // newcomer can place it. The newcomer gets Item_12 for 3 seconds.
                        obj = UnityEngine.GameObject.Instantiate(Resources.Load(v.data["PrefabName"]), new UnityEngine.Vector3(float.Parse(v.data["Pos_X"]), -50000, float.Parse(v.data["Pos_Z"])), UnityEngine.Quaternion.identity) as UnityEngine.GameObject;
                        Act_Base = obj.GetComponent<ActorBase>();
                        obj.GetComponent<Lerp>().newPos = obj.transform.position;
                        GameGlobal.curPlayerObj.GetComponent<HeroCtrl>().SendMove();
                        Act_Base.GetModelMesh();
                        if (obj.GetComponent<Item_12>() == null)
                        {
                            obj.AddComponent<Item_12>();
                        }
                        GameObject.Destroy(obj.GetComponent<Item_12>(), 3);
                        switch (GameGlobal.SceneName)
                        {
                            // In PVE the master also resends the boss position for the newcomer.
                            case "MiteVia_OnLinePVE":
                                if (IsMaster)
                                {
                                    GameGlobal.PVEBoss.GetComponent<GameState_Boss>().SendMove();
                                }
                                break;
                        }
                        OnlyHero = false;
                        break;
                    case "Skill_Hudun":

                        obj = UnityEngine.GameObject.Instantiate(Resources.Load(GameGlobal.GameSkillPath + v.data["PrefabName"]), new UnityEngine.Vector3(float.Parse(v.data["Pos_X"]), float.Parse(v.data["Pos_Y"]), float.Parse(v.data["Pos_Z"])), UnityEngine.Quaternion.identity) as UnityEngine.GameObject;
                        obj.name = "Obj_" + v.data["ActorID"];
                        Act_Base = obj.GetComponent<ActorBase>();
                        if (GameGlobal.Map_PVP_1 != null)
                        {
                            // Map_PVP_1, Map_PVP_2 and Map_PVP_3 receive the spawned pickup in
                            // their item slots, but only when that GameGlobal field is set.
                            GameGlobal.Map_PVP_1.Item[0] = obj;
                        }
                        break;
                    case "Skill_Speed":
                        obj = UnityEngine.GameObject.Instantiate(Resources.Load(GameGlobal.GameSkillPath + v.data["PrefabName"]), new UnityEngine.Vector3(float.Parse(v.data["Pos_X"]), float.Parse(v.data["Pos_Y"]), float.Parse(v.data["Pos_Z"])), UnityEngine.Quaternion.identity) as UnityEngine.GameObject;
                        obj.name = "Obj_" + v.data["ActorID"];
                        Act_Base = obj.GetComponent<ActorBase>();
                        if (GameGlobal.Map_PVP_1 != null)
                        {
                            GameGlobal.Map_PVP_1.Item[1] = obj;
                        }

                        break;
                    case "Map_TriggerBall":
                        obj = UnityEngine.GameObject.Instantiate(Resources.Load(v.data["PrefabName"]), new UnityEngine.Vector3(float.Parse(v.data["Pos_X"]), float.Parse(v.data["Pos_Y"]), float.Parse(v.data["Pos_Z"])), UnityEngine.Quaternion.identity) as UnityEngine.GameObject;
                        obj.name = "Obj_" + v.data["ActorID"];
                        Act_Base = obj.GetComponent<ActorBase>();
                        if (GameGlobal.Map_PVP_2 != null)
                        {
                            GameGlobal.Map_PVP_2.Item = obj;
                        }
                        break;
                    case "Skill_NoReduction":
                        obj = UnityEngine.GameObject.Instantiate(Resources.Load(v.data["PrefabName"]), new UnityEngine.Vector3(float.Parse(v.data["Pos_X"]), float.Parse(v.data["Pos_Y"]), float.Parse(v.data["Pos_Z"])), UnityEngine.Quaternion.identity) as UnityEngine.GameObject;
                        obj.name = "Obj_" + v.data["ActorID"];
                        Act_Base = obj.GetComponent<ActorBase>();
                        if (GameGlobal.Map_PVP_3 != null)
                        {
                            GameGlobal.Map_PVP_3.Item[0] = obj;
                        }
                        break;
                    case "Map_Item":
                        obj = UnityEngine.GameObject.Instantiate(Resources.Load(v.data["PrefabName"]), new UnityEngine.Vector3(float.Parse(v.data["Pos_X"]), float.Parse(v.data["Pos_Y"]), float.Parse(v.data["Pos_Z"])), UnityEngine.Quaternion.identity) as UnityEngine.GameObject;
                        obj.name = "Obj_" + v.data["ActorID"];
                        Act_Base = obj.GetComponent<ActorBase>();
                        if (GameGlobal.Map_PVP_2 != null)
                        {
                            GameGlobal.Map_PVP_2.Item = obj;
                        }
                        break;
                    case "Skill_ImmuneSkill":
                        obj = UnityEngine.GameObject.Instantiate(Resources.Load(v.data["PrefabName"]), new UnityEngine.Vector3(float.Parse(v.data["Pos_X"]), float.Parse(v.data["Pos_Y"]), float.Parse(v.data["Pos_Z"])), UnityEngine.Quaternion.identity) as UnityEngine.GameObject;
                        obj.name = "Obj_" + v.data["ActorID"];
                        Act_Base = obj.GetComponent<ActorBase>();
                        if (GameGlobal.Map_PVP_3 != null)
                        {
                            GameGlobal.Map_PVP_3.Item[1] = obj;
                        }
                        break;
                    case "Effect_boss_yunshitianjiang":
                        UnityEngine.Vector3 pos7 = new UnityEngine.Vector3(float.Parse(v.data["Pos_X"]), float.Parse(v.data["Pos_Y"]), float.Parse(v.data["Pos_Z"]));
                        obj = GameGlobal.PoolList[v.data["PrefabName"]].FastInstantiate(pos7, UnityEngine.Quaternion.identity, GameGlobal.ItemPool.transform);
                        obj.name = "Obj_" + v.data["ActorID"];
                        // The effect comes from a pool and may have been used before, so
                        // Recovery() is called on every reuse.
                        obj.GetComponent<BossItem_1>().Recovery();
                        Act_Base = obj.GetComponent<ActorBase>();
                        break;
                    case "Effect_boss_jingtaohailang":
                        UnityEngine.Vector3 pos5 = new UnityEngine.Vector3(float.Parse(v.data["Pos_X"]), float.Parse(v.data["Pos_Y"]), float.Parse(v.data["Pos_Z"]));
                        obj = GameGlobal.PoolList[v.data["PrefabName"]].FastInstantiate(pos5, UnityEngine.Quaternion.identity, GameGlobal.ItemPool.transform);
                        obj.name = "Obj_" + v.data["ActorID"];
                        obj.GetComponent<BossItem_2>().Recovery();
                        Act_Base = obj.GetComponent<ActorBase>();
                        break;
                    case "Skill_Dici":
                        UnityEngine.Vector3 pos6 = new UnityEngine.Vector3(float.Parse(v.data["Pos_X"]), float.Parse(v.data["Pos_Y"]), float.Parse(v.data["Pos_Z"]));
                        obj = GameGlobal.PoolList[v.data["PrefabName"]].FastInstantiate(pos6, UnityEngine.Quaternion.identity, GameGlobal.ItemPool.transform);
                        obj.name = "Obj_" + v.data["ActorID"];
                        obj.GetComponent<BossItem_3>().Recovery();
                        Act_Base = obj.GetComponent<ActorBase>();
                        break;

                    case "AI_PVP_1":
                        UnityEngine.Vector3 pos3 = new UnityEngine.Vector3(float.Parse(v.data["Pos_X"]), float.Parse(v.data["Pos_Y"]), float.Parse(v.data["Pos_Z"]));
                        obj = GameGlobal.PoolList[v.data["PrefabName"]].FastInstantiate(pos3, UnityEngine.Quaternion.identity, GameGlobal.ItemPool.transform);
                        Act_Base = obj.GetComponent<ActorBase>();
                        obj.GetComponent<Lerp>().newPos = obj.transform.position;
                        Act_Base.GetModelMesh();
                        if (obj.GetComponent<Item_12>() == null)
                        {
                            obj.AddComponent<Item_12>();
                        }
                        UnityEngine.GameObject.Destroy(obj.GetComponent<Item_12>(), 3);
                        break;

                    default:
                        obj = UnityEngine.GameObject.Instantiate(Resources.Load(v.data["PrefabName"]), new UnityEngine.Vector3(float.Parse(v.data["Pos_X"]), float.Parse(v.data["Pos_Y"]), float.Parse(v.data["Pos_Z"])), UnityEngine.Quaternion.identity) as UnityEngine.GameObject;
                        obj.name = "Obj_" + v.data["ActorID"];
                        Act_Base = obj.GetComponent<ActorBase>();
                        break;
                }
            }
            // Every branch above must leave Act_Base set, so the spawned prefab must carry an
            // ActorBase.
            Act_Base.ActorID = int.Parse(v.data["ActorID"]);
            // Monster and Boss objects take BodySize from the entry, and bosses also take HP.
            // Those keys are required for those tags.
            if (obj.tag == "Monster")
            {
                Act_Base.BodySize = int.Parse(v.data["BodySize"]);
                Act_Base.UpdateSubList();
            }
            if (obj.tag == "Boss")
            {
                Act_Base.BodySize = int.Parse(v.data["BodySize"]);
                obj.GetComponent<StateMachineInfo>().Hp = int.Parse(v.data["HP"]);
                obj.GetComponent<StateMachineInfo>().UpdateHp();
            }
            if (obj.tag == "OtherPlayer")
            {
                if (v.data.ContainsKey("PlayerInfo"))
                {
                    // The machine and the last skill in the sent skill bag come from the
                    // PlayerInfo JSON. Entries without PlayerInfo (sub-objects) copy the machine
                    // of their base actor, when that actor is registered.
                    string playerStrRec = v.data["PlayerInfo"];
                    MiteVia.PlayerData_Rec curPlayerData = JsonConvert.DeserializeObject<MiteVia.PlayerData_Rec>(playerStrRec);
                    Act_Base.MachineDefID = curPlayerData.UseMachineData.MachineDefID;
                    if (curPlayerData.SkillBag.items.Count != 0)
                    {
                        Act_Base.data.Add("SkillBag", curPlayerData.SkillBag.items[curPlayerData.SkillBag.items.Count - 1].DefId.ToString());
                    }
                }
                else
                {
                    if (GameGlobal.OtherPlayerList.ContainsKey(Act_Base.BaseActorID))
                    {
                        GameObject curOriginal = GameGlobal.OtherPlayerList[Act_Base.BaseActorID];
                        Act_Base.MachineDefID = curOriginal.GetComponent<ActorBase>().MachineDefID;
                    }
                }
                // In team mode the team's machine replaces whatever PlayerInfo gave. The same
                // first-member UI setup as in FPS_JoinRoomRand_CMD runs.
                if (GameGlobal.SceneName == "MiteVia_OnLinePVP_Team" && v.data.ContainsKey("Team"))
                {
                    Act_Base.Team = int.Parse(v.data["Team"]);
                    if (!GameGlobal.TeamList.ContainsKey(Act_Base.Team))
                    {
                        GameGlobal.TeamList.Add(Act_Base.Team, new List<GameObject>());
                        UnityEngine.GameObject UI_PlayerItemGo = GameObject.Instantiate(UnityEngine.Resources.Load(GameGlobal.GameUIPath + "UI_PlayerItem")) as UnityEngine.GameObject;
                        Helper.Bind(GameGlobal.UI_BattleObj.PlayerGrid.transform, UI_PlayerItemGo);
                        GameGlobal.UI_BattleObj.GetComponent<UI_Battle>().TeamList.Add(Act_Base.Team, UI_PlayerItemGo.GetComponent<UI_PlayerItem>());
                        GameGlobal.UI_BattleObj.GetComponent<UI_Battle>().UpdateTeamNumList(Act_Base.Team);

                        Act_Base.curUI_PlayerItem = UI_PlayerItemGo.GetComponent<UI_PlayerItem>();
                    }


                    GameGlobal.TeamList[Act_Base.Team].Add(Act_Base.gameObject);
                    Act_Base.MachineDefID = GameGlobal.TeamMachine[Act_Base.Team];
                    MachineData curMachineData = new MachineData();
                    curMachineData.Level = 1;
                    curMachineData.name = MachineParser.MachineDefInfos[GameGlobal.TeamMachine[Act_Base.Team]].Name;
                    curMachineData._id = GameGlobal.TeamMachine[Act_Base.Team];
                    curMachineData.MachineDefID = GameGlobal.TeamMachine[Act_Base.Team];
                    Act_Base.UseMachineData.Copy(curMachineData);
                    Act_Base.ChangeModel();
                    
                }
                Act_Base.BodySize = int.Parse(v.data["BodySize"]);
                Act_Base.PlayerName = v.data["PlayerName"];
                Act_Base.InitHeadBar(false);
                Act_Base.UpdateSubList();
                if (obj.tag == "Player")
                {
                    Act_Base.UpdateSpeed();
                }
                GameGlobal.OtherPlayerList[Act_Base.ActorID] = obj;
                // Each new remote player triggers a SendMove from the hero, so the player who just
                // arrived receives this client's position.
                GameGlobal.curPlayerObj.GetComponent<HeroCtrl>().SendMove();
            }
            else
            {
                // Non-player objects are only registered. FPS_RemoveObj_CMD and the effect
                // handlers later look them up by this ID.
                GameGlobal.OtherPlayerList[Act_Base.ActorID] = obj;
            }
        }
    }

    static void FPS_Move_BRD(IPacket packet)
    {
        // Applies a batch of positions. Actors that are not registered, or have no Lerp, are
        // skipped. A jump of more than 2 units from the last target sets IsTeleport, and anything
        // up to 2 clears it. Rotation is applied at once, while position goes through Lerp.newPos.
        // Example: target (0,0,0) and new position (3,0,0) give distance 3, so IsTeleport is true.
        FPS.PK_FPS_Move_BRD p = packet as FPS.PK_FPS_Move_BRD;
        for (int j = 0; j < p.list.Count; j++)
        {
            FPS.MoveData md = p.list[j];
            if (!GameGlobal.OtherPlayerList.ContainsKey(md.ActorID))
            {
                continue;
            }
            Lerp l = GameGlobal.OtherPlayerList[md.ActorID].GetComponent<Lerp>();
            if (l == null)
            {
                continue;
            }
            UnityEngine.Vector3 pos = new UnityEngine.Vector3(md.Pos_X, md.Pos_Y, md.Pos_Z);
            // The four components are passed straight through as x, y, z and w, with no
            // normalisation.
            UnityEngine.Quaternion q = new UnityEngine.Quaternion(md.Rot_X, md.Rot_Y, md.Rot_Z, md.Rot_W);
            l.IsTeleport = UnityEngine.Vector3.Distance(pos, l.newPos) > 2;
            l.IsMove = md.IsMove;
            l.transform.rotation = q;
            l.newPos = pos;
            l.UpdateAnimation();
        }
    }
    #endregion
    #endregion
}
