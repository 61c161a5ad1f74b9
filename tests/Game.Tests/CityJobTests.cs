using System;
using System.Threading;
using Common;
using MiteVia;
using UnityEngine;
using Xunit;
using static GameReset;

/// <summary>The City jobs, for a player registered through the Login scene, against the server
/// stand-in in this process.</summary>
public class CityJobTests : IDisposable
{
    public CityJobTests()
    {
        GameReset.Run();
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
        LogInAgain();
    }

    static void LogInAgain()
    {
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
        UI_BuySucceed[] toasts = UnityEngine.Object.FindObjectsOfType<UI_BuySucceed>();
        return toasts.Length == 0 ? null : toasts[toasts.Length - 1].CurLabel.text;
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

    // A ball skin (shop 20004) rented with no period chosen is rented for the first, 7 days, and
    // lasts that long: on the next login its row shows the time left.
    [Fact]
    public void ShopRentsABallSkinForSevenDays()
    {
        EnterCity(SignedToday);
        GameGlobal.OpenInterface("UI_Shop");
        EngineHost.Step(1f / 30f);
        UI_Shop shop = Find<UI_Shop>();
        shop.Btn_3(On());
        Row<UI_ShopItem>(shop.Grid, 0).Buy();
        shop.Buy();
        StepUntil(() => Toast() == "购买成功");
        Assert.Equal(70, ServerCopy().Money[1]);

        LogInAgain();
        GameGlobal.OpenInterface("UI_Shop");
        EngineHost.Step(1f / 30f);
        shop = Find<UI_Shop>();
        shop.Btn_3(On());
        Assert.StartsWith("6天", Row<UI_ShopItem>(shop.Grid, 0).LastTime.text);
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

    static int Count(GameObject grid)
    {
        return grid.GetComponent<UIGrid>().GetChildList().Count;
    }

    // The gold tab lists shop 20003's diamond-priced rows, 1000 gold for 10 diamonds and 5000 for
    // 45: 45 diamonds buy 5000 gold through the server; with 5 diamonds left, the 10-diamond row
    // shows the code's message and sends nothing.
    [Fact]
    public void MoneyShopTurnsDiamondsIntoGold()
    {
        EnterCity(p => { SignedToday(p); p.Money[1] = 50; });
        Find<UI_City>().IsMoney();
        GameGlobal.OpenInterface("UI_MoneyShop");
        EngineHost.Step(1f / 30f);
        UI_MoneyShop shop = Find<UI_MoneyShop>();
        Assert.Equal("购买金币", shop.ShopName.text);
        Assert.Equal(2, Count(shop.Grid));
        Assert.Equal("45", Row<UI_MoneyShopItem>(shop.Grid, 1).Rmb.text);
        Assert.Equal("5000", Row<UI_MoneyShopItem>(shop.Grid, 1).ObjNum.text);
        Assert.Equal("1000", Row<UI_MoneyShopItem>(shop.Grid, 0).ObjNum.text);

        Row<UI_MoneyShopItem>(shop.Grid, 1).Buy();
        Assert.True(shop.CurBuyObj.activeSelf);
        shop.Buy();
        StepUntil(() => Toast() == "购买成功");
        StepUntil(() => Hero.playerData.Money[0] == 6000);
        Assert.Equal(5, Hero.playerData.Money[1]);
        Assert.Equal("6000", Find<UI_City>().Money_0.text);
        Assert.Equal(6000, ServerCopy().Money[0]);
        Assert.Equal(5, ServerCopy().Money[1]);

        Row<UI_MoneyShopItem>(shop.Grid, 0).Buy();
        shop.Buy();
        Assert.Equal("钻石不足，请购买!", Toast());
        Wait();
        Assert.Equal(6000, ServerCopy().Money[0]);
        Assert.Equal(5, Hero.playerData.Money[1]);
    }

    // The diamond tab lists the real-money rows; one goes to the top-up screen, whose billing
    // (AnySDK, Unity IAP) answers unpaid. A product the test marks paid takes the code's success
    // path, which completes the purchase and credits nothing, as the code never tells the server.
    [Fact]
    public void RealMoneyRowGoesToUnpaidBilling()
    {
        EnterCity(SignedToday);
        Find<UI_City>().NoMoney();
        GameGlobal.OpenInterface("UI_MoneyShop");
        EngineHost.Step(1f / 30f);
        UI_MoneyShop shop = Find<UI_MoneyShop>();
        Assert.Equal("购买钻石", shop.ShopName.text);
        Assert.Equal(2, Count(shop.Grid));
        Assert.Equal("6", Row<UI_MoneyShopItem>(shop.Grid, 0).Rmb.text);
        Row<UI_MoneyShopItem>(shop.Grid, 0).Buy();
        shop.Buy();
        EngineHost.Step(1f / 30f);
        Assert.Equal(6, GameGlobal.GamePayData.Price);

        System.IO.StringWriter log = new System.IO.StringWriter();
        System.IO.TextWriter console = Console.Out;
        Console.SetOut(log);
        try
        {
            Find<UI_Pay>().OnClick();
            Find<MyStoreClass>().PurchaseCurrency();
            UnityEngine.Purchasing.UnityPurchasing.MarkPaid("3");
            Find<MyStoreClass>().PurchaseCurrency();
            Wait();
        }
        finally
        {
            Console.SetOut(console);
        }
        Assert.Contains("AnySDK pay 20001: kPayFail", log.ToString());
        Assert.Contains("Purchase of 3 failed", log.ToString());
        Assert.Contains("Purchased 3 coins", log.ToString());
        Assert.Equal(100, Hero.playerData.Money[1]);
        Assert.Equal(100, ServerCopy().Money[1]);
    }

    static UI_BagItem Cell(UI_Bag bag, int itemDefId)
    {
        foreach (Transform t in bag.Grid.transform)
        {
            UI_BagItem cell = t.GetComponent<UI_BagItem>();
            if (itemDefId == 0 ? cell.BagItemIndex == -1
                : cell.BagItemIndex != -1 && Hero.playerData.InventoryBag.items[cell.BagItemIndex].DefId == itemDefId)
                return cell;
        }
        return null;
    }

    // UI_Bag builds a cell an item; sunglasses go on the used machine's eye slot and come off
    // again, a gold bag is used up one at a time by the server, a ball skin is picked.
    [Fact]
    public void BagEquipsUsesAndPicksASkin()
    {
        EnterCity(p =>
        {
            SignedToday(p);
            p.InventoryBag.AddItem(10002, 1);
            p.InventoryBag.AddItem(20000, 3);
            p.InventoryBag.AddItem(30001, 1);
        });
        GameGlobal.OpenInterface("UI_Bag");
        for (int i = 0; i < 15; i++) EngineHost.Step(1f / 30f); // its viewer shows the machines after 0.4 s
        UI_Bag bag = Find<UI_Bag>();
        Assert.Equal(3 + 15, bag.Grid.transform.childCount);

        Cell(bag, 10002).gameObject.SendMessage("OnClick", SendMessageOptions.RequireReceiver);
        Assert.Equal("墨镜", bag.Name.text);
        bag.UseItem();
        Assert.Equal("Item_10002", bag.Item_EyeSlot.GetComponent<UITexture>().mainTexture.name);
        Assert.False(Hero.playerData.InventoryBag.IsHave(10002));
        StepUntil(() => ServerCopy().MachineDataList[1001].EquipBag.items[1] != null);
        Assert.Equal(10002, Hero.playerData.MachineDataList[1001].EquipBag.items[1].DefId);

        bag.EyeSlot();
        Assert.Null(bag.Item_EyeSlot.GetComponent<UITexture>().mainTexture);
        StepUntil(() => ServerCopy().MachineDataList[1001].EquipBag.items[1] == null);
        Assert.True(Hero.playerData.InventoryBag.IsHave(10002));

        Cell(bag, 20000).gameObject.SendMessage("OnClick", SendMessageOptions.RequireReceiver);
        bag.UseItem();
        StepUntil(() => Hero.playerData.InventoryBag.GetItemNum(20000) == 2);
        Assert.Equal("2", Cell(bag, 20000).CurStack.text);
        Assert.Equal(2, ServerCopy().InventoryBag.GetItemNum(20000));

        Cell(bag, 30001).gameObject.SendMessage("OnClick", SendMessageOptions.RequireReceiver);
        bag.UseItem();
        Assert.Equal("Apple", PlayerPrefs.GetString("UseAddBallId" + Hero.playerData._id));
        Assert.Equal("已装备", Cell(bag, 30001).UseAddBall.text);

        // An empty cell, then an empty slot: nothing is used, nothing taken off.
        Cell(bag, 0).gameObject.SendMessage("OnClick", SendMessageOptions.RequireReceiver);
        bag.UseItem();
        bag.EyeSlot();
        Wait();
        Assert.Equal(2, ServerCopy().InventoryBag.GetItemNum(20000));
        Assert.Equal(3, Hero.playerData.InventoryBag.items.Count);

        bag.Close();
        EngineHost.Step(1f / 30f);
        Assert.Null(Find<UI_Bag>());
    }

    // The bag's machine viewer swipes to the other owned machine and chooses it; its buy dialog
    // shows the machine's price, and buying one already owned is refused by the server.
    [Fact]
    public void BagViewerChoosesAMachine()
    {
        EnterCity(p => { SignedToday(p); p.MachineDataList[1002] = GameServer.BagHandlers.NewMachine(1002); });
        GameGlobal.OpenInterface("UI_Bag");
        for (int i = 0; i < 15; i++) EngineHost.Step(1f / 30f);
        UI_BagShow show = Find<UI_Bag>().BagShow;
        Assert.Equal(2, show.PlayerList.Count);

        show.NewPos(true);
        show.EditMachine();
        StepUntil(() => Hero.playerData.UseMachineDefID == 1002);
        Assert.Equal(1002, ServerCopy().UseMachineDefID);
        Assert.Equal("永久", show.LastTime.text);
        Assert.False(show.Button.activeSelf);

        show.UIIsBuy();
        Assert.Equal("莉莉", show.MachineName.text);
        Assert.Equal("500", show.MachineMoney.text);
        show.Buy();
        Wait();
        Assert.False(show.IsBuyUI.activeSelf);
        Assert.Null(Toast());
        Assert.Equal(1000, ServerCopy().Money[0]);
    }

    // UI_Skill lists the skills of shop 20001; buying 护盾 costs 100 gold, putting it in a quick
    // slot and clearing the slot are confirmed by the server; a skill priced beyond the diamonds
    // held shows the code's message and opens the money shop.
    [Fact]
    public void SkillsAreBoughtAndSlotted()
    {
        EnterCity(SignedToday);
        GameGlobal.OpenInterface("UI_Skill");
        EngineHost.Step(1f / 30f);
        UI_Skill skills = Find<UI_Skill>();
        Assert.Equal(9, skills.SkillGrid.transform.childCount);
        UI_SkillItem shield = skills.SkillGrid.transform.Find("40001").GetComponent<UI_SkillItem>();

        shield.IsBuy();
        Assert.Equal("是否要用100金币购买", skills.IsBuyLabel.GetComponent<UILabel>().text);
        skills.Buy();
        StepUntil(() => Toast() == "购买成功");
        StepUntil(() => Hero.playerData.Money[0] == 900);
        Assert.True(Hero.playerData.SkillBag.IsHave(40001));
        Assert.True(shield.EquipSkillButton.activeSelf);
        Assert.True(ServerCopy().SkillBag.IsHave(40001));
        Assert.Equal(900, ServerCopy().Money[0]);

        shield.EditSkill();
        StepUntil(() => Hero.playerData.QuickSkillBag[0] == 0);
        Assert.Equal("Skill_40001", skills.EquipSkilllist[0].GetComponent<UITexture>().mainTexture.name);
        Assert.Equal(0, ServerCopy().QuickSkillBag[0]);
        skills.DeleteQuickSkill_0();
        StepUntil(() => Hero.playerData.QuickSkillBag[0] == -1);
        Assert.Null(skills.EquipSkilllist[0].GetComponent<UITexture>().mainTexture);
        Assert.Equal(-1, ServerCopy().QuickSkillBag[0]);

        skills.SkillGrid.transform.Find("40009").GetComponent<UI_SkillItem>().IsBuy();
        skills.Buy();
        Assert.Equal("钻石不足，请购买!", Toast());
        EngineHost.Step(1f / 30f);
        Assert.NotNull(Find<UI_MoneyShop>());
        Wait();
        Assert.False(ServerCopy().SkillBag.IsHave(40009));
        Assert.Equal(100, Hero.playerData.Money[1]);
    }

    // Entering City links to the TCP channel (heartbeats from ThreadHelper keep it); the online
    // state goes out over HTTP every 60 s; a dropped link opens UI_Link, which reconnects, and the
    // reconnect asks for a round left meanwhile (the player's battle link, a peer here, sits in a
    // round with another player; the reconnect's SetUserID takes it out, CheckDropLine follows).
    [Fact]
    public void CityKeepsTheLinkAndPresence()
    {
        EnterCity(SignedToday);
        StepUntil(() => WebSocketClient.Link.Connected && Bound() != null);
        Assert.Equal(Hero.playerData.PlayerName, Bound().PlayerName);
        DateTime beat = Bound().LastHeart;
        Thread.Sleep(20);
        StepUntil(() => Bound().LastHeart > beat);
        DateTime seen;
        lock (GameServer.State.Lock) seen = GameServer.State.LastSeen[1];
        Thread.Sleep(20);
        for (int i = 0; i < 61 * 30; i++) EngineHost.Step(1f / 30f);
        StepUntil(() => { lock (GameServer.State.Lock) return GameServer.State.LastSeen[1] > seen; });

        Bound().Socket.Close();
        StepUntil(() => GameObject.Find("UI_Link") != null);
        Peer other = new Peer(2), battle = new Peer(1);
        other.AskJoin();
        other.Take<FPS.PK_FPS_BattleCreate_ACK>();
        battle.AskJoin();
        battle.Take<FPS.PK_FPS_JoinRoomRand_CMD>();
        StepUntil(() => GameObject.Find("UI_Link") == null);
        Assert.True(WebSocketClient.Link.Connected);
        StepUntil(() => Find<UI_Confirm>() != null);
        Assert.Equal("你所进行游戏并没有结束,是否继续游戏?", Find<UI_Confirm>().ConfirmTxt.text);
        GC.KeepAlive(other);
    }

    /// <summary>The server's link bound to the player by its SetUserID.</summary>
    internal static GameServer.TcpLink Bound()
    {
        System.Reflection.FieldInfo f = typeof(GameServer.TcpChannel).GetField("users", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
        GameServer.TcpLink link;
        ((System.Collections.Generic.Dictionary<int, GameServer.TcpLink>)f.GetValue(null)).TryGetValue(1, out link);
        return link;
    }

    /// <summary>The game closed while its round went on (the link drops with it); the player
    /// starts it again and logs in to City.</summary>
    static UI_Confirm Resume()
    {
        GameReset.Run();
        LogInAgain();
        StepUntil(() => Find<UI_Confirm>() != null);
        return Find<UI_Confirm>();
    }

    // A player whose game closed mid-round while another stayed on is asked back on entering
    // City (CheckDropLine after SetUserID); no stays in City, yes goes back as the code does:
    // to the online PVE on Battle_PVP_1.
    [Fact]
    public void LeftRunningRoundIsOfferedOnEnteringCity()
    {
        EnterCity(SignedToday);
        BattleJobTests.EnterPVP();
        Peer other = new Peer(2);
        other.Join();
        UI_Confirm ask = Resume();
        Assert.Equal("你所进行游戏并没有结束,是否继续游戏?", ask.ConfirmTxt.text);
        Assert.Equal("继续", ask.YesButton.text);
        Assert.Equal("退出", ask.NoButton.text);

        ask.OnClickCancel();
        Wait();
        Assert.Null(Find<UI_Confirm>());
        Assert.Equal("City", Application.loadedLevelName);

        BattleJobTests.EnterPVP();
        Resume().OnClickOK();
        StepUntil(() => Application.loadedLevelName == "Battle_PVP_1" && GameGlobal.curPlayerObj != null);
        Assert.Equal("MiteVia_OnLinePVE", GameGlobal.SceneName);
        lock (GameServer.State.Lock) Assert.Equal("MiteVia_OnLinePVE_Chinese", BattleJobTests.ServerRoom().Data.RoomCreateType);
        GC.KeepAlive(other);
    }
}
