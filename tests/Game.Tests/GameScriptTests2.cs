/*
 * Checks two paths through the game scripts. The first follows the server row a player clicks into
 * PlayerPrefs, the recent-server list, the SavePassword label and the game's connection config.
 * The second checks that Item_FuKong holds the player still until its DestroyTime runs out and
 * then removes itself. Each test resets EngineHost itself.
 */
using System.Collections.Generic;
using Common;
using UnityEngine;
using Xunit;

/// <summary>Issue 5: the game scripts the code names (server row, status components).</summary>
public class GameScriptTests2
{
    [Fact]
    public void ChosenServerRowIsWhatLoginAndRequestsUse()
    {
        EngineHost.Reset();
        // The test replaces the static server list with two rows, so clicking the second row can
        // be told apart from a default choice of the first.
        ServerListParser.ServerListDefInfos = new List<ServerListDef>
        {
            new ServerListDef { Name = "一区", LinkIP = "127.0.0.1" },
            new ServerListDef { Name = "二区", LinkIP = "127.0.0.2" },
        };
        // This object is created only so that an object with this name is in the scene while the
        // server list runs.
        new GameObject("UI_Login");
        UI_ServerList list = new GameObject("ServerList").AddComponent<UI_ServerList>();
        list.ServerListGrid = new GameObject("ServerListGrid").AddComponent<UIGrid>().gameObject;
        list.Grid = new GameObject("Grid").AddComponent<UIGrid>().gameObject;
        list.UpdateUI();

        // Item [1] is the second row built by UpdateUI, and a click on it is expected to store
        // index 1 together with that row's Name.
        list.ServerListGrid.GetComponentsInChildren<UI_ServerItem>()[1].gameObject.SendMessage("OnClick", SendMessageOptions.RequireReceiver);

        Assert.Equal(1, PlayerPrefs.GetInt("serverIndex"));
        Assert.Equal("二区", PlayerPrefs.GetString("serverName"));
        list.UpdateRecentlyServer();
        Assert.Equal(1, Assert.Single(list.Grid.GetComponentsInChildren<UI_ServerItem>()).index);

        SavePassword save = new GameObject("SavePassword").AddComponent<SavePassword>();
        save.UsernameTxt = new GameObject("UsernameTxt").AddComponent<UILabel>().gameObject;
        save.ServerName = new GameObject("ServerName").AddComponent<UILabel>();
        // One frame is needed because SavePassword is expected to show the stored server name only
        // once it has run.
        EngineHost.Step(0.033f);
        Assert.Equal("二区", save.ServerName.text);

        GameGlobal.SceneName = "PVP";
        // In the PVP scene, sending through a new GameCtrl is expected to point Global.Config at
        // the LinkIP of the chosen second row.
        new GameObject("GameCtrl").AddComponent<GameCtrl>().Send("{}");
        Assert.Equal("127.0.0.2", Global.Config.ServerIp);
        EngineHost.Reset();
    }

    [Fact]
    public void FuKongHoldsThePlayerThenRemovesItselfAfterDestroyTime()
    {
        EngineHost.Reset();
        GameObject hero = new GameObject("Hero");
        hero.tag = "Player";
        GameGlobal.CanMove = true;
        // With DestroyTime at 1 s, a check at 0.5 s must find the component present and movement
        // blocked. A check at 1.1 s must find it gone and movement allowed again.
        hero.AddComponent<Item_FuKong>().DestroyTime = 1f;

        EngineHost.Step(0.5f);
        Assert.NotNull(hero.GetComponent<Item_FuKong>());
        Assert.False(GameGlobal.CanMove);

        EngineHost.Step(0.6f);
        Assert.Null(hero.GetComponent<Item_FuKong>());
        Assert.True(GameGlobal.CanMove);
    }
}
