/*
 * Drives the inventory panel. It fills a grid with one UI_BagItem cell per entry in
 * Hero.playerData.InventoryBag, plus empty padding cells. It shows the details of the cell chosen
 * through the static BagIndex, and uses, equips or unequips that item on the mech given by
 * UI_PlayerShow.NowMachineID. Each change edits Hero.playerData locally first and rebuilds the
 * grid, and some paths then send a PK_ItemEquip or PK_ItemUse command. Equipping onto a mech the
 * player lacks adds a temporary MachineData and records its id in DontHaveMachine; Close then
 * shows a prompt instead of leaving, and YesDontHaveItem strips and removes those mechs before
 * destroying the panel.
 */
using UnityEngine;
using System.Collections.Generic;
using Common;
using MiteVia;

public class UI_Bag : MonoBehaviour 
{
    public GameObject Bag;
    public GameObject Grid;
    public UILabel Desclabel;
    public UILabel Name;
    public GameObject Item;
    public GameObject BG;
    public GameObject Pos;
    public GameObject Item_BackSlot;
    public GameObject Item_EyeSlot;
    public GameObject Item_HeadSlot;
    public GameObject Item_LeftSlot;
    public GameObject Item_RightSlot;

    public SpringPanel Panel;
    public UI_BagShow BagShow;

    public GameObject IsDontHaveItem;
    public UILabel DontBuyMachineList;
    public UILabel ListTime;

    /// <summary>
    /// Ids of mechs that UseItem added to MachineDataList although the player did not have them.
    /// Unequip commands for these mechs are not sent, and Close shows the prompt instead of closing
    /// while this list is non-empty.
    /// </summary>
    public List<int> DontHaveMachine = new List<int>();

    private List<UI_BagItem> BagList = new List<UI_BagItem>();

    /// <summary>
    /// Cell clicked last, set by UI_BagItem.OnClick together with BagIndex.
    /// </summary>
    public static GameObject BagItem;

    /// <summary>
    /// Inventory index of the selected cell, shared by every cell through this static field. -1
    /// means no selection; Desc, UseAddBall and UseItem also reject values at or past the item
    /// count.
    /// </summary>
    public static int BagIndex = -1;
        
    /// <summary>
    /// Step passed to GameGlobal.Jackaroo, advanced after each call made from OpenJackaroo.
    /// </summary>
    public int JackarooIndex = 1;

    void Start()
    {
        DontHaveMachine = new List<int>();
        // Movement stays disabled while the bag is open; Close and YesDontHaveItem set it back to
        // true.
        UI_PlayerShow.IsCanMove = false;
        UIBag();
        UpdatePlayer();
        UpdateItemIcon();

        OpenJackaroo();
    }

    public void OpenJackaroo()
    {
        // Runs the guide only while nothing is stored under "UI_Bag" plus the player id;
        // PlayerPrefs.GetString returns an empty string for a key that was never set.
        if (PlayerPrefs.GetString("UI_Bag" + Hero.playerData._id) == string.Empty)
        {
            GameGlobal.JackarooStr = "UI_Bag";
            GameGlobal.Jackaroo("UI_Bag", JackarooIndex);
            JackarooIndex++;
        }
    }

    /// <summary>
    /// Rebuilds the grid; the slot handlers call it after EquipItem succeeds so the cells match the
    /// changed inventory.
    /// </summary>
    public void Reset()
    {
        UIBag();
    }

    /// <summary>
    /// Builds a cell for each inventory item, then pads the grid and hands over to Reposition,
    /// which tears the cells down and builds them again with type-based names.
    /// </summary>
    public void UIBag()
    {
        BagList = new List<UI_BagItem>();
        NGUITools.DestroyChildren(Grid.transform);

        if (Hero.playerData.InventoryBag == null)
        {
            return;
        }

        for (int count = Hero.playerData.InventoryBag.items.Count,j = 0; j < count; j++)
        {
            List<ItemData> data = Hero.playerData.InventoryBag.items; 
            if (Hero.playerData.InventoryBag == null)
            {
                return;
            }

            if (!ItemParser.ItemDefInfos.ContainsKey(data[j].DefId))
            {
                // Returning here also skips the padding and Reposition, so an item without an
                // ItemDef leaves only the cells built before it.
                return;
            }

            GameObject obj = Instantiate(Bag) as GameObject;
            Helper.Bind(Grid.transform, obj, false);
            // BagItemIndex must be set before BagItem() so the cell reads its own entry; the
            // cell's Start calls BagItem again later.
            obj.GetComponent<UI_BagItem>().BagItemIndex = j;
            obj.GetComponent<UI_BagItem>().BagItem();
            BagList.Add(obj.GetComponent<UI_BagItem>());
            // (1).ToString("D10") gives "0000000001"; the zero padding keeps these names in
            // numeric order when they are compared as strings.
            obj.name = (1).ToString("D10");
        }

        // Makes the total cell count a multiple of three, with at least 13 empty cells. For
        // example, 7 items give 7 % 3 = 1, odd = 2 and 14 empty cells, 21 in all; 6 items give odd
        // = 3 and 15 empty cells, also 21.
        int odd = 3 - (Hero.playerData.InventoryBag.items.Count % 3); 
        for (int i = 0; i < 12 + odd; i++)
        {
            // Padding cells keep BagItemIndex at -1, so their BagItem hides both backgrounds and
            // shows nothing.
            GameObject obj = Instantiate(Bag) as GameObject;
            Helper.Bind(Grid.transform, obj, false);
            BagList.Add(obj.GetComponent<UI_BagItem>());
            // "0000000007" sorts after every name that UI_BagItem.Reposition assigns, which run
            // from 1 to 6.
            obj.name = (7).ToString("D10");
        }

        Reposition();
    }

    /// <summary>
    /// Repeats the build done in UIBag, but each item cell renames itself by type through
    /// UI_BagItem.Reposition. It then makes the UIGrid lay its children out again and moves the
    /// scroll view back to its start.
    /// </summary>
    public void Reposition()
    {
        BagList = new List<UI_BagItem>();
        NGUITools.DestroyChildren(Grid.transform);
        if (Hero.playerData.InventoryBag == null)
        {
            return;
        }

        for (int count = Hero.playerData.InventoryBag.items.Count, j = 0; j < count; j++)
        {
            List<ItemData> data = Hero.playerData.InventoryBag.items;
            if (Hero.playerData.InventoryBag == null)
            {
                return;
            }

            if (!ItemParser.ItemDefInfos.ContainsKey(data[j].DefId))
            {
                return;
            }

            GameObject obj = Instantiate(Bag) as GameObject;
            Helper.Bind(Grid.transform, obj, false);
            obj.GetComponent<UI_BagItem>().BagItemIndex = j;
            obj.GetComponent<UI_BagItem>().BagItem();
            BagList.Add(obj.GetComponent<UI_BagItem>());
            obj.GetComponent<UI_BagItem>().Reposition();
        }

        int odd = 3 - (Hero.playerData.InventoryBag.items.Count % 3);
        for (int i = 0; i < 12 + odd; i++)
        {
            GameObject obj = Instantiate(Bag) as GameObject;
            Helper.Bind(Grid.transform, obj, false);
            BagList.Add(obj.GetComponent<UI_BagItem>());
            obj.name = (7).ToString("D10");
        }

        // repositionNow makes UIGrid rearrange its children on its next update.
        Grid.GetComponent<UIGrid>().repositionNow = true;
        Grid.GetComponentInParent<UIScrollView>().ResetPosition();
    }

    /// <summary>
    /// Fills the detail panel for the cell chosen through BagIndex with the name, description,
    /// remaining time from UseTimer, and icon. An invalid selection or unknown DefId leaves the
    /// panel as it was.
    /// </summary>
    public void Desc()
    {
        if (BagIndex == -1 || BagIndex >= Hero.playerData.InventoryBag.items.Count)
        {
            return;
        }

        ItemData data = Hero.playerData.InventoryBag.items[BagIndex];

        if (!ItemParser.ItemDefInfos.ContainsKey(data.DefId))
        {
            return;
        }

        ItemDef itemData = ItemParser.ItemDefInfos[data.DefId];

        BG.SetActive(true);
        Desclabel.text = itemData.Desc;
        Name.text = itemData.itemName;

        ListTime.text = GameGlobal.GetTimeStr(data.UseTimer);

        // ChangeLabel is optional on these labels; when it is present, it is asked to refresh the
        // text just assigned.
        if (Name.gameObject.GetComponent<ChangeLabel>() != null)
        {
            Name.gameObject.GetComponent<ChangeLabel>().UpdateText();
        }

        if (Desclabel.gameObject.GetComponent<ChangeLabel>() != null)
        {
            Desclabel.gameObject.GetComponent<ChangeLabel>().UpdateText();
        }
        GameGlobal.SetItemIcon(Item, itemData.ImageName); 
    }
    /// <summary>
    /// Stores the item's PrefabName under a per-player PlayerPrefs key and calls
    /// GameGlobal.GetUseAddBallStr. It then rebuilds the grid so each cell compares its PrefabName
    /// with GameGlobal.UseAddBallStr again.
    /// </summary>
    public void UseAddBall()
    {
        if (BagIndex == -1 || BagIndex >= Hero.playerData.InventoryBag.items.Count)
        {
            return;
        }

        ItemData data = Hero.playerData.InventoryBag.items[BagIndex];

        if (!ItemParser.ItemDefInfos.ContainsKey(data.DefId))
        {
            return;
        }

        ItemDef itemData = ItemParser.ItemDefInfos[data.DefId];
        PlayerPrefs.SetString("UseAddBallId" + Hero.playerData._id, itemData.PrefabName);
        GameGlobal.GetUseAddBallStr();
        UIBag();
    }

    /// <summary>
    /// Acts on the selected item by its ItemType: Giveable goes to UseAddBall, Equipable is
    /// equipped on the current mech, and Usable is sent to the server. Every path, including the
    /// early returns, ends with SetCur, which hides the detail panel.
    /// </summary>
    public void UseItem()
    {
        if (BagIndex == -1 || BagIndex >= Hero.playerData.InventoryBag.items.Count)
        {
            SetCur();
            return;
        }

        ItemData data = Hero.playerData.InventoryBag.items[BagIndex];

        if (!ItemParser.ItemDefInfos.ContainsKey(data.DefId))
        {
            SetCur();
            return;
        }

        ItemDef itemData = ItemParser.ItemDefInfos[data.DefId];

        switch (itemData.itemType)
        {
            case ItemType.Giveable:
                UseAddBall();
                break;
            case ItemType.Equipable:

                // The current mech is not owned. A level-1 MachineData keyed by its def id is
                // added locally and the id is recorded, and this equip sends no command.
                if (!Hero.playerData.MachineDataList.ContainsKey(UI_PlayerShow.NowMachineID))
                {
                    MachineData MachineData = new MachineData();
                    MachineData.name = MachineParser.MachineDefInfos[UI_PlayerShow.NowMachineID].Name;
                    MachineData._id = UI_PlayerShow.NowMachineID;
                    MachineData.Level = 1;
                    MachineData.MachineDefID = UI_PlayerShow.NowMachineID;

                    Hero.playerData.MachineDataList.Add(UI_PlayerShow.NowMachineID, MachineData);
                    DontHaveMachine.Add(UI_PlayerShow.NowMachineID);

                    if (GlobalFunc.EquipItem(Hero.playerData, UI_PlayerShow.NowMachineID, BagIndex))
                    {
                        UIBag();
                        UpdatePlayer();
                    }
                }
                else if (GlobalFunc.EquipItem(Hero.playerData, UI_PlayerShow.NowMachineID, BagIndex))
                {
                    UIBag();
                    UpdatePlayer();

                    // The command carries the mech id and BagIndex, the index the item had when it
                    // was selected.
                    PK_ItemEquip_MiteVia_CMD send = new PK_ItemEquip_MiteVia_CMD();
                    send.MachineDefID = UI_PlayerShow.NowMachineID;
                    send.ItemIndex = BagIndex;

                    Global.Send(send);
                }
                break;
            case ItemType.Usable:

                // Nothing changes locally for a Usable item here; only its inventory index is
                // sent.
                PK_ItemUse_MiteVia_CMD useItem = new PK_ItemUse_MiteVia_CMD();
                useItem.ItemIndex = BagIndex;
                Global.Send(useItem);
                break;
            default:
                break;
        }
         
        SetCur();
    }

    /// <summary>
    /// Refreshes the player preview and the props view when they exist in the scene, then the slot
    /// icons. With no players in BagShow.PlayerList it returns before any of this, including the
    /// icons.
    /// </summary>
    public void UpdatePlayer()
    {
        if (BagShow.PlayerList.Count == 0)
        {
            return;
        }
        UI_PlayerShow ui  = FindObjectOfType<UI_PlayerShow>();
        UI_PropsItem prop = FindObjectOfType<UI_PropsItem>();

        if (ui != null)
        {
            ui.UpdateNowItem();
        }

        if (prop != null)
        {
            prop.UpdatePlayer();
        }

        UpdateItemIcon();
    }

    /// <summary>
    /// Clears the five slot textures, then sets each from the current mech's EquipBag. Indices 0 to
    /// 4 map to the back, eye, head, left and right slots; indices 5 to 7 are read but not drawn.
    /// Reading index 7 needs EquipBag.items to hold at least eight entries. If the mech is not in
    /// MachineDataList, every slot stays empty.
    /// </summary>
    public void UpdateItemIcon()
    { 
        Item_BackSlot.GetComponent<UITexture>().mainTexture = null;
        Item_EyeSlot.GetComponent<UITexture>().mainTexture = null;
        Item_HeadSlot.GetComponent<UITexture>().mainTexture = null;
        Item_LeftSlot.GetComponent<UITexture>().mainTexture = null;
        Item_RightSlot.GetComponent<UITexture>().mainTexture = null;
         
        for (int i = 0; i < 8; i++)
        {
            if (!Hero.playerData.MachineDataList.ContainsKey(UI_PlayerShow.NowMachineID))
            {
                continue;
            }

            ItemData data = Hero.playerData.MachineDataList[UI_PlayerShow.NowMachineID].EquipBag.items[i];

            if (data ==  null)
            {
                continue;
            }

            if (!ItemParser.ItemDefInfos.ContainsKey(data.DefId))
            {
                continue;
            }

            ItemDef itemData = ItemParser.ItemDefInfos[data.DefId];
            switch (i)
            {
                case 0:
                    GameGlobal.SetItemIcon(Item_BackSlot, itemData.ImageName); 
                    break;
                case 1:
                    GameGlobal.SetItemIcon(Item_EyeSlot, itemData.ImageName); 
                    break;
                case 2:
                    GameGlobal.SetItemIcon(Item_HeadSlot, itemData.ImageName); 
                    break;
                case 3:
                    GameGlobal.SetItemIcon(Item_LeftSlot, itemData.ImageName);  
                    break;
                case 4:
                    GameGlobal.SetItemIcon(Item_RightSlot, itemData.ImageName); 
                    break;
                default:
                    break;
            } 
        }
    }

    public void SellItem()
    {
        if (BagIndex == -1)
        {
            return;
        }

        ItemData data = Hero.playerData.InventoryBag.items[BagIndex];
    }
     
    /// <summary>
    /// Hides the detail panel that Desc shows.
    /// </summary>
    public void SetCur()
    {
        BG.SetActive(false); 
    }

    #region 装备
    
    /// <summary>
    /// Handles the back slot, index 0 of EquipBag, which is addressed as EquipPos.Other with -1 as
    /// the inventory index. An unknown mech or an empty slot does nothing, and the grid and preview
    /// refresh only when EquipItem returns true.
    /// </summary>
    public void BackSlot()
    {
        if (!Hero.playerData.MachineDataList.ContainsKey(UI_PlayerShow.NowMachineID))
        {
            return;
        }        

        if (Hero.playerData.MachineDataList[UI_PlayerShow.NowMachineID].EquipBag.items[0] == null)
        {
            return;
        }

        if (GlobalFunc.EquipItem(Hero.playerData, UI_PlayerShow.NowMachineID, -1, EquipPos.Other))
        {
            Reset();
            UpdatePlayer();

            PK_ItemEquip_MiteVia_CMD send = new PK_ItemEquip_MiteVia_CMD();
            send.MachineDefID = UI_PlayerShow.NowMachineID;
            send.UnEquipPos = EquipPos.Other;

            // A mech that is not owned was never equipped on the server, and stays listed.
            if (!DontHaveMachine.Contains(UI_PlayerShow.NowMachineID))
                Global.Send(send);
        }
    }


    /// <summary>
    /// Same flow as BackSlot for index 1 and EquipPos.Eye.
    /// </summary>
    public void EyeSlot()
    {
        if (!Hero.playerData.MachineDataList.ContainsKey(UI_PlayerShow.NowMachineID))
        {
            return;
        }

        if (Hero.playerData.MachineDataList[UI_PlayerShow.NowMachineID].EquipBag.items[1] == null)
        {
            return;
        }

        if (GlobalFunc.EquipItem(Hero.playerData, UI_PlayerShow.NowMachineID, -1, EquipPos.Eye))
        {
            Reset();
            UpdatePlayer();
            PK_ItemEquip_MiteVia_CMD send = new PK_ItemEquip_MiteVia_CMD();
            send.MachineDefID = UI_PlayerShow.NowMachineID;
            send.UnEquipPos = EquipPos.Eye;

            // A mech that is not owned was never equipped on the server, and stays listed.
            if (!DontHaveMachine.Contains(UI_PlayerShow.NowMachineID))
                Global.Send(send);
        }
    }


    /// <summary>
    /// Same flow as BackSlot for index 2 and EquipPos.Head.
    /// </summary>
    public void  HeadSlot()
    {
        if (!Hero.playerData.MachineDataList.ContainsKey(UI_PlayerShow.NowMachineID))
        {
            return;
        }

        if (Hero.playerData.MachineDataList[UI_PlayerShow.NowMachineID].EquipBag.items[2] == null)
        {
            return;
        }

        if (GlobalFunc.EquipItem(Hero.playerData, UI_PlayerShow.NowMachineID, -1, EquipPos.Head))
        {
            Reset();
            UpdatePlayer();
            PK_ItemEquip_MiteVia_CMD send = new PK_ItemEquip_MiteVia_CMD();
            send.MachineDefID = UI_PlayerShow.NowMachineID;
            send.UnEquipPos = EquipPos.Head;

            // A mech that is not owned was never equipped on the server, and stays listed.
            if (!DontHaveMachine.Contains(UI_PlayerShow.NowMachineID))
                Global.Send(send);
        }
    }


    /// <summary>
    /// Same flow as BackSlot for EquipPos.Left.
    /// </summary>
    public void LeftSlot()
    {
        if (!Hero.playerData.MachineDataList.ContainsKey(UI_PlayerShow.NowMachineID))
        {
            return;
        }

        if (GlobalFunc.EquipItem(Hero.playerData, UI_PlayerShow.NowMachineID, -1, EquipPos.Left))
        {
            Reset();
            UpdatePlayer();
            PK_ItemEquip_MiteVia_CMD send = new PK_ItemEquip_MiteVia_CMD();
            send.MachineDefID = UI_PlayerShow.NowMachineID;
            send.UnEquipPos = EquipPos.Left;

            // A mech that is not owned was never equipped on the server, and stays listed.
            if (!DontHaveMachine.Contains(UI_PlayerShow.NowMachineID))
                Global.Send(send);
        }
    }


    /// <summary>
    /// Same flow as BackSlot for index 4 and EquipPos.Right.
    /// </summary>
    public void  RightSlot()
    {
        if (!Hero.playerData.MachineDataList.ContainsKey(UI_PlayerShow.NowMachineID))
        {
            return;
        }

        if (Hero.playerData.MachineDataList[UI_PlayerShow.NowMachineID].EquipBag.items[4] == null)
        {
            return;
        }

        if (GlobalFunc.EquipItem(Hero.playerData, UI_PlayerShow.NowMachineID, -1, EquipPos.Right))
        {
            Reset();
            UpdatePlayer();

            PK_ItemEquip_MiteVia_CMD send = new PK_ItemEquip_MiteVia_CMD();
            send.MachineDefID = UI_PlayerShow.NowMachineID;
            send.UnEquipPos = EquipPos.Right;
            // A mech that is not owned was never equipped on the server, and stays listed.
            if (!DontHaveMachine.Contains(UI_PlayerShow.NowMachineID))
                Global.Send(send);
        }
    }

    /// <summary>
    /// Leaves the bag only when there are no temporary mechs. In that case it moves each BagPlayer
    /// model back under UI_PlayerShow's RolePos, destroys this panel and re-enables movement.
    /// Otherwise it fills the prompt with the names of the temporary mechs and shows it.
    /// </summary>
    public void Close()
    {
        if (DontHaveMachine.Count == 0)
        {
            UI_PlayerShow ui = FindObjectOfType<UI_PlayerShow>();
            foreach (KeyValuePair<int,UI_CityPlayer> pair  in BagShow.PlayerList)
            {
                // Rebinding before Destroy keeps the models alive if they sit under this panel's
                // hierarchy.
                Helper.Bind(ui.RolePos.transform, pair.Value.BagPlayer, false);
            }
            Destroy(gameObject);
            UI_PlayerShow.IsCanMove = true; 
        } 
        else
        {
            string DontBuyStr = string.Empty;
            for (int i = 0; i < DontHaveMachine.Count; i++)
            {
                // Each name is localized through StringInfoParser and followed by a space, so two
                // mechs give "A B ".
                DontBuyStr += 
                    Common.StringInfoParser.GetString(MachineParser.MachineDefInfos[DontHaveMachine[i]].Name,GameGlobal.stringType) + " ";
            }
            DontBuyMachineList.text = DontBuyStr;
            IsDontHaveItem.SetActive(true);
        }
    }

    #endregion
    
    #region 未拥有机甲

    /// <summary>
    /// Hides the prompt and leaves the bag open, with the temporary mechs still in place.
    /// </summary>
    public void NoDontHaveItem()
    {
        IsDontHaveItem.SetActive(false);
    }

    /// <summary>
    /// Confirms leaving. It unequips every item from each temporary mech locally, sending no
    /// command, and removes those mechs from MachineDataList. It then refreshes the preview, icons
    /// and grid, and closes as Close does.
    /// </summary>
    public void YesDontHaveItem()
    {
        UI_PlayerShow ui = FindObjectOfType<UI_PlayerShow>();

        for (int i = 0; i < DontHaveMachine.Count; i++)
        {
            // This pass must finish before the removal loop below, because it reads each mech
            // through MachineDataList[...] by id.
            for (int j = 0; j < Hero.playerData.MachineDataList[DontHaveMachine[i]].EquipBag.items.Length; j++)
            {
                if (Hero.playerData.MachineDataList[DontHaveMachine[i]].EquipBag.items[j] == null)
                {
                    continue;
                }

                // Indices map to EquipPos as in the slot handlers; indices past 4 are skipped.
                switch (j)
                {
                    case 0:
                        GlobalFunc.EquipItem(Hero.playerData, DontHaveMachine[i], -1, EquipPos.Other);
                        break;
                    case 1:
                        GlobalFunc.EquipItem(Hero.playerData, DontHaveMachine[i], -1, EquipPos.Eye);
                        break;
                    case 2:
                        GlobalFunc.EquipItem(Hero.playerData, DontHaveMachine[i], -1, EquipPos.Head);
                        break;
                    case 3:
                        GlobalFunc.EquipItem(Hero.playerData, DontHaveMachine[i], -1, EquipPos.Left);
                        break;
                    case 4:
                        GlobalFunc.EquipItem(Hero.playerData, DontHaveMachine[i], -1, EquipPos.Right);
                        break;
                    default:
                            break;
                } 
            }
        }

        for (int i = 0; i < DontHaveMachine.Count; i++)
        {
            Hero.playerData.MachineDataList.Remove(DontHaveMachine[i]);
        }

        if (ui != null)
        {
            ui.PlayerCreate();
        }
        UpdateItemIcon();
        Reset();

        UI_PlayerShow ui02 = FindObjectOfType<UI_PlayerShow>();
        foreach (KeyValuePair<int, UI_CityPlayer> pair in BagShow.PlayerList)
        {
            Helper.Bind(ui02.RolePos.transform, pair.Value.BagPlayer, false);
        }
        Destroy(gameObject);
        UI_PlayerShow.IsCanMove = true; 
    }

    #endregion
}
