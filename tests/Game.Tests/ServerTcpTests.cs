using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Common;
using FPS;
using GameServer;
using MiteVia;
using Newtonsoft.Json;
using UnityEngine;
using Xunit;
using static Peer;

public class ServerTcpTests : IDisposable
{
    public ServerTcpTests()
    {
        GameReset.Run();
        TcpChannel.RoundSeconds = 2;
        Server.Start("127.0.0.1");
    }

    public void Dispose()
    {
        Server.Stop();
        TcpChannel.RoundSeconds = 300;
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
        pk.roomData.roomType = RoomType.ROOM_TYPE_FREE1V1;
        PlayerData_Send ps = new PlayerData_Send { _id = userId };
        ps.SkillBag.AddSkill(3001);
        ps.QuickSkillBag = new List<int> { 0, -1, -1, -1 };
        pk.roomData.PlayerInfoStr = JsonConvert.SerializeObject(ps);
        return pk;
    }

    // The game's own WebSocketClient (its static link and handlers, the PVP scene's join) and a
    // second player on a PeerLinkNB share a random room: each gets the other as a created object,
    // a move arrives, an eat grows the eater on both sides, a private talk reaches only its
    // addressee, and the round's end brings both the ranking and saves the records.
    [Fact]
    public void GameClientAndAnotherPlayerShareARandomRound()
    {
        EngineHost.Reset();
        Scenes.Register();
        lock (State.Lock) { State.CreateAccount("a"); State.CreateAccount("b"); }
        // What GameCtrl.Start does on the first start.
        Global.LoadConfig();
        MiteVia.GlobalFunc.RegPacket();
        Game_RecvState.RegRecvFuncs();
        FPS.GlobalFunc.RegPacket();
        WebSocketClient.RegRecvFuncs();
        Hero.playerData = new PlayerData { _id = 1, PlayerName = "P1", UseMachineDefID = 1001, QuickSkillBag = new List<int> { -1, -1, -1, -1 } };
        Hero.playerData.MachineDataList[1001] = new MachineData { _id = 1001, MachineDefID = 1001, Level = 1 };
        GameObject helper = new GameObject("GameDestroy");
        helper.AddComponent<ThreadHelper>();
        UnityEngine.Object.DontDestroyOnLoad(helper);
        Peer b = new Peer(2);
        try
        {
            GameGlobal.Sound = false; // the settings' sound switch: the chat plays no clip
            GameGlobal.PlayerDataList.Clear();
            GameGlobal.SceneName = "City";
            WebSocketClient.InitWebSocket();
            Step(() =>
            {
                b.Send(Event("CheckOnline", "TargetUserID", "1"));
                return b.TakeEvent("CheckOnline").data.ContainsKey("IsOnline");
            });
            TcpChannel.RoundSeconds = 8; // room for loading the arena
            b.Send(RandomJoin(2));
            int other = b.Take<PK_FPS_BattleCreate_ACK>().ActorID;
            GameGlobal.SceneName = "PVP";
            GameGlobal.MapName = "Battle_PVP_1";
            helper.SetActive(false); // the join's answer waits until the arena's scripts have started
            Application.LoadLevel("Battle_PVP_1");
            EngineHost.Step(1f / 30f);
            // The pooled bots' placeholders get a blank UI_Battle for their Battle field, whose Awake
            // takes GameGlobal.UI_BattleObj from the battle screen (stand-in wiring): point it back.
            GameGlobal.UI_BattleObj = UnityEngine.Object.FindObjectOfType<UI_Battle>();
            helper.SetActive(true);
            Step(() => GameGlobal.OtherPlayerList.ContainsKey(other));
            ActorBase hero = GameGlobal.curPlayerObj.GetComponent<ActorBase>();
            Assert.Contains(Objects(b.Take<PK_FPS_CreateObj_CMD>()), o => o.data["ActorID"] == hero.ActorID.ToString() && o.data["UserID"] == "1");

            PK_FPS_Move_BRD move = new PK_FPS_Move_BRD();
            move.list.Add(new MoveData { ActorID = other, IsMove = true, Pos_X = 4, Rot_W = 1 });
            b.Send(move, 1);
            Step(() => GameGlobal.OtherPlayerList[other].GetComponent<Lerp>().newPos.x == 4);

            WebSocketClient.Send(new PK_FPS_EatOtherPlayer_CMD { ActorID = hero.ActorID, TargetActorID = other });
            Step(() => hero.BodySize == 2);
            Assert.Equal("2", b.Take<PK_FPS_UpdateDateInfo_CMD>(p => p.data["ActorID"] == hero.ActorID.ToString()).data["BodySize"]);

            UI_Message chat = UnityEngine.Object.FindObjectOfType<UI_Message>();
            b.Send(Event("ServerTalk", "UserID", "2", "Name", "P2", "MessageStr", "hi", "Type", "Personal", "TriggerUserID", "1"));
            Step(() => chat.PersonalList.Count == 1);
            b.Sync();
            Assert.DoesNotContain(b.Got, p => p is PK_FPS_Global_CMD && ((PK_FPS_Global_CMD)p).data["Event"] == "ServerTalk");

            Step(() => GameGlobal.PlayerDataList.Count == 2, 12);
            List<PlayerData_Finish> ranking = JsonConvert.DeserializeObject<List<PlayerData_Finish>>(b.Take<PK_FPS_RoomFinish_CMD>().FinishShowInfo);
            foreach (List<PlayerData_Finish> seen in new[] { ranking, GameGlobal.PlayerDataList })
            {
                Assert.Equal(new[] { 1, 2 }, seen.Select(r => r._id));
                Assert.Equal(2, seen[0].ShowNum);
            }
            // The result screen asks the HTTP side for the player's data: it holds the saved record.
            Step(() => Hero.playerData.battleData.BattleSaveDataList.Count == 1);
            BattleSaveData record = Hero.playerData.battleData.BattleSaveDataList[0];
            Assert.Equal(new[] { 0, 1 }, new[] { record.RankNum, record.KillNum });
            Assert.Equal(1, State.Find(2).battleData.BattleSaveDataList.Single().RankNum);
            // The winner's records show first place.
            GameGlobal.OpenInterface("UI_PlayerMain");
            EngineHost.Step(1f / 30f);
            UI_PlayerMain main = UnityEngine.Object.FindObjectOfType<UI_PlayerMain>();
            main.Btn_3(GameReset.On());
            Assert.Equal("1", main.BattleSaveGrid.GetComponentInChildren<UI_BattleSaveItem>().RankNum.text);
        }
        finally
        {
            GameGlobal.Sound = true;
            WebSocketClient.Close();
            WebSocketClient.Link.HaveBreak();
            b.Link.Disconnect();
            EngineHost.Reset();
        }
    }

    static void Step(Func<bool> done, int seconds = 5)
    {
        DateTime end = DateTime.Now.AddSeconds(seconds);
        while (!done() && DateTime.Now < end)
        {
            EngineHost.Step(1f / 30f);
            Thread.Sleep(33); // game time no faster than the server's real-time clock
        }
        Assert.True(done());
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
        Assert.Equal("20", a.Take<PK_FPS_UpdateDateInfo_CMD>(p => p.data["ActorID"] == me.ToString()).data["BodySize"]);
    }
}
