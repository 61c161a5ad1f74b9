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
using static GameReset;
using static Peer;
using Object = UnityEngine.Object;

/// <summary>
/// Issue 13, the lobby, stage, team, boss and voice jobs: the game's statics are player 1
/// in the City the Player builds; player 2 is a plain PeerLinkNB speaking the client's packets.
/// </summary>
public class BattleJobTests2 : IDisposable
{
    public BattleJobTests2()
    {
        GameReset.Run();
        State.Reset();
        GameReset.StartServer();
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
        Until(() => WebSocketClient.Link != null && WebSocketClient.Link.Connected && CityJobTests.Bound() != null && ThreadHelper.actions.Count == 0);
        return p;
    }

    static void Until(Func<bool> done)
    {
        DateTime end = DateTime.Now.AddSeconds(10);
        while (!done() && DateTime.Now < end)
        {
            EngineHost.Step(1f / 30);
            Thread.Sleep(33); // game time no faster than the server's real-time clock
        }
        Assert.True(done());
    }

    static T Open<T>(string name) where T : Component
    {
        GameObject go = GameObject.Find(name);
        Assert.NotNull(go);
        return go.GetComponent<T>();
    }

    static string Toast()
    {
        UI_BuySucceed toast = Object.FindObjectOfType<UI_BuySucceed>();
        return toast == null ? null : toast.CurLabel.text;
    }

    static string Info(int userId)
    {
        PlayerData_Send ps = new PlayerData_Send { _id = userId };
        ps.UseMachineData.Copy(BagHandlers.NewMachine(1002));
        return JsonConvert.SerializeObject(ps);
    }

    /// <summary>Player 2, "b".</summary>
    static Peer NewPeer()
    {
        lock (State.Lock) State.CreateAccount("b").PlayerName = "b";
        return new Peer(2, "b");
    }

    static Room ServerRoom(int id)
    {
        System.Reflection.FieldInfo f = typeof(TcpChannel).GetField("rooms", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
        Room room;
        lock (State.Lock) ((Dictionary<int, Room>)f.GetValue(null)).TryGetValue(id, out room);
        return room;
    }

    // Jobs 1, 2 and 8: from City the item game opens the game types, the practice type opens a wait
    // room on the server; a second player joins, gets the map, readies, and the master starts the
    // team battle, which calls the member in (job 8: one team, a team pickup and skill, the ranking).
    [Fact]
    public void GameChoiceOpensAWaitRoomThatStartsTheTeamBattle()
    {
        SignIn();
        UI_City city = Object.FindObjectOfType<UI_City>();
        city.NoItem();
        Assert.NotNull(GameObject.Find("UI_OnLinePVE"));
        Assert.False(GameGlobal.IsItem);
        Assert.Equal(RoomType.RoomType_Friend, GameGlobal.roomtype);
        city.IsItem(On());
        Assert.True(GameGlobal.IsItem);
        city.YesItem();
        UI_GameEnum gameEnum = Open<UI_GameEnum>("UI_GameEnum");
        gameEnum.Props1(On());
        gameEnum.Button();
        UI_PropsItem lobby = Open<UI_PropsItem>("UI_PropsItem");
        Until(() => lobby.PlayerInfo.Count == 1);
        Assert.Equal("开始", lobby.ButtonLabel.text);
        Assert.Equal("a", lobby.OtherPlayerItemList[0].Name.text);
        int room = WebSocketClient.JoinRoomID;
        Assert.Equal(RoomType.竞技练习场, ServerRoom(room).Data.roomType);

        Peer b = NewPeer();
        b.Send(new PK_FPS_BattleEnter_SYN { EnterMapID = room, roomData = new RoomData { PlayerInfoStr = Info(2) } });
        Assert.Equal(GameGlobal.MapName, b.TakeEvent("UpdateMap").data["MapName"]);
        Assert.Equal("b", lobby.OtherPlayerItemList[1].Name.text);
        // The map arrow steps through the arenas and round again.
        foreach (string map in new[] { "Battle_PVP_2", "Battle_PVP_3", "Battle_PVP_1", "Battle_PVP_2" })
        {
            lobby.ChangeMap(1);
            Assert.Equal(map, b.TakeEvent("UpdateMap").data["MapName"]);
        }
        lobby.Button();
        Assert.Equal("还有玩家没有准备", Toast());
        b.Send(Event("IsPrepare", "Prepare", "1", "UseId", "2"), 1);
        Until(() => lobby.OtherPlayerItemList[1].IsPrepare.activeSelf);

        lobby.Button();
        Until(() => Application.loadedLevelName == "Battle_PVP_2" && GameGlobal.curPlayerObj != null);
        Assert.Equal("MiteVia_OnLinePVP_Team", GameGlobal.SceneName);
        Assert.Equal(room.ToString(), b.TakeEvent("TeamJoin").data["JoinRoomID"]);
        Assert.True(ServerRoom(room).Running);

        // Job 8: in the team battle the hero takes its team's machine; the member, called in,
        // leaves the lobby as the client's TeamJoin does and enters by the room id: each sees the
        // other in team 1 with that machine.
        ActorBase hero = GameGlobal.curPlayerObj.GetComponent<ActorBase>();
        Assert.Equal(1, hero.Team);
        Assert.Equal(GameGlobal.TeamMachine[1], hero.MachineDefID);
        b.Send(new PK_FPS_BattleLeave_CMD());
        b.Link.Poll();
        b.Got.Clear();
        b.Send(new PK_FPS_BattleEnter_SYN { EnterMapID = room, roomData = new RoomData { PlayerInfoStr = Info(2) } });
        PK_FPS_JoinRoomRand_CMD joined = b.Take<PK_FPS_JoinRoomRand_CMD>();
        Assert.Equal("1", joined.data["Team"]);
        SceneObjectData seen = BattleJobTests.Objects(b.Take<PK_FPS_CreateObj_CMD>(c => BattleJobTests.Objects(c).Any(o => o.data["PrefabName"] == "OtherPlayer")))
            .Single(o => o.data["PrefabName"] == "OtherPlayer");
        Assert.Equal(new[] { hero.ActorID.ToString(), "a", "1" }, new[] { seen.data["ActorID"], seen.data["PlayerName"], seen.data["Team"] });
        Until(() => GameGlobal.OtherPlayerList.ContainsKey(joined.ActorID));
        ActorBase mate = GameGlobal.OtherPlayerList[joined.ActorID].GetComponent<ActorBase>();
        Assert.Equal(new object[] { "b", 1, GameGlobal.TeamMachine[1] }, new object[] { mate.PlayerName, mate.Team, mate.MachineDefID });
        Assert.Contains(mate.gameObject, GameGlobal.TeamList[1]);
        // The battle screen's row is the team's, and stays so when the hero's size changes.
        b.Send(Event("UpdateDateInfo", "ActorID", hero.ActorID.ToString(), "BodySize", "50"));
        Until(() => hero.BodySize == 50);
        Assert.Equal("1队", GameGlobal.UI_BattleObj.TeamList[1].PlayerName.text);

        // A team pickup the master seeded: the hero takes it, it is gone on both sides.
        GameObject pickup = GameGlobal.OtherPlayerList.Values.First(o => o.tag == "Item_Team");
        int pickupId = pickup.GetComponent<ActorBase>().ActorID;
        hero.transform.position = pickup.transform.position;
        Until(() => !GameGlobal.OtherPlayerList.ContainsKey(pickupId));
        b.Take<PK_FPS_RemoveObj_CMD>(r => r.TargetActorID == pickupId);
        lock (State.Lock) Assert.False(ServerRoom(room).Objects.ContainsKey(pickupId));

        // The team-mate's speed skill reaches the hero: faster for the skill's time, then back.
        ETCJoystick stick = GameGlobal.Joystick.GetComponent<ETCJoystick>();
        float speed = stick.tmSpeed;
        b.Send(Event("TeamSkill", "SkillIndex", "2", "TargetActorID", hero.ActorID.ToString()), 1);
        Until(() => hero.GetComponent<Item_Team_1>() != null);
        EngineHost.Step(1f / 30);
        Assert.True(stick.tmSpeed > speed);
        for (int i = 0; i < 6; i++) EngineHost.Step(1);
        Assert.Null(hero.GetComponent<Item_Team_1>());
        Assert.Equal(speed, stick.tmSpeed, 2);
        // The hero picking up a speed or shield skill sends it to its mates.
        foreach (string skill in new[] { "Skill_Speed", "Skill_Hudun" })
        {
            b.Send(BattleJobTests.Place(skill, hero.transform.position));
            PK_FPS_Global_CMD sent = b.TakeEvent("TeamSkill");
            Assert.Equal(new[] { skill == "Skill_Speed" ? "2" : "1", hero.ActorID.ToString() }, new[] { sent.data["SkillIndex"], sent.data["TargetActorID"] });
        }

        // Job 33, the team channel: an empty line is refused; the hero's line goes to the mate, the mate's shows here.
        UI_Message chat = Object.FindObjectOfType<UI_Message>();
        chat.PopupList.GetComponent<UILabel>().text = "队伍"; // the channel chosen from the drop-down
        chat.SenMessage();
        Assert.Equal("聊天内容为空，不能发送", Toast());
        chat.StrText.GetComponent<UIInput>().value = "go left";
        chat.SenMessage();
        PK_FPS_Global_CMD line = b.TakeEvent("CityMessage");
        Assert.Equal(new[] { "a", "go left" }, new[] { line.data["Name"], line.data["MessageStr"] });
        b.Send(Event("CityMessage", "UserID", "2", "MessageStr", "ok", "Name", "b"), 1);
        Until(() => chat.TroopsList.Count == 2);
        Assert.Equal("[8ff078ff][队伍][91e8f6ff]b:ok", chat.TroopsList[1].GetComponent<UI_PropsMessageItem>().MessageStr.text);

        // The round's end: both are ranked on the result screen and the server keeps each one's record.
        lock (State.Lock) ServerRoom(room).RoundTimer.Change(0, Timeout.Infinite);
        Until(() => GameObject.Find("UI_BattleFinsh") != null);
        EngineHost.Step(1f / 30);
        UI_BattleFinsh finish = Object.FindObjectOfType<UI_BattleFinsh>();
        Assert.True(finish.PVP.activeSelf);
        Assert.Equal(new[] { "a", "b" }, finish.ItemList.Where(r => r != null).Select(r => r.GetComponent<UI_BattleFinshItem>().PlayerName.text).OrderBy(n => n));
        lock (State.Lock) Assert.All(new[] { 1, 2 }, id => Assert.Single(State.Find(id).battleData.BattleSaveDataList));

        // The next team game, out of the room, asks the server for one and enters it.
        finish.NextGame();
        BattleJobTests.Click(Object.FindObjectOfType<UI_Skill>().PlayButton_1);
        Until(() => hero == null && GameGlobal.curPlayerObj != null);
        Assert.Equal("MiteVia_OnLinePVP_Team", GameGlobal.SceneName);
    }

    /// <summary>Player 2 opens a wait room of its own, as UI_GameEnum.Button does; its id.</summary>
    static int PeerRoom(Peer b)
    {
        PK_FPS_BattleCreate_SYN create = new PK_FPS_BattleCreate_SYN();
        create.roomData.RoomCreateType = "MiteVia_WaitRoom";
        create.roomData.roomType = RoomType.竞技练习场;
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
        Peer b = NewPeer();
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
        // All ticked, then all unticked: no one is to be invited.
        UIToggle all = On();
        invite.Toogle(all);
        all.value = false;
        invite.Toogle(all);
        Assert.Empty(invite.InviteList);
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
        Peer b = NewPeer();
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
        Until(() => GameObject.Find("UI_PropsItem") != null && Object.FindObjectOfType<UI_PropsItem>().OtherPlayerItemList[0].UseID == 2 && Object.FindObjectOfType<UI_PropsItem>().OtherPlayerItemList[1].UseID == 1);
        UI_PropsItem lobby = Object.FindObjectOfType<UI_PropsItem>();
        Assert.Equal("b", lobby.OtherPlayerItemList[0].Name.text);
        Assert.Null(GameObject.Find("UI_InviteRoom"));
        Assert.Equal(room, Global.RoomID);
        Assert.False(WebSocketClient.IsMaster);
        Assert.Equal(2, ServerRoom(room).Members.Count);

        b.Send(new PK_FPS_BattleLeave_CMD());
        Until(() => WebSocketClient.IsMaster);
        Assert.Equal(1, ServerRoom(room).MasterUserID);
        Assert.Equal(new[] { "True", "开始" }, new[] { lobby.PlayerInfo.Single(i => i["IsHero"] == "True")["IsMaster"], lobby.ButtonLabel.text });

        // The game as master: opening another room dismisses the member (KickPlayer); leaving
        // its room hands the room to the member (ChangeMahster).
        b.Send(new PK_FPS_BattleEnter_SYN { EnterMapID = room, roomData = new RoomData { PlayerInfoStr = Info(2) } });
        b.Take<PK_FPS_JoinRoomRand_CMD>();
        Object.FindObjectOfType<UI_City>().YesItem();
        Open<UI_GameEnum>("UI_GameEnum").Props1(On());
        Open<UI_GameEnum>("UI_GameEnum").Button();
        Assert.Equal("1", b.TakeEvent("KickPlayer").data["IsChange"]);
        Until(() => WebSocketClient.JoinRoomID != room);
        b.Send(new PK_FPS_BattleEnter_SYN { EnterMapID = WebSocketClient.JoinRoomID, roomData = new RoomData { PlayerInfoStr = Info(2) } });
        int seat = b.Take<PK_FPS_JoinRoomRand_CMD>().ActorID;
        Object.FindObjectOfType<UI_PropsItem>().Close();
        Assert.Equal("2", b.Take<PK_FPS_Global_CMD>(p => p.data["Event"] == "ChangeMahster" && p.data["ActorID"] == seat.ToString()).data["UserID"]);
    }

    // Job 8, a member: invited into the peer's wait room, it takes the room's map and readies;
    // the master starting calls it in (TeamJoin): it leaves the lobby, loads that map as the team
    // battle and enters the same room by its id, where it sees the master.
    [Fact]
    public void MemberCalledInByTeamJoinEntersTheTeamBattle()
    {
        SignIn();
        Peer b = NewPeer();
        int room = PeerRoom(b);
        b.Send(Event("InvitePlayer", "TargetUserID", "1", "PlayerName", "b"));
        Until(() => GameObject.Find("UI_InviteRoom") != null);
        Open<UI_InviteRoom>("UI_InviteRoom").Yes();
        Until(() => GameObject.Find("UI_PropsItem") != null);
        b.Send(Event("UpdateMap", "MapName", "Battle_PVP_2", "MapIndex", "1"), 1);
        Until(() => GameGlobal.MapName == "Battle_PVP_2");
        Object.FindObjectOfType<UI_PropsItem>().Button();
        b.Take<PK_FPS_Global_CMD>(p => p.data["Event"] == "IsPrepare" && p.data["Prepare"] == "1");

        b.Send(new PK_FPS_BattleEnter_SYN { EnterMapID = room, roomData = new RoomData { PlayerInfoStr = Info(2) } });
        int master = b.Take<PK_FPS_JoinRoomRand_CMD>().ActorID;
        Until(() => Application.loadedLevelName == "Battle_PVP_2" && GameGlobal.OtherPlayerList.ContainsKey(master));
        Assert.Equal("MiteVia_OnLinePVP_Team", GameGlobal.SceneName);
        Assert.Equal(new[] { 1, 2 }, ServerRoom(room).Members.Select(m => m.UserID).OrderBy(i => i));
    }

    // Job 2, a member: the arena type lists the wait rooms with the map their master chose, the
    // chosen one is entered; the master opening another room dismisses the member (KickPlayer),
    // whose lobby closes.
    [Fact]
    public void RoomListJoinsAndTheMasterChangingModeKicks()
    {
        SignIn();
        Peer b = NewPeer();
        int room = PeerRoom(b);
        // The master steps the map (UI_PropsItem.ChangeMap).
        b.Send(Event("UpdateMap", "MapName", "Battle_PVP_3", "MapIndex", "2"), 1);
        b.Sync();
        Object.FindObjectOfType<UI_City>().YesItem();
        UI_GameEnum gameEnum = Open<UI_GameEnum>("UI_GameEnum");
        gameEnum.Props2(On());
        gameEnum.Button();
        UI_Room list = Open<UI_Room>("UI_Room");
        Until(() => list.Grid.transform.childCount == 1);
        Assert.Equal("  Battle_PVP_3  1/5", list.Grid.GetComponentInChildren<UILabel>().text);
        list.Grid.transform.GetChild(0).GetComponent<UIButton>().onClick.ForEach(d => d.Execute());
        Until(() => GameObject.Find("UI_PropsItem") != null && Object.FindObjectOfType<UI_PropsItem>().OtherPlayerItemList[0].UseID == 2 && Object.FindObjectOfType<UI_PropsItem>().OtherPlayerItemList[1].UseID == 1);
        Assert.Null(GameObject.Find("UI_Room"));
        Assert.Equal("1", b.TakeEvent("IsPrepare").data["UseId"]);

        PeerRoom(b);
        Until(() => GameObject.Find("UI_PropsItem") == null);
        Assert.Equal("队长已切换模式，队伍自动解散!", Toast());
        Until(() => ServerRoom(room) == null);
    }

    // Job 4: the level map lists the table's stages; a locked one is not picked, the item stage
    // opens the skill screen (back to City from it), a plain stage loads its map with its round time; the stick runs the
    // hero over the goals' 20 balls and 2 items (also after an online round ended), the server pays
    // the first clear and the result shows.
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
        // The item stage's skill screen goes back to City, whose timers (SceneName "City") run again.
        Open<UI_Skill>("UI_Skill").ReturnCity();
        Until(() => GameGlobal.SceneName == "City" && GameObject.Find("UI_Skill") == null && Object.FindObjectOfType<UI_City>() != null);

        Hero.playerData.battleData.CanAttackBattleIDList.Add(10102);
        lock (State.Lock) State.Find(1).battleData.CanAttackBattleIDList.Add(10102);
        WebSocketClient.IsEnd = false; // as an online round's end leaves it
        GameGlobal.OpenInterface("UI_LevelMap");
        map = Open<UI_LevelMap>("UI_LevelMap");
        EngineHost.Step(1f / 30);
        second = map.Grid.GetComponentsInChildren<UI_LevelMapItem>().Single(r => r.BattleDefID == 10102);
        second.GoPVE(On());
        Assert.Equal("1吞噬2个道具", map.Term[0].text);
        map.GoPVE();
        Until(() => Application.loadedLevelName == "Battle_PVP_1" && GameGlobal.curPlayerObj != null);
        Assert.Equal("PVE", GameGlobal.SceneName);
        Assert.Equal(180, (int)GameGlobal.OneRoundTime);

        int gold = Hero.playerData.Money[0];
        GameObject[] balls = GameObject.FindGameObjectsWithTag("Ball"), items = GameObject.FindGameObjectsWithTag("Item");
        for (int i = 0; i < 22; i++)
            (i < 20 ? balls[i] : items[i - 20]).transform.position = new Vector3(1 + i * 0.2f, 0, 0);
        ETCJoystick stick = GameObject.Find("Joystick").GetComponent<ETCJoystick>();
        stick.Move(new Vector2(1, 0));
        Until(() => GameObject.Find("UI_BattleFinsh") != null);
        stick.Stop();
        Assert.True(GameGlobal.EatBallsNum >= 20 && GameGlobal.EatItemNum >= 2);
        EngineHost.Step(1f / 30);
        UI_BattleFinsh finish = Open<UI_BattleFinsh>("UI_BattleFinsh");
        Assert.True(finish.Pve.activeSelf && !finish.PVP.activeSelf);
        // The count when the screen started: the goal's 20 at least (the hero may eat on while the
        // server answers and in the frame the screen starts).
        Assert.InRange(int.Parse(finish.PVEEatNum.text), 20, GameGlobal.EatBallsNum);
        Until(() => Hero.playerData.Money[0] == gold + 200 && Hero.playerData.InventoryBag.GetItemNum(300) == 1);
        PlayerData server;
        lock (State.Lock) server = JsonConvert.DeserializeObject<PlayerData>(JsonConvert.SerializeObject(State.Find(1)));
        foreach (PlayerData p in new[] { Hero.playerData, server })
        {
            Assert.Equal(new[] { 1, 1, 1 }, p.battleData.BattleFinishList[10102].FinishData);
            Assert.Equal(new[] { 10101 }, p.battleData.CanAttackBattleIDList);
        }
        Assert.Equal(gold + 200, server.Money[0]);
        Assert.Equal(1, server.InventoryBag.GetItemNum(300));
    }

    // Job 9: the world boss button shows the code's message at 12:24 of the device clock and at
    // 12:06 opens the skill screen whose start button enters the boss room: the master spawns
    // the boss, its minion wave at 25 s and its five hazards at 60 s; at 900 HP its first skill
    // makes a near player small; eating a minion takes the boss's last hit point; the round's
    // end shows the win with the boss's item reward, which the server's copy holds. Job 13 on the
    // way: holding J records through the microphone and sends it to the room's other player; a
    // received VideoChat plays on the "Microphone" source.
    [Fact]
    public void WorldBossFromTheButtonToItsRewardsWithVoice()
    {
        SignIn();
        Object.FindObjectOfType<UI_City>().NoItem();
        UI_OnLinePVE pve = Open<UI_OnLinePVE>("UI_OnLinePVE");
        At(12.4, pve.Button);
        Assert.Equal("挑战尚未开启", Toast());
        Assert.Null(GameObject.Find("UI_Skill"));
        At(12.1, pve.Button);
        UI_Skill skill = Open<UI_Skill>("UI_Skill");
        Assert.True(skill.PlayButton_1.activeSelf && !skill.PlayButton_2.activeSelf);
        BattleJobTests.Click(skill.PlayButton_1);
        Until(() => GameGlobal.PVEBoss != null && GameGlobal.PVEBoss.GetComponent<StateMachineInfo>().Hp == 30000);
        Assert.Equal("MiteVia_OnLinePVE", GameGlobal.SceneName);
        Assert.True(WebSocketClient.IsMaster);
        Assert.Equal("30000/1000", GameGlobal.UI_BattleObj.BossHp.text);
        Room room = ServerRoom(Global.RoomID);
        SceneObjectData boss;
        lock (State.Lock) boss = room.Objects.Values.Single(o => o.data["PrefabName"] == "AI_PVE_Boss_1");
        Assert.Equal("30000", boss.data["HP"]);

        Peer b = NewPeer();
        PK_FPS_JoinRoomRand_CMD join = new PK_FPS_JoinRoomRand_CMD { PlayerName = "b" };
        join.roomData.RoomCreateType = "MiteVia_OnLinePVE_Chinese";
        join.roomData.MapName = "Battle_PVP_1";
        join.roomData.roomType = GameGlobal.roomtype;
        join.roomData.PlayerInfoStr = Info(2);
        b.Send(join);
        b.Take<PK_FPS_JoinRoomRand_CMD>();
        Input.SetKey(KeyCode.J, true);
        for (int i = 0; i < 3; i++) EngineHost.Step(1);
        Input.SetKey(KeyCode.J, false);
        float[] said = JsonConvert.DeserializeObject<float[]>(CompressHelper.DecompressString(JsonConvert.DeserializeObject<byte[]>(b.Take<PK_FPS_VideoChat_CMD>().CompressStr)));
        Assert.Equal(2 * GameCtrl.SamplingRate, said.Length);
        AudioSource voice = GameObject.Find("Microphone").GetComponent<AudioSource>();
        // B's whole 2 s recording plays here.
        float[] heard = new float[said.Length];
        b.Send(new PK_FPS_VideoChat_CMD { CompressStr = JsonConvert.SerializeObject(CompressHelper.CompressString(JsonConvert.SerializeObject(Enumerable.Repeat(0.5f, said.Length)))) }, 1);
        Until(() => voice.clip.samples == said.Length && voice.clip.GetData(heard, 0) && heard.All(v => v == 0.5f));

        for (int i = 0; i < 40 && GameObject.FindObjectOfType<GameState_Monster>() == null; i++) EngineHost.Step(1);
        Until(() => Object.FindObjectsOfType<GameState_Monster>().Length == 16);
        lock (State.Lock) Assert.Equal(16, room.Objects.Values.Count(o => o.data["PrefabName"].StartsWith("AI_PVE_Monster_")));
        // At 900 HP the boss's first skill makes a player within 15 units of it small: size 1, as the others are told.
        ActorBase hero = GameGlobal.curPlayerObj.GetComponent<ActorBase>();
        lock (State.Lock) boss.data["HP"] = "901";
        hero.BodySize = 300;
        hero.transform.position = Object.FindObjectOfType<GameState_Monster>().transform.position;
        Until(() => GameGlobal.PVEBoss.GetComponent<StateMachineInfo>().Hp == 900);
        hero.transform.position = GameGlobal.PVEBoss.transform.position + new Vector3(10, 0, 0);
        Until(() => hero.BodySize <= 1);
        Assert.Equal(1, hero.BodySize);
        // The boss down to its last point (some 30000 minions on), a grown hero meets a minion.
        lock (State.Lock) boss.data["HP"] = "1";
        GameObject minion = Object.FindObjectOfType<GameState_Monster>().gameObject;
        hero.BodySize = 300;
        hero.transform.position = minion.transform.position;
        int minionId = minion.GetComponent<ActorBase>().ActorID;
        Until(() => GameGlobal.PVEBoss.GetComponent<StateMachineInfo>().Hp == 0 && !minion.activeSelf);
        Assert.Equal("0/1000", GameGlobal.UI_BattleObj.BossHp.text);
        lock (State.Lock) Assert.False(room.Objects.ContainsKey(minionId));
        hero.transform.position = new Vector3(38, 0, 38);
        for (int i = 0; i < 60 && GameObject.FindObjectOfType<BossItem_1>() == null; i++) EngineHost.Step(1);
        Until(() => Object.FindObjectsOfType<BossItem_1>().Length == 5);
        lock (State.Lock) Assert.Equal(5, room.Objects.Values.Count(o => o.data["PrefabName"] == "Effect_boss_yunshitianjiang"));

        lock (State.Lock) room.RoundTimer.Change(0, Timeout.Infinite);
        Until(() => GameObject.Find("UI_BattleFinsh") != null && Object.FindObjectOfType<UI_BattleFinsh>().Item_GetLabel.GetComponent<UILabel>().text == "1");
        UI_BattleFinsh finish = Object.FindObjectOfType<UI_BattleFinsh>();
        Assert.True(finish.OnLinePVE.activeSelf);
        Assert.False(GameGlobal.PVEBoss.activeSelf);
        finish.OnLinePVEBtn();
        Assert.False(finish.OnLinePVE.activeSelf);
        lock (State.Lock) Assert.Equal(1, State.Find(1).InventoryBag.items.Single(it => it.DefId == 20000).CurStack);
    }

    // Job 9's loss: the round ends with the boss standing; it stays, stops and the controls go.
    [Fact]
    public void WorldBossStandingAtTheEndIsALoss()
    {
        SignIn();
        Object.FindObjectOfType<UI_City>().NoItem();
        At(12.1, Open<UI_OnLinePVE>("UI_OnLinePVE").Button);
        BattleJobTests.Click(Open<UI_Skill>("UI_Skill").PlayButton_1);
        Until(() => GameGlobal.PVEBoss != null && GameGlobal.PVEBoss.GetComponent<StateMachineInfo>().Hp == 30000);
        lock (State.Lock) ServerRoom(Global.RoomID).RoundTimer.Change(0, Timeout.Infinite);
        Until(() => GameObject.Find("UI_BattleFinsh") != null && GameObject.Find("EasyTouch") == null);
        Assert.True(GameGlobal.PVEBoss.activeSelf);
        Assert.False(GameGlobal.PVEBoss.GetComponent<GameState_Boss>().IsCanMove);
        Assert.False(WebSocketClient.IsEnd);
    }

    /// <summary>Runs the call with the device clock at the hour given (TZ naming a one-zone TZif file).</summary>
    static void At(double hour, Action call)
    {
        string file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "boss-clock.tzif"), tz = Environment.GetEnvironmentVariable("TZ");
        int offset = (int)(DateTime.UtcNow.Date.AddHours(hour) - DateTime.UtcNow).TotalMinutes * 60;
        Func<int, IEnumerable<byte>> be = v => BitConverter.GetBytes(v).Reverse();
        System.IO.File.WriteAllBytes(file, "TZif"u8.ToArray().Concat(new byte[16]).Concat(new[] { 0, 0, 0, 0, 1, 4, offset }.SelectMany(be)).Concat(new byte[] { 0, 0, 65, 84, 0, 0 }).ToArray());
        Environment.SetEnvironmentVariable("TZ", file);
        TimeZoneInfo.ClearCachedData();
        try { call(); }
        finally { Environment.SetEnvironmentVariable("TZ", tz); TimeZoneInfo.ClearCachedData(); }
    }
}
