/*
 * Runs the Login scene's jobs end to end against the in-process server. The constructor resets
 * game state, registers the scenes and starts the server. The helpers load Login, step frames
 * until the version check has filled the server list, then drive the UI the way taps would, by
 * setting label text and sending OnClick. Server-side player data is read and seeded only under
 * State.Lock. Restart resets the client but not the server, so a later login in the same test
 * finds what an earlier one saved.
 */
using System;
using System.Threading;
using Common;
using MiteVia;
using UnityEngine;
using Xunit;
using GameServer;

/// <summary>Issue 10: the Login scene jobs, on the scene the Player builds, against the server stand-in
/// in this process.</summary>
public class LoginJobTests : IDisposable
{
    public LoginJobTests()
    {
        GameReset.Run();
        Restart();
        Server.Start("127.0.0.1");
    }

    /// <summary>A fresh start of the client (the server keeps its state).</summary>
    internal static void Restart()
    {
        EngineHost.Reset();
        Hero.playerData = new PlayerData();
        Global.IsLogin = false;
        GameGlobal.SceneName = "Login";
        // The list is cleared so that OpenLogin can wait for the version check to fill it again,
        // rather than seeing rows left from a previous start.
        ServerListParser.ServerListDefInfos.Clear();
        Scenes.Register();
    }

    public void Dispose()
    {
        // Every test starts its own server in the constructor, so each one is stopped here.
        Server.Stop();
        EngineHost.Reset();
    }

    static void StepUntil(Func<bool> done)
    {
        // The loop allows at most 300 frames, about ten seconds given the sleep below. The Assert
        // after it turns a timeout into a test failure.
        for (int i = 0; i < 300 && !done(); i++)
        {
            EngineHost.Step(1f / 30f);
            Thread.Sleep(33); // game time no faster than the server's real-time clock
        }
        Assert.True(done());
    }

    /// <summary>The Player's start: the Login scene, up to the server list the version check asks for.</summary>
    internal static void OpenLogin()
    {
        ServerListParser.ServerListDefInfos.Clear();
        Application.LoadLevel("Login");
        StepUntil(() => ServerListParser.ServerListDefInfos.Count > 0);
    }

    /// <summary>What NGUI does on a tap: OnClick to the scripts of the touched object.</summary>
    static void Click(GameObject go)
    {
        go.SendMessage("OnClick", SendMessageOptions.RequireReceiver);
    }

    static UILabel Label(string name)
    {
        return GameObject.Find(name).GetComponent<UILabel>();
    }

    static PlayerData OnServer(int userId)
    {
        lock (State.Lock) return State.Players[userId];
    }

    static void SeedPlayer(string name, int teach)
    {
        lock (State.Lock)
        {
            // The seeded account already has machine 1001 in use and the given tutorial step. Its
            // login therefore does not open the register panel; the tests expect the tutorial
            // battle for an early step and City for step 200.
            PlayerData p = State.CreateAccount(name);
            p.PlayerName = name;
            p.UseMachineDefID = 1001;
            p.MachineDataList[1001] = BagHandlers.NewMachine(1001);
            p.NewPlayerTeachID = teach;
        }
    }

    /// <summary>Chooses the first row of the server list and logs in with that name.</summary>
    internal static void LogIn(string name)
    {
        // The test picks the first row, types the name and presses enter. It then waits until the
        // server's reply has given the player an id above 0.
        Click(GameObject.Find("ServerList/ServerListGrid").GetComponentInChildren<UI_ServerItem>().gameObject);
        Label("UsernameTxt").text = name;
        Click(GameObject.Find("LoginEnter"));
        StepUntil(() => Hero.playerData._id > 0);
    }

    /// <summary>A new name: login leads to the register panel; register as a boy with a random name.</summary>
    internal static UI_Login Register(string account)
    {
        OpenLogin();
        LogIn(account);
        UI_Login login = UnityEngine.Object.FindObjectOfType<UI_Login>();
        UIToggle boy = new GameObject("Btn_1").AddComponent<UIToggle>();
        // The toggle is switched on before being passed to Btn_1, which is how the boy choice is
        // made.
        boy.value = true;
        login.Btn_1(boy);
        login.GetName();
        login.AddMachine();
        login.Register();
        // The wait ends only once the register reply has set a machine in use.
        StepUntil(() => Hero.playerData.UseMachineDefID != 0);
        return login;
    }

    [Fact]
    public void VersionCheckAsksForTheServerList()
    {
        OpenLogin();
        EngineHost.Step(1f / 30f);

        // With matching versions, the CheckVersion object is gone and VersionUI stays hidden one
        // frame after the list arrives.
        Assert.Null(GameObject.Find("CheckVersion"));
        Assert.False(UnityEngine.Object.FindObjectOfType<UI_Login>().VersionUI.activeSelf);
    }

    [Fact]
    public void AnotherVersionShowsTheNewVersionPanel()
    {
        int version = GlobalDefine.Version;
        // The client's version is raised by one and restored in finally. The asserts that follow
        // need the old value only in that it is put back for other tests.
        GlobalDefine.Version = version + 1;
        try
        {
            Application.LoadLevel("Login");
            UI_Login login = UnityEngine.Object.FindObjectOfType<UI_Login>();
            StepUntil(() => login.VersionUI.activeSelf);
        }
        finally
        {
            GlobalDefine.Version = version;
        }
        Assert.NotNull(GameObject.Find("CheckVersion"));
        Assert.Empty(ServerListParser.ServerListDefInfos);
    }

    [Fact]
    public void ChosenServerIsStoredAndShown()
    {
        OpenLogin();
        UI_ServerItem row = Assert.Single(GameObject.Find("ServerList/ServerListGrid").GetComponentsInChildren<UI_ServerItem>());
        Assert.Equal("1区 127.0.0.1", row.NameLabel.text);

        Click(row.gameObject);

        Assert.Equal(0, PlayerPrefs.GetInt("serverIndex"));
        // The stored server name is expected to be the address, not the zone label shown in the
        // row.
        Assert.Equal("127.0.0.1", PlayerPrefs.GetString("serverName"));
        Assert.Equal("127.0.0.1", Label("ServerName").text);
        Assert.Null(GameObject.Find("ServerList"));

        // The next start shows the stored server on the login screen.
        OpenLogin();
        EngineHost.Step(1f / 30f);
        Assert.Equal("127.0.0.1", UnityEngine.Object.FindObjectOfType<UI_Login>().serverName.text);
        Assert.Equal("127.0.0.1", Label("ServerName").text);
        // and lists it among the recent servers.
        Assert.Equal(0, Assert.Single(GameObject.Find("ServerList/Grid").GetComponentsInChildren<UI_ServerItem>()).index);
    }

    [Fact]
    public void LanguageSwitchesLabelsAndIsStored()
    {
        OpenLogin();
        UI_Login login = UnityEngine.Object.FindObjectOfType<UI_Login>();
        GameObject title = new GameObject("Title");
        // A label with Chinese text plus ChangeLabel is expected to switch to the Japanese string
        // from the string table when the language changes, and to switch back afterwards.
        title.AddComponent<UILabel>().text = "在线";
        title.AddComponent<ChangeLabel>();

        login.OpenLanguage();
        Assert.True(login.Language.activeSelf);
        login.Japanese();

        Assert.Equal(StringInfoType.Japanese, GameGlobal.stringType);
        Assert.Equal("オンライン", title.GetComponent<UILabel>().text);
        Assert.Equal("日语", login.LanguageLabel.text);
        Assert.Same(login.AtlasList[1], login.Atlas_Global.replacement);
        Assert.False(login.Language.activeSelf);

        login.Chinese();
        Assert.Equal("在线", title.GetComponent<UILabel>().text);

        // The next start applies Chinese and lists both buttons.
        GameGlobal.stringType = StringInfoType.Japanese;
        OpenLogin();
        login = UnityEngine.Object.FindObjectOfType<UI_Login>();
        Assert.Equal(StringInfoType.Chinese, GameGlobal.stringType);
        Assert.Equal(2, login.LanguageGrid.transform.childCount);
    }

    [Fact]
    public void NewNameLogsInToTheRegisterPanel()
    {
        OpenLogin();
        LogIn("alice");

        UI_Login login = UnityEngine.Object.FindObjectOfType<UI_Login>();
        Assert.True(login.UIRegisTer.activeSelf);
        Assert.False(login.UILogin.activeSelf);
        Assert.NotEqual("", login.Name.value);
        Assert.Equal("alice", PlayerPrefs.GetString("username"));
        // The account exists on the server but has no machine yet: registration has not happened.
        Assert.Equal(0, OnServer(Hero.playerData._id).UseMachineDefID);
        Assert.Null(GameObject.Find("LoginEnter"));
    }

    [Fact]
    public void TutorialPlayerLogsInToTheFirstBattle()
    {
        SeedPlayer("bob", (int)EM_NewPlayerTeach.安家);
        OpenLogin();
        LogIn("bob");
        // The scene that loads is Battle_PVP_1, while GameGlobal.SceneName is expected to read PVE
        // with battle 10101.
        StepUntil(() => Application.loadedLevelName == "Battle_PVP_1");

        Assert.Equal(10101, GameGlobal.BattleDefID);
        Assert.Equal("PVE", GameGlobal.SceneName);
    }

    [Fact]
    public void LoginWithoutServerNameSendsNothing()
    {
        OpenLogin();
        Label("UsernameTxt").text = "carol";
        Label("ServerName").text = "";
        Click(GameObject.Find("LoginEnter"));
        // These tests check that nothing happens, so a fixed ten frames are used in place of
        // StepUntil, which would fail for lack of a condition that turns true.
        for (int i = 0; i < 10; i++)
            EngineHost.Step(1f / 30f);

        Assert.NotNull(GameObject.Find("LoginEnter"));
        Assert.Equal(0, Hero.playerData._id);
        // An empty server name must stop the login before any account is created on the server.
        lock (State.Lock) Assert.Empty(State.Accounts);
    }

    [Fact]
    public void RegisterGivesTheNamedPlayerAndLoadsTheTutorial()
    {
        UI_Login login = Register("dave");
        string name = login.Name.value;

        // The random name must end with one of the entries in the second name list.
        Assert.Contains(NameRandParser.NameRandInfos_2, n => name.EndsWith(n));
        Assert.NotNull(login.UIMachineTransform1.Find("Machine_1001(Clone)"));
        Assert.Equal(name, Hero.playerData.PlayerName);
        Assert.Equal(1001, Hero.playerData.UseMachineDefID);
        Assert.Equal(name, OnServer(Hero.playerData._id).PlayerName);
        Assert.True(login.UIIsMaster.activeSelf);
        StepUntil(() => Application.loadedLevelName == "Battle_PVP_1");
    }

    [Fact]
    public void RegisterWithoutNameShowsTheCue()
    {
        OpenLogin();
        LogIn("erin");
        UI_Login login = UnityEngine.Object.FindObjectOfType<UI_Login>();
        login.Name.value = "";
        login.Register();
        for (int i = 0; i < 10; i++)
            EngineHost.Step(1f / 30f);

        Assert.Equal("请输入你名字", login.Cue.text);
        Assert.Equal(0, OnServer(Hero.playerData._id).UseMachineDefID);
    }

    [Fact]
    public void VeteranSkipsTheTutorialSteps()
    {
        UI_Login login = Register("frank");
        Assert.True(login.UIIsMaster.activeSelf);
        // ImMaster is expected to set step 200 on the client at once, and the server is checked
        // for the same value a few frames later.
        login.ImMaster();

        Assert.Equal(200, Hero.playerData.NewPlayerTeachID);
        StepUntil(() => OnServer(Hero.playerData._id).NewPlayerTeachID == 200);

        // The step is kept: the next start logs in to City, not to the tutorial battle.
        Restart();
        OpenLogin();
        LogIn("frank");
        StepUntil(() => Application.loadedLevelName == "City");
    }

    [Fact]
    public void AccountFormChecksPasswords()
    {
        OpenLogin();
        RegistCheck form = UnityEngine.Object.FindObjectOfType<RegistCheck>();
        Click(form.gameObject);
        Assert.Equal("请输入用户名", Label("ErrorTxt").text);

        Label("InputUsernameTxt").text = "gina";
        // A 5-character first password fails the 6-character minimum, and the second one does not
        // match it. The tips are expected to change only after a frame, not at the moment the text
        // is set.
        GameObject.Find("Input_Password1").GetComponent<UIInput>().value = "12345";
        GameObject.Find("Input_Password2").GetComponent<UIInput>().value = "123456";
        EngineHost.Step(1f / 30f);
        Assert.Equal("输入的密码不可小于6位", Label("PasswordTip1").text);
        Assert.Equal("与密码不符合", Label("PasswordTip2").text);

        GameObject.Find("Input_Password1").GetComponent<UIInput>().value = "123456";
        EngineHost.Step(1f / 30f);
        // Once the passwords match, a click on the form must copy the username and password into
        // GameGlobal.
        Click(form.gameObject);
        Assert.Equal("输入密码正确", Label("PasswordTip1").text);
        Assert.Equal("确认密码正确", Label("PasswordTip2").text);
        Assert.Equal("gina", GameGlobal.Username);
        Assert.Equal("123456", GameGlobal.Password);

        Click(UnityEngine.Object.FindObjectOfType<RegistCheck_2>().gameObject);
        Assert.Equal("请输入昵称", Label("ErrorID").text);
    }

    [Fact]
    public void SettingsAreStoredAndLogoutReturnsToLogin()
    {
        // Step 200 is the one the veteran test stores, so this login goes straight to City.
        SeedPlayer("hank", 200);
        OpenLogin();
        LogIn("hank");
        // The wait also requires the web socket link, because Out is later expected to close it.
        StepUntil(() => Application.loadedLevelName == "City" && WebSocketClient.Link.Connected);
        GameGlobal.OpenInterface("UI_Settings");
        UI_Settings settings = UnityEngine.Object.FindObjectOfType<UI_Settings>();

        settings.Btn1();
        settings.ToggleMusic(settings.Muisc);
        settings.Btn2();
        settings.Toogle_1.value = true;
        settings.Toggle_Personal(settings.Toogle_1);
        Assert.True(GameGlobal.ScenesAudioSound.mute);
        Assert.Equal(0, PlayerPrefs.GetInt("Music"));
        Assert.Equal(0, PlayerPrefs.GetInt("Sound"));
        Assert.Equal(1, PlayerPrefs.GetInt("IsPersonal"));
        // Personal off stays off when the screen opens again.
        settings.Toogle_1.value = false;
        settings.Toggle_Personal(settings.Toogle_1);
        settings.Close();
        EngineHost.Step(1f / 30f);
        GameGlobal.OpenInterface("UI_Settings");
        EngineHost.Step(1f / 30f);
        settings = UnityEngine.Object.FindObjectOfType<UI_Settings>();
        Assert.False(settings.Toogle_1.value);
        Assert.False(GameGlobal.IsPersonal);

        // Out is expected to close the link and load Login. The list is cleared first so the wait
        // covers a fresh version check.
        settings.Out();
        ServerListParser.ServerListDefInfos.Clear();
        StepUntil(() => Application.loadedLevelName == "Login" && ServerListParser.ServerListDefInfos.Count > 0);
        // The link is closed, not dropped: no reconnect panel.
        EngineHost.Step(1f / 30f);
        Assert.False(WebSocketClient.Link.Connected);
        Assert.Null(GameObject.Find("UI_Link"));
        Assert.False(GameGlobal.Music);
        Assert.False(GameGlobal.Sound);
        Assert.True(GameGlobal.ScenesAudioSound.mute);

        // Logging in again: SavePassword filled the name and server.
        Assert.Equal("hank", Label("UsernameTxt").text);
        // No name or server is typed here, because SavePassword has filled both, so a click on
        // enter alone must log back in to City.
        Click(GameObject.Find("LoginEnter"));
        StepUntil(() => Application.loadedLevelName == "City" && Global.IsLogin);
    }
}
