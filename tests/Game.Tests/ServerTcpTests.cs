using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Common;
using FPS;
using GameServer;
using MiteVia;
using Newtonsoft.Json;
using Xunit;

public class ServerTcpTests : IDisposable
{
    public ServerTcpTests()
    {
        TcpChannel.RoundSeconds = 2;
        Server.Start("127.0.0.1");
    }

    public void Dispose()
    {
        Server.Stop();
        TcpChannel.RoundSeconds = 300;
    }

    // One player's end of the battle channel: the client's own PeerLinkNB, bound to its user.
    class Peer
    {
        public PeerLinkNB Link = new PeerLinkNB(2048000);
        public List<IMapPacket> Got = new List<IMapPacket>();
        public int UserID;

        public Peer(int userId)
        {
            UserID = userId;
            Link.OnRecv = (sender, packet) => Got.Add(packet);
            Link.Connect("127.0.0.1", 9999);
            Wait(() => Link.Connected);
            Send(Event("SetUserID", "UserID", userId.ToString(), "PlayerName", "P" + userId));
        }

        public void Send(IMapPacket packet, byte sendOther = 0)
        {
            packet.userID = UserID;
            packet.SendOther = sendOther;
            Link.Send(packet);
        }

        public void Wait(Func<bool> done)
        {
            DateTime end = DateTime.Now.AddSeconds(5);
            while (!done() && DateTime.Now < end)
            {
                if (Link.Connected) Link.Poll();
                Thread.Sleep(1);
            }
            Assert.True(done());
        }

        public T Take<T>(Func<T, bool> match = null) where T : IMapPacket
        {
            T found = default(T);
            Wait(() => (found = Got.OfType<T>().FirstOrDefault(p => match == null || match(p))) != null);
            Got.Remove(found);
            return found;
        }

        /// <summary>Waits until the server handled everything this peer sent.</summary>
        public void Sync()
        {
            Send(Event("CheckOnline", "TargetUserID", "0"));
            TakeEvent("CheckOnline");
        }

        public PK_FPS_Global_CMD TakeEvent(string name)
        {
            return Take<PK_FPS_Global_CMD>(p => p.data["Event"] == name);
        }
    }

    static PK_FPS_Global_CMD Event(string name, params string[] keyValues)
    {
        PK_FPS_Global_CMD p = new PK_FPS_Global_CMD();
        p.data["Event"] = name;
        for (int i = 0; i < keyValues.Length; i += 2) p.data[keyValues[i]] = keyValues[i + 1];
        return p;
    }

    static List<SceneObjectData> Objects(PK_FPS_CreateObj_CMD p)
    {
        return JsonConvert.DeserializeObject<List<SceneObjectData>>(CompressHelper.DecompressString(JsonConvert.DeserializeObject<byte[]>(p.ObjectListStr)));
    }

    static PK_FPS_JoinRoomRand_CMD RandomJoin(int userId)
    {
        PK_FPS_JoinRoomRand_CMD pk = new PK_FPS_JoinRoomRand_CMD { PlayerName = "P" + userId };
        pk.roomData.RoomCreateType = "MiteVia";
        pk.roomData.MapName = "Battle_PVP_1";
        PlayerData_Send ps = new PlayerData_Send { _id = userId };
        ps.SkillBag.AddSkill(3001);
        ps.QuickSkillBag = new List<int> { 0, -1, -1, -1 };
        pk.roomData.PlayerInfoStr = JsonConvert.SerializeObject(ps);
        return pk;
    }

    // Two players join the same random room, see each other, move, eat, talk privately, and the
    // round's end ranks them and keeps the record.
    [Fact]
    public void TwoPlayersShareARandomRoundToItsRanking()
    {
        lock (State.Lock) { State.CreateAccount("a"); State.CreateAccount("b"); }
        Peer a = new Peer(1), b = new Peer(2);
        a.Send(RandomJoin(1));
        PK_FPS_BattleCreate_ACK created = a.Take<PK_FPS_BattleCreate_ACK>();
        Assert.True(a.Take<PK_FPS_UpdateTime_CMD>().TimeNum > 0);
        b.Send(RandomJoin(2));
        PK_FPS_JoinRoomRand_CMD joined = b.Take<PK_FPS_JoinRoomRand_CMD>();
        Assert.Equal(created.MapID, joined.MapID);
        Assert.Equal("False", joined.data["IsMaster"]);
        Assert.Contains(Objects(b.Take<PK_FPS_CreateObj_CMD>()), o => o.data["ActorID"] == created.ActorID.ToString() && o.data["PrefabName"] == "OtherPlayer");
        Assert.Contains(Objects(a.Take<PK_FPS_CreateObj_CMD>()), o => o.data["ActorID"] == joined.ActorID.ToString() && o.data["UserID"] == "2");

        PK_FPS_Move_BRD move = new PK_FPS_Move_BRD();
        move.list.Add(new MoveData { ActorID = created.ActorID, IsMove = true, Pos_X = 4 });
        a.Send(move, 1);
        Assert.Equal(4, b.Take<PK_FPS_Move_BRD>().list[0].Pos_X);

        a.Send(new PK_FPS_EatOtherPlayer_CMD { ActorID = created.ActorID, TargetActorID = joined.ActorID });
        b.Take<PK_FPS_EatOtherPlayer_CMD>();
        foreach (Peer peer in new[] { a, b })
        {
            Assert.Equal("2", peer.Take<PK_FPS_UpdateDateInfo_CMD>(p => p.data["ActorID"] == created.ActorID.ToString()).data["BodySize"]);
        }

        a.Send(Event("ServerTalk", "UserID", "1", "Name", "P1", "MessageStr", "hi", "Type", "Personal", "TriggerUserID", "2"));
        Assert.Equal("hi", b.TakeEvent("ServerTalk").data["MessageStr"]);
        a.Sync();
        Assert.DoesNotContain(a.Got, p => p is PK_FPS_Global_CMD && ((PK_FPS_Global_CMD)p).data["Event"] == "ServerTalk");

        foreach (Peer peer in new[] { a, b })
        {
            List<PlayerData_Finish> ranking = JsonConvert.DeserializeObject<List<PlayerData_Finish>>(peer.Take<PK_FPS_RoomFinish_CMD>().FinishShowInfo);
            Assert.Equal(new[] { 1, 2 }, ranking.Select(r => r._id));
            Assert.Equal(2, ranking[0].ShowNum);
        }
        BattleSaveData record = State.Find(1).battleData.BattleSaveDataList.Single();
        Assert.Equal(1, record.RankNum);
        Assert.Equal(1, record.KillNum);
    }

    // The team lobby: an invitation carries the inviter's room, an unknown room is an error, the
    // master entering again starts the round and calls the others in, leaving hands the master on,
    // and only a player who left a running room is offered to go back.
    [Fact]
    public void LobbyInviteEnterLeaveAndDropLine()
    {
        Peer a = new Peer(1), b = new Peer(2);
        PK_FPS_BattleCreate_SYN create = new PK_FPS_BattleCreate_SYN();
        create.roomData.RoomCreateType = "MiteVia_WaitRoom";
        a.Send(create);
        int room = a.Take<PK_FPS_BattleCreate_ACK>().MapID;
        b.Send(Event("UpdateGPS", "lat", "31.0", "lng", "121.0"));
        b.Sync();
        a.Send(Event("GetCityFriends", "lat", "30.0", "lng", "121.0"));
        SearchFriendData_SameCity near = JsonConvert.DeserializeObject<List<SearchFriendData_SameCity>>(a.TakeEvent("GetCityFriends").data["CityFriendList"]).Single();
        Assert.Equal(2, near.UserID);
        Assert.InRange(near.distance, 111000, 112000);

        a.Send(Event("InvitePlayer", "TargetUserID", "2", "MapName", "Battle_PVP_1", "GameIndex", "0", "PlayerName", "P1"));
        Assert.Equal(room.ToString(), b.TakeEvent("InvitePlayer").data["RoomID"]);
        b.Send(new PK_FPS_BattleEnter_SYN { EnterMapID = room + 1 });
        b.TakeEvent("Error");
        b.Send(new PK_FPS_BattleEnter_SYN { EnterMapID = room });
        Assert.Equal("False", b.Take<PK_FPS_JoinRoomRand_CMD>().data["IsMaster"]);
        Assert.Contains(Objects(a.Take<PK_FPS_CreateObj_CMD>()), o => o.data["UserID"] == "2");

        a.Send(new PK_FPS_BattleEnter_SYN { EnterMapID = room });
        Assert.Equal(room.ToString(), b.TakeEvent("TeamJoin").data["JoinRoomID"]);
        a.Take<PK_FPS_UpdateTime_CMD>();
        a.Send(new PK_FPS_BattleLeave_CMD());
        b.Take<PK_FPS_RemoveObj_CMD>();
        Assert.Equal("2", b.TakeEvent("ChangeMahster").data["UserID"]);

        foreach (Peer peer in new[] { a, b })
        {
            peer.Send(Event("CheckDropLine", "UserID", peer.UserID.ToString()));
            peer.Sync();
        }
        Assert.Contains(a.Got, p => p is PK_FPS_Global_CMD && ((PK_FPS_Global_CMD)p).data.ContainsKey("DropLinePlayerData"));
        Assert.DoesNotContain(b.Got, p => p is PK_FPS_Global_CMD && ((PK_FPS_Global_CMD)p).data["Event"] == "CheckDropLine");
    }

    // In a round: placed balls and items get actor ids, eating a ball grows the eater and an item
    // gives a skill point, a second removal of the same ball changes nothing, UseItem names the
    // skill of the used quick slot, and a split halves the ball into a piece of the same owner.
    [Fact]
    public void RoundObjectsGrowPointsSkillsAndSplits()
    {
        Peer a = new Peer(1);
        a.Send(RandomJoin(1));
        int me = a.Take<PK_FPS_BattleCreate_ACK>().ActorID;
        foreach (string prefab in new[] { "TriggerBall", "Item" })
        {
            a.Send(Event("GetCreatePos", "PrefabName", prefab, "CreateNum", "1", "PosList", "[{\"PosX\":1,\"PosY\":0,\"PosZ\":2}]"));
        }
        int ball = int.Parse(Objects(a.Take<PK_FPS_CreateObj_CMD>()).Single().data["ActorID"]);
        int item = int.Parse(Objects(a.Take<PK_FPS_CreateObj_CMD>()).Single().data["ActorID"]);
        a.Send(new PK_FPS_RemoveObj_CMD { ActorID = me, TargetActorID = ball });
        a.Send(new PK_FPS_RemoveObj_CMD { ActorID = me, TargetActorID = ball });
        a.Send(new PK_FPS_RemoveObj_CMD { ActorID = me, TargetActorID = item });
        Assert.Equal("2", a.Take<PK_FPS_UpdateDateInfo_CMD>().data["BodySize"]);
        PK_FPS_UpdateDateInfo_CMD point = a.Take<PK_FPS_UpdateDateInfo_CMD>();
        Assert.Equal(new[] { "2", "1" }, new[] { point.data["BodySize"], point.data["SkillPoint"] });
        Assert.Equal(2, a.Got.OfType<PK_FPS_RemoveObj_CMD>().Count());

        a.Send(Event("UseItem", "ActorID", me.ToString(), "TargetActorID", me.ToString(), "ItemIndex", "0"));
        Assert.Equal("3001", a.TakeEvent("UseItem").data["SkillDefID"]);
        a.Send(Event("UpdateDateInfo", "ActorID", me.ToString(), "BodySize", "41"));
        a.Send(Event("Split", "BaseActorID", me.ToString(), "ActorID", me.ToString(), "Pos_X", "1", "Pos_Y", "0", "Pos_Z", "1", "NewPos_X", "4", "NewPos_Y", "0", "NewPos_Z", "4"));
        SceneObjectData piece = Objects(a.Take<PK_FPS_CreateObj_CMD>()).Single();
        Assert.Equal(new[] { me.ToString(), "21", "1" }, new[] { piece.data["BaseActorID"], piece.data["BodySize"], piece.data["UserID"] });
        Assert.Equal("20", a.Take<PK_FPS_UpdateDateInfo_CMD>().data["BodySize"]);
    }
}
