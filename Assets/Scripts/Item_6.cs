/*
 * Applies a timed item lock to the actor it is attached to. Start schedules this component's
 * removal for every actor. Only on the "Player" actor does it also play a sound, call
 * UI_Battle.CheckLock(true) and clear the global GameGlobal.CanUseItem. In the "MiteVia_OnLinePVE"
 * scene it additionally spawns an effect. OnDestroy removes any effect and, for the player,
 * reverses the lock.
 */
using UnityEngine;
using Common;
using MiteVia;

public class Item_6 : Item_Base
{
    public GameObject EffectObj;
    [HideInInspector]
    public float SkillLevel;
    private float SkillTime;

    // Use this for initialization
    void Start()
    {
        // For example, a base SkillTime of 5, a SkillTimeAdd of 1 and a SkillLevel of 2 give 5 + 1
        // × 2 = 7 seconds.
        SkillTime = SkillParser.SkillDefInfos[40006].SkillTime + SkillParser.SkillDefInfos[50006].SkillTimeAdd * SkillLevel;
        Destroy(this, SkillTime);

        // Non-player actors get only the timer; no UI, global flag or effect is touched.
        if (tag != "Player") return;

        if (GameGlobal.Sound)
        {
            AudioClip Clip = Resources.Load("Prefab/Sound/锁链生效") as AudioClip;
            GameGlobal.PlayClipAtPoint(Clip, 1f);
        }

        Debug.Log("Use Item 6");

        // UI_Battle is looked up by type, so one must exist in the scene while the player holds
        // this component.
        FindObjectOfType<UI_Battle>().CheckLock(true);
        GameGlobal.CanUseItem = false;

        if (GameGlobal.SceneName == "MiteVia_OnLinePVE")
        {
            EffectObj = Instantiate(Resources.Load(GameGlobal.GameEffectPath + "Effect_suolian_01")) as GameObject;
            Helper.Bind(GetComponent<ActorBase>().EffectPos.transform, EffectObj, false);
            EffectObj.GetComponent<ParticleScaler>().particleScale = GetComponent<ActorBase>().BodyObj.transform.localScale.x;
            EffectObj.GetComponent<ParticleScaler>().UpdateItem_2();
        }
    }

    void OnDestroy()
    {
        // Plain Destroy removes the effect at the end of the frame and runs for any tag.
        if(EffectObj != null)
        {
            Destroy(EffectObj);
        }

        if (tag != "Player") return;
        Debug.Log("Destroy Item 6");
        FindObjectOfType<UI_Battle>().CheckLock(false);
        GameGlobal.CanUseItem = true;
    }
}
