/*
 * Drives one entry of a shop list. Every public update method first resolves the entry as
 * ShopParser.ShopDefInfos[GameGlobal.ShopDefID][ShopItemIndex], and quietly returns when the shop
 * id is absent, the index is -1 or past the list end, or the referenced definition is missing.
 * UpdateItem fills the price and icons. UpdateMachine, UpdateItemParser and UpdateAddBallParser
 * clear the three preview containers and spawn one 3D preview, and IsHaveMachine toggles the owned
 * marker. LateUpdate shows the spawned preview and the shared Shadow only while its world x lies
 * between Left and Right, and Buy either reports ownership or hands the index to UI_Shop.
 */
using UnityEngine;
using MiteVia;
using System.Collections.Generic;
using Common;

public class UI_ShopItem : MonoBehaviour
{
    /// <summary>
    /// Shown by IsHaveMachine when the player's MachineDataList contains the resolved machine's
    /// DefID, and hidden otherwise.
    /// </summary>
    public GameObject HaveMachine;

    public UILabel Name;              //物品名称
    public UILabel Moneynumber;    //金额
    public GameObject ImgMoney;    //货币图标
    public GameObject ImgItem;      //物品图标
    public GameObject ShopIcon;     //道具图标
    public UILabel Name2;              //物品名称

    /// <summary>
    /// World x bounds used by LateUpdate; a preview is visible only when Left &lt;= x &lt;= Right.
    /// </summary>
    public float Left;
    public float Right;

    /// <summary>
    /// Last machine preview spawned by UpdateMachine; LateUpdate reads it every frame.
    /// </summary>
    private GameObject Player;
    public Transform PlayerTran;    //角色容器
    public Transform AddBallPos;
    public GameObject Shadow;
    
    /// <summary>
    /// Last item or add-ball preview spawned by UpdateItemParser or UpdateAddBallParser, also
    /// checked by LateUpdate.
    /// </summary>
    private GameObject Item;
    public GameObject ItemPos;  //道具容器

    public UILabel IsUse;
    /// <summary>
    /// Position of this entry in the current shop's list; -1 means unset and makes every update
    /// method return early.
    /// </summary>
    public int ShopItemIndex = -1;
    /// <summary>
    /// When true, UpdateItem hides the price widgets and Buy only shows an already-owned message.
    /// </summary>
    public bool IsHave = false;
    public UILabel LastTime;

    public void UpdateItem()
    {
        if (!ShopParser.ShopDefInfos.ContainsKey(GameGlobal.ShopDefID))
        {
            return;
        }
        // Ownership hides the price, currency and item icons and writes "owned" into IsUse, but
        // the method goes on, so the names and shop icon are still filled in below.
        if (IsHave)
        {
            Moneynumber.gameObject.SetActive(false);
            ImgItem.gameObject.SetActive(false);
            ImgMoney.gameObject.SetActive(false);
            IsUse.text = "已拥有";
        }
        List<ShopDef_MiteVia> shopItemList = ShopParser.ShopDefInfos[GameGlobal.ShopDefID];
        if (ShopItemIndex == -1 || ShopItemIndex >= shopItemList.Count)
        {
            return;
        }
        ShopDef_MiteVia item = shopItemList[ShopItemIndex];

        // Only the first TimeItemCostMoney entry is shown, prefixed with "x"; a cost of 500 reads
        // "x500".
        Moneynumber.text = "x" + item.TimeItemCostMoney[0];
        // A NeedItemDefID of 0 means the price is paid in the currency shown by the Money_2 icon.
        // Otherwise the icon is the required item's image from ItemParser.ItemDefInfos, and the
        // unused texture is cleared so only one cost icon shows.
        if (item.NeedItemDefID == 0)
        {
            ImgItem.GetComponent<UITexture>().mainTexture =null;
            GameGlobal.SetItemIcon(ImgMoney, "Money_2");
        }
        else
        {
            ImgMoney.GetComponent<UITexture>().mainTexture = null;
            GameGlobal.SetItemIcon(ImgItem, ItemParser.ItemDefInfos[item.NeedItemDefID].ImageName);
        }

        // The price has already been drawn at this point, so a missing item definition leaves the
        // name labels and shop icon unchanged.
        if (!ItemParser.ItemDefInfos.ContainsKey(item.DefId))
        {
            return;
        }
        ItemDef itemDef = ItemParser.ItemDefInfos[item.DefId];

        Name.text = itemDef.itemName;
        Name2.text = itemDef.itemName;
        // ChangeLabel is optional on either label; when present, its UpdateText is called after
        // the new name has been assigned.
        ChangeLabel cl = Name.GetComponent<ChangeLabel>();
        ChangeLabel cl2 = Name2.GetComponent<ChangeLabel>();
        if (cl != null)
        {
            cl.UpdateText();
        }
        if (cl2 != null)
        {
            cl2.UpdateText();
        }
        GameGlobal.SetItemIcon(ShopIcon, itemDef.ImageName); 
    }

    public void UpdateMachine()
    {
        if (!ShopParser.ShopDefInfos.ContainsKey(GameGlobal.ShopDefID))
        {
            return;
        }
        List<ShopDef_MiteVia> shopItemList = ShopParser.ShopDefInfos[GameGlobal.ShopDefID];
        if (ShopItemIndex == -1 || ShopItemIndex >= shopItemList.Count)
		{
			return;
		}
		ShopDef_MiteVia item = shopItemList[ShopItemIndex];

        if (!MachineParser.MachineDefInfos.ContainsKey(item.DefId))
		{
			return;
		}
		MachineDef machine = MachineParser.MachineDefInfos[item.DefId];

		Name.text = machine.Name;
        Name2.text = machine.Name;
        ChangeLabel cl = Name.GetComponent<ChangeLabel>();
        ChangeLabel cl2 = Name2.GetComponent<ChangeLabel>();
        if (cl != null)
        {
            cl.UpdateText();
        }
        if (cl2 != null)
        {
            cl2.UpdateText();
        }
		// All three preview containers are emptied before spawning, so each entry holds at most
		// one preview, whichever update method ran last.
		NGUITools.DestroyChildren(ItemPos.transform);
        NGUITools.DestroyChildren(PlayerTran.transform);
        NGUITools.DestroyChildren(AddBallPos.transform);  
        // The machine prefab is loaded by name from a Resources folder, and its CapsuleCollider,
        // if any, is removed before it is bound under PlayerTran.
        Player = (GameObject)GameObject.Instantiate(Resources.Load(machine.PrefabName)); 
        if (Player.GetComponent<CapsuleCollider>() != null)
            Destroy(Player.GetComponent<CapsuleCollider>());
        Helper.Bind(PlayerTran, Player, false); 
    }

    public void IsHaveMachine()
    {
        if (!ShopParser.ShopDefInfos.ContainsKey(GameGlobal.ShopDefID))
        {
            return;
        }
        List<ShopDef_MiteVia> shopItemList = ShopParser.ShopDefInfos[GameGlobal.ShopDefID];
        if (ShopItemIndex == -1 || ShopItemIndex >= shopItemList.Count)
        {
            return;
        }
        ShopDef_MiteVia item = shopItemList[ShopItemIndex];

        if (!MachineParser.MachineDefInfos.ContainsKey(item.DefId))
        {
            return;
        }
        MachineDef machine = MachineParser.MachineDefInfos[item.DefId];

        // Ownership is keyed by the machine definition's DefID, not by the shop entry index.
        if (!Hero.playerData.MachineDataList.ContainsKey(machine.DefID))
            HaveMachine.SetActive(false);
        else
            HaveMachine.SetActive(true);
        
    }

    public void UpdateItemParser()
    {
        if (!ShopParser.ShopDefInfos.ContainsKey(GameGlobal.ShopDefID))
        {
            return;
        }
        List<ShopDef_MiteVia> shopItemList = ShopParser.ShopDefInfos[GameGlobal.ShopDefID];
        if (ShopItemIndex == -1 || ShopItemIndex >= shopItemList.Count)
        {
            return;
        }
        ShopDef_MiteVia item = shopItemList[ShopItemIndex];

        if (!ItemParser.ItemDefInfos.ContainsKey(item.DefId))
        {
            return;
        }
        ItemDef itemDef = ItemParser.ItemDefInfos[item.DefId];

        Name.text = itemDef.itemName;
        Name2.text = itemDef.itemName;
        ChangeLabel cl = Name.GetComponent<ChangeLabel>();
        ChangeLabel cl2 = Name2.GetComponent<ChangeLabel>();
        if (cl != null)
        {
            cl.UpdateText();
        }
        if (cl2 != null)
        {
            cl2.UpdateText();
        }
        NGUITools.DestroyChildren(ItemPos.transform);
        NGUITools.DestroyChildren(PlayerTran.transform);
        NGUITools.DestroyChildren(AddBallPos.transform);  
        // Every MeshCollider in the item prefab's hierarchy is destroyed before the preview is
        // bound under ItemPos.
        Item = (GameObject)GameObject.Instantiate(Resources.Load(itemDef.PrefabName)); 
		MeshCollider[] m = Item.GetComponentsInChildren<MeshCollider>();
		foreach(MeshCollider col in m)
		{
			Destroy(col);
		}
        
        Helper.Bind(ItemPos.transform, Item, false); 
    }

	public void UpdateAddBallParser()
    {
        if (!ShopParser.ShopDefInfos.ContainsKey(GameGlobal.ShopDefID))
        {
            return;
        }
        List<ShopDef_MiteVia> shopItemList = ShopParser.ShopDefInfos[GameGlobal.ShopDefID];
        if (ShopItemIndex == -1 || ShopItemIndex >= shopItemList.Count)
        {
            return;
        }
        ShopDef_MiteVia item = shopItemList[ShopItemIndex];

        if (!ItemParser.ItemDefInfos.ContainsKey(item.DefId))
        {
            return;
        }
        ItemDef itemDef = ItemParser.ItemDefInfos[item.DefId];

        Name.text = itemDef.itemName;
        Name2.text = itemDef.itemName;
        ChangeLabel cl = Name.GetComponent<ChangeLabel>();
        ChangeLabel cl2 = Name2.GetComponent<ChangeLabel>();
        if (cl != null)
        {
            cl.UpdateText();
        }
        if (cl2 != null)
        {
            cl2.UpdateText();
        }
        NGUITools.DestroyChildren(ItemPos.transform);
        NGUITools.DestroyChildren(PlayerTran.transform);
        NGUITools.DestroyChildren(AddBallPos.transform);  
        // Add-ball entries always spawn the same AddBall prefab. The item's PrefabName is instead
        // written to BallMove.BallTypeStr, and BallType() is called after binding, so the
        // appearance is set on the already-parented object.
        Item = (GameObject)GameObject.Instantiate(Resources.Load("AddBall")); 
        MeshCollider[] m = Item.GetComponentsInChildren<MeshCollider>();
        foreach (MeshCollider col in m)
        {
            Destroy(col);
        }

        Helper.Bind(AddBallPos.transform, Item, false);
        Item.GetComponent<BallMove>().BallTypeStr = itemDef.PrefabName;
        Item.GetComponent<BallMove>().BallType();
    }

    /// <summary>
    /// Player and Item use Unity's object truth test, which is false both when unset and after the
    /// instance is destroyed, for example by a later DestroyChildren. With Left = -2 and Right = 2,
    /// x = 2.5 hides the preview and Shadow, while x = 1 shows them.
    /// </summary>
    void LateUpdate()
    {
        if (Player)
        {
            if (Player.transform.position.x < Left)
            {
                Player.SetActive(false);
                Shadow.SetActive(false);
            }
            else if (Player.transform.position.x > Right)
            {
                Player.SetActive(false);
                Shadow.SetActive(false);
            }
            else
            {
                Player.SetActive(true);
                Shadow.SetActive(true);
            }
        }
        // Shadow is shared, so when both Player and Item are alive, this second block decides its
        // final state for the frame.
        if (Item)
        {
            if (Item.transform.position.x < Left)
            {
                Item.SetActive(false);
                Shadow.SetActive(false);
            }
            else if (Item.transform.position.x > Right)
            {
                Item.SetActive(false);
                Shadow.SetActive(false);
            }
            else
            {
                Item.SetActive(true);
                Shadow.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Shops 20001 and 20004 report the item as already owned, and 20002 reports the character as
    /// owned; any other shop id shows nothing.
    /// </summary>
    public void Buy()
    {
        if (IsHave)
        {
            switch (GameGlobal.ShopDefID)
            {
                case 20001:
                    GameGlobal.BuyCur("您已拥有此物品", 0.5f);
                    break;
                case 20004:
                    GameGlobal.BuyCur("您已拥有此物品", 0.5f);
                    break;
                case 20002:
                    GameGlobal.BuyCur("您已拥有此角色", 0.5f);
                    break;
            }
        }
        else
        {
            // The index is passed through the static UI_Shop.ShopItemIndex before CurBuy runs on
            // the first UI_Shop found in the scene.
            UI_Shop.ShopItemIndex = ShopItemIndex;
            FindObjectOfType<UI_Shop>().CurBuy();
        }
    }
}
