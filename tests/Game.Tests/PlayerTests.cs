using System.Threading;
using Common;
using MiteVia;
using UnityEngine;
using Xunit;

/// <summary>The start as the Player runs it: the Login scene from the scene table against the
/// server stand-in in this process.</summary>
public class PlayerTests
{
    [Fact]
    public void LoginSceneChecksTheVersionAndGetsTheServerList()
    {
        GameReset.Run();
        GameServer.Server.Start("127.0.0.1");
        try
        {
            Scenes.Register();
            GameGlobal.SceneName = "Login"; // as a fresh start has it
            ServerListParser.ServerListDefInfos.Clear();
            Application.LoadLevel("Login");
            for (int i = 0; i < 600 && ServerListParser.ServerListDefInfos.Count == 0; i++)
            {
                EngineHost.Step(1f / 30f);
                Thread.Sleep(10);
            }

            Assert.Equal("127.0.0.1", ServerListParser.ServerListDefInfos[0].LinkIP);
            // IsSame: CheckVersion asked for the list and removed itself; the list panel shows a row a server.
            EngineHost.Step(1f / 30f);
            Assert.Null(GameObject.Find("CheckVersion"));
            Assert.NotNull(Object.FindObjectOfType<ThreadHelper>());
            Assert.Equal(ServerListParser.ServerListDefInfos.Count,
                GameObject.Find("ServerList/ServerListGrid").transform.childCount);
        }
        finally
        {
            GameServer.Server.Stop();
            EngineHost.Reset();
        }
    }

    [Fact]
    public void EverySceneTheCodeLoadsIsInTheSceneTable()
    {
        ConfigParser.LoadAll();
        Assert.Contains("City", Scenes.Table.Keys);
        foreach (BattleDef def in BattleParser.BattleDefInfos.Values)
            Assert.Contains(def.MapName, Scenes.Table.Keys);
    }
}
