/*
 * These tests drive the social screens of the City scene for two registered players, Bob and Ann,
 * against the in-process server. EnterCity is the way into each step: from City it logs out
 * through settings, otherwise it restarts the client; a new name registers and finishes the
 * tutorial choice, and then the call waits for City and a connected link. Assertions read the
 * server's own player records through State under State.Lock, and some tests write to those
 * records directly, then log in again so the client loads them. StepUntil waits for a condition,
 * while Settle steps a fixed number of frames where the check is that nothing changed.
 */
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
using static GameReset;

/// <summary>Issue 12: the social jobs in the City scene the Player builds, for two players registered
/// through the Login scene, against the server stand-in in this process.</summary>
public class SocialJobTests : IDisposable
{
    public SocialJobTests()
    {
        // Statics are reset and the scenes registered before the server starts, so every test
        // begins with no players on either side.
        GameReset.Run();
        Scenes.Register();
        GameReset.StartServer();
    }

    public void Dispose()
    {
        // The client's link is closed before the engine is reset and the server stops.
        WebSocketClient.Close();
        EngineHost.Reset();
        Server.Stop();
    }

    /// <summary>Frames at 30 a second until done() holds (at most 10 s).</summary>
    static void StepUntil(Func<bool> done)
    {
        // This is the same 10 s limit as a plain wait, measured in UTC, with 5 ms between frames.
        DateTime end = DateTime.UtcNow.AddSeconds(10);
        while (!done() && DateTime.UtcNow < end)
        {
            EngineHost.Step(1f / 30f);
            Thread.Sleep(5);
        }
        Assert.True(done());
    }

    /// <summary>Frames enough for an answer to arrive, where the check is that nothing changed.</summary>
    static void Settle()
    {
        // 30 frames with 10 ms sleeps is at least 0.3 s: enough for an answer to arrive, so a
        // "nothing changed" check means something.
        for (int i = 0; i < 30; i++)
        {
            EngineHost.Step(1f / 30f);
            Thread.Sleep(10);
        }
    }

    /// <summary>Logs in on the Login scene as that name; a new name registers as a boy, takes the
    /// veteran way and starts the game again (the tutorial battle loads first). Ends in City.</summary>
    static int EnterCity(string name)
    {
        // The server list is cleared so that the wait after logout is met only once the Login
        // scene has loaded the list again.
        ServerListParser.ServerListDefInfos.Clear();
        if (Application.loadedLevelName == "City")
        {
            // Log out through the settings screen: back to Login, the TCP link closed.
            Open<UI_Settings>("UI_Settings").Out();
            StepUntil(() => Application.loadedLevelName == "Login" && !WebSocketClient.Link.Connected);
            // The previous player's data is dropped before the next login.
            Hero.playerData = new PlayerData();
            StepUntil(() => ServerListParser.ServerListDefInfos.Count > 0);
        }
        else
            Restart();
        LoginJobTests.LogIn(name);
        // A machine id of 0 means the account has not been registered yet.
        if (Hero.playerData.UseMachineDefID == 0)
        {
            UI_Login login = Find<UI_Login>();
            login.Btn_1(On());
            login.Name.value = name;
            login.Register();
            StepUntil(() => Hero.playerData.PlayerName == name);
            login.ImMaster();
            // The wait is on the server's copy of the player, so the tutorial choice is known to
            // be stored before the client restarts.
            StepUntil(() => OnServer(Hero.playerData._id).NewPlayerTeachID == 200);
            // A full restart and a second login make the client load the registered player and go
            // on to City.
            Restart();
            LoginJobTests.LogIn(name);
        }
        // All three must hold: the scene, its UI_City object and the link, because later steps use
        // each one.
        StepUntil(() => Application.loadedLevelName == "City" && Find<UI_City>() != null && WebSocketClient.Link.Connected);
        // Answers still on their way after entering are let in before the test goes on.
        Settle();
        return Hero.playerData._id;
    }

    /// <summary>A fresh start of the client, its statics too, up to the Login scene's server list.</summary>
    static void Restart()
    {
        GameReset.Run();
        LoginJobTests.Restart();
        LoginJobTests.OpenLogin();
    }

    static PlayerData OnServer(int userId)
    {
        // This returns the live server object; callers that change it take State.Lock themselves.
        lock (State.Lock) return State.Players[userId];
    }

    static T Find<T>() where T : UnityEngine.Object
    {
        return UnityEngine.Object.FindObjectOfType<T>();
    }

    static void Frame()
    {
        EngineHost.Step(1f / 30f);
    }

    static T Open<T>(string name) where T : MonoBehaviour
    {
        GameGlobal.OpenInterface(name);
        // One frame lets the opened interface's object exist before it is looked up.
        Frame();
        return Find<T>();
    }

    /// <summary>The head of a 4x3 PNG file, as the gallery hands out a picture.</summary>
    static readonly byte[] Png = { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A, 0, 0, 0, 13, 0x49, 0x48, 0x44, 0x52, 0, 0, 0, 4, 0, 0, 0, 3, 8, 6, 0, 0, 0, 0, 0, 0, 0 };

    [Fact]
    public void OwnProfileShowsTheDataAndKeepsTheSignature()
    {
        // Bob is registered first so the test can show that Ann's edit leaves his record alone.
        int bob = EnterCity("Bob");
        int ann = EnterCity("Ann");
        UI_PlayerMain main = Open<UI_PlayerMain>("UI_PlayerMain");
        // These are the values a fresh account shows.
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
        // Closing the profile is what sends the signature, so the wait comes after Close.
        main.Close();
        StepUntil(() => Hero.playerData.SignName == "hi all");

        Assert.Null(Find<UI_PlayerMain>());
        Assert.Equal("hi all", OnServer(ann).SignName);
        Assert.Equal("", OnServer(bob).SignName);
        EnterCity("Bob");
        // Bob sees the new signature through Ann's profile, so it came from the server and not
        // from her client.
        Assert.Equal("hi all", OpenProfile(ann).SignName.text);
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
        // The 60 frames between the two presses are 2 s at 30 frames a second, which is the "2"
        // the length label shows.
        for (int i = 0; i < 60; i++) Frame();
        talk.Button();
        Assert.NotEqual("", talk.TalkStr);
        talk.PlayBtn();
        Assert.Equal(UI_PlayTalk.Talk.Talk, talk.Recording);
        talk.Send();
        StepUntil(() => Hero.playerData.TalkStr != "");

        Assert.Equal(talk.TalkStr, OnServer(ann).TalkStr);
        Assert.Equal("2", main.Audlabel.text);
        main.PlayTalkSound();
        // Playing mutes the scene's sound.
        Assert.True(GameGlobal.ScenesAudioSound.mute);
        EnterCity("Bob");
        // Another player's voice plays once, with his samples (a voice made here: the microphone records silence).
        lock (State.Lock) OnServer(ann).TalkStr = JsonConvert.SerializeObject(CompressHelper.CompressString(JsonConvert.SerializeObject(new[] { 0.25f, 0.5f })));
        UI_FriendInfo info = OpenProfile(ann);
        // Opening the profile leaves the scene's sound on; only playing mutes it.
        Assert.False(GameGlobal.ScenesAudioSound.mute);
        info.PlaySound();
        Assert.True(GameGlobal.ScenesAudioSound.mute);
        // Exactly one one-shot source is expected, so the voice played once.
        AudioSource played = Assert.Single(UnityEngine.Object.FindObjectsOfType<AudioSource>(), s => s.name == "One Shot audio");
        float[] heard = new float[2];
        played.clip.GetData(heard, 0);
        Assert.Equal(new[] { 0.25f, 0.5f }, heard);
    }

    [Fact]
    public void PhotoIsUploadedShownAndDeleted()
    {
        EnterCity("Bob");
        int ann = EnterCity("Ann");
        UI_PlayerMain main = Open<UI_PlayerMain>("UI_PlayerMain");
        main.Btn_2(On());
        Upload(main);
        Upload(main);
        Assert.Equal(2, OnServer(ann).PhotoList.Count);
        // The second photo is shown, so the counter reads 2 of 2, and the texture has the uploaded
        // picture's width of 4.
        main.PhotoGrid.GetComponentsInChildren<UI_PhotoItem>()[1].Toggle();
        Assert.Equal("2 / 2", main.PhotoNum.text);
        Assert.Equal(4, main.PhotoTextrue.GetComponent<UITexture>().mainTexture.width);

        string kept = OnServer(ann).PhotoList[0].PhotoStr;
        // The shown photo, the second, is deleted; the first one's data must remain.
        main.DelPhoto();
        StepUntil(() => Hero.playerData.PhotoList.Count == 1);
        Assert.Equal(kept, Assert.Single(OnServer(ann).PhotoList).PhotoStr);
        Assert.Single(main.PhotoGrid.GetComponentsInChildren<UI_PhotoItem>());
        EnterCity("Bob");
        UI_FriendInfo info = OpenProfile(ann);
        info.Btn_2(On());
        Frame();
        // Bob sees only the one photo left through Ann's profile.
        Assert.Single(info.PhotoGrid.GetComponentsInChildren<UI_PhotoItem>());
    }

    [Fact]
    public void HeadPhotoIsSetFromAPhotoOrABuiltInHead()
    {
        EnterCity("Bob");
        int ann = EnterCity("Ann");
        UI_PlayerMain main = Open<UI_PlayerMain>("UI_PlayerMain");
        Upload(main);
        UI_HeadPhoto heads = Open<UI_HeadPhoto>("UI_HeadPhoto");
        UI_HeadPhotoItem photo = Assert.Single(heads.Grid.GetComponentsInChildren<UI_HeadPhotoItem>());
        // The uploaded photo is the only head candidate, and it is not yet in use.
        Assert.False(photo.IsUse.activeSelf);
        photo.Btn();
        StepUntil(() => Hero.playerData.HeadPhoto != "");

        string picture = OnServer(ann).PhotoList[0].PhotoStr;
        // Choosing a photo stores that photo's data itself as the head, on the server and in the
        // client.
        Assert.Equal(picture, OnServer(ann).HeadPhoto);
        Assert.Equal(picture, Hero.playerData.HeadPhoto);
        Assert.True(heads.Grid.GetComponentInChildren<UI_HeadPhotoItem>().IsUse.activeSelf);
        // The City screen's head picture updates to the 4-wide picture.
        Assert.Equal(4, Find<UI_City>().HeadPhoto.GetComponent<UITexture>().mainTexture.width);

        heads.HeadPhotoList[2].Btn2();
        // A built-in head is stored as "###" plus its texture name.
        StepUntil(() => Hero.playerData.HeadPhoto == "###head_2");
        Frame();
        // Only the third built-in head is marked, and the photo head loses its mark.
        Assert.Equal(new[] { false, false, true }, heads.HeadPhotoList.Select(h => h.IsUse.activeSelf));
        Assert.False(heads.Grid.GetComponentInChildren<UI_HeadPhotoItem>().IsUse.activeSelf);
        Assert.Equal("###head_2", OnServer(ann).HeadPhoto);
        Assert.Equal("head_2", main.HeadPhoto.GetComponent<UITexture>().mainTexture.name);
        EnterCity("Bob");
        Assert.Equal("head_2", OpenProfile(ann).HeadPhoto.GetComponent<UITexture>().mainTexture.name);
    }

    static void Upload(UI_PlayerMain main)
    {
        int count = Hero.playerData.PhotoList.Count;
        // The gallery picture is set only for this call and cleared in finally, so no later browse
        // gets a picture by mistake.
        PhotoGallery.Picture = Png;
        try { main.BrowseImage(); } finally { PhotoGallery.Picture = null; }
        // The count is taken before the upload, so each call waits for exactly one more photo.
        StepUntil(() => Hero.playerData.PhotoList.Count == count + 1);
    }

    /// <summary>UI_AddMessage in the profile: text, the photos picked in UI_MessagePhoto, all-see.</summary>
    static void Post(UI_PlayerMain main, string text, bool allSee, params int[] photos)
    {
        main.OpenAddMessage();
        UI_AddMessage add = main.AddMessage.GetComponent<UI_AddMessage>();
        add.OpnePhoto();
        Frame();
        UI_MessagePhoto picker = Find<UI_MessagePhoto>();
        UI_MessageAddPhotoItem[] cells = picker.Grid.GetComponentsInChildren<UI_MessageAddPhotoItem>();
        // Indices refer to cells in grid order, which follows the player's photo list: index 1
        // picks the second uploaded photo.
        foreach (int i in photos)
            cells[i].Toggle(On());
        picker.Del();
        add.Text.value = text;
        add.AllSee.value = allSee;
        // The count is taken before sending, so the wait catches this post only.
        int count = Hero.playerData.MessageList.Count;
        add.AddMessage();
        StepUntil(() => Hero.playerData.MessageList.Count == count + 1);
    }

    static UI_MessageItem[] Feed(GameObject grid)
    {
        // A frame first lets the grid rebuild its rows before they are read.
        Frame();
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
        // Only the second photo is attached, and the post is not for all to see.
        Post(main, "my day", false, 1);

        MessageData sent = Assert.Single(OnServer(ann).MessageList);
        Assert.Equal("my day", sent.MessageStr);
        // allSee false becomes CanSeeType.Own.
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
        // Bob posts for all to see before Ann exists, so Ann's feed gets it only by following him.
        Post(main, "from bob", true);
        int ann = EnterCity("Ann");
        Follow("Bob", bob);
        main = Open<UI_PlayerMain>("UI_PlayerMain");
        Post(main, "from ann", true);
        // The fourth tab is the feed; the wait is for both Bob's post and Ann's.
        main.Btn_4(On());
        StepUntil(() => Feed(main.MessageGrid).Length == 2);

        UI_MessageItem bobs = Array.Find(Feed(main.MessageGrid), r => r.Name.text == "Bob");
        Assert.Equal("from bob", bobs.MessageStr.text);
        bobs.LookAllMessage();
        UI_MessageSub sub = main.MessageSub.GetComponent<UI_MessageSub>();
        Assert.Equal("from bob", sub.MessageStr.text);
        Assert.Equal("Bob", sub.Name.text);
        sub.LikeMessage();
        sub.TalkStr.GetComponent<UIInput>().value = "nice";
        sub.AddMessageSub();
        // The like and the comment are sent separately, so the wait covers both results.
        StepUntil(() => sub.LikeNum.text == "1" && sub.Grid.GetComponentsInChildren<UI_MessageSubItem>().Length == 1);

        // A comment row shows "Name : text".
        Assert.Equal("Ann : nice", sub.Grid.GetComponentInChildren<UI_MessageSubItem>().MessageStr.text);
        MessageData onServer = OnServer(bob).MessageList[0];
        Assert.True(onServer.LikeList.ContainsKey(ann));
        Assert.Equal("nice", Assert.Single(onServer.MessageSubList).TalkStr);
        bobs = Array.Find(Feed(main.MessageGrid), r => r.Name.text == "Bob");
        Assert.Equal("Ann : nice", bobs.UI_MessageSub1.GetComponent<UI_MessageSubItem>().MessageStr.text);

        UI_MessageItem own = Array.Find(Feed(main.MessageGrid), r => r.Name.text == "Ann");
        // Removing asks first through IsDel; YesDel(0) confirms it.
        own.RemoveMessage();
        Assert.True(main.IsDel.activeSelf);
        main.YesDel(0);
        StepUntil(() => Hero.playerData.MessageList.Count == 0);
        Assert.Empty(OnServer(ann).MessageList);
        EnterCity("Bob");
        main = Open<UI_PlayerMain>("UI_PlayerMain");
        main.Btn_4(On());
        // After Ann's post is deleted, Bob's feed holds only his own post, and it still carries
        // Ann's comment and like.
        bobs = Assert.Single(Feed(main.MessageGrid));
        Assert.Equal("Ann : nice", bobs.UI_MessageSub1.GetComponent<UI_MessageSubItem>().MessageStr.text);
        Assert.Equal(1, bobs.LikeGrid.transform.childCount);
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
        // RankNum is zero-based: 0 is shown as "1".
        Assert.Equal("1", row.RankNum.text);
        Assert.Equal("3", row.KillNum.text);
        Assert.True(main.ToggleList[2].activeSelf);
    }

    /// <summary>The profile of another player through an entry's own method, waiting for UI_FriendInfo.</summary>
    static UI_FriendInfo OpenProfile(Action entry, int userId)
    {
        entry();
        // The profile counts as open only when it shows the asked user, not a profile left from
        // earlier.
        StepUntil(() => Find<UI_FriendInfo>() != null && GameGlobal.OtherPlayerData._id == userId);
        // One more frame lets the profile fill its labels.
        Frame();
        return Find<UI_FriendInfo>();
    }

    static UI_FriendInfo OpenProfile(int userId)
    {
        // A bare slot carrying only the user id is enough for OpenInfo to ask for the profile.
        UI_OtherPlayerItem slot = new GameObject("Slot").AddComponent<UI_OtherPlayerItem>();
        slot.UseID = userId;
        return OpenProfile(slot.OpenInfo, userId);
    }

    static void Follow(string name, int userId)
    {
        UI_Friend friends = Open<UI_Friend>("UI_Friend");
        friends.FinFriend.value = name;
        friends.AddFriend();
        // Following is done once the id is in the hero's followed list.
        StepUntil(() => Hero.playerData.FriendInfo.FriendList_Good.ContainsKey(userId));
        friends.Close();
        Frame();
    }

    [Fact]
    public void LikeListShowsWhoLikedAndOpensThem()
    {
        int bob = EnterCity("Bob");
        int ann = EnterCity("Ann");
        UI_BattleFinshItem result = new GameObject("Row").AddComponent<UI_BattleFinshItem>();
        result.ID = bob;
        // A results-screen row built by hand with Bob's id sends the like.
        result.Like();
        StepUntil(() => OnServer(bob).FriendInfo.FriendList_Like.ContainsKey(ann));
        EnterCity("Bob");
        UI_PlayerMain main = Open<UI_PlayerMain>("UI_PlayerMain");
        Assert.Equal("1", main.LikeNum.text);
        main.OpenLikeList();
        Frame();

        UI_LikeListItem row = Assert.Single(Find<UI_LikeList>().Grid.GetComponentsInChildren<UI_LikeListItem>());
        Assert.Equal("Ann", row.Name.text);
        // The row shows how many likes Ann gave: one.
        Assert.Equal("1", row.Num.text);
        Assert.Equal("Ann", OpenProfile(row.Button, ann).Name.text);
    }

    [Fact]
    public void FriendListShowsEachTabWithOnlineStateAndLastBattle()
    {
        int bob = EnterCity("Bob");
        lock (State.Lock)
            OnServer(bob).battleData.AddBattleSaveData(new BattleSaveData { RankNum = 1, SaveTime = DateTime.Now.AddHours(-3) });
        int ann = EnterCity("Ann");
        lock (State.Lock)
            OnServer(ann).FriendInfo.FriendList_Attack[bob] = State.AsFriend(OnServer(bob), MiteVia.FriendType.Type_Attack);
        Follow("Bob", bob);
        UI_Friend friends = Open<UI_Friend>("UI_Friend");
        friends.Btn_1(On());
        UI_FriendItem row = Assert.Single(friends.ItemList.Values);
        Assert.Equal("Bob", row.Name.text);
        StepUntil(() => row.IsState.text == "在线" && row.LastGame.text != "");
        // RankNum 1 is shown as second place, and the record from three hours ago as three hours.
        Assert.Equal("3小时前获得第2名", row.LastGame.text);
        // Ann follows one of one.
        Assert.Equal("1/1", friends.FriendNum.text);
        friends.Btn_3(On());
        Assert.Equal("Bob", Assert.Single(friends.ItemList.Values).Name.text);
        PlayerData before = Hero.playerData;
        // After 160 frames (about 5.3 s at 30 frames a second) the client replaces its data with a
        // refreshed copy; the grid must still hold one row and not a duplicate.
        for (int i = 0; i < 160; i++) Frame();
        StepUntil(() => !ReferenceEquals(before, Hero.playerData));
        Assert.Equal(1, friends.UIFriendGrid.transform.childCount);

        EnterCity("Bob");
        friends = Open<UI_Friend>("UI_Friend");
        // For Bob the second tab lists Ann, who follows him.
        friends.Btn_2(On());
        row = Assert.Single(friends.ItemList.Values);
        Assert.Equal("Ann", row.Name.text);
        StepUntil(() => row.IsState.text == "在线");
        Settle();
        Assert.Equal("", row.LastGame.text); // Ann never fought
        Assert.Equal("Ann", OpenProfile(row.OnClick, ann).Name.text);
        friends.Btn_1(On());
        // Bob follows nobody, so the first tab is empty.
        Assert.Empty(friends.ItemList);
    }

    [Fact]
    public void BlacklistedPlayerIsTakenOff()
    {
        int bob = EnterCity("Bob");
        int ann = EnterCity("Ann");
        UI_FriendInfo info = OpenProfile(bob);
        info.BadCur();
        // Blacklisting takes two steps: BadCur, then AddBad.
        info.AddBad();
        StepUntil(() => Hero.playerData.FriendInfo.FriendList_Bad.ContainsKey(bob));
        GameGlobal.CloesInterface("UI_FriendInfo");
        Frame();
        UI_Friend friends = Open<UI_Friend>("UI_Friend");
        friends.Btn_4(On());
        UI_FriendItem row = Assert.Single(friends.ItemList.Values);
        Assert.True(row.IsBad.activeSelf);

        // Removing from the blacklist also needs a confirm, through DelBad.
        row.DesBad();
        Assert.True(friends.DelBad.activeSelf);
        friends.DesBad();
        StepUntil(() => friends.ItemList.Count == 0);
        Assert.False(friends.DelBad.activeSelf);
        Assert.Empty(OnServer(ann).FriendInfo.FriendList_Bad);
        Assert.Empty(Hero.playerData.FriendInfo.FriendList_Bad);
        friends.Close();
        Frame();
        // Once the blacklist is cleared, following works again and reaches Bob's fans.
        Follow("Bob", bob);
        Assert.True(OnServer(bob).FriendInfo.FriendList_Fans.ContainsKey(ann));
    }

    [Fact]
    public void SearchForAnUnknownNameFollowsNobody()
    {
        EnterCity("Bob");
        EnterCity("Ann");
        UI_Friend friends = Open<UI_Friend>("UI_Friend");
        friends.FinFriend.value = "Nobody";
        friends.AddFriend();
        Settle();
        // An unknown name leaves the followed list empty.
        Assert.Empty(Hero.playerData.FriendInfo.FriendList_Good);
    }

    [Fact]
    public void FindFriendsListsNearbyAndRecommendedPlayers()
    {
        int bob = EnterCity("Bob");
        int ann = EnterCity("Ann");
        LocationService.SetPosition(-31.2310f, -121.4700f); // Ann's phone, whose GPS the Login scene starts
        // Entering again makes the Login scene start GPS with the new position.
        EnterCity("Ann");
        // A second link, logged in as Bob, reports his position to the server.
        Peer bobLink = new Peer(bob, "Bob");
        bobLink.Send(Peer.Event("UpdateGPS", "lat", "-31.2300", "lng", "-121.4700"));
        bobLink.Sync();
        UI_FindFriend find = Open<UI_FindFriend>("UI_FindFriend");
        find.Toggle_1(On());
        StepUntil(() => find.Grid.transform.childCount == 1);
        UI_FindFriendItem near = find.Grid.GetComponentInChildren<UI_FindFriendItem>();
        Assert.Equal("Bob", near.NameLabel.text);
        // The two positions differ by 0.001 degrees of latitude, about 111 m, so the distance text
        // starts with 11.
        Assert.StartsWith("距离:11", near.Metre.text);

        // The list is cleared so the wait below is met only by the new answer.
        GameGlobal.FindFriendList = null;
        find.Toggle_2(On());
        StepUntil(() => GameGlobal.FindFriendList != null);
        Frame();
        Assert.Equal("Bob", Assert.Single(GameGlobal.FindFriendList).Name);
        UI_FindFriendItem row = find.Grid.GetComponentInChildren<UI_FindFriendItem>();
        row.Good();
        StepUntil(() => Hero.playerData.FriendInfo.FriendList_Good.ContainsKey(bob));
        Assert.Equal("取消关注", row.Label.text);
        // Following raises Bob's fans to one.
        Assert.Equal("粉丝1", row.FansLabel.text);
        Assert.True(OnServer(bob).FriendInfo.FriendList_Fans.ContainsKey(ann));
        Assert.Equal("Bob", OpenProfile(row.Open, bob).Name.text);
    }

    [Fact]
    public void OtherProfileShowsInfoPhotosRecordsPostsAndVoice()
    {
        int bob = EnterCity("Bob");
        UI_PlayerMain main = Open<UI_PlayerMain>("UI_PlayerMain");
        Upload(main);
        Post(main, "bob here", true);
        lock (State.Lock)
        {
            OnServer(bob).battleData.AddBattleSaveData(new BattleSaveData { KillNum = 5, SaveTime = DateTime.Now });
            // 16000 zero samples give Bob a silent voice to play.
            OnServer(bob).TalkStr = JsonConvert.SerializeObject(CompressHelper.CompressString(JsonConvert.SerializeObject(new float[16000])));
        }
        int ann = EnterCity("Ann");
        UI_FriendInfo info = OpenProfile(bob);
        Assert.Equal("Bob", info.Name.text);
        // An empty signature shows a default text.
        Assert.Equal("对方很懒，什么都没留下", info.SignName.text);
        // Ann does not follow Bob yet.
        Assert.Equal("关注", info.IsGood.text);
        info.Btn_2(On());
        Assert.Equal("1 / 1", info.PhotoNum.text);
        info.Btn_3(On());
        Assert.Equal("5", info.BattleSaveGrid.GetComponentInChildren<UI_BattleSaveItem>().KillNum.text);
        info.Btn_4(On());
        UI_MessageItem post = Assert.Single(info.MessageGrid.GetComponentsInChildren<UI_MessageItem>());
        Assert.Equal("bob here", post.MessageStr.text);
        info.PlaySound();
        Assert.True(GameGlobal.ScenesAudioSound.mute);

        // A comment's author opens too.
        post.LookAllMessage();
        UI_MessageSub sub = info.MessageSub.GetComponent<UI_MessageSub>();
        sub.TalkStr.GetComponent<UIInput>().value = "hey";
        sub.AddMessageSub();
        StepUntil(() => OnServer(bob).MessageList[0].MessageSubList.Count == 1);
        EnterCity("Bob");
        StepUntil(() => Hero.playerData.MessageList[0].MessageSubList.Count == 1);
        UI_MessageSubItem comment = new GameObject("Comment").AddComponent<UI_MessageSubItem>();
        comment.UserID = Hero.playerData.MessageList[0].MessageSubList[0].UserID;
        // The click arrives as an OnClick message with RequireReceiver, so a comment row without a
        // handler fails the test.
        info = OpenProfile(() => comment.gameObject.SendMessage("OnClick", SendMessageOptions.RequireReceiver), ann);
        Assert.Equal("Ann", info.Name.text);
    }

    [Fact]
    public void FollowLikeAndBlacklistChangeBothPlayersLists()
    {
        int bob = EnterCity("Bob");
        int ann = EnterCity("Ann");
        UI_FriendInfo info = OpenProfile(bob);
        info.Good();
        StepUntil(() => info.IsGood.text == "已关注");
        // Following raises Bob's fan count shown on his profile to 1.
        Assert.Equal("1", info.FansNum.text);
        info.Like();
        StepUntil(() => info.LikeNum.text == "1");
        Assert.True(OnServer(bob).FriendInfo.FriendList_Fans.ContainsKey(ann));
        Assert.True(OnServer(bob).FriendInfo.FriendList_Like.ContainsKey(ann));

        info.BadCur();
        Assert.True(info.BadCurObj.activeSelf);
        info.AddBad();
        // Blacklisting also ends the follow on both sides, and the follow button goes back.
        StepUntil(() => Hero.playerData.FriendInfo.FriendList_Bad.ContainsKey(bob) && info.IsGood.text == "关注");
        Assert.False(Hero.playerData.FriendInfo.FriendList_Good.ContainsKey(bob));
        Assert.False(OnServer(bob).FriendInfo.FriendList_Fans.ContainsKey(ann));
        info.Good(); // a blacklisted player cannot be followed
        Settle();
        Assert.False(OnServer(ann).FriendInfo.FriendList_Good.ContainsKey(bob));

        // From the results screen: praise and follow.
        EnterCity("Bob");
        UI_BattleFinshItem result = new GameObject("Row").AddComponent<UI_BattleFinshItem>();
        result.ID = ann;
        result.Like();
        result.Fans();
        StepUntil(() => Hero.playerData.FriendInfo.FriendList_Good.ContainsKey(ann));
        // A like from the results screen counts once, with Num 1.
        Assert.Equal(1, OnServer(ann).FriendInfo.FriendList_Like[bob].Num);
        Assert.True(OnServer(ann).FriendInfo.FriendList_Fans.ContainsKey(bob));
    }

    [Fact]
    public void ChatSendsWorldAndPrivateLines()
    {
        int bob = EnterCity("Bob");
        int ann = EnterCity("Ann");
        // Bob's own link and a third link under id 99 listen for chat packets the server sends.
        Peer bobLink = new Peer(bob, "Bob"), third = new Peer(99, "Cy");
        bobLink.Sync();
        UI_Message chat = Find<UI_Message>();
        chat.SenMessage(); // nothing typed: only the toast
        Assert.Equal("聊天内容为空，不能发送", Find<UI_BuySucceed>().CurLabel.text);
        Type(chat, "hello all");
        chat.SenMessage();
        // Bob's link must receive the world line as a ServerTalk event.
        bobLink.Take<PK_FPS_Global_CMD>(p => p.data["Event"] == "ServerTalk" && p.data["MessageStr"] == "hello all");
        StepUntil(() => chat.WordList.Count == 1);
        // A world line shows a colour-tagged channel, then "Name:text".
        Assert.Equal("[fd816cff][世界] [91e8f6ff] Ann:hello all", chat.WordList[0].GetComponent<UI_PropsMessageItem>().MessageStr.text);

        // A private line is sent from Bob's link, typed Personal and aimed at Ann.
        bobLink.Send(Peer.Event("ServerTalk", "UserID", bob.ToString(), "MessageStr", "hi ann", "Name", "Bob", "Type", "Personal", "TriggerUserID", ann.ToString()));
        StepUntil(() => chat.PersonalList.Count == 1);
        Assert.Equal("[fd816cff][私聊] [91e8f6ff] Bob对你说:hi ann", chat.PersonalList[0].GetComponent<UI_PropsMessageItem>().MessageStr.text);

        // The profile's message button closes it and switches the chat to private with a prefix
        // for Bob.
        OpenProfile(bob).Message();
        Frame();
        Assert.Null(Find<UI_FriendInfo>());
        Assert.Equal("私聊", chat.PopupList.GetComponent<UILabel>().text);
        Assert.Equal("对Bob说:", chat.StrText.GetComponent<UIInput>().text);
        // The typed text keeps the prefix; only the part after it is sent as MessageStr.
        Type(chat, "对Bob说:see you");
        chat.SenMessage();
        bobLink.Take<PK_FPS_Global_CMD>(p => p.data["Event"] == "ServerTalk" && p.data["MessageStr"] == "see you");
        // Ann's own private line is added to her private list, making two.
        Assert.Equal(2, chat.PersonalList.Count);
        // The world line reached the third player; the private one did not.
        third.Take<PK_FPS_Global_CMD>(p => p.data["Event"] == "ServerTalk" && p.data["MessageStr"] == "hello all");
        third.Sync();
        Assert.DoesNotContain(third.Got, p => p is PK_FPS_Global_CMD && ((PK_FPS_Global_CMD)p).data["Event"] == "ServerTalk");
    }

    /// <summary>Typing into the chat input.</summary>
    static void Type(UI_Message chat, string text)
    {
        chat.StrText.GetComponent<UIInput>().value = text;
    }

    [Fact]
    public void RankingListsTheAskedBoard()
    {
        int bob = EnterCity("Bob");
        int ann = EnterCity("Ann");
        Follow("Bob", bob);
        UI_Ranking ranking = Open<UI_Ranking>("UI_Ranking");
        // The ranking opens on board 0 with both players.
        StepUntil(() => GameGlobal.RankingSelectID == 0 && ranking.Grid.transform.childCount == 2);
        ranking.Toggle_Fans(On());
        StepUntil(() => GameGlobal.RankingSelectID == 3);
        Frame();
        UILabel[] rows = ranking.Grid.GetComponentsInChildren<UILabel>();
        // Each row shows rank, name and count, ordered by fans: Bob's one before Ann's zero.
        Assert.Equal(new[] { "1  Bob  1", "2  Ann  0" }, rows.Select(r => r.text).ToArray());
        // The current list is the same object as the fans board's entry in RankingTimeList.
        Assert.Same(GameGlobal.CurrRankingList, GameGlobal.RankingTimeList[3]);
        ranking.Close();
        Frame();

        // With IsPersonal set, the ranking opens on board 2; the flag is cleared in finally so it
        // does not leak into other tests.
        GameGlobal.IsPersonal = true;
        try
        {
            ranking = Open<UI_Ranking>("UI_Ranking");
            StepUntil(() => GameGlobal.RankingSelectID == 2);
        }
        finally { GameGlobal.IsPersonal = false; }
    }
}
