/*
 * Drives one row of the skill shop. UpdateItem looks up whether the player owns the row's skill,
 * then redraws through SkillItem, which shows either the buy button or the equip button. IsBuy
 * copies the row's indices into UI_Skill's static fields before the shared purchase prompt opens,
 * and EditSkill places the owned skill in a quick slot.
 */
using UnityEngine;
using MiteVia;

/// <summary>
/// One row in the skill list. SkillIndex is the position in SkillBag.items, or -1 if the skill is
/// not owned.
/// </summary>
public class UI_SkillItem : MonoBehaviour {

    public GameObject Icon;
    public int SkillIndex = -1; 
    public int ShopItemIndex = -1;


    public int SkillDefID;

    public GameObject IsSuo;
    public GameObject Desc;
    public GameObject BuyButton;
    public GameObject EquipSkillButton;
    public GameObject SkillName;

    /// <summary>
    /// Only the first bag entry whose DefId matches is used. If none matches, SkillIndex keeps its
    /// earlier value. UI_Skill.UIEquipSkill calls this on every row after the quick slots change.
    /// </summary>
    public void UpdateItem()
    {
        for (int i = 0; i < Hero.playerData.SkillBag.items.Count; i++)
        {
            if (Hero.playerData.SkillBag.items[i].DefId == SkillDefID)
            {
                // Only the first time ownership is found does it become the global selection.
                if (SkillIndex == -1)
                {
                    UI_Skill.SelectSkillIndex = i;
                }
                SkillIndex = i;
                break;
            }
        }

        SkillItem();
            
    }


    /// <summary>
    /// An unknown SkillDefID returns before anything changes. Otherwise the row starts in the buy
    /// state and switches to the equip state only if the bag holds the def. IsSuo is hidden here
    /// but never shown again.
    /// </summary>
    public void SkillItem()
    {
        if (!SkillParser.SkillDefInfos.ContainsKey(SkillDefID))
        {
            return;
        }
        BuyButton.SetActive(true);
        EquipSkillButton.SetActive(false);
        GameGlobal.SetItemIcon(Icon, SkillParser.SkillDefInfos[SkillDefID].ImageName);
        Desc.GetComponent<UILabel>().text = SkillParser.SkillDefInfos[SkillDefID].Desc;
        SkillName.GetComponent<UILabel>().text = SkillParser.SkillDefInfos[SkillDefID].Name;
        GameGlobal.SetItemIcon(Icon, SkillParser.SkillDefInfos[SkillDefID].ImageName);
        for (int i = 0;i < Hero.playerData.SkillBag.items.Count;i++)
        {
            if (Hero.playerData.SkillBag.items[i].DefId == SkillDefID)
            {
                BuyButton.SetActive(false);
                EquipSkillButton.SetActive(true);
                // The icon gets one TweenColor, reused on every later refresh of an owned skill.
                if (Icon.GetComponent<TweenColor>() == null)
                    Icon.AddComponent<TweenColor>();
                Icon.GetComponent<TweenColor>().to = new Color(1,1,1);
                IsSuo.SetActive(false);
            }
        }

        ChangeLabel cl = SkillName.gameObject.GetComponent<ChangeLabel>();
        if (cl != null)
        {
            cl.UpdateText();
        }
        ChangeLabel cl1 = Desc.gameObject.GetComponent<ChangeLabel>();
        if (cl1 != null)
        {
            cl1.UpdateText();
        }
    }

	/// <summary>
	/// Static values are copied before skill.IsBuy(), which reads SelectSkillDefID.
	/// </summary>
	public void IsBuy()
	{
        UI_Skill skill = FindObjectOfType<UI_Skill>();
        UI_Skill.BuySkill = this.gameObject;
        UI_Skill.ShopItemIndex = ShopItemIndex;
        UI_Skill.SelectSkillIndex = SkillIndex;
        UI_Skill.SelectSkillDefID = SkillDefID;
        if (skill != null)
        {
            skill.IsBuy();
        }
	}
    /// <summary>
    /// This is the first-empty-slot rule of UI_Skill.EditSkill, using this row's own SkillIndex.
    /// With slots [2,-1,-1,-1] and SkillIndex 5, slot 1 is sent. With SkillIndex 2 the loop stops
    /// at slot 0. When SkillIndex is -1 it equals the first empty slot, so the loop stops and
    /// nothing is sent.
    /// </summary>
    public void EditSkill()
    {
        for (int i = 0; i < Hero.playerData.QuickSkillBag.Count; i++)
        {
            if (SkillIndex == Hero.playerData.QuickSkillBag[i])
                break;
            if (Hero.playerData.QuickSkillBag[i] == -1)
            {
                PK_EditQuickSkill_MiteVia_CMD cmd = new PK_EditQuickSkill_MiteVia_CMD();
                cmd.SkillIndex = SkillIndex;
                cmd.QuickSkillIndex = i;
                Global.Send(cmd, true);
                break;
            }
        }
    }
}
