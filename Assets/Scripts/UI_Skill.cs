/*
 * Runs the skill screen: it lists purchasable skills from shop 20001, shows the quick-slot bar,
 * and sends buy, equip and unequip commands through Global.Send. Start locks UI_PropsMap movement,
 * which OnDestroy releases, picks a play button and builds both lists. Selection is shared through
 * the static ShopItemIndex, SelectSkillIndex and SelectSkillDefID, which must be set before IsBuy,
 * Buy or EditSkill run. Outside RoomType.Brig, only skill ids up to 40100 are listed or kept
 * equipped.
 */
using UnityEngine;
using System.Collections.Generic;
using MiteVia;
using Common;

public class UI_Skill : MonoBehaviour {

    public GameObject Cloase;

    public GameObject SkillGrid;
    public GameObject SkillItem;
    public GameObject IsBuyUI;
    public GameObject IsBuyLabel;

    /// <summary>
    /// Shared selection state read by Buy, EditSkill and IsBuy; -1 means no selection.
    /// </summary>
    public static int ShopItemIndex = -1;
    public static int SelectSkillIndex = -1;
    public static int SelectSkillDefID;
    public GameObject SkillName;
    public static GameObject BuySkill;
    public List<GameObject> EquipSkilllist = new List<GameObject>();

    public GameObject PlayButton_1;
    public GameObject PlayButton_2;
    public UIGrid Grid;
	void Start () {

        UI_PropsMap map = FindObjectOfType<UI_PropsMap>();
        if (map != null)
        {
            map.IsCanMove = false;
        }
        UI_PropsItem propsItem = FindObjectOfType<UI_PropsItem>();
        // PlayButton_2 is shown when a UI_PropsItem exists in the scene, and PlayButton_1
        // otherwise.
        if(propsItem==null)
        {
            PlayButton_1.SetActive(true);
            PlayButton_2.SetActive(false);
        }
        else
        {
            PlayButton_1.SetActive(false);
            PlayButton_2.SetActive(true);
        }
        // The close button stays disabled unless a UI_BattleFinsh object exists; in that case its
        // DestoryInterfaces list is replaced by an empty one before the button is enabled.
        Cloase.GetComponent<UIButton>().enabled = false;
        GameObject battleFinish = GameObject.Find("UI_BattleFinsh");
        if (battleFinish != null)
        {
            Cloase.GetComponent<OpenInterface>().DestoryInterfaces = new List<string>();
            Cloase.GetComponent<UIButton>().enabled = true;
        }
        UISkill();
        UIEquipSkill();
	}

    void OnDestroy()
    {
        UI_PropsMap map = FindObjectOfType<UI_PropsMap>();
        if (map != null)
        {
            map.IsCanMove = true;
        }
    }
	// Update is called once per frame
	void Update () {

	}

    public void UISkill()
    {        
        // The grid is rebuilt from scratch on every call.
        NGUITools.DestroyChildren(SkillGrid.transform);
        if (SkillParser.SkillDefInfos == null)
            return;
        foreach (int skillDefID in SkillParser.SkillDefInfos.Keys)
        {
            // Ids of 50000 and above are never listed. Other ids appear only if shop 20001 has an
            // entry with the same DefId, once per matching entry.
            if (skillDefID >= 50000)
            {
                continue;
            }
            else
            {
                List<ShopDef_MiteVia> shopItemList = ShopParser.ShopDefInfos[20001];
                for (int i = 0; i < shopItemList.Count; i++)
                {
                    if (shopItemList[i].DefId == skillDefID)
                    {
                        if (GameGlobal.roomtype == RoomType.Brig)
                        {
                            GameObject go = NGUITools.AddChild(SkillGrid, SkillItem);
                            go.name = skillDefID.ToString();
                            go.GetComponent<UI_SkillItem>().SkillDefID = skillDefID;
                            // SkillItem() runs before ShopItemIndex is assigned, so it cannot rely
                            // on that index.
                            go.GetComponent<UI_SkillItem>().SkillItem();
                            go.GetComponent<UI_SkillItem>().ShopItemIndex = i;
                        }
                        else
                        {
                            if(skillDefID<=40100)
                            {
                                GameObject go = NGUITools.AddChild(SkillGrid, SkillItem);
                                go.name = skillDefID.ToString();
                                go.GetComponent<UI_SkillItem>().SkillDefID = skillDefID;
                                go.GetComponent<UI_SkillItem>().SkillItem();
                                go.GetComponent<UI_SkillItem>().ShopItemIndex = i;
                            }
                          
                        }
                    }
                }
            }
        }
	}

    public void UIEquipSkill()
    {
        // QuickSkillBag holds indexes into SkillBag.items, with -1 for an empty slot;
        // EquipSkilllist needs at least as many entries as there are quick slots.
        for (int i = 0; i < Hero.playerData.QuickSkillBag.Count;i++ )
        {
            // Each slot's icon is cleared first, so empty, out-of-range or removed slots end up
            // blank.
            EquipSkilllist[i].GetComponent<UITexture>().mainTexture = null;
            int index = Hero.playerData.QuickSkillBag[i];
            if (index == -1 || index >= Hero.playerData.SkillBag.items.Count)
                continue;
            int SkillDefID = Hero.playerData.SkillBag.items[index].DefId;
            if (GameGlobal.roomtype == RoomType.Brig)
            {
                SkillDef skill = SkillParser.SkillDefInfos[SkillDefID];
                GameGlobal.SetItemIcon(EquipSkilllist[i], skill.ImageName);
                EquipSkilllist[i].name = skill.ImageName;
            }
            else
            {
                // Outside Brig, an equipped skill above 40100 is not drawn, and a delete command
                // for that slot is sent instead.
                if(SkillDefID>40100)
                {
                    PK_EditQuickSkill_MiteVia_CMD cmd = new PK_EditQuickSkill_MiteVia_CMD();
                    cmd.IsDelete = true;
                    cmd.QuickSkillIndex = i;
                    Global.Send(cmd, true);
                }
                else
                {
                    SkillDef skill = SkillParser.SkillDefInfos[SkillDefID];
                    GameGlobal.SetItemIcon(EquipSkilllist[i], skill.ImageName);
                    EquipSkilllist[i].name = skill.ImageName;
                }
               
            }           

        }

        // Every UI_SkillItem in the scene refreshes afterwards to pick up the new equip state.
        foreach (UI_SkillItem item in FindObjectsOfType<UI_SkillItem>())
        {
            item.UpdateItem();
        }
    }

    /// <summary>
    /// Uses the static ShopItemIndex as the index into shop 20001's list.
    /// </summary>
    public void Buy()
    {
        List<ShopDef_MiteVia> skillShopList = ShopParser.ShopDefInfos[20001];
        ShopDef_MiteVia item = skillShopList[ShopItemIndex];
        // A nonzero BuyPrice[1] prices the skill in diamonds against Money[1]; otherwise
        // BuyPrice[0] in gold is checked against Money[0]. When funds are short, a message shows,
        // IsMoney1 is set (false for diamonds, true for gold), the money shop opens and no buy is
        // sent.
        if (item.BuyPrice[1] != 0)
        {
            if (Hero.playerData.Money[1] < item.BuyPrice[1])
            {
                GameGlobal.BuyCur("钻石不足，请购买!", 0.5f);
                GameGlobal.IsMoney1 = false;
                GameGlobal.OpenInterface("UI_MoneyShop");
                IsBuyUI.SetActive(false);
                return;
            }
        }
        else
        {
            if (Hero.playerData.Money[0] < item.BuyPrice[0])
            {
                GameGlobal.BuyCur("金币不足，请购买!", 0.5f);
                GameGlobal.IsMoney1 = true;
                GameGlobal.OpenInterface("UI_MoneyShop");
                IsBuyUI.SetActive(false);
                return;
            }
        }
        // The server receives the shop id and entry index, not the skill id, and the confirm panel
        // is hidden either way.
        PK_Buy_MiteVia_SYN buy = new PK_Buy_MiteVia_SYN();
        buy.ShopIndex = 20001;
        buy.BuyItemIndex = ShopItemIndex;
        Global.Send(buy, true);
        IsBuyUI.SetActive(false);
    }
	
	public void EditSkill()
	{
        // The scan stops at the first slot that holds the selected skill or is empty. With slots
        // [3, -1, 5] and SelectSkillIndex 5, empty slot 1 is reached first and an equip for it is
        // sent. If every slot is full and none matches, nothing is sent.
        for (int i = 0; i < Hero.playerData.QuickSkillBag.Count; i++)
        {
            if (SelectSkillIndex == Hero.playerData.QuickSkillBag[i])
                break;
            if (Hero.playerData.QuickSkillBag[i] == -1)
            {
                PK_EditQuickSkill_MiteVia_CMD cmd = new PK_EditQuickSkill_MiteVia_CMD();
                cmd.SkillIndex = SelectSkillIndex;
                cmd.QuickSkillIndex = i;
                Global.Send(cmd, true);
                break;
            }
        }

	}

    /// <summary>
    /// Each DeleteQuickSkill_n sends a delete command for quick slot n only.
    /// </summary>
    public void DeleteQuickSkill_0()
    {
        PK_EditQuickSkill_MiteVia_CMD cmd = new PK_EditQuickSkill_MiteVia_CMD();
        cmd.IsDelete = true;
        cmd.QuickSkillIndex = 0;
        Global.Send(cmd, true);
    }

    public void DeleteQuickSkill_1()
    {
        PK_EditQuickSkill_MiteVia_CMD cmd = new PK_EditQuickSkill_MiteVia_CMD();
        cmd.IsDelete = true;
        cmd.QuickSkillIndex = 1;
        Global.Send(cmd, true);
    }

    public void DeleteQuickSkill_2()
    {
        PK_EditQuickSkill_MiteVia_CMD cmd = new PK_EditQuickSkill_MiteVia_CMD();
        cmd.IsDelete = true;
        cmd.QuickSkillIndex = 2;
        Global.Send(cmd, true);
    }

    public void DeleteQuickSkill_3()
    {
        PK_EditQuickSkill_MiteVia_CMD cmd = new PK_EditQuickSkill_MiteVia_CMD();
        cmd.IsDelete = true;
        cmd.QuickSkillIndex = 3;
        Global.Send(cmd, true);
    }

    public void IsBuy()
    {
        IsBuyUI.SetActive(true);
        List<ShopDef_MiteVia> skillShopList = ShopParser.ShopDefInfos[20001];
        for(int i=0;i<skillShopList.Count;i++)
        {

            if(skillShopList[i].DefId==SelectSkillDefID)
            {
                // The prompt shows the diamond price when the gold price is 0, and the gold price
                // otherwise. If no entry matches SelectSkillDefID, the panel opens with its
                // previous text.
                if (skillShopList[i].BuyPrice[0] == 0)
                {
                    IsBuyLabel.GetComponent<UILabel>().text = "是否要用" + skillShopList[i].BuyPrice[1] + "钻石购买";
                }
                else
                {
                    IsBuyLabel.GetComponent<UILabel>().text = "是否要用" + skillShopList[i].BuyPrice[0] + "金币购买";
                }
                ChangeLabel cl = IsBuyLabel.gameObject.GetComponent<ChangeLabel>();
                if (cl != null)
                {
                    cl.UpdateText();
                }
                    
                break;
            }
        }
    }

    public void NoBuy()
    {
        IsBuyUI.SetActive(false);
    }

    /// <summary>
    /// The joystick is hidden before leaving the network room and loading the City scene.
    /// </summary>
    public void ReturnCity()
	{
        if (GameGlobal.Joystick != null)
        {
            GameGlobal.Joystick.SetActive(false);
        }
        WebSocketClient.LeaveRoom();
        GameGlobal.LoadLevel("City");
    }
}
