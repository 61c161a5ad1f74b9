/*
 * Shop window that lists buyable entries for the shop chosen by three tab toggles and sends a
 * purchase request for the selected entry. Each tab handler stores a shop ID in
 * GameGlobal.ShopDefID and calls UpdateShop. UpdateShop rebuilds Grid from ShopParser's list for
 * that ID and marks entries the player already holds with their time text. The static
 * ShopItemIndex selects an entry; CurBuy fills and opens the confirm dialog, the BuyDay toggles
 * pick a price slot, and Buy checks diamonds or exchange items against that slot before sending
 * PK_Buy_MiteVia_SYN.
 */
using UnityEngine;
using Common;
using System.Collections.Generic;
using MiteVia;
using System;
using System.Linq;

public class UI_Shop : MonoBehaviour
{
    //view 语句关联
    public GameObject     ShopItemPrefab;
    /// <summary>
    /// Parent of the built shop items; UpdateShop clears it, and its child count decides whether
    /// IsHave is shown.
    /// </summary>
    public GameObject Grid;
    /// <summary>
    /// These show Money[0] and Money[1] from the player data; Money[1] is the balance Buy compares
    /// against diamond prices.
    /// </summary>
    public UILabel Money1, Money2;
    /// <summary>
    /// Confirmation dialog: CurBuy activates it, and Buy and NoBuy hide it.
    /// </summary>
    public GameObject IsBuy;
    public GameObject IsBuyLabel;
    /// <summary>
    /// Start sets its target to the origin; UpdateShop sets the target to x = 38 and enables it
    /// after each rebuild.
    /// </summary>
    public SpringPanel ShopView;
    /// <summary>
    /// Only their world x positions are used, copied into each item as Left and Right.
    /// </summary>
    public GameObject Left, Right;

    /// <summary>
    /// Activated only when a rebuild leaves the grid with no children.
    /// </summary>
    public GameObject IsHave;
    //购买
    public List<UILabel> BuyNum = new List<UILabel>();
    public List<GameObject> ImgMoneyList = new List<GameObject>();
    /// <summary>
    /// The price slot chosen by BuyDay_1..3 takes a value from 1 to 3; it stays 0 until one of
    /// those toggles turns on.
    /// </summary>
    int BuyDay;
    /// <summary>
    /// Static, so it is shared by every UI_Shop and outlives this window; -1 means nothing is
    /// selected, and CurBuy returns early on it.
    /// </summary>
    public static int ShopItemIndex = -1;
    public UILabel Name;





    void Start()
    {
        ShopView.target = new Vector3(0, 0, 0);
        RefreshMoney();
        UI_PlayerShow.IsCanMove = false;

    }


    /// <summary>
    /// 关闭
    /// </summary>
    public void Close()
    {
        Destroy(this.gameObject);
        UI_PlayerShow.IsCanMove = true;
    }



    /// <summary>
    /// 刷新金币
    /// </summary>
    public void RefreshMoney()
    {
        // A missing label on either side leaves both labels untouched.
        if (Money1 == null)
            return;
        if (Money2 == null)
            return;

        // Money must hold at least two entries; indexes 0 and 1 are read without a length check.
        if (MiteVia.Hero.playerData.Money != null)
        {

            Money1.text = MiteVia.Hero.playerData.Money[0].ToString();
        }
        if (MiteVia.Hero.playerData.Money != null)
        {
            Money2.text = MiteVia.Hero.playerData.Money[1].ToString();
        }
    }


  

    /// <summary>
    /// 更新商店列表
    /// </summary>
    public void UpdateShop()
    {
        // Children are cleared before the ID check, so an unknown ShopDefID leaves an empty grid
        // and returns before IsHave or the spring panel are updated.
        NGUITools.DestroyChildren(Grid.transform);
        if (!ShopParser.ShopDefInfos.ContainsKey(GameGlobal.ShopDefID)) return;

        List<ShopDef_MiteVia> ShopList = ShopParser.ShopDefInfos[GameGlobal.ShopDefID];
        // Each shop ID has its own build path; any other ID builds nothing but still reaches the
        // empty-list check below.
        switch (GameGlobal.ShopDefID)
        {
            case 20002://用户扩展机台
                for (int i = 0; i < ShopList.Count; i++)
                {
                    ShopDef_MiteVia machineItem = ShopList[i];

                    // An entry with no machine definition is skipped; the later entries are built.
                    if (!MachineParser.MachineDefInfos.ContainsKey(machineItem.DefId)) continue;
                    MachineDef mmMachineDef = MachineParser.MachineDefInfos[machineItem.DefId];
                    GameObject tmpGo = NGUITools.AddChild(Grid, ShopItemPrefab);
                    // i is the position in ShopList even when earlier entries were skipped, so it
                    // matches the index Buy uses rather than the child order.
                    tmpGo.GetComponent<UI_ShopItem>().ShopItemIndex = i;
                    tmpGo.GetComponent<UI_ShopItem>().Left = Left.transform.position.x;
                    tmpGo.GetComponent<UI_ShopItem>().Right = Right.transform.position.x;

                    // Ownership is looked up by machine DefID; LastTime shows GetTimeStr of the
                    // stored UseTimer.
                    if (MiteVia.Hero.playerData.MachineDataList.ContainsKey(mmMachineDef.DefID))
                    {
                        tmpGo.GetComponent<UI_ShopItem>().IsHave = true;
                        tmpGo.GetComponent<UI_ShopItem>().LastTime.text = GameGlobal.GetTimeStr(MiteVia.Hero.playerData.MachineDataList[mmMachineDef.DefID].UseTimer);
                    }

                    tmpGo.GetComponent<UI_ShopItem>().UpdateItem();
                    tmpGo.GetComponent<UI_ShopItem>().UpdateMachine();
                }

                break;
            case 20001://道具

                // mList maps each sold DefId to the UseTimer of the first owned copy found. The
                // inventory is searched first, then each machine's equip bag. The ContainsKey
                // checks keep the first match and stop Add from throwing on a duplicate key.
                Dictionary<int, DateTime> mList = new Dictionary<int, DateTime>();
                for (int i = 0; i < ShopList.Count; i++)
                {

                    if (ShopList[i].ItemType == (int)EnumItemType.ProduceItem)//判断出售的物品是道具
                    {
                        for (int j = 0; j < MiteVia.Hero.playerData.InventoryBag.items.Count; j++)
                        {
                            if (!ItemParser.ItemDefInfos.ContainsKey(MiteVia.Hero.playerData.InventoryBag.items[j].DefId)) continue;
                            if (mList.ContainsKey(MiteVia.Hero.playerData.InventoryBag.items[j].DefId)) continue;
                            if (MiteVia.Hero.playerData.InventoryBag.items[j].DefId == ShopList[i].DefId)
                            {
                                mList.Add(MiteVia.Hero.playerData.InventoryBag.items[j].DefId, MiteVia.Hero.playerData.InventoryBag.items[j].UseTimer);
                            }
                        }

                        foreach (KeyValuePair<int, MachineData> item in MiteVia.Hero.playerData.MachineDataList)
                        {

                            for (int j = 0; j < item.Value.EquipBag.items.Length; j++)
                            {

                                // EquipBag.items is an array that can hold empty slots, so null
                                // entries are passed over.
                                if (item.Value.EquipBag.items[j] == null) continue;
                                if (!ItemParser.ItemDefInfos.ContainsKey(item.Value.EquipBag.items[j].DefId)) continue;
                                if (mList.ContainsKey(item.Value.EquipBag.items[j].DefId)) continue;
                                if (item.Value.EquipBag.items[j].DefId == ShopList[i].DefId)
                                {
                                    mList.Add(item.Value.EquipBag.items[j].DefId, item.Value.EquipBag.items[j].UseTimer);
                                }
                            }

                        }
                    }
                }


                // The second pass builds one item per ProduceItem entry; entries of other item
                // types in this shop get no row.
                for (int i = 0; i < ShopList.Count; i++)
                {
                    if (ShopList[i].ItemType == (int)EnumItemType.ProduceItem)//判断出售的物品是道具
                    {

                        GameObject tmpGo = NGUITools.AddChild(Grid, ShopItemPrefab);
                        tmpGo.GetComponent<UI_ShopItem>().ShopItemIndex = i;
                        tmpGo.GetComponent<UI_ShopItem>().Left = Left.transform.position.x;
                        tmpGo.GetComponent<UI_ShopItem>().Right = Right.transform.position.x;
                        if (mList.ContainsKey(ShopList[i].DefId))
                        {
                            tmpGo.GetComponent<UI_ShopItem>().IsHave = true;
                            tmpGo.GetComponent<UI_ShopItem>().LastTime.text = GameGlobal.GetTimeStr(mList[ShopList[i].DefId]);
                        }
                        tmpGo.GetComponent<UI_ShopItem>().UpdateItemParser();
                        tmpGo.GetComponent<UI_ShopItem>().UpdateItem();
                    }
                }

                break;

            case 20004:
                // StartTime is declared outside the loop and only reassigned on a match; it is
                // read only when isHead is true for the same entry.
                DateTime StartTime;
                StartTime = new DateTime();
                for (int i = 0; i < ShopList.Count; i++)
                {
                    bool isHead = false;
                    for (int j = 0; j < MiteVia.Hero.playerData.InventoryBag.items.Count; j++)
                    {
                        if (!ItemParser.ItemDefInfos.ContainsKey(MiteVia.Hero.playerData.InventoryBag.items[j].DefId)) continue;
                        // When several owned copies share one DefId, the last one in the inventory
                        // supplies StartTime, unlike the first-match rule of shop 20001.
                        if (MiteVia.Hero.playerData.InventoryBag.items[j].DefId == ShopList[i].DefId)
                        {
                            isHead = true;
                            StartTime = MiteVia.Hero.playerData.InventoryBag.items[j].UseTimer;
                        }
                    }
                    GameObject tmpGo = NGUITools.AddChild(Grid, ShopItemPrefab);
                    tmpGo.GetComponent<UI_ShopItem>().ShopItemIndex = i;
                    tmpGo.GetComponent<UI_ShopItem>().Left = Left.transform.position.x;
                    tmpGo.GetComponent<UI_ShopItem>().Right = Right.transform.position.x;
                    if (isHead)
                    {
                        tmpGo.GetComponent<UI_ShopItem>().IsHave = true;
                        tmpGo.GetComponent<UI_ShopItem>().LastTime.text = GameGlobal.GetTimeStr(StartTime);
                    }
                    tmpGo.GetComponent<UI_ShopItem>().UpdateAddBallParser();
                    tmpGo.GetComponent<UI_ShopItem>().UpdateItem();
                }
                break;
        }

        // The empty-list indicator depends on what this rebuild added.
        if (Grid.GetComponent<UIGrid>().GetChildList().Count == 0)
        {
            IsHave.SetActive(true);
        }
        else
        {
            IsHave.SetActive(false);
        }



        Grid.GetComponent<UIGrid>().repositionNow = true;
        ShopView.target = new Vector3(38, 0, 0);
        ShopView.enabled = true;
    }

    public void  Btn_1(UIToggle obj)
    {
     
        // Toggle callbacks fire when a toggle turns on and when it turns off; returning on off
        // means only the newly selected tab rebuilds the shop. Btn_2 and Btn_3 follow the same
        // pattern.
        if (!obj.value) return;
        GameGlobal.ShopDefID = 20002;  
        UpdateShop();
    }

    public void Btn_2(UIToggle obj)
    {        

        if (!obj.value) return;
        GameGlobal.ShopDefID = 20001;
        UpdateShop();
    }

    public void Btn_3(UIToggle obj)
    {
        if (!obj.value) return;
        GameGlobal.ShopDefID = 20004;
        UpdateShop();

    }
  

    /// <summary>
    /// 购买
    /// </summary>
    public void Buy()
    {
        // The method relies on ShopItemIndex pointing into ShopList; the range check is done in
        // CurBuy before the dialog opens.
        if (!ShopParser.ShopDefInfos.ContainsKey(GameGlobal.ShopDefID)) return;

        List<ShopDef_MiteVia> ShopList = ShopParser.ShopDefInfos[GameGlobal.ShopDefID];
        ShopDef_MiteVia mShopDef = ShopList[ShopItemIndex];//当前购买的那个设备类型
        // BuyDay picks the price slot: days 1, 2 and 3 compare TimeItemCostMoney[0], [1] and [2]
        // and send TimeIndex 0, 1 and 2. Example: BuyDay 2 with a price of 30 and a Money[1] of 25
        // shows the shortage message and opens UI_MoneyShop without sending anything.
        switch (BuyDay)
        {
            case 1:
                // NeedItemDefID 0 means the price is paid from Money[1]; any other value names an
                // inventory item whose stacks are summed and compared with the same price.
                if (mShopDef.NeedItemDefID == 0)
                {
                    if (Hero.playerData.Money[1] < mShopDef.TimeItemCostMoney[0])
                    {
                        GameGlobal.BuyCur("钻石不足，请购买!", 0.5f);
                        GameGlobal.IsMoney1 = false;
                        GameGlobal.OpenInterface("UI_MoneyShop");
                        // break leaves the switch and skips the send, but IsBuy is still hidden
                        // after the switch.
                        break;
                    }
                }
                else
                {
                    int IsCount = 0;

                    // Stacks from every inventory entry with the needed DefId are added up, so a
                    // price of 5 is met by stacks of 2 and 3.
                    foreach (var Item in Hero.playerData.InventoryBag.items)
                    {
                        if (mShopDef.NeedItemDefID != Item.DefId) continue;

                        IsCount = IsCount + Item.CurStack;
                    }
                    if (IsCount < mShopDef.TimeItemCostMoney[0])
                    {
                        GameGlobal.BuyCur("兑换券不足！", 0.5f);
                        break;
                    }
                }

                // ShopID and BuyItemIndex are stored in GameGlobal next to the request, so they
                // hold the values of the last purchase sent.
                GameGlobal.ShopID = GameGlobal.ShopDefID;
                GameGlobal.BuyItemIndex = ShopItemIndex;
                PK_Buy_MiteVia_SYN mSYN = new PK_Buy_MiteVia_SYN();
                mSYN.ShopIndex = GameGlobal.ShopDefID;//类型
                mSYN.BuyItemIndex = ShopItemIndex;//购买第几个
                mSYN.TimeIndex = 0;//购买时间天数
                Global.Send(mSYN, true);

                break;
            case 2:
                if (mShopDef.NeedItemDefID == 0)
                {

                    if (Hero.playerData.Money[1] < mShopDef.TimeItemCostMoney[1])
                    {
                        GameGlobal.BuyCur("钻石不足，请购买!", 0.5f);
                        GameGlobal.IsMoney1 = false;
                        GameGlobal.OpenInterface("UI_MoneyShop");
                        break;
                    }
                }
                else
                {
                    int IsCount = 0;

                    foreach (var Item in Hero.playerData.InventoryBag.items)
                    {
                        if (mShopDef.NeedItemDefID != Item.DefId) continue;
                        IsCount = IsCount + Item.CurStack;
                    }
                    if (IsCount < mShopDef.TimeItemCostMoney[1])
                    {
                        GameGlobal.BuyCur("兑换券不足！", 0.5f);
                        break;
                    }
                }

                GameGlobal.ShopID = GameGlobal.ShopDefID;
                GameGlobal.BuyItemIndex = ShopItemIndex;
                PK_Buy_MiteVia_SYN mSYN_2 = new PK_Buy_MiteVia_SYN();
                mSYN_2.ShopIndex = GameGlobal.ShopDefID;//类型
                mSYN_2.BuyItemIndex = ShopItemIndex;//购买第几个
                mSYN_2.TimeIndex = 1;//购买时间天数
                Global.Send(mSYN_2, true);

                break;
            case 3:
                if (mShopDef.NeedItemDefID == 0)
                {
                    if (Hero.playerData.Money[1] < mShopDef.TimeItemCostMoney[2])
                    {
                        GameGlobal.BuyCur("钻石不足，请购买!", 0.5f);
                        GameGlobal.IsMoney1 = false;
                        GameGlobal.OpenInterface("UI_MoneyShop");
                        break;
                    }
                }
                else
                {
                    int IsCount = 0;

                    foreach (var Item in Hero.playerData.InventoryBag.items)
                    {
                        if (mShopDef.NeedItemDefID != Item.DefId) continue;
                        IsCount = IsCount + Item.CurStack;
                    }

                    if (IsCount < mShopDef.TimeItemCostMoney[2])
                    {
                        GameGlobal.BuyCur("兑换券不足！", 0.5f);
                        break;
                    }
                }

                GameGlobal.ShopID = GameGlobal.ShopDefID;
                GameGlobal.BuyItemIndex = ShopItemIndex;
                PK_Buy_MiteVia_SYN mSYN_3 = new PK_Buy_MiteVia_SYN();
                mSYN_3.ShopIndex = GameGlobal.ShopDefID;//类型
                mSYN_3.BuyItemIndex = ShopItemIndex;//购买第几个
                mSYN_3.TimeIndex = 2;//购买时间天数
                Global.Send(mSYN_3, true);

                break;

            // Reached when no period toggle was chosen; checks and buys the first price slot.
            default:
                if (mShopDef.NeedItemDefID == 0)
                {
                    if (Hero.playerData.Money[1] < mShopDef.TimeItemCostMoney[0])
                    {
                        GameGlobal.BuyCur("钻石不足，请购买!", 0.5f);
                        GameGlobal.IsMoney1 = false;
                        GameGlobal.OpenInterface("UI_MoneyShop");
                        break;
                    }
                }
                else
                {
                    int IsCount = 0;

                    foreach (var Item in Hero.playerData.InventoryBag.items)
                    {
                        if (mShopDef.NeedItemDefID != Item.DefId) continue;
                        IsCount = IsCount + Item.CurStack;
                    }

                    if (IsCount < mShopDef.TimeItemCostMoney[0])
                    {
                        GameGlobal.BuyCur("兑换券不足！", 0.5f);
                        break;
                    }
                }

                GameGlobal.ShopID = GameGlobal.ShopDefID;
                GameGlobal.BuyItemIndex = ShopItemIndex;
                PK_Buy_MiteVia_SYN mSYN_4 = new PK_Buy_MiteVia_SYN();
                mSYN_4.ShopIndex = GameGlobal.ShopDefID;//类型
                mSYN_4.BuyItemIndex = ShopItemIndex;//购买第几个
                mSYN_4.TimeIndex = 0;//购买时间天数
                Global.Send(mSYN_4, true);
                break;
        }

        // Hidden on every path, whether the request was sent or a shortage stopped it.
        IsBuy.SetActive(false);

    }



   //不购买
    public void NoBuy()
    {
        IsBuy.SetActive(false);
    }

    public void CurBuy()
    {
        if (!ShopParser.ShopDefInfos.ContainsKey(GameGlobal.ShopDefID)) return;

        List<ShopDef_MiteVia> ShopList = ShopParser.ShopDefInfos[GameGlobal.ShopDefID];
        // Nothing opens when the static index is -1 or points past the end of this shop's list.
        if (ShopItemIndex == -1 || ShopItemIndex >= ShopList.Count) return;
        ShopDef_MiteVia mShopDef = ShopList[ShopItemIndex];//当前购买的那个设备类型
        // Machine names are checked after item names, so a DefId present in both tables shows the
        // machine name; a DefId in neither leaves Name with its previous text.
        if (ItemParser.ItemDefInfos.ContainsKey(mShopDef.DefId))
        {
            Name.text = ItemParser.ItemDefInfos[mShopDef.DefId].itemName;
        }
        if (MachineParser.MachineDefInfos.ContainsKey(mShopDef.DefId))
        {
            Name.text = MachineParser.MachineDefInfos[mShopDef.DefId].Name;
        }

        BuyNum[0].text = mShopDef.TimeItemCostMoney[0].ToString();
        BuyNum[1].text = mShopDef.TimeItemCostMoney[1].ToString();
        BuyNum[2].text = mShopDef.TimeItemCostMoney[2].ToString();
        // All three slots share one currency icon: Money_2 for a diamond price, otherwise the
        // needed item's image, which must exist in ItemDefInfos.
        if (mShopDef.NeedItemDefID == 0)
        {
            GameGlobal.SetItemIcon(ImgMoneyList[0], "Money_2");
            GameGlobal.SetItemIcon(ImgMoneyList[1], "Money_2");
            GameGlobal.SetItemIcon(ImgMoneyList[2], "Money_2");
        }
        else
        {
            GameGlobal.SetItemIcon(ImgMoneyList[0], ItemParser.ItemDefInfos[mShopDef.NeedItemDefID].ImageName);
            GameGlobal.SetItemIcon(ImgMoneyList[1], ItemParser.ItemDefInfos[mShopDef.NeedItemDefID].ImageName);
            GameGlobal.SetItemIcon(ImgMoneyList[2], ItemParser.ItemDefInfos[mShopDef.NeedItemDefID].ImageName);
        }

        // The dialog opens only after the labels and icons are filled.
        IsBuy.SetActive(true);


    }

    /// <summary>
    /// These only set GameGlobal.IsMoney1; Buy also clears it before opening UI_MoneyShop.
    /// </summary>
    public void IsMoney()
    {
        GameGlobal.IsMoney1 = true;
    }
    public void NoMoney()
    {
        GameGlobal.IsMoney1 = false;
    }

    /// <summary>
    /// BuyDay keeps the value of the last toggle turned on and is not reset by CurBuy or Buy, so it
    /// carries over between purchases in this window.
    /// </summary>
    public void BuyDay_1(UIToggle obj)
    {
        if (!obj.value) return;
        BuyDay = 1;
    }
    public void BuyDay_2(UIToggle obj)
    {
        if (!obj.value) return;
        BuyDay = 2;
    }

    public void BuyDay_3(UIToggle obj)
    {
        if (!obj.value) return;
        BuyDay = 3;
    }

}
