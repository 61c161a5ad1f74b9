/*
 * Shows one shop as a grid of items and starts a purchase from it. UpdateGrid clears the grid,
 * reads the entry list for GameGlobal.CommonShopIndex and adds one item for each entry whose IsRMB
 * flag matches the mode chosen by GameGlobal.IsMoney1. Each item keeps its position in the full
 * list. Buy reads GameGlobal.ShopBuyIndex as a position in that same list. The confirm panel
 * CurBuyObj is shown by CurBuy and hidden by Buy and NoBuy. Start blocks player movement and Close
 * restores it.
 */
using UnityEngine;
using System.Collections.Generic;

public class UI_MoneyShop : MonoBehaviour {

    public GameObject Grid;
    //当前购买
    public GameObject CurBuyObj;
    //商店物体
    public GameObject MonetShopItem;

    public UILabel ShopName;

	// Use this for initialization
	void Start () {
        UpdateGrid();
        UI_PlayerShow.IsCanMove = false;
	}
	
    public static int Index = -1;
    /// <summary>
    /// 关闭界面
    /// </summary>
    public void Close()
    {
        GameObject.Destroy(this.gameObject);
        UI_PlayerShow.IsCanMove = true;
    }

    /// <summary>
    /// 更新Grid
    /// </summary>
    public void UpdateGrid()
    {
        // IsMoney1 true lists only entries with IsRMB false; otherwise only IsRMB entries are
        // listed, under the other title.
        if (GameGlobal.IsMoney1)
        {
            ShopName.text = "购买金币";
            // The label's ChangeLabel, when present, is refreshed after each text change.
            if (ShopName.gameObject.GetComponent<ChangeLabel>() != null)
            {
                ShopName.gameObject.GetComponent<ChangeLabel>().UpdateText();
            }

            // Children are destroyed before the shop key check, so a missing shop leaves an empty
            // grid rather than the old items.
            NGUITools.DestroyChildren(Grid.transform);
            if (!MiteVia.ShopParser.ShopDefInfos.ContainsKey(GameGlobal.CommonShopIndex))
            {
                return;
            }
            List<MiteVia.ShopDef_MiteVia> shopData = MiteVia.ShopParser.ShopDefInfos[GameGlobal.CommonShopIndex];
            for (int i = 0; i < shopData.Count; i++)
            {
                MiteVia.ShopDef_MiteVia curShopDef = shopData[i];
                if (curShopDef.IsRMB)
                {
                    continue;
                }

                GameObject curItemObj = NGUITools.AddChild(Grid, MonetShopItem) as GameObject;
                // i is the entry's position in the full list, not in the grid, so skipped entries
                // leave gaps. For example, with entries [RMB, coin, RMB] in RMB mode, the items
                // get indexes 0 and 2.
                curItemObj.GetComponent<UI_MoneyShopItem>().Index = i;

                curItemObj.GetComponent<UI_MoneyShopItem>().UpdateItem();
            }
            // UIGrid lays out the newly added children when repositionNow is set.
            Grid.GetComponent<UIGrid>().repositionNow = true;
        }
        else
        {
            ShopName.text = "购买钻石";
            if (ShopName.gameObject.GetComponent<ChangeLabel>() != null)
            {
                ShopName.gameObject.GetComponent<ChangeLabel>().UpdateText();
            }
            
            NGUITools.DestroyChildren(Grid.transform);
            if (!MiteVia.ShopParser.ShopDefInfos.ContainsKey(GameGlobal.CommonShopIndex))
            {
                return;
            }

            List<MiteVia.ShopDef_MiteVia> shopData = MiteVia.ShopParser.ShopDefInfos[GameGlobal.CommonShopIndex];
            for (int i = 0; i < shopData.Count; i++)
            {
                MiteVia.ShopDef_MiteVia curShopDef = shopData[i];
                if (!curShopDef.IsRMB)
                {
                    continue;
                }

                GameObject curItemObj = NGUITools.AddChild(Grid, MonetShopItem) as GameObject;
                curItemObj.GetComponent<UI_MoneyShopItem>().Index = i;

                curItemObj.GetComponent<UI_MoneyShopItem>().UpdateItem();
            }
            Grid.GetComponent<UIGrid>().repositionNow = true;

        }
    }
    /// <summary>
    /// 当前购买
    /// </summary>
    public void CurBuy()
    {
        // Only shows the confirm panel; the actual purchase happens in Buy.
        CurBuyObj.SetActive(true);
    }
    /// <summary>
    /// 购买
    /// </summary>
    public void Buy()
    {
        // CommonShopIndex must already be a key of ShopDefInfos here; the check below rejects only
        // a ShopBuyIndex of -1 or one past the end of the list.
        List<MiteVia.ShopDef_MiteVia> shopData = MiteVia.ShopParser.ShopDefInfos[GameGlobal.CommonShopIndex];
        if(GameGlobal.ShopBuyIndex == -1 || GameGlobal.ShopBuyIndex >= shopData.Count)
        {
            return;
        }
        MiteVia.ShopDef_MiteVia curShopDef = shopData[GameGlobal.ShopBuyIndex];
        
        if (!curShopDef.IsRMB)
        {
            //不是RMB
            if (!MiteVia.ItemParser.ItemDefInfos.ContainsKey(curShopDef.DefId))
            {
                return;
            }
            MiteVia.ItemDef NeedItem = MiteVia.ItemParser.ItemDefInfos[curShopDef.DefId];

            // Compares Money[1] with BuyPrice[1]. On a shortfall it shows the
            // insufficient-diamonds message, rebuilds the grid and hides the confirm panel itself
            // before returning.
            if (MiteVia.Hero.playerData.Money[1] < curShopDef.BuyPrice[1])
            {
                GameGlobal.BuyCur("钻石不足，请购买!", 0.5f);
                UpdateGrid();
                CurBuyObj.SetActive(false);
                return;
            }

            GameGlobal.ShopID = GameGlobal.CommonShopIndex;
            GameGlobal.BuyItemIndex = GameGlobal.ShopBuyIndex;
            // GamePayData records BuyPrice[2] as its price, the same as in the RMB branch.
            GameGlobal.GamePayData = new PayData { ItemName = NeedItem.itemName, DefID = curShopDef.DefId, Price = curShopDef.BuyPrice[2], CurStack = curShopDef.CurStack };
            // The server request names the entry by shop index and list position, the same pair
            // just copied into ShopID and BuyItemIndex.
            Global.Send(new MiteVia.PK_Buy_MiteVia_SYN { ShopIndex = GameGlobal.CommonShopIndex, BuyItemIndex = GameGlobal.ShopBuyIndex });
        }
        else
        {
            if (!MiteVia.ItemParser.ItemDefInfos.ContainsKey(curShopDef.DefId))
            {
                return;
            }
            MiteVia.ItemDef NeedItem = MiteVia.ItemParser.ItemDefInfos[curShopDef.DefId];

            GameGlobal.ShopID = GameGlobal.CommonShopIndex;
            GameGlobal.BuyItemIndex = GameGlobal.ShopBuyIndex;
            GameGlobal.GamePayData = new PayData { ItemName = NeedItem.itemName, DefID = curShopDef.DefId, Price = curShopDef.BuyPrice[2], CurStack = curShopDef.CurStack };            
            // RMB entries send nothing to the server here; they open the UI_Czfs interface after
            // storing GamePayData.
            GameGlobal.OpenInterface("UI_Czfs");
        }


        // Reached by both purchase paths; the early returns for a bad index or unknown item leave
        // the panel as it was.
        CurBuyObj.SetActive(false);

    }
    /// <summary>
    /// 取消购买
    /// </summary>
    public void NoBuy()
    {
        CurBuyObj.SetActive(false);
    }
}
