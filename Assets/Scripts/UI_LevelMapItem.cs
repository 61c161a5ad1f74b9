/*
 * Displays one level node on the level map, using the battle definition whose ID is BattleDefID
 * and the player's battle progress, and lets the player pick that level. UpdateItem sets the name,
 * the lock state and the stars, and selects the node automatically when it is the last entry in
 * the attackable list. GoPVE handles the player toggling the node. Both selection paths write
 * GameGlobal.BattleDefID and GameGlobal.IsItem before calling UI_LevelMap.UpdateInfo, so the map
 * panel reads the new choice.
 */
using UnityEngine;
using System.Collections.Generic;
using MiteVia;
using Common;

public class UI_LevelMapItem : MonoBehaviour
{
    public int BattleDefID;
    public UILabel Name;
    public GameObject EnterBtn;
    public GameObject IsPlay;
    public GameObject Ispitch;
    public UIToggle Toggle;
    public List<GameObject> StarNum = new List<GameObject>();

    void Start()
    {

    }

    public void UpdateItem()
    {
        // An ID with no definition leaves the node untouched, showing the prefab's defaults.
        if (!BattleParser.BattleDefInfos.ContainsKey(BattleDefID))
        {
            return;
        }

        BattleDef Def = BattleParser.BattleDefInfos[BattleDefID];
        Name.text = Def.BattleName;
        //语言包
        if (Name.gameObject.GetComponent<ChangeLabel>() != null)
        {
            Name.gameObject.GetComponent<ChangeLabel>().UpdateText();
        }
        // The node starts locked; the block below unlocks it when the battle is attackable or
        // already finished.
        EnterBtn.GetComponent<UIButton>().enabled = false;
        EnterBtn.GetComponent<UIToggle>().enabled = false;
        //自己通关特效的开启
        IsPlay.SetActive(true);
        if (Hero.playerData.battleData.CanAttackBattleIDList.Contains(BattleDefID) || Hero.playerData.battleData.BattleFinishList.ContainsKey(BattleDefID))
        {
            EnterBtn.GetComponent<UIButton>().enabled = true;
            EnterBtn.GetComponent<UIToggle>().enabled = true;
            IsPlay.SetActive(false);
            Ispitch.SetActive(true);
        }
        //当未通关时星星的开关
        if (!Hero.playerData.battleData.BattleFinishList.ContainsKey(BattleDefID))
        {
            for (int i = 0; i < StarNum.Count; i++)
            {
                StarNum[i].SetActive(false);
            }
        }

        if (Hero.playerData.battleData.CanAttackBattleIDList.Count == 0)
        {
            return;
        }

        // The last ID in the attackable list is treated as the newest reachable battle, so the map
        // opens with that node selected.
        int MaxKey = Hero.playerData.battleData.CanAttackBattleIDList[Hero.playerData.battleData.CanAttackBattleIDList.Count - 1];
        if (BattleDefID == MaxKey)
        {
            if (!BattleParser.BattleDefInfos.ContainsKey(BattleDefID))
            {
                return;
            }
            if(!Hero.playerData.battleData.CanAttackBattleIDList.Contains(BattleDefID) && !Hero.playerData.battleData.BattleFinishList.ContainsKey(BattleDefID))
            {
                return;
            }
            Def = BattleParser.BattleDefInfos[BattleDefID];
            GameGlobal.BattleDefID = BattleDefID;
            GameGlobal.IsItem = Def.IsItem;
            FindObjectOfType<UI_LevelMap>().UpdateInfo();
            Toggle.value = true;
        }
    }

    public void GoPVE(UIToggle Obj)
    {
        // The toggle callback also fires when the toggle is switched off; only switching it on
        // selects this battle.
        if (!Obj.value)
        {
            return;
        }
        if (!BattleParser.BattleDefInfos.ContainsKey(BattleDefID))
        {
            return;
        }
        // A locked battle cannot be chosen even if its toggle fires.
        if (!Hero.playerData.battleData.CanAttackBattleIDList.Contains(BattleDefID) && !Hero.playerData.battleData.BattleFinishList.ContainsKey(BattleDefID))
        {
            return;
        }
        BattleDef Def = BattleParser.BattleDefInfos[BattleDefID];
        GameGlobal.BattleDefID = BattleDefID;
        GameGlobal.IsItem = Def.IsItem;

        FindObjectOfType<UI_LevelMap>().UpdateInfo();
    }
}
