/*
 * Renders one bag cell for the inventory entry at BagItemIndex, or an empty cell when the index is
 * -1 or out of range, and reports clicks to UI_Bag. UI_Bag creates the cell, sets BagItemIndex and
 * calls BagItem. During UI_Bag's Reposition pass it also calls Reposition, which names the object
 * by item type. The static UI_Bag.BagIndex carries the clicked index to UI_Bag.Desc.
 */
using UnityEngine;
using Common;
using MiteVia;
using System.Collections.Generic;

public class UI_BagItem : MonoBehaviour
{
    /// <summary>
    /// -1 marks a padding cell; BagItem and Reposition then leave it untouched.
    /// </summary>
    public int BagItemIndex = -1;

    public GameObject UI_BagDef;

    public UILabel CurStack;
    public UILabel UseAddBall;

    /// <summary>
    /// Two highlight backgrounds, shown only for items with DefId 300 and 301 respectively.
    /// </summary>
    public GameObject[] Bg = new GameObject[2];

    void Start()
    {
        BagItem();
    }

    void Update()
    {

    }

    /// <summary>
    /// Names the object by item type, using zero-padded names from "0000000001" to "0000000006".
    /// Usable items other than the four listed DefIds keep their current name.
    /// </summary>
    public void Reposition()
    {
        if (BagItemIndex == -1)
        {
            return;
        }

        List<ItemData> data = Hero.playerData.InventoryBag.items;
        if (!ItemParser.ItemDefInfos.ContainsKey(data[BagItemIndex].DefId))
        {
            return;
        }
        
        ItemDef itemData = ItemParser.ItemDefInfos[data[BagItemIndex].DefId];

        switch (itemData.itemType)
        {
            case ItemType.Giveable:
                    gameObject.name = (4).ToString("D10");
                break;
            case ItemType.Equipable:
                    gameObject.name = (3).ToString("D10");
                break;
            case ItemType.Usable:
                switch (data[BagItemIndex].DefId)
                {
                    case 20000:
                        gameObject.name = (1).ToString("D10");
                        break;
                    case 20001:
                        gameObject.name = (2).ToString("D10");
                        break;
                    case 300:
                        gameObject.name = (5).ToString("D10");
                        break;
                    case 301:
                        gameObject.name = (6).ToString("D10");
                        break;
                    default:
                        break;
                }
                break;
            default:
                break;
        }
    }

    public void BagItem()
    {
        // Both backgrounds are hidden first so padding cells and other items show neither.
        Bg[0].SetActive(false);
        Bg[1].SetActive(false);

        if (Hero.playerData.InventoryBag == null)
        {
            return;
        }

        List<ItemData> data = Hero.playerData.InventoryBag.items;
        if (BagItemIndex == -1 || BagItemIndex >= data.Count)
        {
            return;
        }
        
        if (!ItemParser.ItemDefInfos.ContainsKey(data[BagItemIndex].DefId))
        {
            return;
        }

        ItemDef itemData = ItemParser.ItemDefInfos[data[BagItemIndex].DefId];
        if (data[BagItemIndex].DefId == 300)
        {
            Bg[0].SetActive(true);
        }
        if (data[BagItemIndex].DefId == 301)
        {
            Bg[1].SetActive(true);
        }

        // Marks the cell whose PrefabName matches the add-ball string stored by
        // UI_Bag.UseAddBall(), and clears the mark of any other.
        if (itemData.PrefabName == GameGlobal.UseAddBallStr)
        {
            UseAddBall.text = "已装备";
        }
        else
        {
            UseAddBall.text = string.Empty;
        }

        GameGlobal.SetItemIcon(UI_BagDef, itemData.ImageName);

        // Shows the stack count of this entry.
        CurStack.text = data[BagItemIndex].CurStack.ToString(); 
    }

    /// <summary>
    /// Opens the detail panel through the first UI_Bag found in the scene.
    /// </summary>
    void OnClick()
    {
        UI_Bag.BagIndex = BagItemIndex;
        UI_Bag.BagItem = gameObject;
        FindObjectOfType<UI_Bag>().Desc();
    }
}
