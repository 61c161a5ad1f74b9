/*
 * Level-select screen: on Start it builds one list entry per BattleDef and stops UI_PlayerShow
 * from moving until the screen is closed. UpdateInfo fills the description and condition labels
 * for GameGlobal.BattleDefID, and GoPVE starts that battle once it has been unlocked or finished.
 * Destroy clears the selection and gives movement back.
 */
using UnityEngine;
using System.Collections.Generic;
public class UI_LevelMap : MonoBehaviour
{
    public GameObject ItemObj;
    public GameObject Grid;
    public UILabel Desc;

    public List<UILabel> Term = new List<UILabel>();


    void Start()
    {
        // Existing children are removed first so a repeated Start does not duplicate entries;
        // entries are numbered from 1 in dictionary key order.
        NGUITools.DestroyChildren(Grid.transform);
        int Index = 1;
        foreach (int i in MiteVia.BattleParser.BattleDefInfos.Keys)
        {
            GameObject Obj = NGUITools.AddChild(Grid, ItemObj);
            Obj.name = "UI_LevelMapItem_" + Index;
            Obj.GetComponent<UI_LevelMapItem>().BattleDefID = i;
            Obj.GetComponent<UI_LevelMapItem>().UpdateItem();
            Index++;
        }
        // repositionNow makes the grid lay out the new children instead of leaving them stacked.
        Grid.GetComponent<UIGrid>().repositionNow = true;
        UI_PlayerShow.IsCanMove = false;
    }

    public void GoPVE()
    {
        if (!MiteVia.BattleParser.BattleDefInfos.ContainsKey(GameGlobal.BattleDefID)) { return; }
        // A battle can be entered if it is in the attackable list or already finished; anything
        // else is ignored silently.
        if (!MiteVia.Hero.playerData.battleData.CanAttackBattleIDList.Contains(GameGlobal.BattleDefID) &&
            !MiteVia.Hero.playerData.battleData.BattleFinishList.ContainsKey(GameGlobal.BattleDefID)) { return; }
        MiteVia.BattleDef NewBattleDef = MiteVia.BattleParser.BattleDefInfos[GameGlobal.BattleDefID];
        // Item battles go through the skill screen with MapName set there; other battles load the
        // map at once.
        if (NewBattleDef.IsItem)
        {
            // The skill screen's start button loads MapName in this mode.
            GameGlobal.SceneName = "PVE";
            GameGlobal.MapName = NewBattleDef.MapName;
            GameGlobal.OpenInterface("UI_Skill");
        }
        else
        {
            GameGlobal.SceneName = "PVE";
            GameGlobal.LoadLevel(NewBattleDef.MapName);
        }        
    }

    public void UpdateInfo()
    {
        if (!MiteVia.BattleParser.BattleDefInfos.ContainsKey(GameGlobal.BattleDefID)) { return; }
        MiteVia.BattleDef NewBattleDef = MiteVia.BattleParser.BattleDefInfos[GameGlobal.BattleDefID];
        Desc.text = NewBattleDef.Desc;


        // All labels are cleared first so conditions from a previously shown battle do not remain.
        for (int i = 0; i < Term.Count; i++)
        {
            Term[i].text = string.Empty;
        }

        // Each nonzero limit fills the next free label and is numbered by position. With
        // LimitEatItemNum 0 and LimitEatPlayerNum 3, the player condition lands in Term[0]
        // numbered 1. Conditions past the last label are dropped.
        int Index = 0;
        if (Index < Term.Count && NewBattleDef.LimitEatItemNum != 0)
        {
            Term[Index].text = (Index + 1) + "吞噬" + NewBattleDef.LimitEatItemNum + "个道具";
            if (null != Term[Index].gameObject.GetComponent<ChangeLabel>())
            {
                Term[Index].gameObject.GetComponent<ChangeLabel>().UpdateText();
            }
            Index++;
        }

        if (Index < Term.Count && NewBattleDef.LimitEatPlayerNum != 0)
        {
            Term[Index].text = (Index + 1) + "吞噬" + NewBattleDef.LimitEatPlayerNum + "名玩家";
            if (null != Term[Index].gameObject.GetComponent<ChangeLabel>())
            {
                Term[Index].gameObject.GetComponent<ChangeLabel>().UpdateText();
            }
            Index++;
        }

        if (Index < Term.Count && NewBattleDef.LimitEatBallsNum != 0)
        {
            Term[Index].text = (Index + 1) + "吞噬" + NewBattleDef.LimitEatBallsNum + "个能量";
            if (null != Term[Index].gameObject.GetComponent<ChangeLabel>())
            {
                Term[Index].gameObject.GetComponent<ChangeLabel>().UpdateText();
            }
            Index++;
        }

        if (Index < Term.Count && NewBattleDef.LimitUseSplitNum != 0)
        {
            Term[Index].text = (Index + 1) + "使用" + NewBattleDef.LimitUseSplitNum + "次分身";
            if (null != Term[Index].gameObject.GetComponent<ChangeLabel>())
            {
                Term[Index].gameObject.GetComponent<ChangeLabel>().UpdateText();
            }
            Index++;
        }

        if (Index < Term.Count && NewBattleDef.LimitUseSkillDefID != 0)
        {
            string Sname=MiteVia.SkillParser.SkillDefInfos[NewBattleDef.LimitUseSkillDefID].Name;
            Term[Index].text = (Index + 1) + "使用技能"+ Sname + NewBattleDef.LimitUseSkillNum + "次";
            if (null != Term[Index].gameObject.GetComponent<ChangeLabel>())
            {
                Term[Index].gameObject.GetComponent<ChangeLabel>().UpdateText();
            }
            Index++;
        }
    }

    public void Destroy()
    {
        // Object.Destroy waits until the end of the frame, so the line after it still runs and
        // restores movement.
        GameGlobal.BattleDefID = 0;
        Destroy(gameObject);
        UI_PlayerShow.IsCanMove = true;
    }
}
