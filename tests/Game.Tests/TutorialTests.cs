using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using GameServer;
using MiteVia;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>Issue 13, job 5: the tutorial battle after registration, its steps, the screen guides.</summary>
public class TutorialTests : IDisposable
{
    public TutorialTests()
    {
        GameReset.Run();
        State.Reset();
        LoginJobTests.Restart();
        GameReset.StartServer();
    }

    public void Dispose()
    {
        WebSocketClient.Close();
        Server.Stop();
        EngineHost.Reset();
        GameGlobal.IsStartCoroutine = false;
    }

    static Transform Shown()
    {
        Transform t = GameObject.Find("NewPlayerTeach").transform;
        return t.childCount == 0 ? null : t.GetChild(0);
    }

    /// <summary>Waits for the next panel under NewPlayerTeach and taps it, as the player does.</summary>
    static string Tap()
    {
        BattleJobTests.Until(() => Shown() != null);
        string name = Shown().name;
        BattleJobTests.Click(Shown().gameObject);
        EngineHost.Step(1f / 30);
        return name;
    }

    /// <summary>Steers the stick at the nearest ball, frame by frame, until done. Balls the hero
    /// touched while the last step held the game (triggers off) are passed over.</summary>
    static void EatUntil(ETCJoystick stick, Func<bool> done)
    {
        Transform hero = GameGlobal.curPlayerObj.transform;
        GameObject[] touched = GameObject.FindGameObjectsWithTag("Ball").Where(b => Vector3.Distance(b.transform.position, hero.position) < 3).ToArray();
        BattleJobTests.Until(() =>
        {
            Vector3 ball = GameObject.FindGameObjectsWithTag("Ball").Except(touched).Select(b => b.transform.position).OrderBy(b => Vector3.Distance(b, hero.position)).First();
            stick.Move(new Vector2(ball.x - hero.position.x, ball.z - hero.position.z));
            return done();
        });
    }

    // Job 5: registering loads battle 10101 with step 1 shown and the stick locked; a tap ends a
    // step, eating to size 5 shows the next, the stage's goal the next; each tap tells the server;
    // clearing the stage unlocks the next one; the City then shows the step after the battle, and
    // the next login goes to City. The bag's guide is done after its tap and is kept for this player.
    [Fact]
    public void TutorialStepsThenScreenGuide()
    {
        LoginJobTests.Register("newbie");
        int id = Hero.playerData._id;
        BattleJobTests.Until(() => Application.loadedLevelName == "Battle_PVP_1" && Shown() != null);
        ETCJoystick stick = GameObject.Find("Joystick").GetComponent<ETCJoystick>();
        Assert.Equal(10101, GameGlobal.BattleDefID);
        Assert.False(stick.enabled);
        Assert.True(GameObject.Find("Camera_NewPlayer").GetComponent<UICamera>().enabled);

        List<string> shown = new List<string> { Tap() };
        EatUntil(stick, () => Shown() != null);
        shown.Add(Tap());
        Assert.InRange(GameGlobal.curPlayerObj.GetComponent<ActorBase>().BodySize, 5, 9);
        // The stage's goal, 10 balls, ends it (the hero stops there while the server answers).
        EatUntil(stick, () => GameGlobal.EatBallsNum >= 10);
        stick.Stop();
        BattleJobTests.Until(() => GameObject.Find("UI_BattleFinsh") != null);
        // The results screen refreshes the player's data first.
        PlayerData before = Hero.playerData;
        BattleJobTests.Until(() => Hero.playerData != before);
        // Clearing it unlocks the next stage on both sides.
        Assert.Contains(10102, Hero.playerData.battleData.CanAttackBattleIDList);
        lock (State.Lock) Assert.Contains(10102, State.Find(id).battleData.CanAttackBattleIDList);
        shown.Add(Tap());
        Object.FindObjectOfType<UI_BattleFinsh>().ReturnCity();
        shown.Add(Tap());

        List<string> rows = new List<string>();
        for (int step = 1; rows.Count < 4; step = NewPlayerTeachParser.NewPlayerTeachDefInfos[step].NextID)
            rows.Add("Teach_" + step + "(Clone)");
        Assert.Equal(rows, shown);
        Assert.Equal("City", Application.loadedLevelName);
        BattleJobTests.Until(() => { lock (State.Lock) return State.Find(id).NewPlayerTeachID == 11; });

        GameGlobal.OpenInterface("UI_Bag");
        Assert.Equal("UI_Bag_1(Clone)", Tap());
        Assert.Null(Shown());
        Assert.Equal("1", PlayerPrefs.GetString("UI_Bag" + id));
        Object.FindObjectOfType<UI_Bag>().Close();
        GameGlobal.OpenInterface("UI_Bag");
        EngineHost.Step(1f / 30);
        Assert.Null(Shown());

        LoginJobTests.Restart();
        LoginJobTests.OpenLogin();
        LoginJobTests.LogIn("newbie");
        BattleJobTests.Until(() => Application.loadedLevelName == "City");
    }
}
