using System;
using System.Threading;
using Common;
using MiteVia;
using UnityEngine;
using Xunit;

/// <summary>The City jobs, for a player registered through the Login scene, against the server
/// stand-in in this process.</summary>
public class CityJobTests : IDisposable
{
    public CityJobTests()
    {
        LoginJobTests.Restart();
        GameServer.Server.Start("127.0.0.1");
    }

    public void Dispose()
    {
        GameServer.Server.Stop();
        EngineHost.Reset();
    }

    /// <summary>Frames at 30 a second until done() holds (at most 10 s).</summary>
    static void StepUntil(Func<bool> done)
    {
        for (int i = 0; i < 1000 && !done(); i++)
        {
            EngineHost.Step(1f / 30f);
            Thread.Sleep(10);
        }
        Assert.True(done());
    }

    /// <summary>Registers a boy (machine 1001) on the Login scene and takes the veteran way past the
    /// tutorial; then onServer changes the server's copy of the player (the input a test makes),
    /// and the player starts the game again and logs in, which leads to City.</summary>
    static void EnterCity(Action<PlayerData> onServer = null)
    {
        LoginJobTests.Register("city").ImMaster();
        StepUntil(() => ServerCopy().NewPlayerTeachID == 200);
        if (onServer != null)
            lock (GameServer.State.Lock) onServer(ServerCopy());

        LoginJobTests.Restart();
        LoginJobTests.OpenLogin();
        LoginJobTests.LogIn("city");
        StepUntil(() => Find<UI_City>() != null);
        EngineHost.Step(1f / 30f);
    }

    static readonly int Today = DateTime.Now.Day - 1;

    static void SignedToday(PlayerData p)
    {
        p.signData.SignList[Today] = 1;
    }

    static PlayerData ServerCopy()
    {
        // One account a test: the server's first user.
        lock (GameServer.State.Lock) return GameServer.State.Find(1);
    }

    static T Find<T>() where T : UnityEngine.Object
    {
        return UnityEngine.Object.FindObjectOfType<T>();
    }

    // City opens the sign-in on an unsigned day once the tutorial is over; signing gets today's
    // slot and the table's first reward (100 gold), shown by UI_ItemGive.
    [Fact]
    public void SignInGetsTodaysReward()
    {
        EnterCity();
        UI_Sign sign = Find<UI_Sign>();
        Assert.NotNull(sign);

        sign.GoSign();
        StepUntil(() => Find<UI_ItemGive>() != null);

        Assert.Equal("金钱X100", Find<UI_ItemGive>().Name.text);
        Assert.Null(Find<UI_Sign>());
        Assert.Equal(1, Hero.playerData.signData.SignList[Today]);
        Assert.Equal(1, ServerCopy().signData.SignList[Today]);
        StepUntil(() => Hero.playerData.Money[0] == 1100);
        Assert.Equal("1100", Find<UI_City>().Money_0.text);
        Assert.Equal(1100, ServerCopy().Money[0]);

        // A second sign-in the same day is refused by the server: nothing changes.
        Find<UI_ItemGive>().OnClickBtn();
        GameGlobal.OpenInterface("UI_Sign");
        EngineHost.Step(1f / 30f);
        Find<UI_Sign>().GoSign();
        for (int i = 0; i < 30; i++) { EngineHost.Step(1f / 30f); Thread.Sleep(10); }
        Assert.Null(Find<UI_ItemGive>());
        Assert.Equal(1100, Hero.playerData.Money[0]);
        Assert.Equal(1, ServerCopy().signData.GetSignNum());
    }

    // City shows the money, name and head photo; a left swipe on UI_PlayerShow brings the next owned
    // machine to the centre, which becomes the used machine on both sides.
    [Fact]
    public void SwipingToAnOwnedMachineUsesIt()
    {
        EnterCity(p =>
        {
            SignedToday(p);
            p.HeadPhoto = "###head_3";
            p.MachineDataList[1002] = GameServer.BagHandlers.NewMachine(1002);
        });
        UI_City city = Find<UI_City>();
        Assert.Equal(Hero.playerData.PlayerName, city.Name.text);
        Assert.Equal("1000", city.Money_0.text);
        Assert.Equal("100", city.Money_1.text);
        Assert.Equal("head_3", city.HeadPhoto.GetComponent<UITexture>().mainTexture.name);
        Assert.Equal(1001, UI_PlayerShow.NowMachineID);

        FingerGestures.DragMove(new Vector2(900, 300), new Vector2(-40, 0));
        FingerGestures.DragEnd(new Vector2(860, 300));
        StepUntil(() => Hero.playerData.UseMachineDefID == 1002);
        Assert.Equal(1002, UI_PlayerShow.NowMachineID);
        Assert.Equal(1002, Find<UI_PlayerShow>().Player[3].Id);
        Assert.Equal(1002, ServerCopy().UseMachineDefID);
    }

    static void Wait()
    {
        for (int i = 0; i < 20; i++) { EngineHost.Step(1f / 30f); Thread.Sleep(10); }
    }

    static string Toast()
    {
        UI_BuySucceed toast = Find<UI_BuySucceed>();
        return toast == null ? null : toast.CurLabel.text;
    }

    // UI_PlayerShow.OpenLeveUp opens UI_LvUp on the centre machine; LvUp raises its level and the
    // table's cost (100 gold) leaves the money on both sides.
    [Fact]
    public void LevelUpRaisesTheMachineForItsCost()
    {
        EnterCity(SignedToday);
        Find<UI_PlayerShow>().OpenLeveUp();
        EngineHost.Step(1f / 30f);
        UI_MachineItem card = UI_LvUp.LvUpMachineItem.GetComponent<UI_MachineItem>();
        Assert.Equal("Lv.1", card.Level.text);
        Assert.Equal("100", card.Money.text);

        Find<UI_LvUp>().LvUp();
        StepUntil(() => Toast() == "升级成功");
        Assert.Equal("Lv.2", card.Level.text);
        Assert.Equal("200", card.Money.text);
        Assert.Equal("900", Find<UI_City>().Money_0.text);
        Assert.Equal(2, Hero.playerData.MachineDataList[1001].Level);
        Assert.Equal(2, ServerCopy().MachineDataList[1001].Level);
        Assert.Equal(900, ServerCopy().Money[0]);
    }

    // Without the gold the server refuses: no level, no money taken.
    [Fact]
    public void LevelUpWithoutTheGoldChangesNothing()
    {
        EnterCity(p => { SignedToday(p); p.Money[0] = 50; });
        Find<UI_PlayerShow>().OpenLeveUp();
        EngineHost.Step(1f / 30f);
        Find<UI_LvUp>().LvUp();
        Wait();
        Assert.Null(Toast());
        Assert.Equal("Lv.1", UI_LvUp.LvUpMachineItem.GetComponent<UI_MachineItem>().Level.text);
        Assert.Equal("50", Find<UI_City>().Money_0.text);
        Assert.Equal(1, ServerCopy().MachineDataList[1001].Level);
        Assert.Equal(50, ServerCopy().Money[0]);
    }

    static UIToggle On()
    {
        UIToggle toggle = new GameObject("Toggle").AddComponent<UIToggle>();
        toggle.value = true;
        return toggle;
    }

    static T Row<T>(GameObject grid, int i) where T : Component
    {
        return grid.GetComponent<UIGrid>().GetChildList()[i].GetComponent<T>();
    }

    // The machine tab lists shop 20002; renting machine 1002 for 7 days costs 10 diamonds, and
    // the machine arrives and shows as owned with its time left.
    [Fact]
    public void ShopRentsAMachineWithDiamonds()
    {
        EnterCity(SignedToday);
        GameGlobal.OpenInterface("UI_Shop");
        EngineHost.Step(1f / 30f);
        UI_Shop shop = Find<UI_Shop>();
        shop.Btn_1(On());
        Assert.Equal(7, shop.Grid.GetComponent<UIGrid>().GetChildList().Count);
        Assert.Equal("已拥有", Row<UI_ShopItem>(shop.Grid, 0).IsUse.text);

        Row<UI_ShopItem>(shop.Grid, 1).Buy();
        Assert.True(shop.IsBuy.activeSelf);
        Assert.Equal("莉莉", shop.Name.text);
        Assert.Equal("10", shop.BuyNum[0].text);
        shop.BuyDay_1(On());
        shop.Buy();
        StepUntil(() => Toast() == "购买成功");
        EngineHost.Step(1f / 30f);

        Assert.Equal(90, Hero.playerData.Money[1]);
        Assert.Equal("90", shop.Money2.text);
        Assert.Equal("90", Find<UI_City>().Money_1.text);
        Assert.True(Hero.playerData.MachineDataList.ContainsKey(1002));
        UI_ShopItem row = Row<UI_ShopItem>(shop.Grid, 1);
        Assert.Equal("已拥有", row.IsUse.text);
        Assert.StartsWith("6天", row.LastTime.text);
        Assert.Equal(90, ServerCopy().Money[1]);
        Assert.True(ServerCopy().MachineDataList.ContainsKey(1002));
    }

    // Renting for more diamonds than held shows the code's message, opens the money shop and
    // sends nothing.
    [Fact]
    public void ShopWithTooFewDiamondsOpensTheMoneyShop()
    {
        EnterCity(p => { SignedToday(p); p.Money[1] = 5; });
        GameGlobal.OpenInterface("UI_Shop");
        EngineHost.Step(1f / 30f);
        UI_Shop shop = Find<UI_Shop>();
        shop.Btn_1(On());
        Row<UI_ShopItem>(shop.Grid, 1).Buy();
        shop.BuyDay_1(On());
        shop.Buy();
        Assert.Equal("钻石不足，请购买!", Toast());
        EngineHost.Step(1f / 30f);
        Assert.NotNull(Find<UI_MoneyShop>());
        Wait();
        Assert.False(Hero.playerData.MachineDataList.ContainsKey(1002));
        Assert.Equal(5, ServerCopy().Money[1]);
        Assert.False(ServerCopy().MachineDataList.ContainsKey(1002));
    }
}
