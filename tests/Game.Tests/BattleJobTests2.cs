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
using Object = UnityEngine.Object;

/// <summary>
/// Issue 13, the lobby, stage, tutorial, team, boss and voice jobs: the game's statics are player 1
/// in the City the Player builds; player 2 is a plain PeerLinkNB speaking the client's packets.
/// </summary>
public class BattleJobTests2 : IDisposable
{
    public BattleJobTests2()
    {
        EngineHost.Reset();
        State.Reset();
        for (int i = 0; ; i++)
        {
            try { Server.Start("127.0.0.1"); break; }
            catch (Exception) when (i < 900) { try { Server.Stop(); } catch (Exception) { } Thread.Sleep(200); }
        }
        Scenes.Register();
    }

    public void Dispose()
    {
        WebSocketClient.Close();
        Server.Stop();
        TcpChannel.RoundSeconds = 300;
        EngineHost.Reset();
        GameGlobal.IsStartCoroutine = false;
        WebSocketClient.JoinRoomID = -1;
        GameGlobal.IsPrepare.Clear();
    }

    /// <summary>Player 1, signed in with machine 1001, in the City scene with the battle link up.</summary>
    static PlayerData SignIn(int teach = 200)
    {
        PlayerData p;
        lock (State.Lock)
        {
            p = State.CreateAccount("a");
            p.PlayerName = "a";
            p.MachineDataList[1001] = BagHandlers.NewMachine(1001);
            p.UseMachineDefID = 1001;
            p.NewPlayerTeachID = teach;
            Hero.playerData = JsonConvert.DeserializeObject<PlayerData>(JsonConvert.SerializeObject(p));
        }
        Global.LoadConfig();
        MiteVia.GlobalFunc.RegPacket();
        Game_RecvState.RegRecvFuncs();
        FPS.GlobalFunc.RegPacket();
        WebSocketClient.RegRecvFuncs();
        Object.DontDestroyOnLoad(Object.Instantiate(Resources.Load("GameDestroy")));
        GameGlobal.SceneName = "City";
        Application.LoadLevel("City");
        Until(() => WebSocketClient.Link != null && WebSocketClient.Link.Connected && ThreadHelper.actions.Count == 0);
        return p;
    }

    static void Until(Func<bool> done)
    {
        DateTime end = DateTime.Now.AddSeconds(10);
        while (!done() && DateTime.Now < end)
        {
            EngineHost.Step(1f / 30);
            Thread.Sleep(1);
        }
        Assert.True(done());
    }

    static T Open<T>(string name) where T : Component
    {
        GameObject go = GameObject.Find(name);
        Assert.NotNull(go);
        return go.GetComponent<T>();
    }

    static UIToggle On()
    {
        UIToggle t = new GameObject("Toggle").AddComponent<UIToggle>();
        t.value = true;
        return t;
    }

    static string Toast()
    {
        UI_BuySucceed toast = Object.FindObjectOfType<UI_BuySucceed>();
        return toast == null ? null : toast.CurLabel.text;
    }

    static PK_FPS_Global_CMD Event(string name, params string[] keyValues)
    {
        PK_FPS_Global_CMD p = new PK_FPS_Global_CMD();
        p.data["Event"] = name;
        for (int i = 0; i < keyValues.Length; i += 2) p.data[keyValues[i]] = keyValues[i + 1];
        return p;
    }

    static string Info(int userId)
    {
        PlayerData_Send ps = new PlayerData_Send { _id = userId };
        ps.UseMachineData.Copy(BagHandlers.NewMachine(1002));
        return JsonConvert.SerializeObject(ps);
    }

    /// <summary>Player 2: the client's own PeerLinkNB, bound to its user.</summary>
    class Peer
    {
        public PeerLinkNB Link = new PeerLinkNB(2048000);
        public List<IMapPacket> Got = new List<IMapPacket>();
        public int UserID = 2;

        public Peer()
        {
            lock (State.Lock) State.CreateAccount("b").PlayerName = "b";
            Link.OnRecv = (sender, packet) => Got.Add(packet);
            Link.Connect("127.0.0.1", 9999);
            Until(() => Link.Connected);
            Send(Event("SetUserID", "UserID", "2", "PlayerName", "b"));
        }

        public void Send(IMapPacket packet, byte sendOther = 0)
        {
            packet.userID = UserID;
            packet.SendOther = sendOther;
            Link.Send(packet);
        }

        /// <summary>Steps the game's frames until this peer got a matching packet.</summary>
        public T Take<T>(Func<T, bool> match = null) where T : IMapPacket
        {
            T found = default(T);
            Until(() => { Link.Poll(); return (found = Got.OfType<T>().FirstOrDefault(p => match == null || match(p))) != null; });
            Got.Remove(found);
            return found;
        }

        public PK_FPS_Global_CMD TakeEvent(string name)
        {
            return Take<PK_FPS_Global_CMD>(p => p.data["Event"] == name);
        }
    }

    static Room ServerRoom(int id)
    {
        System.Reflection.FieldInfo f = typeof(TcpChannel).GetField("rooms", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
        Room room;
        lock (State.Lock) ((Dictionary<int, Room>)f.GetValue(null)).TryGetValue(id, out room);
        return room;
    }

    // Jobs 1 and 2: from City the item game opens the game types, the practice type opens a wait
    // room on the server; a second player joins, gets the map, readies, and the master starts the
    // team battle, which calls the member in.
    [Fact]
    public void GameChoiceOpensAWaitRoomThatStartsTheTeamBattle()
    {
        SignIn();
        UI_City city = Object.FindObjectOfType<UI_City>();
        city.NoItem();
        Assert.NotNull(GameObject.Find("UI_OnLinePVE"));
        Assert.False(GameGlobal.IsItem);
        city.IsItem(On());
        city.YesItem();
        UI_GameEnum gameEnum = Open<UI_GameEnum>("UI_GameEnum");
        gameEnum.Props1(On());
        gameEnum.Button();
        UI_PropsItem lobby = Open<UI_PropsItem>("UI_PropsItem");
        // The lobby prefab's map preview lists the arenas.
        lobby.UICameraTarget.ActivateList = new List<string> { "Battle_PVP_1", "Battle_PVP_2", "Battle_PVP_3" };
        Until(() => lobby.PlayerInfo.Count == 1);
        Assert.Equal("开始", lobby.ButtonLabel.text);
        Assert.Equal("a", lobby.OtherPlayerItemList[0].Name.text);
        int room = WebSocketClient.JoinRoomID;
        Assert.Equal(RoomType.竞技练习场, ServerRoom(room).Data.roomType);

        Peer b = new Peer();
        b.Send(new PK_FPS_BattleEnter_SYN { EnterMapID = room, roomData = new RoomData { PlayerInfoStr = Info(2) } });
        Assert.Equal(GameGlobal.MapName, b.TakeEvent("UpdateMap").data["MapName"]);
        Assert.Equal("b", lobby.OtherPlayerItemList[1].Name.text);
        lobby.Button();
        Assert.Equal("还有玩家没有准备", Toast());
        b.Send(Event("IsPrepare", "Prepare", "1", "UseId", "2"), 1);
        Until(() => lobby.OtherPlayerItemList[1].IsPrepare.activeSelf);

        lobby.Button();
        Until(() => Application.loadedLevelName == GameGlobal.MapName && GameGlobal.curPlayerObj != null);
        Assert.Equal("MiteVia_OnLinePVP_Team", GameGlobal.SceneName);
        Assert.Equal(room.ToString(), b.TakeEvent("TeamJoin").data["JoinRoomID"]);
        Assert.True(ServerRoom(room).Running);
    }

    /// <summary>Player 2 opens a wait room of its own; its id.</summary>
    static int PeerRoom(Peer b)
    {
        PK_FPS_BattleCreate_SYN create = new PK_FPS_BattleCreate_SYN();
        create.roomData.RoomCreateType = "MiteVia_WaitRoom";
        create.roomData.roomType = RoomType.竞技擂台场;
        create.roomData.ShowName = "b's room";
        create.roomData.PlayerInfoStr = Info(2);
        b.Send(create);
        return b.Take<PK_FPS_BattleCreate_ACK>().MapID;
    }

    // Job 3, inviting: the tabs list the friend, the recently invited and the nearby player that
    // the server finds online; the ticked one gets the invitation with the inviter's room.
    [Fact]
    public void InviteListsOnlinePlayersAndSendsTheRoom()
    {
        SignIn();
        Hero.playerData.FriendInfo.FriendList_Good[2] = new MiteVia.FriendData { UserID = 2, Name = "b" };
        Peer b = new Peer();
        Object.FindObjectOfType<UI_City>().YesItem();
        UI_GameEnum gameEnum = Open<UI_GameEnum>("UI_GameEnum");
        gameEnum.Props1(On());
        gameEnum.Button();
        Until(() => WebSocketClient.JoinRoomID > 0);
        int room = WebSocketClient.JoinRoomID;

        GameGlobal.OpenInterface("UI_Invite");
        UI_Invite invite = Open<UI_Invite>("UI_Invite");
        EngineHost.Step(1f / 30);
        invite.Toggle_1(On());
        Until(() => invite.Grid.transform.childCount == 1);
        UI_InviteItem row = invite.Grid.GetComponentInChildren<UI_InviteItem>();
        Assert.Equal("b", row.Name.text);
        row.Toggle_1(On());
        invite.InviteBtn();
        Assert.Equal("发送邀请成功", Toast());
        PK_FPS_Global_CMD got = b.TakeEvent("InvitePlayer");
        Assert.Equal(new[] { room.ToString(), "a" }, new[] { got.data["RoomID"], got.data["PlayerName"] });

        invite.Toggle_2(On());
        Until(() => invite.ItemList.ContainsKey(2) && invite.ItemList[2].Name != null);

        b.Send(Event("UpdateGPS", "lat", "31.0", "lng", "121.0"));
        b.Send(Event("CheckOnline", "TargetUserID", "0"));
        b.TakeEvent("CheckOnline");
        LocationService.SetPosition(31.01f, 121f);
        Input.location.Start();
        invite.Toggle_3(On());
        invite.GetCityFriends();
        Until(() => GameGlobal.CityFriendList != null && invite.Grid.transform.childCount == 1 && invite.ItemList[2].Name != null);
        Assert.Equal(2, GameGlobal.CityFriendList.Single().UserID);
        LocationService.ClearPosition();

        Object.Destroy(invite.gameObject);
        EngineHost.Step(1f / 30);
        Assert.Equal(new[] { 1, 2 }, new[] { PlayerPrefs.GetInt("InviteListIndex"), PlayerPrefs.GetInt("InviteList0") });
    }

    // Job 3, invited: the invitation pops up; No dismisses it, Yes enters the room, whose lobby
    // shows its master; the master leaving hands the room over (job 2: ChangeMahster).
    [Fact]
    public void InvitationYesEntersTheRoomNoDismisses()
    {
        SignIn();
        Peer b = new Peer();
        int room = PeerRoom(b);
        PK_FPS_Global_CMD call = Event("InvitePlayer", "TargetUserID", "1", "MapName", "Battle_PVP_1", "GameIndex", "0", "PlayerName", "b");
        b.Send(call);
        Until(() => GameObject.Find("UI_InviteRoom") != null);
        UI_InviteRoom popup = Open<UI_InviteRoom>("UI_InviteRoom");
        Assert.Equal("b", popup.PlayerNameLabel.text);
        popup.No();
        Until(() => GameObject.Find("UI_InviteRoom") == null);
        Assert.Equal(-1, WebSocketClient.JoinRoomID);

        b.Send(call);
        Until(() => GameObject.Find("UI_InviteRoom") != null);
        Open<UI_InviteRoom>("UI_InviteRoom").Yes();
        Until(() => GameObject.Find("UI_PropsItem") != null && Object.FindObjectOfType<UI_PropsItem>().OtherPlayerItemList[0].UseID == 2);
        UI_PropsItem lobby = Object.FindObjectOfType<UI_PropsItem>();
        Assert.Equal("b", lobby.OtherPlayerItemList[0].Name.text);
        Assert.Null(GameObject.Find("UI_InviteRoom"));
        Assert.Equal(room, Global.RoomID);
        Assert.False(WebSocketClient.IsMaster);
        Assert.Equal(2, ServerRoom(room).Members.Count);

        b.Send(new PK_FPS_BattleLeave_CMD());
        Until(() => WebSocketClient.IsMaster);
        Assert.Equal(1, ServerRoom(room).MasterUserID);
    }

    // Job 2, a member: the arena type lists the wait rooms, the chosen one is entered; the master
    // opening another room dismisses the member (KickPlayer), whose lobby closes.
    [Fact]
    public void RoomListJoinsAndTheMasterChangingModeKicks()
    {
        SignIn();
        Peer b = new Peer();
        int room = PeerRoom(b);
        Object.FindObjectOfType<UI_City>().YesItem();
        UI_GameEnum gameEnum = Open<UI_GameEnum>("UI_GameEnum");
        gameEnum.Props2(On());
        gameEnum.Button();
        UI_Room list = Open<UI_Room>("UI_Room");
        Until(() => list.Grid.transform.childCount == 1);
        Assert.Equal("b's room", GameGlobal.RoomDataList.Single().ShowName);
        list.Grid.transform.GetChild(0).GetComponent<UIButton>().onClick.ForEach(d => d.Execute());
        Until(() => GameObject.Find("UI_PropsItem") != null && Object.FindObjectOfType<UI_PropsItem>().OtherPlayerItemList[0].UseID == 2);
        Assert.Null(GameObject.Find("UI_Room"));
        Assert.Equal("1", b.TakeEvent("IsPrepare").data["UseId"]);

        PeerRoom(b);
        Until(() => GameObject.Find("UI_PropsItem") == null);
        Assert.Equal("队长已切换模式，队伍自动解散!", Toast());
        Until(() => ServerRoom(room) == null);
    }

    // Job 4: the level map lists the table's stages; a locked one is not picked, the item stage
    // opens the skill screen, a plain stage loads its map with its round time.
    [Fact]
    public void StageFromTheLevelMapToItsScene()
    {
        SignIn();
        GameGlobal.OpenInterface("UI_LevelMap");
        UI_LevelMap map = Open<UI_LevelMap>("UI_LevelMap");
        EngineHost.Step(1f / 30);
        UI_LevelMapItem[] rows = map.Grid.GetComponentsInChildren<UI_LevelMapItem>();
        Assert.Equal(BattleParser.BattleDefInfos.Keys, rows.Select(r => r.BattleDefID));
        UI_LevelMapItem second = rows.Single(r => r.BattleDefID == 10102);
        second.GoPVE(On());
        Assert.Equal(10101, GameGlobal.BattleDefID);
        rows.Single(r => r.BattleDefID == 10101).GoPVE(On());
        Assert.Equal("吞噬能量长大", map.Desc.text);
        map.GoPVE();
        Assert.NotNull(GameObject.Find("UI_Skill"));
        Object.Destroy(GameObject.Find("UI_Skill"));

        Hero.playerData.battleData.CanAttackBattleIDList.Add(10102);
        lock (State.Lock) State.Find(1).battleData.CanAttackBattleIDList.Add(10102);
        second.GoPVE(On());
        Assert.Equal("1吞噬2个道具", map.Term[0].text);
        map.GoPVE();
        Until(() => Application.loadedLevelName == "Battle_PVP_1" && GameGlobal.curPlayerObj != null);
        Assert.Equal("PVE", GameGlobal.SceneName);
        Assert.Equal(180, (int)GameGlobal.OneRoundTime);
    }

    // Job 9: the world boss button keeps to 12:00-12:14 of the device clock (the machine's own
    // clock: the message outside those minutes); the battle, started from the scene load its play
    // button makes, has the master spawn the boss; the round's end shows the result with the
    // boss's item reward, which the server's copy holds. Job 13 on the way: holding J records
    // through the microphone, and a received VideoChat plays on the "Microphone" source.
    [Fact]
    public void WorldBossFromTheButtonToItsRewardsWithVoice()
    {
        SignIn();
        Object.FindObjectOfType<UI_City>().NoItem();
        DateTime now = DateTime.Now;
        Open<UI_OnLinePVE>("UI_OnLinePVE").Button();
        if (now.Hour == 12 && now.Minute < 15) Assert.NotNull(GameObject.Find("UI_Skill"));
        else Assert.Equal("挑战尚未开启", Toast());

        GameGlobal.SceneName = "MiteVia_OnLinePVE";
        GameGlobal.MapName = "Battle_PVP_1";
        GameGlobal.LoadLevel("Battle_PVP_1");
        Until(() => GameGlobal.PVEBoss != null);
        Assert.True(WebSocketClient.IsMaster);
        Assert.NotNull(GameGlobal.PVEBoss.GetComponent<GameState_Boss>());
        Room room = ServerRoom(Global.RoomID);
        lock (State.Lock) Assert.Equal("30000", room.Objects.Values.Single(o => o.data["PrefabName"] == "AI_PVE_Boss_1").data["HP"]);

        GameCtrl ctrl = Object.FindObjectOfType<GameCtrl>();
        Input.SetKey(KeyCode.J, true);
        for (int i = 0; i < 3; i++) EngineHost.Step(1);
        Input.SetKey(KeyCode.J, false);
        EngineHost.Step(1f / 30);
        EngineHost.Step(1f / 30);
        float[] said = JsonConvert.DeserializeObject<float[]>(CompressHelper.DecompressString(JsonConvert.DeserializeObject<byte[]>((string)typeof(GameCtrl).GetField("SoundStr", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(ctrl))));
        Assert.Equal(2 * GameCtrl.SamplingRate, said.Length);
        Peer b = new Peer();
        PK_FPS_JoinRoomRand_CMD join = new PK_FPS_JoinRoomRand_CMD { PlayerName = "b" };
        join.roomData.RoomCreateType = "MiteVia_OnLinePVE_Chinese";
        join.roomData.MapName = "Battle_PVP_1";
        join.roomData.roomType = GameGlobal.roomtype;
        join.roomData.PlayerInfoStr = Info(2);
        b.Send(join);
        b.Take<PK_FPS_JoinRoomRand_CMD>();
        AudioSource voice = GameObject.Find("Microphone").GetComponent<AudioSource>();
        float[] heard = new float[1];
        b.Send(new PK_FPS_VideoChat_CMD { CompressStr = JsonConvert.SerializeObject(CompressHelper.CompressString(JsonConvert.SerializeObject(new float[] { 0.5f }))) }, 1);
        Until(() => voice.clip.GetData(heard, 0) && heard[0] == 0.5f);

        lock (State.Lock) room.RoundTimer.Change(0, Timeout.Infinite);
        Until(() => GameObject.Find("UI_BattleFinsh") != null && Object.FindObjectOfType<UI_BattleFinsh>().Item_GetLabel.GetComponent<UILabel>().text == "1");
        UI_BattleFinsh finish = Object.FindObjectOfType<UI_BattleFinsh>();
        Assert.True(finish.OnLinePVE.activeSelf);
        Assert.True(GameGlobal.PVEBoss.activeSelf);
        lock (State.Lock) Assert.Equal(1, State.Find(1).InventoryBag.items.Single(it => it.DefId == 20000).CurStack);
    }
}
