using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Common;
using MiteVia;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// The Unity stand-in, seen through the game's own scripts.
public class EngineTests : IDisposable
{
    public EngineTests() { EngineHost.Reset(); }

    public void Dispose() { EngineHost.Reset(); }

    [Fact]
    public void ScriptsRunInFrameOrder()
    {
        // GameCtrl wakes as it is added and starts (loading the client config) before its first Update.
        GameGlobal.SceneName = "";
        // These statics are set before AddComponent. The asserts that follow can then separate
        // what Awake changed right away (the teach flag) from what only happens at the first Step
        // (Global.Config stays null until then).
        GameGlobal.IsNewPlayerTeachInfo = true;
        Hero.playerData._id = 0;
        Global.Config = null;
        GameCtrl ctrl = new GameObject("GameCtrl").AddComponent<GameCtrl>();
        Assert.False(GameGlobal.IsNewPlayerTeachInfo);
        Assert.Null(Global.Config);
        EngineHost.Step(1f / 30);
        Assert.Equal("127.0.0.1", Global.Config.ServerIp);

        // Relive hides the eaten hero, waits one second of game time, then puts it back on the ground
        // and opens the revive panel (a placeholder prefab).
        SpawnArea();
        ActorBase hero = EngineHost.CreateObject("Hero", "ActorBase").GetComponent<ActorBase>();
        hero.transform.position = new Vector3(-5, 3, -5);
        GameGlobal.curPlayerObj = hero.gameObject;
        // The third argument reaches the revive panel: after the delay, its TargetActorID is
        // expected to be 9.
        ctrl.Relive(hero, 7, 9);
        Assert.False(hero.gameObject.activeSelf);
        // After 0.5 s the panel must still be missing. The next 0.6 s brings the total to 1.1 s,
        // past the one-second wait, and the hero must be back at y 0, the height of the SpawnArea
        // markers, down from its start at y 3.
        EngineHost.Step(0.5f);
        Assert.Null(GameObject.Find("UI_Revive"));
        EngineHost.Step(0.6f);
        Assert.Equal(9, GameObject.Find("UI_Revive").GetComponent<UI_Revive>().TargetActorID);
        Assert.Equal(0f, hero.transform.position.y);
        Assert.True(hero.NPC_HeadBar.activeSelf);

        // TimeObject counts down in Update; its Destroy takes effect at the end of that frame.
        TimeObject timer = new GameObject("Effect").AddComponent<TimeObject>();
        // With 0.25 s to count, 0.2 s leaves the timer alive and the extra 0.1 s (0.3 s total)
        // destroys it. The check uses ==, because the variable still refers to the object and only
        // the engine's destroyed-object comparison reports it as null.
        timer.CountDown = 0.25f;
        EngineHost.Step(0.2f);
        Assert.True(timer != null);
        EngineHost.Step(0.1f);
        Assert.True(timer == null);
    }

    [Fact]
    public void FallTriggerReturnsABotToTheArena()
    {
        WebSocketClient.IsMaster = true;
        GameGlobal.SceneName = "PVP";
        try
        {
            SpawnArea();
            GameObject pit = EngineHost.CreateObject("Battle_PVP_1", "Battle_PVP_1");
            pit.AddComponent<SphereCollider>();
            pit.transform.position = new Vector3(0, -30, 0);
            GameObject bot = new GameObject("Bot");
            bot.tag = "OtherPlayer";
            // The AI script is attached but disabled, so only the pit's trigger handling can move
            // the bot.
            bot.AddComponent<GameState_PVPAI>().enabled = false;
            bot.AddComponent<SphereCollider>();
            bot.transform.position = new Vector3(0, -20, 0);
            EngineHost.Step(1f / 30);
            // At y -20 the bot is 10 units from the pit's center and nothing happens. At y -30.5,
            // only 0.5 away, a single frame must bring it back to y 0.
            Assert.Equal(-20f, bot.transform.position.y);

            bot.transform.position = new Vector3(0, -30.5f, 0);
            EngineHost.Step(1f / 30);
            Assert.Equal(0f, bot.transform.position.y);
        }
        finally
        {
            WebSocketClient.IsMaster = false;
        }
    }

    [Fact]
    public void PlaceholderPrefabCarriesItsScriptWithWiredFields()
    {
        // Hero.playerData is shared static state, so the old money array is saved here and
        // restored in finally.
        int[] money = Hero.playerData.Money;
        Hero.playerData.Money = new[] { 120, 7 };
        try
        {
            // Loading the placeholder prefab and instantiating it is expected to give a root named
            // with the "(Clone)" suffix. The prefab's UI_Machine fields must already point at
            // label children of that root, and after one frame they must show the two money
            // values.
            GameObject ui = (GameObject)Object.Instantiate(Resources.Load("Prefab/UI/UI_Machine"));
            EngineHost.Step(1f / 30);

            UI_Machine machine = ui.GetComponent<UI_Machine>();
            Assert.Equal("UI_Machine(Clone)", ui.name);
            Assert.Equal("120", machine.Money_0.text);
            Assert.Equal("7", machine.Money_1.text);
            Assert.Same(ui.transform, machine.Money_1.transform.parent);
        }
        finally
        {
            Hero.playerData.Money = money;
        }
    }

    [Fact]
    public void HttpBehaviourPostsAFormAndGetsTheAnswerOrTheError()
    {
        // The port comes from FreePort, and the same URL is reused later when nothing is listening
        // on it any more.
        int port = FreePort();
        string url = "http://127.0.0.1:" + port + "/WebRecv/";
        HttpBehaviour http = new GameObject("Http").AddComponent<HttpBehaviour>();
        string received = null;
        using (HttpListener listener = new HttpListener())
        {
            listener.Prefixes.Add(url);
            listener.Start();
            // The background task answers exactly one request, echoing the HTTP method and the raw
            // body. That lets the assert see both the verb and the form encoding ("data=abc").
            Task.Run(() =>
            {
                HttpListenerContext ctx = listener.GetContext();
                string body = new StreamReader(ctx.Request.InputStream).ReadToEnd();
                byte[] answer = Encoding.UTF8.GetBytes(ctx.Request.HttpMethod + " " + body);
                ctx.Response.OutputStream.Write(answer, 0, answer.Length);
                ctx.Response.Close();
            });
            // The reply reaches the callback only while frames are stepped, so RunUntil both steps
            // and waits on wall time.
            http.Post(url, new Dictionary<string, string> { { "data", "abc" } }, text => received = text);
            RunUntil(() => received != null);
            Assert.Equal("POST data=abc", received);
        }

        // Nobody listens any more: the callback gets the error text in place of a body.
        received = null;
        // The listener has been disposed by now. The expected text is non-empty but holds no
        // "POST", which tells an error message apart from an echoed body.
        http.Get(url, text => received = text);
        RunUntil(() => received != null);
        Assert.NotEqual("", received);
        Assert.DoesNotContain("POST", received);
    }

    /// <summary>The markers GameGlobal.GetCreatePos picks spawn points between.</summary>
    static void SpawnArea()
    {
        // The two corner markers span x and z from 0 to 10 at height 0. The third sits 50 units
        // above.
        new GameObject("LeftTop_Pos").transform.position = new Vector3(0, 0, 0);
        new GameObject("RightBottom_Pos").transform.position = new Vector3(10, 0, 10);
        new GameObject("Top_Pos").transform.position = new Vector3(0, 50, 0);
    }

    static void RunUntil(Func<bool> done)
    {
        // The loop runs at most 500 frames with a 10 ms sleep each. It asserts nothing itself, so
        // a timeout shows up only in the caller's next check.
        for (int i = 0; i < 500 && !done(); i++)
        {
            EngineHost.Step(1f / 30);
            Thread.Sleep(10);
        }
    }

    static int FreePort()
    {
        // Port 0 lets the OS pick a free port. The listener is stopped before returning, so the
        // HttpListener can bind that port afterwards.
        TcpListener l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        int port = ((IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        return port;
    }
}
