/*---------------------------- 积分商店子物体 ------------------*/
using UnityEngine;
using System.Collections.Generic;
using Common;

using MiteVia;


public class UI_MoneyShopItem : MonoBehaviour {
    public int Index = -1;
    public UILabel ObjNum;
    public GameObject Image_0;
    public GameObject Image_1;
    public GameObject Money;
    public UILabel Rmb;
    void Start() {

    }

    public void UpdateItem() {
        // Returns without touching the UI when the shop table has no list under key 20003, so
        // icons and labels keep their previous contents.
        if (!ShopParser.ShopDefInfos.ContainsKey(20003))
            return;
        var ShopDefInfos = ShopParser.ShopDefInfos[20003];
        // Index stays -1 until assigned; only values from 0 to Count-1 get past this check.
        if (Index == -1 || Index >= ShopDefInfos.Count)
            return;
        var ShopDefInfo = ShopDefInfos[Index];
        if (!ItemParser.ItemDefInfos.ContainsKey(ShopDefInfos[Index].DefId))
            return;
        var ItemDefInfo = ItemParser.ItemDefInfos[ShopDefInfos[Index].DefId];
        GameGlobal.SetItemIcon(Image_1, ItemDefInfo.ImageName);
        GameGlobal.SetItemIcon(Image_0, ItemDefInfo.ImageName);
        if (ShopDefInfo.IsRMB) {
            Rmb.text = ((ShopDef)ShopDefInfos[Index]).BuyPrice[2].ToString();
            // A zero second price falls back to the first: BuyPrice {5, 0, 30} shows 5 here and 30
            // in Rmb.
            ObjNum.text = (((ShopDef)ShopDefInfos[Index]).BuyPrice[1] == 0 ? ((ShopDef)ShopDefInfos[Index]).BuyPrice[0] : ((ShopDef)ShopDefInfos[Index]).BuyPrice[1]).ToString();
            GameGlobal.SetItemIcon(Money, "RMB");
        }
        else {
            // Non-RMB entries read only the first two prices.
            Rmb.text = ((ShopDef)ShopDefInfos[Index]).BuyPrice[1].ToString();
            ObjNum.text = ((ShopDef)ShopDefInfos[Index]).BuyPrice[0].ToString();
            GameGlobal.SetItemIcon(Money, "Money_2");
        }
    }

    public void Buy() {
        // The shared static Index is set before the call, so it already holds this item's index
        // when CurBuy runs.
        UI_MoneyShop.Index = Index;
        FindObjectOfType<UI_MoneyShop>().CurBuy();
    }
}
