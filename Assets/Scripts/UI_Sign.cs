/*
 * Shows a seven-day sign-in calendar built from the player's sign count and the SignParser rewards
 * table. Start draws it and locks UI_PlayerShow movement. GoSign hides the button and sends a sign
 * command, DestroyUI closes the window and pops up the reward, and OnDestroy runs the CheckTeach
 * steps.
 */
using UnityEngine;
using MiteVia;
using System.Collections.Generic;
using Common;

public class UI_Sign : MonoBehaviour {

    public GameObject SignBtn;
    public List<GameObject> DayItem = new List<GameObject>();
    public List<UILabel> RewardsNum = new List<UILabel>();
    public List<GameObject> IsSign = new List<GameObject>();
    public List<GameObject> SignItem = new List<GameObject>();
	// Use this for initialization
	void Start () {
        UpdateUI();
        UI_PlayerShow.IsCanMove = false;
	}

    public void GoSign()
    {
        SignBtn.SetActive(false);
        Global.Send(new PK_SignWrite_MiteVia_CMD(), true);
    }

    public void DestroyUI()
    {
        // Object.Destroy takes effect at the end of the frame, so GiveItem still runs on this
        // component afterwards.
        Object.Destroy(this.gameObject);
        GiveItem();
    }

    void OnDestroy()
    {
        GameGlobal.CheckTeach(2);
        GameGlobal.CheckTeach(3);
        GameGlobal.CheckTeach(11);
        GameGlobal.CheckTeach(21);
        GameGlobal.CheckTeach(28);
    }

    public void UpdateUI()
    {       
        // signnum is the day about to be signed. For example, 9 past signs give signnum 10: 10 % 7
        // = 3 highlights SignItem[2], and (10 - 1) % 7 = 2 marks IsSign[0] and IsSign[1].
        int signnum =Hero.playerData.signData.GetSignNum()+1;

        for (int i = 0; i < 7;i++ )
        {
            IsSign[i].SetActive(false);
            // A multiple of 7 highlights the last slot; otherwise a match can only occur for i
            // from 1 to 6, so SignItem[i - 1] stays in range.
            if (signnum % 7 == 0)
            {
                GameGlobal.SetItemIcon(SignItem[6], "bg_qiandao_2");
            }
            else if (signnum % 7 == i)
            {
                GameGlobal.SetItemIcon(SignItem[i - 1], "bg_qiandao_2");
            }
            if (i < (signnum - 1) % 7 && (signnum - 1) % 7 != 0)
            {
                IsSign[i].SetActive(true);
            }
        }

        // index is the zero-based week. Both signnum 10 and signnum 14 (after the decrement) give
        // 1, so both show reward keys 8 to 14.
        int index = signnum / 7;
        if (signnum % 7 == 0)
        {
            index--;
        }

        for (int i = 0; i < 7; i++)
        {
            if (!SignParser.SignDefInfos.ContainsKey(index * 7 + 1 + i))
                continue;
            MiteVia.SignDef sign = SignParser.SignDefInfos[index * 7 + 1 + i];          
        
            // Types 1 and 2 show a currency icon with its amount, while type 3 treats RewardsNum
            // as an item def id and shows only that item's icon. Missing definitions leave the
            // slot untouched.
            if (sign.RewardsType == 1)
            {
                GameGlobal.SetItemIcon(DayItem[i], "Money_1");
                RewardsNum[i].text = sign.RewardsNum.ToString();
            }
            else if (sign.RewardsType == 2)
            {
                GameGlobal.SetItemIcon(DayItem[i], "Money_2");
                RewardsNum[i].text = sign.RewardsNum.ToString();
            }
            else if (sign.RewardsType == 3)
            {
                if (!ItemParser.ItemDefInfos.ContainsKey(sign.RewardsNum))
                    continue;
                ItemDef item = ItemParser.ItemDefInfos[sign.RewardsNum];
                GameGlobal.SetItemIcon(DayItem[i], item.ImageName);
            }
        }
    }

    public void GiveItem()
    {
        // The reward popup is created before any lookup, so it still appears when the sign count
        // has no definition.
        GameObject go = GameObject.Instantiate(Resources.Load(GameGlobal.GameUIPath+"UI_ItemGive")) as GameObject;
        UI_ItemGive ItemGive = go.GetComponent<UI_ItemGive>();
        // Unlike UpdateUI, the raw sign count without +1 is the lookup key.
        int index = Hero.playerData.signData.GetSignNum();
        if (!SignParser.SignDefInfos.ContainsKey(index))
            return;
        MiteVia.SignDef sign = SignParser.SignDefInfos[index];

        if (sign.RewardsType == 1)
        {
            GameGlobal.SetItemIcon(ItemGive.Item, "Money_1");
            ItemGive.Name.text = "金钱X" + sign.RewardsNum.ToString();
        }
        else if (sign.RewardsType == 2)
        {
            GameGlobal.SetItemIcon(ItemGive.Item, "Money_2");
            ItemGive.Name.text = "水晶X" + sign.RewardsNum.ToString();
        }
        else if (sign.RewardsType == 3)
        {
            if (!ItemParser.ItemDefInfos.ContainsKey(sign.RewardsNum))
                return;
            ItemDef item = ItemParser.ItemDefInfos[sign.RewardsNum];
            GameGlobal.SetItemIcon(ItemGive.Item, item.ImageName);
            ItemGive.Name.text = item.itemName;
        }
    }
}
