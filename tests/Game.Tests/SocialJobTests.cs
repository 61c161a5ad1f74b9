using System;
using System.Threading;
using Common;
using GameServer;
using MiteVia;
using UnityEngine;
using Xunit;

/// <summary>Issue 12: the social jobs in the City scene the Player builds, for two players registered
/// through the Login scene, against the server stand-in in this process.</summary>
public class SocialJobTests : IDisposable
{
    public SocialJobTests()
    {
        EngineHost.Reset();
        Scenes.Register();
        Server.Start("127.0.0.1");
        GameGlobal.IsStartCoroutine = false;
    }

    public void Dispose()
    {
        WebSocketClient.Close();
        EngineHost.Reset();
        Server.Stop();
    }

    /// <summary>Frames at 30 a second until done() holds (at most 10 s).</summary>
    static void StepUntil(Func<bool> done)
    {
        var sw = System.Diagnostics.Stopwatch.StartNew(); int n = 0;
        for (int i = 0; i < 1000 && !done(); i++)
        {
            EngineHost.Step(1f / 30f);
            Thread.Sleep(5); n++;
        }
        Console.WriteLine("TIMING " + n + " frames " + sw.ElapsedMilliseconds + " ms");
        Assert.True(done());
    }

    /// <summary>Frames until the server has answered all that was sent so far.</summary>
    static void Settle()
    {
        int before = Hero.playerData._id;
        for (int i = 0; i < 15; i++)
        {
            EngineHost.Step(1f / 30f);
            Thread.Sleep(10);
        }
    }

    /// <summary>Logs in on the Login scene as that name; a new name registers as a boy and takes the
    /// veteran way. Ends in City with the player's data.</summary>
    static int EnterCity(string name)
    {
        Global.IsLogin = false;
        GameGlobal.SceneName = "Login";
        Hero.playerData = new PlayerData();
        ServerListParser.ServerListDefInfos.Clear();
        Application.LoadLevel("Login");
        StepUntil(() => ServerListParser.ServerListDefInfos.Count > 0 && GameObject.Find("CheckVersion") == null);
        GameObject.Find("ServerName").GetComponent<UILabel>().text = "127.0.0.1";
        GameObject.Find("UsernameTxt").GetComponent<UILabel>().text = name;
        GameObject.Find("LoginEnter").SendMessage("OnClick", SendMessageOptions.RequireReceiver);
        StepUntil(() => Hero.playerData._id != 0);
        if (Hero.playerData.UseMachineDefID == 0)
        {
            UI_Login login = UnityEngine.Object.FindObjectOfType<UI_Login>();
            UIToggle boy = new GameObject("Btn_1").AddComponent<UIToggle>();
            boy.value = true;
            login.Btn_1(boy);
            login.Name.value = name;
            login.Register();
            StepUntil(() => Hero.playerData.PlayerName == name);
            login.ImMaster();
        }
        StepUntil(() => Application.loadedLevelName == "City" && UnityEngine.Object.FindObjectOfType<UI_City>() != null && WebSocketClient.Link.Connected);
        Settle();
        return Hero.playerData._id;
    }

    static PlayerData OnServer(int userId)
    {
        lock (State.Lock) return State.Players[userId];
    }

    static T Open<T>(string name) where T : MonoBehaviour
    {
        GameGlobal.OpenInterface(name);
        EngineHost.Step(1f / 30f);
        return UnityEngine.Object.FindObjectOfType<T>();
    }

    static UIToggle On()
    {
        UIToggle t = new GameObject("Toggle").AddComponent<UIToggle>();
        t.value = true;
        return t;
    }

    /// <summary>The head of a 4x3 PNG file, as the gallery hands out a picture.</summary>
    static readonly byte[] Png = { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A, 0, 0, 0, 13, 0x49, 0x48, 0x44, 0x52, 0, 0, 0, 4, 0, 0, 0, 3, 8, 6, 0, 0, 0, 0, 0, 0, 0 };

    [Fact]
    public void OwnProfileShowsTheDataAndKeepsTheSignature()
    {
        int bob = EnterCity("Bob");
        int ann = EnterCity("Ann");
        UI_PlayerMain main = Open<UI_PlayerMain>("UI_PlayerMain");
        Assert.Equal("1000", main.Money.text);
        Assert.Equal("100", main.Rmb.text);
        Assert.Equal("Ann", main.Name.text);
        Assert.Equal("0", main.LikeNum.text);
        Assert.Equal("0", main.KillNum.text);
        Assert.True(main.Sex[1].activeSelf);

        main.Btn_2(On());
        Assert.True(main.ToggleList[1].activeSelf);
        Assert.False(main.ToggleList[0].activeSelf);
        main.SignName.value = "hi all";
        main.Close();
        StepUntil(() => Hero.playerData.SignName == "hi all");

        Assert.Null(UnityEngine.Object.FindObjectOfType<UI_PlayerMain>());
        Assert.Equal("hi all", Hero.playerData.SignName);
        Assert.Equal("hi all", OnServer(ann).SignName);
        Assert.Equal("", OnServer(bob).SignName);
    }

    [Fact]
    public void VoiceSignatureIsRecordedPlayedAndKept()
    {
        EnterCity("Bob");
        int ann = EnterCity("Ann");
        UI_PlayerMain main = Open<UI_PlayerMain>("UI_PlayerMain");
        main.OpenSetTalk();
        UI_PlayTalk talk = main.PlayTalk;
        talk.Button();
        for (int i = 0; i < 60; i++) EngineHost.Step(1f / 30f);
        talk.Button();
        Assert.NotEqual("", talk.TalkStr);
        talk.PlayBtn();
        Assert.Equal(UI_PlayTalk.Talk.Talk, talk.Recording);
        talk.Send();
        StepUntil(() => Hero.playerData.TalkStr != "");

        Assert.Equal(talk.TalkStr, OnServer(ann).TalkStr);
        Assert.Equal("2", main.Audlabel.text);
        main.PlayTalkSound();
        Assert.True(GameGlobal.ScenesAudioSound.mute);
    }

    [Fact]
    public void PhotoIsUploadedShownAndDeleted()
    {
        EnterCity("Bob");
        int ann = EnterCity("Ann");
        UI_PlayerMain main = Open<UI_PlayerMain>("UI_PlayerMain");
        main.Btn_2(On());
        PhotoGallery.Picture = Png;
        try { main.BrowseImage(); } finally { PhotoGallery.Picture = null; }
        StepUntil(() => Hero.playerData.PhotoList.Count == 1);

        Assert.Single(OnServer(ann).PhotoList);
        UI_PhotoItem item = Assert.Single(main.PhotoGrid.GetComponentsInChildren<UI_PhotoItem>());
        item.Toggle();
        Assert.Equal("1 / 1", main.PhotoNum.text);
        Assert.Equal(4, main.PhotoTextrue.GetComponent<UITexture>().mainTexture.width);

        main.DelPhoto();
        StepUntil(() => Hero.playerData.PhotoList.Count == 0);
        Assert.Empty(OnServer(ann).PhotoList);
        Assert.Empty(Hero.playerData.PhotoList);
        Assert.Empty(main.PhotoGrid.GetComponentsInChildren<UI_PhotoItem>());
    }

    [Fact]
    public void HeadPhotoIsSetFromAPhotoOrABuiltInHead()
    {
        EnterCity("Bob");
        int ann = EnterCity("Ann");
        UI_PlayerMain main = Open<UI_PlayerMain>("UI_PlayerMain");
        PhotoGallery.Picture = Png;
        try { main.BrowseImage(); } finally { PhotoGallery.Picture = null; }
        StepUntil(() => Hero.playerData.PhotoList.Count == 1);
        UI_HeadPhoto heads = Open<UI_HeadPhoto>("UI_HeadPhoto");
        UI_HeadPhotoItem photo = Assert.Single(heads.Grid.GetComponentsInChildren<UI_HeadPhotoItem>());
        photo.Btn();
        StepUntil(() => Hero.playerData.HeadPhoto != "");

        string picture = OnServer(ann).PhotoList[0].PhotoStr;
        Assert.Equal(picture, OnServer(ann).HeadPhoto);
        Assert.Equal(picture, Hero.playerData.HeadPhoto);
        Assert.True(heads.Grid.GetComponentInChildren<UI_HeadPhotoItem>().IsUse.activeSelf);
        Assert.Equal(4, UnityEngine.Object.FindObjectOfType<UI_City>().HeadPhoto.GetComponent<UITexture>().mainTexture.width);

        UI_HeadPhotoItem builtIn = new GameObject("Head").AddComponent<UI_HeadPhotoItem>();
        builtIn.HeadIndex = 2;
        builtIn.Btn2();
        StepUntil(() => Hero.playerData.HeadPhoto == "###head_2");
        Assert.Equal("###head_2", OnServer(ann).HeadPhoto);
        Assert.Equal("###head_2", Hero.playerData.HeadPhoto);
        Assert.Equal("head_2", main.HeadPhoto.GetComponent<UITexture>().mainTexture.name);
    }

    static void Upload(UI_PlayerMain main)
    {
        int count = Hero.playerData.PhotoList.Count;
        PhotoGallery.Picture = Png;
        try { main.BrowseImage(); } finally { PhotoGallery.Picture = null; }
        StepUntil(() => Hero.playerData.PhotoList.Count == count + 1);
    }

    /// <summary>UI_AddMessage in the profile: text, the photos picked in UI_MessagePhoto, all-see.</summary>
    static void Post(UI_PlayerMain main, string text, bool allSee, params int[] photos)
    {
        main.OpenAddMessage();
        UI_AddMessage add = main.AddMessage.GetComponent<UI_AddMessage>();
        add.OpnePhoto();
        EngineHost.Step(1f / 30f);
        UI_MessagePhoto picker = UnityEngine.Object.FindObjectOfType<UI_MessagePhoto>();
        UI_MessageAddPhotoItem[] cells = picker.Grid.GetComponentsInChildren<UI_MessageAddPhotoItem>();
        foreach (int i in photos)
            cells[i].Toggle(On());
        picker.Del();
        add.Text.value = text;
        add.AllSee.value = allSee;
        int count = Hero.playerData.MessageList.Count;
        add.AddMessage();
        StepUntil(() => Hero.playerData.MessageList.Count == count + 1);
    }

    static UI_MessageItem[] Feed(GameObject grid)
    {
        EngineHost.Step(1f / 30f);
        return grid.GetComponentsInChildren<UI_MessageItem>();
    }

    [Fact]
    public void MessageIsPostedWithPhotosForItsOwnerOnly()
    {
        EnterCity("Bob");
        int ann = EnterCity("Ann");
        UI_PlayerMain main = Open<UI_PlayerMain>("UI_PlayerMain");
        Upload(main);
        Upload(main);
        main.OpenAddMessage();
        main.AddMessage.GetComponent<UI_AddMessage>().AddMessage(); // no text: nothing is sent
        Post(main, "my day", false, 1);

        MessageData sent = Assert.Single(OnServer(ann).MessageList);
        Assert.Equal("my day", sent.MessageStr);
        Assert.Equal(CanSeeType.Own, sent.canSeeType);
        Assert.Equal(new[] { OnServer(ann).PhotoList[1].PhotoStr }, sent.PhotoDataList);
        Assert.True(main.MessageItem.activeSelf);
        Assert.False(main.AddMessage.activeSelf);
        UI_MessageItem row = Assert.Single(Feed(main.MessageGrid));
        Assert.Equal("my day", row.MessageStr.text);
        Assert.Equal(1, row.PhotoGrid.transform.childCount);
    }

    [Fact]
    public void FeedShowsFollowedPostsWhichAreLikedAndCommented()
    {
        int bob = EnterCity("Bob");
        UI_PlayerMain main = Open<UI_PlayerMain>("UI_PlayerMain");
        Post(main, "from bob", true);
        int ann = EnterCity("Ann");
        UI_Friend friends = Open<UI_Friend>("UI_Friend");
        friends.FinFriend.value = "Bob";
        friends.AddFriend();
        StepUntil(() => Hero.playerData.FriendInfo.FriendList_Good.ContainsKey(bob));
        friends.Close();
        main = Open<UI_PlayerMain>("UI_PlayerMain");
        Post(main, "from ann", true);
        main.Btn_4(On());
        StepUntil(() => Feed(main.MessageGrid).Length == 2);

        UI_MessageItem bobs = Array.Find(Feed(main.MessageGrid), r => r.Name.text == "Bob");
        Assert.Equal("from bob", bobs.MessageStr.text);
        bobs.LookAllMessage();
        UI_MessageSub sub = main.MessageSub.GetComponent<UI_MessageSub>();
        Assert.Equal("from bob", sub.MessageStr.text);
        sub.LikeMessage();
        sub.TalkStr.GetComponent<UIInput>().value = "nice";
        sub.AddMessageSub();
        StepUntil(() => sub.LikeNum.text == "1" && sub.Grid.GetComponentsInChildren<UI_MessageSubItem>().Length == 1);

        Assert.Equal("Ann : nice", sub.Grid.GetComponentInChildren<UI_MessageSubItem>().MessageStr.text);
        MessageData onServer = OnServer(bob).MessageList[0];
        Assert.True(onServer.LikeList.ContainsKey(ann));
        Assert.Equal("nice", Assert.Single(onServer.MessageSubList).TalkStr);
        bobs = Array.Find(Feed(main.MessageGrid), r => r.Name.text == "Bob");
        Assert.Equal("Ann : nice", bobs.UI_MessageSub1.GetComponent<UI_MessageSubItem>().MessageStr.text);

        UI_MessageItem own = Array.Find(Feed(main.MessageGrid), r => r.Name.text == "Ann");
        own.RemoveMessage();
        Assert.True(main.IsDel.activeSelf);
        main.YesDel(0);
        StepUntil(() => Hero.playerData.MessageList.Count == 0);
        Assert.Empty(OnServer(ann).MessageList);
        Assert.Single(OnServer(bob).MessageList);
    }

    [Fact]
    public void BattleRecordsAreListed()
    {
        int bob = EnterCity("Bob");
        lock (State.Lock)
            OnServer(bob).battleData.AddBattleSaveData(new BattleSaveData { RankNum = 0, KillNum = 3, AddMoney = 40, SaveTime = DateTime.Now });
        EnterCity("Ann");
        EnterCity("Bob");
        UI_PlayerMain main = Open<UI_PlayerMain>("UI_PlayerMain");
        main.Btn_3(On());

        UI_BattleSaveItem row = Assert.Single(main.BattleSaveGrid.GetComponentsInChildren<UI_BattleSaveItem>());
        Assert.Equal("Bob", row.Name.text);
        Assert.Equal("1", row.RankNum.text);
        Assert.Equal("3", row.KillNum.text);
        Assert.True(main.ToggleList[2].activeSelf);
    }
}
