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
        GameReset.Run();
        State.Reset();
        TcpChannel.RoundSeconds = 300;
        GameReset.StartServer();
        Scenes.Register();
    }

    public void Dispose()
    {
        WebSocketClient.Close();
        Server.Stop();
        TcpChannel.RoundSeconds = 300;
        TcpChannel.BotSeats = 0;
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
        // The link is up before its OnOpen queues SetUserID (and, outside City, a reload of the
        // scene): wait until the server has the user, so that nothing of it runs in a later scene.
        Until(() => WebSocketClient.Link.Connected && CityJobTests.Bound() != null && ThreadHelper.actions.Count == 0);
        return p;
    }

    /// <summary>Steps frames of 1/30 s until done (at most 10 s of wall time).</summary>
    public static void Until(Func<bool> done)
    {
        DateTime end = DateTime.Now.AddSeconds(30);
        while (!done() && DateTime.Now < end)
        {
            EngineHost.Step(1f / 30);
            Thread.Sleep(33); // game time no faster than the server's real-time clock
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

    /// <summary>Enters the free-for-all on an arena from the City button and waits until the
    /// room answered and its objects are placed.</summary>
    public static ActorBase EnterPVP(string arena = "Battle_PVP_1")
    {
        GameObject button = new GameObject("PVPButton");
        button.AddComponent<NGUIButtonScenes>().LevelToLoad = arena;
        Click(button);
        Until(() => Application.loadedLevelName == arena && GameGlobal.curPlayerObj != null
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

    // Job 6: the City button loads Battle_PVP_1 as "PVP"; the first player becomes the master and
    // seeds balls and items; a second player sees it and is seen; the arena spawns its pickups on
    // the master; the round clock ends in the ranking.
    [Fact]
    public void OnlinePVPRoundFromButtonToRanking()
    {
        GameGlobal.IsItem = true;
        SignIn("a");
        EnterPVP();
        Assert.Equal("PVP", GameGlobal.SceneName);
        Assert.True(WebSocketClient.IsMaster);
        // 1200 balls and 100 items seeded (the hero may already have eaten the few it stands on).
        Until(() => GameObject.FindGameObjectsWithTag("Ball").Length > 1150 && GameObject.FindGameObjectsWithTag("Item").Length > 90);
        Assert.InRange(ServerObjects("TriggerBall").Count + ServerObjects("Item").Count, 1250, 1300);

        Peer b = new Peer(2);
        PK_FPS_JoinRoomRand_CMD joined = b.Join();
        Assert.Equal("False", joined.data["IsMaster"]);
        Assert.Equal("OtherPlayer", GameGlobal.OtherPlayerList[joined.ActorID].tag);

        Seconds(61);
        Until(() => ServerObjects("Skill_Hudun").Count == 1 && GameObject.FindGameObjectsWithTag("Skill_Hudun").Length == 1);
        // The round clock (300 s from the server) counts down on the battle screen; the server's
        // round timer then falls due.
        Assert.InRange(GameGlobal.OneRoundTime, 200, 245);
        int shown = GameGlobal.OneRoundTime + 1; // the second shown before the tick
        Assert.Equal((shown / 60).ToString("00") + ":" + (shown % 60).ToString("00"), GameObject.Find("UI_Battle/TimeNum").GetComponent<UILabel>().text);

        EndRound();
        Assert.Equal(new[] { "a", "P2" }.OrderBy(n => n), GameGlobal.PlayerDataList.Select(p => p.PlayerName).OrderBy(n => n));
        Assert.Equal(1, State.Find(1).battleData.BattleSaveDataList.Count);
    }

    // Job 6 on the arenas, entered from their buttons: the master's arena script spawns the
    // Battle_PVP_1 meteors, the Battle_PVP_2 fountain and its big ball or item, the Battle_PVP_3
    // pickups and spikes; the server holds them and the player sees them.
    [Fact]
    public void OtherArenasSpawnTheirPickupsOnTheMaster()
    {
        GameGlobal.IsItem = false;
        SignIn("a");
        foreach (string[] arena in new[] { new[] { "Battle_PVP_1", "Effect_boss_yunshitianjiang" },
            new[] { "Battle_PVP_2", "Effect_boss_jingtaohailang", "Map_TriggerBall Map_Item" },
            new[] { "Battle_PVP_3", "Skill_Dici", "Skill_NoReduction", "Skill_ImmuneSkill" } })
        {
            EnterPVP(arena[0]);
            Assert.True(WebSocketClient.IsMaster);
            Seconds(91);
            foreach (string kinds in arena.Skip(1))
                Until(() =>
                {
                    List<SceneObjectData> held = kinds.Split(' ').SelectMany(ServerObjects).ToList();
                    return held.Count > 0 && held.All(o => GameObject.Find("Obj_" + o.data["ActorID"]) != null);
                });
            // The wave went out once, whole: ten meteors or fountains, two spikes.
            Assert.Equal(arena[0] == "Battle_PVP_3" ? 2 : 10, ServerObjects(arena[1]).Count);
            WebSocketClient.LeaveRoom();
        }
    }

    /// <summary>Objects the other player places (as an arena's master does) at a spot.</summary>
    public static PK_FPS_CreateObj_CMD Place(string prefab, Vector3 at, int size = 1)
    {
        SceneObjectData o = new SceneObjectData();
        o.data["BodySize"] = size.ToString();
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

        // Off the square the balls lie in (±40), so the grown hero eats no more before it shrinks.
        hero.transform.position = new Vector3(60, 0, 60);
        int size = hero.BodySize;
        b.Send(Place("Map_TriggerBall", hero.transform.position));
        Until(() => hero.BodySize == size + 300 && ServerSize(hero.ActorID) == size + 300);
        // The other player gets the grown size (updates of earlier small eats may come first).
        b.Take<PK_FPS_UpdateDateInfo_CMD>(p => p.data["ActorID"] == hero.ActorID.ToString() && p.data["BodySize"] == (size + 300).ToString());
        // Every 3 s the size is kept; a gain of at most 10 since the last one loses 1% or more.
        Seconds(7);
        int shrunk = hero.BodySize;
        Assert.InRange(shrunk, size + 290, size + 298);
        b.Take<PK_FPS_UpdateDateInfo_CMD>(p => p.data["ActorID"] == hero.ActorID.ToString() && p.data["BodySize"] == shrunk.ToString());

        // The other player (size 100), past its arrival protection, moved onto the hero is eaten:
        // the hero grows by its size here and on the server.
        b.Send(Event("UpdateDateInfo", "ActorID", joined.ActorID.ToString(), "BodySize", "100"));
        Until(() => other.GetComponent<ActorBase>().BodySize == 100);
        move.list[0].Pos_X = hero.transform.position.x;
        move.list[0].Pos_Z = hero.transform.position.z;
        b.Send(move, 1);
        Assert.Equal(hero.ActorID, b.Take<PK_FPS_EatOtherPlayer_CMD>(e => e.TargetActorID == joined.ActorID).ActorID);
        Until(() => hero.BodySize > shrunk + 90 && ServerSize(hero.ActorID) == hero.BodySize);
        shrunk = hero.BodySize;
        b.Take<PK_FPS_UpdateDateInfo_CMD>(p => p.data["ActorID"] == hero.ActorID.ToString() && p.data["BodySize"] == shrunk.ToString());

        // The server halves the ball into a piece of the same owner, seen on both sides.
        GameGlobal.GameCtrlObj.Split();
        Until(() => Object.FindObjectsOfType<SubMove>().Length == 1 && hero.BodySize < shrunk / 2 + 5);
        SceneObjectData made = Objects(b.Take<PK_FPS_CreateObj_CMD>(c => Objects(c)[0].data.ContainsKey("BaseActorID")))[0];
        int piece = int.Parse(made.data["BodySize"]);
        Assert.InRange(piece + hero.BodySize, shrunk - 5, shrunk + 5);
        // The hero's own piece shows the size the server holds.
        Until(() => GameGlobal.OtherPlayerList[int.Parse(made.data["ActorID"])].GetComponent<ActorBase>().BodySize == piece);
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

    // Job 14: the results screen ranks the room's players by size; a listed player can be praised
    // and followed; the next game enters a new round on the same map, and from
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

        // The hero, grown on a big ball (off the balls' square: no later small eat), ranks before the other player.
        hero.transform.position = new Vector3(60, 0, 60);
        b.Send(Place("Map_TriggerBall", hero.transform.position));
        Until(() => hero.BodySize > 300 && ServerSize(hero.ActorID) == hero.BodySize);

        UI_BattleFinsh finish = EndRound();
        UI_BattleFinshItem[] rows = finish.ItemList.Where(r => r != null).Select(r => r.GetComponent<UI_BattleFinshItem>()).ToArray();
        Assert.Equal(new[] { "a", "P2" }, rows.Select(r => r.PlayerName.text));
        Assert.Equal(new[] { hero.BodySize.ToString(), "1" }, rows.Select(r => r.PlayerBodySize.text));
        Assert.Equal(new[] { 1, 2 }, rows.Select(r => r.ID));
        Assert.Equal(hero.BodySize.ToString(), finish.EatNum.text);
        rows[1].Like();
        rows[1].Fans();
        Until(() => { lock (State.Lock) return State.Find(2).FriendInfo.FriendList_Fans.ContainsKey(1) && State.Find(2).FriendInfo.FriendList_Like.ContainsKey(1); });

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

    // Job 14, the stage's next game: an item stage picked on the level map starts from the skill
    // screen's start button as PVE; cleared (the server holds it), its results play it again the same way.
    [Fact]
    public void ItemStageStartsAndReplaysFromTheSkillScreen()
    {
        PlayerData p = SignIn("a", 40005);
        lock (State.Lock) p.NewPlayerTeachID = Hero.playerData.NewPlayerTeachID = 200; // past the tutorial
        GameGlobal.OpenInterface("UI_LevelMap");
        GameGlobal.BattleDefID = 10101;
        Object.FindObjectOfType<UI_LevelMap>().GoPVE();
        Click(Object.FindObjectOfType<UI_Skill>().PlayButton_1);
        Until(() => Application.loadedLevelName == "Battle_PVP_1" && GameGlobal.curPlayerObj != null);
        Assert.Equal("PVE", GameGlobal.SceneName);
        // The missile, aimed at another player, has no use in a stage: nothing is paid for it.
        Hero.playerData.SkillBag.SkillPoint = 2;
        Slot(0).GetComponent<UI_ItemUse>().UseItem();
        Assert.Equal(2, Hero.playerData.SkillBag.SkillPoint);
        ActorBase hero = GameGlobal.curPlayerObj.GetComponent<ActorBase>();
        foreach (GameObject ball in GameObject.FindGameObjectsWithTag("Ball").Take(10))
            ball.transform.position = hero.transform.position;
        Until(() => GameObject.Find("UI_BattleFinsh") != null);
        lock (State.Lock) Assert.True(State.Find(1).battleData.BattleFinishList.ContainsKey(10101));

        EngineHost.Step(1f / 30);
        GameObject.Find("UI_BattleFinsh").GetComponent<UI_BattleFinsh>().NextGame();
        Click(Object.FindObjectOfType<UI_Skill>().PlayButton_1);
        Until(() => hero == null && GameGlobal.curPlayerObj != null);
        Assert.Equal(new[] { "Battle_PVP_1", "PVE" }, new[] { Application.loadedLevelName, GameGlobal.SceneName });
        Assert.Null(GameObject.Find("UI_BattleFinsh"));
    }

    // Job 11: with no skill point the quick slot shows the code's message. Each use is paid with
    // the points of eaten items, here and on the server, and seen by the other player. The shield
    // takes the blast of the mine dropped behind the hero; the speed slot speeds the stick up; the
    // magnet pulls a ball from afar; speed and magnet end after the skill's time.
    [Fact]
    public void QuickSlotSkillsPayPointsActAndEnd()
    {
        GameGlobal.IsItem = true;
        SignIn("a", 40001, 40002, 40003, 40008);
        ActorBase hero = EnterPVP();
        Peer b = new Peer(2);
        PK_FPS_JoinRoomRand_CMD joined = b.Join();
        ETCJoystick stick = GameObject.Find("Joystick").GetComponent<ETCJoystick>();
        Hero.playerData.SkillBag.SkillPoint = 0;

        Slot(1).GetComponent<UI_ItemUse>().UseItem();
        Assert.Equal("技能点不够，无法使用", Object.FindObjectOfType<UI_BuySucceed>().CurLabel.text);

        Use(b, hero, 0, false);
        Until(() => hero.GetComponent<Item_1>() != null);
        Use(b, hero, 2, false);
        Until(() => GameObject.FindGameObjectsWithTag("Out_Item_3").Length == 1);
        GameObject mine = GameObject.FindGameObjectsWithTag("Out_Item_3")[0];
        Assert.Equal(2, Vector3.Distance(mine.transform.position, hero.transform.position), 1);
        Assert.Single(ServerObjects("Out_Item_3"));
        hero.transform.position = mine.transform.position;
        Until(() => mine == null && hero.GetComponent<Item_1>() == null && ServerObjects("Out_Item_3").Count == 0);

        float speed = stick.tmSpeed;
        Use(b, hero, 1, false);
        Until(() => hero.GetComponent<Item_2>() != null);
        EngineHost.Step(1f / 30);
        Assert.True(stick.tmSpeed > speed);
        Use(b, hero, 3, false);
        Until(() => hero.GetComponent<Item_8>() != null);
        b.Send(Place("TriggerBall", hero.transform.position + new Vector3(4, 0, 0), 30));
        Until(() => hero.BodySize >= 30);
        Seconds(7);
        Assert.Null(hero.GetComponent<Item_2>());
        Assert.Null(hero.GetComponent<Item_8>());
        Assert.Equal(speed, stick.tmSpeed, 2);
    }

    // Job 11, dragged onto the field next to the other player: the missile and the bubble fly to it
    // and hit (the bubble traps the hero beside it), the chain and the slow are sent at it; each
    // hits it here, is paid here and on the server, and ends after the skill's time. The devil,
    // put in a slot between games, hits it in the next game, which the skill screen's start button
    // enters as a new round on the same map.
    [Fact]
    public void DraggedSlotSkillsHitTheOtherPlayerAndEnd()
    {
        GameGlobal.IsItem = true;
        SignIn("a", 40005, 40009, 40006, 40007);
        ActorBase hero = EnterPVP();
        Peer b = new Peer(2);
        GameObject other = Meet(b, hero);
        Type[] effects = { typeof(Item_5), typeof(Item_9), typeof(Item_6), typeof(Item_7) };
        for (int i = 0; i < 4; i++)
        {
            Use(b, hero, i, true);
            Until(() => other.GetComponent(effects[i]) != null);
        }
        Assert.NotNull(hero.GetComponent<Item_ShuiPao>());
        Seconds(5);
        Assert.All(effects, e => Assert.Null(other.GetComponent(e)));
        Until(() => hero.GetComponent<Item_ShuiPao>() == null);
        // A shield held against the bubble is taken, and keeps the hero free of that bubble.
        b.Send(Place("Skill_Hudun", hero.transform.position));
        Until(() => hero.GetComponent<Item_1>() != null);
        Use(b, hero, 1, true);
        Until(() => other.GetComponent<Item_9>() != null && hero.GetComponent<Item_1>() == null);
        Seconds(1);
        Assert.Null(hero.GetComponent<Item_ShuiPao>());

        // The next game starts from the skill screen, the devil in the first slot.
        EndRound().NextGame();
        Hero.playerData.SkillBag.AddSkill(40004);
        Hero.playerData.QuickSkillBag[0] = Hero.playerData.SkillBag.items.Count - 1;
        Click(Object.FindObjectOfType<UI_Skill>().PlayButton_1);
        Until(() => hero == null && GameGlobal.curPlayerObj != null && GameGlobal.curPlayerObj.GetComponent<ActorBase>().ActorID != 0 && WebSocketClient.IsMaster);
        Assert.Equal(new[] { "Battle_PVP_1", "PVP" }, new[] { Application.loadedLevelName, GameGlobal.SceneName });
        hero = GameGlobal.curPlayerObj.GetComponent<ActorBase>();
        other = Meet(b, hero);
        Use(b, hero, 0, true);
        Until(() => other.GetComponent<Item_4>() != null);
        Seconds(4);
        Assert.Null(other.GetComponent<Item_4>());
    }

    /// <summary>The other player joins and stands 3 from the hero, inside the reach of the ground
    /// the camera sees.</summary>
    static GameObject Meet(Peer b, ActorBase hero)
    {
        PK_FPS_JoinRoomRand_CMD joined = b.Join();
        GameObject other = GameGlobal.OtherPlayerList[joined.ActorID];
        PK_FPS_Move_BRD move = new PK_FPS_Move_BRD();
        move.list.Add(new MoveData { ActorID = joined.ActorID, Pos_X = hero.transform.position.x + 3, Pos_Z = hero.transform.position.z, Rot_W = 1 });
        b.Send(move, 1);
        Until(() => Vector3.Distance(other.transform.position, hero.transform.position) < 3.5f);
        return other;
    }

    static GameObject Slot(int i)
    {
        return GameObject.Find("UI_Battle/SkillList" + i + "/Item" + (i + 1));
    }

    /// <summary>The other player drops items on the hero until it has the slot's points; the slot
    /// is clicked or dragged; the points are paid here and on the server, and the other player
    /// hears of the skill.</summary>
    static void Use(Peer b, ActorBase hero, int slot, bool drag)
    {
        int skill = Hero.playerData.SkillBag.items[Hero.playerData.QuickSkillBag[slot]].DefId;
        int cost = MiteVia.SkillParser.SkillDefInfos[skill].CostPoint;
        while (Hero.playerData.SkillBag.SkillPoint < cost)
        {
            int had = Hero.playerData.SkillBag.SkillPoint;
            b.Send(Place("Item", hero.transform.position));
            Until(() => Hero.playerData.SkillBag.SkillPoint > had);
        }
        int before = Hero.playerData.SkillBag.SkillPoint;
        if (drag)
        {
            Slot(slot).SendMessage("OnDragStart", SendMessageOptions.DontRequireReceiver);
            Slot(slot).SendMessage("OnDragEnd", SendMessageOptions.DontRequireReceiver);
        }
        else Slot(slot).GetComponent<UI_ItemUse>().UseItem();
        Assert.Equal(skill.ToString(), b.Take<PK_FPS_Global_CMD>(p => p.data["Event"] == "UseItem").data["SkillDefID"]);
        Until(() => Hero.playerData.SkillBag.SkillPoint == before - cost);
        lock (State.Lock) Assert.Equal(before - cost, ServerRoom().Get(hero.ActorID, "SkillPoint"));
    }

    static List<ActorBase> Bots()
    {
        return GameGlobal.OtherPlayerList.Values.Where(o => o.activeInHierarchy && o.GetComponent<GameState_PVPAI>() != null).Select(o => o.GetComponent<ActorBase>()).ToList();
    }

    // Job 7: the server asks the new room's master to add bots; the master creates them and the
    // server holds them. On the master they run GameState_PVPAI: a bot walks, eats a big ball and
    // items, chases a smaller player kept next to it, spends the items on a skill (seen by that
    // player), eats it, and shrinks while it grows little.
    [Fact]
    public void MasterBotsMoveEatUseSkillsAndShrink()
    {
        GameGlobal.IsItem = false;
        TcpChannel.BotSeats = 1;
        SignIn("a");
        EnterPVP();
        Until(() => Bots().Count == 1);
        ActorBase bot = Bots()[0];
        Assert.Equal(bot.PlayerName, ServerObjects("AI_PVP_1").Single().data["PlayerName"]);
        Vector3 start = bot.transform.position;
        // It walks; its arrival protection ends before it can eat.
        Until(() => Vector3.Distance(bot.transform.position, start) > 2 && bot.GetComponent<Item_12>() == null);

        WebSocketClient.Send(Place("TriggerBall", bot.transform.position, 300));
        for (int i = 0; i < 4; i++) WebSocketClient.Send(Place("Item", bot.transform.position));
        Until(() => bot.BodySize > 300 && ServerSize(bot.ActorID) == bot.BodySize);

        Peer b = new Peer(2);
        PK_FPS_JoinRoomRand_CMD joined = b.Join();
        Seconds(4); // its arrival protection
        // It keeps 4 behind the bot until the bot turns on it and spends its items (the bot
        // looks for prey once a second, its look-out timer counting only those frames).
        Until(() =>
        {
            Vector3 at = bot.transform.position - bot.transform.forward * 4;
            PK_FPS_Move_BRD move = new PK_FPS_Move_BRD();
            move.list.Add(new MoveData { ActorID = joined.ActorID, Pos_X = at.x, Pos_Z = at.z, Rot_W = 1 });
            b.Send(move, 1);
            EngineHost.Step(0.2f);
            b.Link.Poll();
            return b.Got.OfType<PK_FPS_Global_CMD>().Any(p => p.data["Event"] == "UseItem" && p.data["ActorID"] == bot.ActorID.ToString());
        });
        string used = b.Take<PK_FPS_Global_CMD>(p => p.data["Event"] == "UseItem").data["SkillDefID"];
        Assert.Contains(used, ServerObjects("AI_PVP_1").Single().data["PlayerInfo"]);
        b.Take<PK_FPS_EatOtherPlayer_CMD>(p => p.ActorID == bot.ActorID);
        b.Take<PK_FPS_Move_BRD>(m => m.list.Any(d => d.ActorID == bot.ActorID));

        // With the field's balls gone (as if eaten) it grows no more: it shrinks, and the server
        // holds the smaller size.
        PK_FPS_RemoveObj_CMD eaten = new PK_FPS_RemoveObj_CMD();
        eaten.ActorID_List.AddRange(ServerObjects("TriggerBall").Select(o => int.Parse(o.data["ActorID"])));
        WebSocketClient.Send(eaten);
        int big = bot.BodySize;
        Until(() =>
        {
            EngineHost.Step(0.2f);
            return bot.BodySize < big;
        });
        Until(() => ServerSize(bot.ActorID) == bot.BodySize);
    }
}
