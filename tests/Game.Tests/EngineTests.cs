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
        // UpdateAnchor's OnEnable starts a coroutine as the script is added; it resumes one frame later.
        UIAnchor anchor = new GameObject("Anchor_Center_NewPlayer").AddComponent<UIAnchor>();
        UpdateAnchor update = new GameObject("Tip").AddComponent<UpdateAnchor>();
        update.side = UIAnchor.Side.Left;
        Assert.Equal(UIAnchor.Side.Center, anchor.side);
        EngineHost.Step(0.1f);
        Assert.Equal(UIAnchor.Side.Left, anchor.side);

        // TimeObject counts down in Update; its Destroy takes effect at the end of that frame.
        TimeObject timer = new GameObject("Effect").AddComponent<TimeObject>();
        timer.CountDown = 0.25f;
        EngineHost.Step(0.1f);
        EngineHost.Step(0.1f);
        Assert.True(timer != null);
        EngineHost.Step(0.1f);
        Assert.True(timer == null);
        Assert.Null(GameObject.Find("Effect"));
    }

    [Fact]
    public void PlaceholderPrefabCarriesItsScriptWithWiredFields()
    {
        int[] money = Hero.playerData.Money;
        Hero.playerData.Money = new[] { 120, 7 };
        try
        {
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
        int port = FreePort();
        string url = "http://127.0.0.1:" + port + "/WebRecv/";
        HttpBehaviour http = new GameObject("Http").AddComponent<HttpBehaviour>();
        string received = null;
        using (HttpListener listener = new HttpListener())
        {
            listener.Prefixes.Add(url);
            listener.Start();
            Task.Run(() =>
            {
                HttpListenerContext ctx = listener.GetContext();
                string body = new StreamReader(ctx.Request.InputStream).ReadToEnd();
                byte[] answer = Encoding.UTF8.GetBytes(ctx.Request.HttpMethod + " " + body);
                ctx.Response.OutputStream.Write(answer, 0, answer.Length);
                ctx.Response.Close();
            });
            http.Post(url, new Dictionary<string, string> { { "data", "abc" } }, text => received = text);
            RunUntil(() => received != null);
            Assert.Equal("POST data=abc", received);
        }

        // Nobody listens any more: the callback gets the error text in place of a body.
        received = null;
        http.Get(url, text => received = text);
        RunUntil(() => received != null);
        Assert.NotEqual("", received);
        Assert.DoesNotContain("POST", received);
    }

    static void RunUntil(Func<bool> done)
    {
        for (int i = 0; i < 500 && !done(); i++)
        {
            EngineHost.Step(1f / 30);
            Thread.Sleep(10);
        }
    }

    static int FreePort()
    {
        TcpListener l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        int port = ((IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        return port;
    }
}
