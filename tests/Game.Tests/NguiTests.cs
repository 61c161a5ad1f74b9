using System;
using System.IO;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using Common;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

// The NGUI and plugin stand-ins, seen through the game's own screens. A click is what UICamera
// (and the game's JackarooClick) does: the OnClick message to the touched object.
public class NguiTests : IDisposable
{
    public NguiTests() { EngineHost.Reset(); }

    public void Dispose() { EngineHost.Reset(); }

    static void Click(Component c)
    {
        c.gameObject.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
    }

    static UI_Login LoginScreen()
    {
        UI_Login login = EngineHost.CreateObject("UI_Login", "UI_Login").GetComponent<UI_Login>();
        EngineHost.Step(1f / 30);
        return login;
    }

    // The game's fixed port: wait while another test run on this machine holds it.
    static HttpListener Listen(string prefix)
    {
        for (int i = 0; ; i++)
        {
            HttpListener l = new HttpListener();
            l.Prefixes.Add(prefix);
            try { l.Start(); return l; }
            catch (HttpListenerException) when (i < 100) { Thread.Sleep(200); }
        }
    }

    // An empty name shows the cue and sends nothing; a typed one goes to the server as the
    // registration, with the machine chosen.
    [Fact]
    public void RegisterCuesAnEmptyNameAndSendsATypedOne()
    {
        EngineHost.CreateObject("GameCtrl", "GameCtrl");
        UI_Login login = LoginScreen();
        string body = null;
        using (HttpListener server = Listen("http://127.0.0.1:10000/WebRecv/"))
        {
            // Only the registration counts (a request an earlier test left may still arrive).
            Task.Run(() =>
            {
                while (body == null)
                {
                    HttpListenerContext ctx = server.GetContext();
                    MemoryStream data = new MemoryStream();
                    ctx.Request.InputStream.CopyTo(data);
                    string got = CompressHelper.DecompressString(data.ToArray());
                    if (got.Contains("\"type\":" + (int)PacketType.PT_Reg_MiteVia_SYN)) body = got;
                    ctx.Response.Close();
                }
            });

            login.Name.value = "";
            login.Register();
            Assert.Equal("请输入你名字", login.Cue.text);
            for (int i = 0; i < 20; i++) { EngineHost.Step(1f / 30); Thread.Sleep(10); }
            Assert.Null(body);

            login.Name.value = "Bob";
            login.Register();
            for (int i = 0; i < 300 && body == null; i++) { EngineHost.Step(1f / 30); Thread.Sleep(10); }
        }
        Assert.Contains("PlayerName\\\":\\\"Bob", body);
        Assert.Contains("UseMachineDefID\\\":1002", body);
    }

    // The language buttons NewlyLanguage adds run the bound method when clicked.
    [Fact]
    public void LanguageButtonRunsItsBoundMethodWhenClicked()
    {
        EngineHost.PrefabScripts["UI_Language_Chinese"] = new[] { "UIButton" };
        EngineHost.PrefabScripts["UI_Language_Japanese"] = new[] { "UIButton" };
        PlayerPrefs.SetString("1", "Japanese");
        PlayerPrefs.SetString("2", "Chinese");
        UI_Login login = LoginScreen();
        Assert.Equal(StringInfoType.Japanese, GameGlobal.stringType);

        Click(login.LanguageGrid.GetComponentsInChildren<UIButton>()[1]);
        Assert.Equal(StringInfoType.Chinese, GameGlobal.stringType);
        Assert.Equal("中文", login.LanguageLabel.text);
        Assert.Equal("Japanese", PlayerPrefs.GetString("2"));
    }

    // The machine toggles form one group; Btn_1 takes the first machine only as its toggle turns
    // on, not as it turns off when the other one is chosen.
    [Fact]
    public void MachineToggleChoosesOnlyWhenOn()
    {
        UI_Login login = LoginScreen();
        UIToggle first = new GameObject("Machine1").AddComponent<UIToggle>();
        UIToggle second = new GameObject("Machine2").AddComponent<UIToggle>();
        first.group = second.group = 1;
        EventDelegate.Add(first.onChange, new EventDelegate(login, "Btn_1"));
        EventDelegate.Add(second.onChange, new EventDelegate(login, "Btn_2"));

        Click(first);
        Assert.Equal(1001, login.UseMachineDefID);
        Click(second);
        Assert.False(first.value);
        Assert.Equal(1002, login.UseMachineDefID);
    }

    // The store answers unpaid: buying ends in OnPurchaseFailed, never in ProcessPurchase, until
    // the test itself marks the product paid.
    [Fact]
    public void StorePurchaseFailsUnlessATestMarksItPaid()
    {
        MyStoreClass store = new GameObject("Store").AddComponent<MyStoreClass>();
        EngineHost.Step(1f / 30);
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        try
        {
            store.PurchaseCurrency();
            Assert.Contains("Purchase of 3 failed", log.ToString());
            Assert.DoesNotContain("Purchased", log.ToString());

            UnityPurchasing.MarkPaid("3");
            store.PurchaseCurrency();
            Assert.Contains("Purchased 3 coins", log.ToString());
        }
        finally
        {
            Console.SetOut(console);
        }
    }
}
