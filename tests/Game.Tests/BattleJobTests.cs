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
/// The battle jobs (issue 13), frames stepped in-process against the server stand-in. The game's
/// statics are player "a" (signed in by SignIn, its battle link connected); a second player is a
/// plain Peer speaking the client's packets.
/// </summary>
public class BattleJobTests : IDisposable
{
    public BattleJobTests()
    {
        EngineHost.Reset();
        State.Reset();
        TcpChannel.RoundSeconds = 300;
        // The game's fixed ports: wait while another test run on this machine holds them.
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
        // The room a round left behind.
        WebSocketClient.JoinRoomID = -1;
        WebSocketClient.IsMaster = false;
    }

    /// <summary>A registered player with machine 1001 and the given skills in its quick slots,
    /// copied into Hero.playerData as the login reply gives it, in City with the battle link up.</summary>
    public static PlayerData SignIn(string name, params int[] skills)
    {
        PlayerData p;
        lock (State.Lock)
        {
            p = State.CreateAccount(name);
            p.PlayerName = name;
            p.MachineDataList[1001] = BagHandlers.NewMachine(1001);
            p.UseMachineDefID = 1001;
            for (int i = 0; i < skills.Length; i++)
            {
                p.SkillBag.AddSkill(skills[i]);
                p.QuickSkillBag[i] = i;
            }
            Hero.playerData = JsonConvert.DeserializeObject<PlayerData>(JsonConvert.SerializeObject(p));
        }
        GameGlobal.SceneName = "City";
        GameGlobal.IsStartCoroutine = false;
        Global.LoadConfig();
        MiteVia.GlobalFunc.RegPacket();
        Game_RecvState.RegRecvFuncs();
        FPS.GlobalFunc.RegPacket();
        WebSocketClient.RegRecvFuncs();
        Object.Instantiate(Resources.Load("GameDestroy"));
        WebSocketClient.InitWebSocket();
        Until(() => WebSocketClient.Link.Connected && ThreadHelper.actions.Count == 0);
        return p;
    }

    /// <summary>Steps frames of 1/30 s until done (at most 10 s of wall time).</summary>
    public static void Until(Func<bool> done)
    {
        DateTime end = DateTime.Now.AddSeconds(30);
        while (!done() && DateTime.Now < end)
        {
            EngineHost.Step(1f / 30);
            Thread.Sleep(1);
        }
        Assert.True(done());
    }

    /// <summary>Steps the given seconds of game time, a second at a time.</summary>
    public static void Seconds(float seconds)
    {
        for (float t = 0; t < seconds; t += 1)
        {
            EngineHost.Step(1);
            Thread.Sleep(2);
        }
    }

    /// <summary>Clicks an NGUI button as the UICamera does: the OnClick message.</summary>
    public static void Click(GameObject button)
    {
        button.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>Enters the free-for-all on Battle_PVP_1 from the City button and waits until the
    /// room answered and its objects are placed.</summary>
    public static ActorBase EnterPVP()
    {
        GameObject button = new GameObject("PVPButton");
        button.AddComponent<NGUIButtonScenes>().LevelToLoad = "Battle_PVP_1";
        Click(button);
        Until(() => Application.loadedLevelName == "Battle_PVP_1" && GameGlobal.curPlayerObj != null
            && GameGlobal.curPlayerObj.GetComponent<ActorBase>().ActorID != 0);
        return GameGlobal.curPlayerObj.GetComponent<ActorBase>();
    }

    /// <summary>Objects of the server's room of user 1 (the game's player), by prefab name.</summary>
    public static List<SceneObjectData> ServerObjects(string prefab)
    {
        lock (State.Lock)
        {
            return ServerRoom().Objects.Values.Where(o => o.data["PrefabName"] == prefab).ToList();
        }
    }

    public static Room ServerRoom()
    {
        System.Reflection.FieldInfo f = typeof(TcpChannel).GetField("rooms", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
        return ((Dictionary<int, Room>)f.GetValue(null)).Values.Single(r => r.Members.Any(m => m.UserID == 1));
    }

    /// <summary>The second player: the client's own PeerLinkNB, bound to its user.</summary>
    public class Peer
    {
        public PeerLinkNB Link = new PeerLinkNB(2048000);
        public List<IMapPacket> Got = new List<IMapPacket>();
        public int UserID;

        public Peer(int userId)
        {
            UserID = userId;
            Link.OnRecv = (sender, packet) => Got.Add(packet);
            Link.Connect("127.0.0.1", 9999);
            Until(() => Link.Connected);
            Send(Event("SetUserID", "UserID", userId.ToString(), "PlayerName", "P" + userId));
        }

        public void Send(IMapPacket packet, byte sendOther = 0)
        {
            packet.userID = UserID;
            packet.SendOther = sendOther;
            Link.Send(packet);
        }

        /// <summary>Steps the game's frames (the first player) until this peer got a matching packet.</summary>
        public T Take<T>(Func<T, bool> match = null) where T : IMapPacket
        {
            T found = default(T);
            Until(() =>
            {
                Link.Poll();
                return (found = Got.OfType<T>().FirstOrDefault(p => match == null || match(p))) != null;
            });
            Got.Remove(found);
            return found;
        }

        /// <summary>Joins the random free-for-all on Battle_PVP_1 as GameCtrl.Awake asks for it.</summary>
        public PK_FPS_JoinRoomRand_CMD Join()
        {
            PK_FPS_JoinRoomRand_CMD pk = new PK_FPS_JoinRoomRand_CMD { PlayerName = "P" + UserID };
            pk.roomData.RoomCreateType = "MiteVia";
            pk.roomData.MapName = "Battle_PVP_1";
            pk.roomData.IsItem = true;
            pk.roomData.roomType = GameGlobal.roomtype;
            pk.roomData.PlayerInfoStr = JsonConvert.SerializeObject(new PlayerData_Send { _id = UserID });
            Send(pk);
            return Take<PK_FPS_JoinRoomRand_CMD>();
        }
    }

    public static PK_FPS_Global_CMD Event(string name, params string[] keyValues)
    {
        PK_FPS_Global_CMD p = new PK_FPS_Global_CMD();
        p.data["Event"] = name;
        for (int i = 0; i < keyValues.Length; i += 2) p.data[keyValues[i]] = keyValues[i + 1];
        return p;
    }

    // Job 6: the City button loads Battle_PVP_1 as "PVP"; the first player becomes the master and
    // seeds balls and items; a second player sees it and is seen; the arena spawns its pickups on
    // the master; the round clock ends in the ranking.
    [Fact]
    public void OnlinePVPRoundFromButtonToRanking()
    {
        GameGlobal.IsItem = true;
        SignIn("a");
        ActorBase hero = EnterPVP();
        Assert.Equal("PVP", GameGlobal.SceneName);
        Assert.True(WebSocketClient.IsMaster);
        // 1200 balls and 100 items seeded (the hero may already have eaten the few it stands on).
        Until(() => GameObject.FindGameObjectsWithTag("Ball").Length > 1150 && GameObject.FindGameObjectsWithTag("Item").Length > 90);
        Assert.InRange(ServerObjects("TriggerBall").Count + ServerObjects("Item").Count, 1250, 1300);

        Peer b = new Peer(2);
        PK_FPS_JoinRoomRand_CMD joined = b.Join();
        Assert.Equal("False", joined.data["IsMaster"]);
        Until(() => GameGlobal.OtherPlayerList.ContainsKey(joined.ActorID));
        Assert.Equal("OtherPlayer", GameGlobal.OtherPlayerList[joined.ActorID].tag);

        Seconds(61);
        Until(() => ServerObjects("Skill_Hudun").Count == 1 && GameObject.FindGameObjectsWithTag("Skill_Hudun").Length == 1);
        // The round clock (300 s from the server) counts down on the battle screen; the server's
        // round timer then falls due.
        Assert.InRange(GameGlobal.OneRoundTime, 200, 245);
        Assert.StartsWith("0", GameObject.Find("UI_Battle/TimeNum").GetComponent<UILabel>().text);
        lock (State.Lock) ServerRoom().RoundTimer.Change(0, Timeout.Infinite);

        Until(() => GameObject.Find("UI_BattleFinsh") != null);
        Assert.Equal(new[] { "a", "P2" }.OrderBy(n => n), GameGlobal.PlayerDataList.Select(p => p.PlayerName).OrderBy(n => n));
        Assert.Equal(1, State.Find(1).battleData.BattleSaveDataList.Count);
    }

    /// <summary>Objects the other player places (as an arena's master does) at a spot.</summary>
    static PK_FPS_CreateObj_CMD Place(string prefab, Vector3 at)
    {
        SceneObjectData o = new SceneObjectData();
        o.data["PrefabName"] = prefab;
        o.data["Pos_X"] = at.x.ToString();
        o.data["Pos_Y"] = at.y.ToString();
        o.data["Pos_Z"] = at.z.ToString();
        return new PK_FPS_CreateObj_CMD { ObjectListStr = JsonConvert.SerializeObject(CompressHelper.CompressString(JsonConvert.SerializeObject(new List<SceneObjectData> { o }))) };
    }

    public static List<SceneObjectData> Objects(PK_FPS_CreateObj_CMD p)
    {
        return JsonConvert.DeserializeObject<List<SceneObjectData>>(CompressHelper.DecompressString(JsonConvert.DeserializeObject<byte[]>(p.ObjectListStr)));
    }

    static int ServerSize(int actorId)
    {
        lock (State.Lock) return ServerRoom().Get(actorId, "BodySize");
    }

    // Job 10: the stick moves the hero and the other player sees it; the other's moves move its
    // ball here; eating a big ball grows the hero on both sides, then it shrinks as the code says;
    // splitting and spitting make the server's pieces appear.
    [Fact]
    public void MoveEatShrinkSplitAndSpit()
    {
        GameGlobal.IsItem = false;
        SignIn("a");
        ActorBase hero = EnterPVP();
        Peer b = new Peer(2);
        PK_FPS_JoinRoomRand_CMD joined = b.Join();
        Until(() => GameGlobal.OtherPlayerList.ContainsKey(joined.ActorID));

        ETCJoystick stick = GameObject.Find("Joystick").GetComponent<ETCJoystick>();
        float x = hero.transform.position.x;
        stick.Move(new Vector2(1, 0));
        Seconds(1);
        stick.Stop();
        Assert.InRange(hero.transform.position.x - x, 3f, 6f);
        float moved = hero.transform.position.x;
        Assert.Contains(b.Take<PK_FPS_Move_BRD>(m => m.list.Any(d => d.ActorID == hero.ActorID && Math.Abs(d.Pos_X - moved) < 0.01f)).list, d => d.ActorID == hero.ActorID);

        PK_FPS_Move_BRD move = new PK_FPS_Move_BRD();
        move.list.Add(new MoveData { ActorID = joined.ActorID, Pos_X = 20, Pos_Z = 20, Rot_W = 1 });
        b.Send(move, 1);
        GameObject other = GameGlobal.OtherPlayerList[joined.ActorID];
        Until(() => Vector3.Distance(other.transform.position, new Vector3(20, 0, 20)) < 0.5f);

        int size = hero.BodySize;
        b.Send(Place("Map_TriggerBall", hero.transform.position));
        Until(() => hero.BodySize == size + 300 && ServerSize(hero.ActorID) == size + 300);
        Assert.Equal((size + 300).ToString(), b.Take<PK_FPS_UpdateDateInfo_CMD>(p => p.data["ActorID"] == hero.ActorID.ToString()).data["BodySize"]);
        // Every 3 s the size is kept; a gain of at most 10 since the last one loses 1% or more.
        Seconds(7);
        int shrunk = hero.BodySize;
        Assert.InRange(shrunk, size + 290, size + 298);
        b.Take<PK_FPS_UpdateDateInfo_CMD>(p => p.data["ActorID"] == hero.ActorID.ToString() && p.data["BodySize"] == shrunk.ToString());

        // The server halves the ball into a piece of the same owner, seen on both sides.
        GameGlobal.GameCtrlObj.Split();
        Until(() => Object.FindObjectsOfType<SubMove>().Length == 1 && hero.BodySize < shrunk / 2 + 5);
        int piece = int.Parse(Objects(b.Take<PK_FPS_CreateObj_CMD>(c => Objects(c)[0].data.ContainsKey("BaseActorID")))[0].data["BodySize"]);
        Assert.InRange(piece + hero.BodySize, shrunk - 5, shrunk + 5);
        int half = hero.BodySize;
        GameGlobal.GameCtrlObj.AddBall();
        Until(() => hero.BodySize == half - 10 && ServerObjects("AddBall").Count == 1);
        b.Take<PK_FPS_CreateObj_CMD>(c => Objects(c)[0].data["PrefabName"] == "AddBall");
    }

    // Job 12: eaten by the other player, the hero hides, UI_Revive counts down and sends Relive;
    // the hero comes back where it was put, protected for 3 s, at size 1 as the server keeps it.
    [Fact]
    public void EatenHeroRevivesProtected()
    {
        GameGlobal.IsItem = false;
        SignIn("a");
        ActorBase hero = EnterPVP();
        Peer b = new Peer(2);
        PK_FPS_JoinRoomRand_CMD joined = b.Join();
        Until(() => GameGlobal.OtherPlayerList.ContainsKey(joined.ActorID));
        Seconds(4);
        Assert.Null(hero.GetComponent<Item_12>());

        b.Send(new PK_FPS_EatOtherPlayer_CMD { ActorID = joined.ActorID, TargetActorID = hero.ActorID });
        Until(() => !hero.gameObject.activeSelf);
        Until(() => GameObject.Find("UI_Revive") != null);
        UI_Revive revive = GameObject.Find("UI_Revive").GetComponent<UI_Revive>();
        Assert.Equal(hero.ActorID, revive.TargetActorID);
        Seconds(2);
        Assert.InRange(int.Parse(revive.TimeLabel.text), 2, 3);

        Seconds(3);
        Until(() => hero.gameObject.activeSelf);
        Assert.True(revive == null);
        Assert.NotNull(hero.GetComponent<Item_12>());
        Assert.Equal(1, hero.BodySize);
        PK_FPS_Global_CMD relive = b.Take<PK_FPS_Global_CMD>(p => p.data["Event"] == "Relive");
        Assert.Equal(hero.transform.position.x.ToString(), relive.data["PosX"]);
        lock (State.Lock) Assert.Equal(relive.data["PosX"], ServerRoom().Objects[hero.ActorID].data["Pos_X"]);
        Seconds(4);
        Assert.Null(hero.GetComponent<Item_12>());
    }

    /// <summary>Ends the server's round now (its round timer falls due) and waits for the results screen.</summary>
    static UI_BattleFinsh EndRound()
    {
        lock (State.Lock) ServerRoom().RoundTimer.Change(0, Timeout.Infinite);
        Until(() => GameObject.Find("UI_BattleFinsh") != null);
        EngineHost.Step(1f / 30);
        return GameObject.Find("UI_BattleFinsh").GetComponent<UI_BattleFinsh>();
    }

    // Job 14: the results screen ranks the room's players; a listed player can be praised and
    // followed; the boss panel closes; the next game enters a new round on the same map, and from
    // its results the player returns to City, out of the room.
    [Fact]
    public void ResultsRankPlayersAndLeadToTheNextGameOrCity()
    {
        GameGlobal.IsItem = false;
        SignIn("a");
        lock (State.Lock) State.CreateAccount("b").PlayerName = "P2";
        ActorBase hero = EnterPVP();
        Peer b = new Peer(2);
        PK_FPS_JoinRoomRand_CMD joined = b.Join();
        Until(() => GameGlobal.OtherPlayerList.ContainsKey(joined.ActorID));

        UI_BattleFinsh finish = EndRound();
        Assert.Equal(2, finish.ItemList.Count(r => r != null));
        UI_BattleFinshItem other = finish.ItemList.Where(r => r != null).Select(r => r.GetComponent<UI_BattleFinshItem>()).Single(r => r.ID == 2);
        Assert.Equal(new[] { "P2", "1" }, new[] { other.PlayerName.text, other.PlayerBodySize.text });
        Assert.Equal(hero.BodySize.ToString(), finish.EatNum.text);
        other.Like();
        other.Fans();
        Until(() => { lock (State.Lock) return State.Find(2).FriendInfo.FriendList_Fans.ContainsKey(1) && State.Find(2).FriendInfo.FriendList_Like.ContainsKey(1); });
        finish.OnLinePVEBtn();
        Assert.False(finish.OnLinePVE.activeSelf);

        finish.NextGame();
        Click(finish.PvpCheckNextGame);
        Until(() => hero == null && GameGlobal.curPlayerObj != null && GameGlobal.curPlayerObj.GetComponent<ActorBase>().ActorID > joined.ActorID && WebSocketClient.IsMaster);
        Assert.Equal("Battle_PVP_1", Application.loadedLevelName);
        lock (State.Lock) Assert.DoesNotContain(ServerRoom().Members, m => m.UserID == 2);

        EndRound().ReturnCity();
        Until(() => Application.loadedLevelName == "City");
        Assert.Equal("City", GameGlobal.SceneName);
        lock (State.Lock) Assert.Throws<InvalidOperationException>(() => ServerRoom());
    }

    // Job 11: with no skill point the quick slot shows the code's message; an eaten item gives a
    // point, the speed slot spends it: Item_2 speeds the stick up on this side, shows on the other,
    // and ends after the skill's time.
    [Fact]
    public void QuickSlotSkillPaysPointsAndEnds()
    {
        GameGlobal.IsItem = true;
        SignIn("a", 40001, 40002);
        ActorBase hero = EnterPVP();
        Peer b = new Peer(2);
        PK_FPS_JoinRoomRand_CMD joined = b.Join();
        Until(() => GameGlobal.OtherPlayerList.ContainsKey(joined.ActorID));
        UI_ItemUse slot = GameObject.Find("UI_Battle/SkillList1/Item2").GetComponent<UI_ItemUse>();
        ETCJoystick stick = GameObject.Find("Joystick").GetComponent<ETCJoystick>();
        Hero.playerData.SkillBag.SkillPoint = 0;

        slot.UseItem();
        Assert.Equal("技能点不够，无法使用", Object.FindObjectOfType<UI_BuySucceed>().CurLabel.text);

        b.Send(Place("Item", hero.transform.position));
        Until(() => Hero.playerData.SkillBag.SkillPoint == 1);
        float speed = stick.tmSpeed;
        slot.UseItem();
        Until(() => hero.GetComponent<Item_2>() != null && Hero.playerData.SkillBag.SkillPoint == 0);
        Assert.Equal("40002", b.Take<PK_FPS_Global_CMD>(p => p.data["Event"] == "UseItem").data["SkillDefID"]);
        EngineHost.Step(1f / 30);
        Assert.True(stick.tmSpeed > speed);
        Seconds(7);
        Assert.Null(hero.GetComponent<Item_2>());
        Assert.Equal(speed, stick.tmSpeed, 2);
    }
}
