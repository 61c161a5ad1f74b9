/*
 * Sends server packets through the client's receive dispatch and checks the resulting bag and
 * machine data on Hero.playerData. The constructor resets the engine, reloads every table,
 * registers the receive functions and gives Hero a new PlayerData. Each test therefore starts with
 * an empty player and unmodified tables, which matters because one test edits an item row in
 * place.
 */
using Common;
using MiteVia;
using Newtonsoft.Json;
using UnityEngine;
using Xunit;

public class GameScriptTests
{
    public GameScriptTests()
    {
        EngineHost.Reset();
        ConfigParser.LoadAll();
        Game_RecvState.RegRecvFuncs();
        Hero.playerData = new PlayerData();
    }

    static void Recv(EServerOrder order, IUserPacket packet)
    {
        // The packet is wrapped the way the receive path takes it: the order cast to short as the
        // type, and the packet serialized to JSON as the body.
        Game_RecvState.OnRecvPacket(new PK_JsonPack { type = (short)order, JsonStr = JsonConvert.SerializeObject(packet) });
    }

    // Given items stack into the bag by the item table's MaxStack.
    [Fact]
    public void ItemGiveAddsTheItemsToTheBag()
    {
        PK_ItemGive_MiteVia_CMD give = new PK_ItemGive_MiteVia_CMD();
        give.ItemList.Add(new ItemData { DefId = 20000, CurStack = 5 });
        give.ItemList.Add(new ItemData { DefId = 10002, CurStack = 1 });
        Recv(EServerOrder.ItemGive_MiteVia_CMD, give);
        // The second packet carries only the 5 units of 20000. That makes 10 in total, which must
        // still fit in one bag entry next to 10002, so the expected count is 2 entries.
        give.ItemList.RemoveAt(1);
        Recv(EServerOrder.ItemGive_MiteVia_CMD, give);

        Assert.Equal(10, Hero.playerData.InventoryBag.GetItemNum(20000));
        Assert.Equal(2, Hero.playerData.InventoryBag.items.Count);
        Assert.True(Hero.playerData.InventoryBag.IsHave(10002));

        // An item whose table MaxStack is 0 does not stack: each unit is an item of its own.
        ItemParser.ItemDefInfos[20000].MaxStack = 0;
        Recv(EServerOrder.ItemGive_MiteVia_CMD, give);
        Assert.Equal(15, Hero.playerData.InventoryBag.GetItemNum(20000));
        // The 5 new units become 5 separate entries: the earlier 2 entries plus 5 makes 7, and the
        // unit total goes from 10 to 15.
        Assert.Equal(7, Hero.playerData.InventoryBag.items.Count);
    }

    [Fact]
    public void GivePlayerAddsTheMachine()
    {
        PK_GivePlayer_MiteVia_CMD give = new PK_GivePlayer_MiteVia_CMD();
        give.newMachineData.MachineDefID = 1003;
        give.newMachineData.Level = 2;
        Recv(EServerOrder.GivePlayer_MiteVia_CMD, give);

        Assert.Equal(2, Hero.playerData.MachineDataList[1003].Level);
    }

    // The bag's three-argument form equips into the item's own slot; an unequippable item fails.
    [Fact]
    public void EquipItemPutsABagItemOnTheUsedMachine()
    {
        PlayerData player = Hero.playerData;
        player.UseMachineDefID = 1001;
        player.MachineDataList[1001] = new MachineData { MachineDefID = 1001 };
        player.InventoryBag.AddItem(20000, 1);
        player.InventoryBag.AddItem(10002, 1);

        // Bag index 0 holds 20000, which must fail to equip. Index 1 holds 10002, which must land
        // in the Eye slot of machine 1001 and leave a single item in the bag.
        Assert.False(MiteVia.GlobalFunc.EquipItem(player, player.UseMachineDefID, 0));
        Assert.True(MiteVia.GlobalFunc.EquipItem(player, player.UseMachineDefID, 1));

        Assert.Equal(10002, player.MachineDataList[1001].EquipBag.items[(int)EquipPos.Eye].DefId);
        Assert.Single(player.InventoryBag.items);
    }
}
