/*
 * At scene start, empties GameGlobal.PoolList, makes this object GameGlobal.ItemPool and registers
 * named pools, each with a size. The two boss effects load from GameEffectPath. The AI_PVP_1 and
 * Skill_Dici pools are skipped in the online PVE scene.
 */
using UnityEngine;

public class InitPool : MonoBehaviour {

	// Use this for initialization
	void Start () 
    {
        GameGlobal.PoolList.Clear();

        GameGlobal.ItemPool = gameObject;

        GameGlobal.AddPool(GameGlobal.ItemPool, string.Empty, "TriggerBall", 1500);

        GameGlobal.AddPool(GameGlobal.ItemPool, string.Empty, "Item", 200);

        GameGlobal.AddPool(GameGlobal.ItemPool, string.Empty, "Item_Team", 10);

        GameGlobal.AddPool(GameGlobal.ItemPool, string.Empty, "AddBall", 200);

        GameGlobal.AddPool(GameGlobal.ItemPool, GameGlobal.GameEffectPath, "Effect_boss_jingtaohailang", 20);

        GameGlobal.AddPool(GameGlobal.ItemPool, GameGlobal.GameEffectPath, "Effect_boss_yunshitianjiang", 20);

        if (GameGlobal.SceneName == "MiteVia_OnLinePVE")
        {
            
        }
        else
        {
            GameGlobal.AddPool(GameGlobal.ItemPool, string.Empty, "AI_PVP_1", 40);

            GameGlobal.AddPool(GameGlobal.ItemPool, string.Empty, "Skill_Dici", 20); 
        }

        // When the hero's _id is 0, SkillPoint is not reset to 0.
        if (MiteVia.Hero.playerData._id == 0) return;
        MiteVia.Hero.playerData.SkillBag.SkillPoint = 0;
	}
}
