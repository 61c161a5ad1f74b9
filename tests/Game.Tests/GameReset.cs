using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection.Emit;
using Common;
using FPS;
using MiteVia;
using Newtonsoft.Json;
using UnityEngine;
using Xunit;

/// <summary>The common start of the tests that run the game: its objects gone and its statics as a
/// fresh process has them, so no test sees what the one before left (a link's queued packets, the
/// room, the scene name, the hero's data, the server list, queued main-thread actions).</summary>
static class GameReset
{
    public static void Run()
    {
        WebSocketClient.Close();
        EngineHost.Reset();
        // Runs the static initialisers again: every field back to its declared value. (A reflection
        // Invoke of an initialiser that already ran does nothing; a direct call from IL runs it.)
        foreach (Type t in new[] { typeof(GameGlobal), typeof(WebSocketClient), typeof(Hero) })
        {
            DynamicMethod init = new DynamicMethod("Init", null, Type.EmptyTypes, t.Module, true);
            init.GetILGenerator().Emit(OpCodes.Call, t.TypeInitializer);
            init.GetILGenerator().Emit(OpCodes.Ret);
            init.Invoke(null, null);
        }
        Global.IsLogin = false;
        Global.RoomID = 0;
        ServerListParser.ServerListDefInfos.Clear();
        lock (ThreadHelper.actions) ThreadHelper.actions.Clear();
    }

    /// <summary>A toggle switched on, as NGUI hands it to a tab's or option's handler.</summary>
    public static UIToggle On()
    {
        UIToggle t = new GameObject("Toggle").AddComponent<UIToggle>();
        t.value = true;
        return t;
    }

    /// <summary>Starts the server stand-in on the game's fixed ports, waiting while another test run
    /// on this machine holds them.</summary>
    public static void StartServer()
    {
        for (int i = 0; ; i++)
        {
            try { GameServer.Server.Start("127.0.0.1"); break; }
            catch (Exception) when (i < 900) { try { GameServer.Server.Stop(); } catch (Exception) { } System.Threading.Thread.Sleep(200); }
        }
    }
}

/// <summary>A second player: the client's own PeerLinkNB, bound to its user. Its waits step the
/// game's frames (the first player, where a test runs one) until the answer is there.</summary>
class Peer
{
    public PeerLinkNB Link = new PeerLinkNB(2048000);
    public List<IMapPacket> Got = new List<IMapPacket>();
    public int UserID;

    public Peer(int userId, string name = null)
    {
        UserID = userId;
        Link.OnRecv = (sender, packet) => Got.Add(packet);
        Link.Connect("127.0.0.1", 9999);
        Wait(() => Link.Connected);
        Send(Event("SetUserID", "UserID", userId.ToString(), "PlayerName", name ?? "P" + userId));
    }

    public void Send(IMapPacket packet, byte sendOther = 0)
    {
        packet.userID = UserID;
        packet.SendOther = sendOther;
        Link.Send(packet);
    }

    void Wait(Func<bool> done)
    {
        DateTime end = DateTime.Now.AddSeconds(30);
        while (!done() && DateTime.Now < end)
        {
            EngineHost.Step(1f / 30);
            System.Threading.Thread.Sleep(33); // game time no faster than the server's real-time clock
            if (Link.Connected) Link.Poll();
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

    public PK_FPS_Global_CMD TakeEvent(string name)
    {
        return Take<PK_FPS_Global_CMD>(p => p.data["Event"] == name);
    }

    /// <summary>Joins the random free-for-all on Battle_PVP_1 as GameCtrl.Awake asks for it, and
    /// waits until the game client in that room has its ball.</summary>
    public PK_FPS_JoinRoomRand_CMD Join()
    {
        AskJoin();
        PK_FPS_JoinRoomRand_CMD joined = Take<PK_FPS_JoinRoomRand_CMD>();
        BattleJobTests.Until(() => GameGlobal.OtherPlayerList.ContainsKey(joined.ActorID));
        return joined;
    }

    public void AskJoin()
    {
        PK_FPS_JoinRoomRand_CMD pk = new PK_FPS_JoinRoomRand_CMD { PlayerName = "P" + UserID };
        pk.roomData.RoomCreateType = "MiteVia";
        pk.roomData.MapName = "Battle_PVP_1";
        pk.roomData.IsItem = true;
        pk.roomData.roomType = GameGlobal.roomtype;
        pk.roomData.PlayerInfoStr = JsonConvert.SerializeObject(new PlayerData_Send { _id = UserID });
        Send(pk);
    }

    /// <summary>Waits until the server handled everything this peer sent.</summary>
    public void Sync()
    {
        Send(Event("CheckOnline", "TargetUserID", "0"));
        TakeEvent("CheckOnline");
    }

    public static PK_FPS_Global_CMD Event(string name, params string[] keyValues)
    {
        PK_FPS_Global_CMD p = new PK_FPS_Global_CMD();
        p.data["Event"] = name;
        for (int i = 0; i < keyValues.Length; i += 2) p.data[keyValues[i]] = keyValues[i + 1];
        return p;
    }
}
