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
            catch (Exception) when (i < 300) { try { Server.Stop(); } catch (Exception) { } Thread.Sleep(200); }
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
        lock (State.Lock) return ((Dictionary<int, Room>)f.GetValue(null))[id];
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
}
