/*
 * These tests start the in-process server at the configured address and drive it through the
 * client's own packet sending and receiving, with the Login scene rebuilt for each player. The
 * constructor resets game statics and sends all console output into a buffer, so tests can look
 * for server and client messages by their text. Each test sends a packet, then pumps engine frames
 * until the hero's data shows the answer. Dispose stops the server and puts the shared statics and
 * the console back for the next test class.
 */
using System;
using System.IO;
using System.Threading;
using GameServer;
using MiteVia;
using UnityEngine;
using Xunit;

// The HTTP server stand-in, driven through the client's own Global.Send and Game_RecvState
// handlers in the Login scene the Player builds.
public class ServerHttpTests : IDisposable
{
    /// <summary>
    /// The console is kept so that Dispose can restore it; otherwise output from later tests would
    /// keep landing in this instance's buffer.
    /// </summary>
    readonly TextWriter console = Console.Out;
    /// <summary>
    /// Everything written to the console from the constructor on ends up here, and assertions
    /// search its text.
    /// </summary>
    readonly StringWriter log = new StringWriter();

    public ServerHttpTests()
    {
        GameReset.Run();
        // The console is redirected before the config loads and the server starts, so their output
        // is captured too.
        Console.SetOut(log);
        Global.LoadConfig();
        // This reads Global.Config, so it must come after LoadConfig.
        Server.Start(Global.Config.ServerIp);
        Scenes.Register();
    }

    public void Dispose()
    {
        // The server stops first, then the engine and the hero statics go back to a fresh Login
        // state, so the next test begins unlogged.
        Server.Stop();
        EngineHost.Reset();
        Hero.playerData = new PlayerData();
        Global.IsLogin = false;
        GameGlobal.SceneName = "Login";
        GameGlobal.IsStartCoroutine = false;
        Console.SetOut(console);
    }

    static void Until(Func<bool> done)
    {
        // The deadline is 10 s of wall-clock time, not a frame count.
        DateTime end = DateTime.Now.AddSeconds(10);
        while (!done() && DateTime.Now < end)
        {
            // Each frame runs the client's scripts and handlers, so answers are only applied here;
            // the short sleep lets real time pass between frames.
            EngineHost.Step(1f / 30);
            Thread.Sleep(2);
        }
        // done() is checked again so that a timeout fails the test instead of returning quietly.
        Assert.True(done());
    }

    /// <summary>Builds the Login scene anew; the hero's data stays.</summary>
    static void OpenLogin()
    {
        // The scene name and coroutine flag are set before LoadLevel, and one frame is stepped so
        // the scene's objects have started.
        EngineHost.Reset();
        GameGlobal.SceneName = "Login";
        GameGlobal.IsStartCoroutine = false;
        Application.LoadLevel("Login");
        EngineHost.Step(1f / 30);
    }

    /// <summary>A fresh client logs in with the username.</summary>
    static void LogIn(string username)
    {
        // The hero is emptied first, so the wait on _id > 0 is met only by the new login answer.
        Hero.playerData = new PlayerData();
        Global.IsLogin = false;
        OpenLogin();
        Global.Send(new PK_Login_MiteVia_SYN { username = username });
        Until(() => Hero.playerData._id > 0);
    }

    /// <summary>A new player: logs in and registers the name, then is back in Login instead of the first stage.</summary>
    static PlayerData Register(string username, string name)
    {
        LogIn(username);
        Global.Send(new PK_Reg_MiteVia_SYN { PlayerName = name, UseMachineDefID = 1002 });
        // Registration is complete once the hero carries the new name; the Login scene is rebuilt
        // afterwards, so the caller gets the data without the next scene loading.
        Until(() => Hero.playerData.PlayerName == name);
        OpenLogin();
        return Hero.playerData;
    }

    [Fact]
    public void NewNameLogsInRegistersAndATakenNameIsRefused()
    {
        LogIn("alice");
        // A new account has no machine yet (0), which is why the register panel shows.
        Assert.Equal(0, Hero.playerData.UseMachineDefID);
        Assert.True(GameObject.FindObjectOfType<UI_Login>().UIRegisTer.activeSelf);

        Global.Send(new PK_Reg_MiteVia_SYN { PlayerName = "Alice", UseMachineDefID = 1002 });
        Until(() => Hero.playerData.PlayerName == "Alice");
        Assert.Contains("创建角色成功", log.ToString());
        Assert.Equal(1002, Hero.playerData.UseMachineDefID);
        Assert.True(Hero.playerData.MachineDataList.ContainsKey(1002));
        Assert.Equal(10101, GameGlobal.BattleDefID);

        LogIn("bob");
        Global.Send(new PK_Reg_MiteVia_SYN { PlayerName = "Alice", UseMachineDefID = 1001 });
        UILabel tip = GameObject.Find("ErrorTip").GetComponent<UILabel>();
        Until(() => tip.text == "该名字已被使用");
        Assert.Equal("", Hero.playerData.PlayerName);
    }

    [Fact]
    public void BuyMovesMoneyAndGivesTheItemOrIsRefused()
    {
        Register("alice", "Alice");
        var shop = ShopParser.ShopDefInfos[20001];
        int cheap = shop.FindIndex(row => row.DefId == 10001);
        int dear = shop.FindIndex(row => row.DefId == 10004);
        // The money is copied before buying, so the old values survive even if the array is
        // changed in place.
        int[] money = (int[])Hero.playerData.Money.Clone();

        Global.Send(new PK_Buy_MiteVia_SYN { ShopIndex = 20001, BuyItemIndex = cheap, TimeIndex = 0 });
        Until(() => Hero.playerData.InventoryBag.IsHave(10001));
        // Only the second money slot drops, by the cost of the cheap row at TimeIndex 0; the first
        // stays the same.
        Assert.Equal(new[] { money[0], money[1] - shop[cheap].TimeItemCostMoney[0] }, Hero.playerData.Money);
        // This confirms the second purchase cannot be afforded, so the refusal that follows is
        // real.
        Assert.True(Hero.playerData.Money[1] < shop[dear].TimeItemCostMoney[0]);

        Global.Send(new PK_Buy_MiteVia_SYN { ShopIndex = 20001, BuyItemIndex = dear, TimeIndex = 0 });
        // The refusal only shows in the console log, not in the hero's data.
        Until(() => log.ToString().Contains("钻石不足"));

        // The server's own copy replaces the client's: it moved and refused the same way.
        PlayerData local = Hero.playerData;
        Global.Send(new PK_GetOtherPlayerInfo_MiteVia_CMD { OtherUserID = local._id, IsShow = false });
        // The answer replaces Hero.playerData with a new object, so waiting on a reference change
        // catches it, and local keeps the client's own view to compare against.
        Until(() => Hero.playerData != local);
        Assert.Equal(local.Money, Hero.playerData.Money);
        Assert.True(Hero.playerData.InventoryBag.IsHave(10001));
        Assert.False(Hero.playerData.InventoryBag.IsHave(10004));
    }

    [Fact]
    public void LikeOnAMessageShowsInTheOwnersData()
    {
        // The returned object is the one Hero.playerData held after registration; the message
        // answer adds to it in place, so the wait below reads alice directly.
        PlayerData alice = Register("alice", "Alice");
        Global.Send(new PK_Message_Add_MiteVia_CMD { messageData = new MessageData { MessageStr = "hello" } });
        Until(() => alice.MessageList.Count == 1);

        PlayerData bob = Register("bob", "Bob");
        Global.Send(new PK_Message_Like_MiteVia_CMD { OtherUserID = alice._id, MessageIndex = 0 });
        // Liking changes nothing in Bob's data, so the wait is on the packet's name appearing in
        // the log.
        Until(() => log.ToString().Contains("PT_Message_Like_MiteVia_CMD"));

        // Alice's next request brings her own data back with Bob's like on her message.
        Hero.playerData = alice;
        Global.Send(new PK_SetOnLineState_MiteVia_CMD());
        Until(() => Hero.playerData != alice);
        Assert.True(Hero.playerData.MessageList[0].LikeList.ContainsKey(bob._id));
        Assert.Equal("Bob", Hero.playerData.MessageList[0].LikeList[bob._id].Name);
    }
}
