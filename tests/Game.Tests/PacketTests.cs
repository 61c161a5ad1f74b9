using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Common;
using FPS;
using MiteVia;
using Newtonsoft.Json;
using Xunit;

public class PacketTests
{
    static byte[] Frame(IMapPacket packet)
    {
        MemoryStream stream = new MemoryStream();
        new PacketFactory().Write(new BinaryWriter(stream), packet);
        return stream.ToArray();
    }

    static void PollUntil(PeerLinkNB link, Func<bool> done)
    {
        DateTime end = DateTime.Now.AddSeconds(5);
        while (!done() && DateTime.Now < end)
        {
            if (link.Connected)
                link.Poll();
            Thread.Sleep(1);
        }
        Assert.True(done());
    }

    // Battle frames cross a real socket: PeerLinkNB parses two and a half frames of one read,
    // then the rest; what the link sends parses back equal through PacketFactory.Next.
    [Fact]
    public void BattlePacketsCrossTheLinkEqual()
    {
        PK_FPS_Global_CMD chat = new PK_FPS_Global_CMD { userID = 7, MapID = 3, SendOther = 1 };
        chat.data["Event"] = "ServerTalk";
        chat.data["MessageStr"] = "你好";
        PK_FPS_Move_BRD move = new PK_FPS_Move_BRD { MapID = 3 };
        move.list.Add(new MoveData { ActorID = 5, IsMove = true, Pos_X = 1.5f, Rot_W = 1 });
        PK_FPS_RoomFinish_CMD finish = new PK_FPS_RoomFinish_CMD { FinishShowInfo = "[]" };
        byte[][] frames = { Frame(chat), Frame(move), Frame(finish) };
        byte[] all = frames.SelectMany(f => f).ToArray();
        int cut = frames[0].Length + frames[1].Length + frames[2].Length / 2;

        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        PeerLinkNB link = new PeerLinkNB(4096);
        List<IMapPacket> got = new List<IMapPacket>();
        link.OnRecv = (sender, packet) => got.Add(packet);
        link.Connect("127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port);
        using (Socket server = listener.AcceptSocket())
        {
            PollUntil(link, () => link.Connected);
            server.Send(all, 0, cut, SocketFlags.None);
            PollUntil(link, () => got.Count == 2);
            server.Send(all, cut, all.Length - cut, SocketFlags.None);
            PollUntil(link, () => got.Count == 3);
            for (int i = 0; i < 3; i++)
                Assert.Equal(frames[i], Frame(got[i]));
            Assert.Equal("你好", ((PK_FPS_Global_CMD)got[0]).data["MessageStr"]);

            link.Send(chat);
            byte[] buffer = new byte[4096];
            int count = server.Receive(buffer);
            BinaryReader reader = new BinaryReader(new MemoryStream(buffer));
            int cursor = 0;
            IMapPacket back = new PacketFactory().Next(reader, count, ref cursor);
            Assert.Equal(frames[0], Frame(back));

            // Three bytes of a length, and a stale byte after them: Next waits for the rest.
            byte[] part = (byte[])frames[0].Clone();
            part[3] = 0xFF;
            cursor = 0;
            Assert.Null(new PacketFactory().Next(new BinaryReader(new MemoryStream(part)), 3, ref cursor));
            Assert.Equal(3, cursor);

            // The link drops with half a frame read; connected again, it reads a new frame whole.
            server.Send(frames[0], 0, 10, SocketFlags.None);
            Thread.Sleep(100);
            link.Poll();
        }
        link.Disconnect();
        link.Connect("127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port);
        using (Socket server = listener.AcceptSocket())
        {
            PollUntil(link, () => link.Connected);
            server.Send(frames[1]);
            PollUntil(link, () => got.Count == 4);
            Assert.Equal(frames[1], Frame(got[3]));
        }
        link.Disconnect();
        listener.Stop();
    }

    // A MiteVia packet goes out as Global.Send wraps it and comes back as the server answers
    // (compressed list of PK_JsonPack), reaching the handler of its EServerOrder number.
    [Fact]
    public void JsonPacketReachesItsHandler()
    {
        MiteVia.GlobalFunc.RegPacket();
        PK_Error_MiteVia_CMD error = new PK_Error_MiteVia_CMD { ErrorStr = "创建角色成功" };
        PackTool.SetPackType(error);
        PK_JsonPack pack = new PK_JsonPack { type = error.type, GameType = "MiteVia", JsonStr = JsonConvert.SerializeObject(error) };
        string body = JsonConvert.SerializeObject(CompressHelper.CompressString(JsonConvert.SerializeObject(new List<PK_JsonPack> { pack })));

        List<PK_JsonPack> list = JsonConvert.DeserializeObject<List<PK_JsonPack>>(
            CompressHelper.DecompressString(JsonConvert.DeserializeObject<byte[]>(body)));
        string got = null;
        PackTool.recvFunc.RegRecvFunc((short)EServerOrder.Error_MiteVia_CMD,
            p => got = JsonConvert.DeserializeObject<PK_Error_MiteVia_CMD>(p.JsonStr).ErrorStr);
        PackTool.recvFunc.CallRecvFunc(list[0]);
        Assert.Equal("创建角色成功", got);
    }

    // Every MiteVia and Common packet class gets its own number, and every EServerOrder number
    // is the number of one of them; a FPS number never collides with them.
    [Fact]
    public void PacketNumbersAreUniqueAndCoverTheServerOrders()
    {
        MiteVia.GlobalFunc.RegPacket();
        FPS.GlobalFunc.RegPacket();
        Dictionary<short, Type> byType = new Dictionary<short, Type>();
        foreach (Type t in typeof(IPacket).Assembly.GetTypes().Where(t => t.Name.StartsWith("PK_") && typeof(IPacket).IsAssignableFrom(t) && !t.IsAbstract))
        {
            IPacket packet = (IPacket)Activator.CreateInstance(t);
            PackTool.SetPackType(packet);
            if (t == typeof(PK_JsonPack))
                continue;
            Assert.True(packet.type != 0, t.Name);
            Assert.False(byType.ContainsKey(packet.type), t.Name);
            byType[packet.type] = t;
        }
        foreach (EServerOrder order in Enum.GetValues(typeof(EServerOrder)))
            Assert.True(byType.ContainsKey((short)order), order.ToString());
    }
}
