/*
 * Fly-speed boost whose effect depends on the holder's tag. Every holder shows the speed effect,
 * and an OtherPlayer switches its Lerp to the flying animation. The local Player also gets the
 * sound, a higher joystick speed and HeroCtrl flying. The component removes itself after a
 * duration taken from the skill table, and OnDestroy undoes each change for the same tag.
 */
using UnityEngine;

public class Item_2 : Item_Base
{
    //加速度值
    float NewSpeed;

    //特效
    GameObject EffectObj;

    //技能等级
    [HideInInspector]
    public float SkillLevel;

    float SkillTime;
    float SkillValue;

    void Start()
    {
        switch (GameGlobal.SceneName)
        {
            case MiteVia.SkillParser.WJZC_MiteVia_OnLinePVE:
                EffectObj = Instantiate(Resources.Load(GameGlobal.GameEffectPath + "Effect_jiasu")) as GameObject;
                Common.Helper.Bind(GetComponent<ActorBase>().EffectPos.transform, EffectObj, false);
                break;
            default:
                EffectObj = Instantiate(Resources.Load(GameGlobal.GameEffectPath + "Effect_jiasu")) as GameObject;
                Common.Helper.Bind(GetComponent<ActorBase>().EffectPos.transform, EffectObj, false);
                break;
        }

        EffectObj.GetComponent<ParticleScaler>().particleScale = GetComponent<ActorBase>().BodyObj.transform.localScale.x;
        EffectObj.GetComponent<ParticleScaler>().UpdateItem_2();

        //计算持续时间
        SkillTime = MiteVia.SkillParser.SkillDefInfos[MiteVia.SkillParser.WJZC_Skill_Slot1 + MiteVia.SkillParser.WJZC_Skill_Slot1_SpeedUp_1].SkillTime + SkillLevel * MiteVia.SkillParser.SkillDefInfos[MiteVia.SkillParser.WJZC_Skill_Slot1_Level + MiteVia.SkillParser.WJZC_Skill_Slot1_SpeedUp_1].SkillTimeAdd;
        // SkillLevel is read in Start, so it must be set right after AddComponent. With SkillTime
        // 5, SkillTimeAdd 1 and SkillLevel 2, the component lasts 7 seconds.
        Destroy(this, SkillTime);

        //播放飞的动画
        if (tag == "OtherPlayer")
        {
            GetComponent<Lerp>().IsFly = true;
            GetComponent<Lerp>().UpdateAnimation();
        }

        if (tag != "Player")
            return;

        if (GameGlobal.Sound)
        {
            AudioClip ac = Resources.Load("Prefab/Sound/加速") as AudioClip;
            GameGlobal.PlayClipAtPoint(ac, 1);
        }

        GameGlobal.curPlayerObj.GetComponent<ActorBase>().CanUpdateSpeed = false;

        //加速数值
        SkillValue = MiteVia.SkillParser.SkillDefInfos[MiteVia.SkillParser.WJZC_Skill_Slot1 + MiteVia.SkillParser.WJZC_Skill_Slot1_SpeedUp_1].SkillValue + MiteVia.SkillParser.SkillDefInfos[MiteVia.SkillParser.WJZC_Skill_Slot1 + MiteVia.SkillParser.WJZC_Skill_Slot1_SpeedUp_1].SkillValueAdd * SkillLevel;

        // SkillValue scales the current joystick speed: at tmSpeed 4 and SkillValue 0.5, NewSpeed
        // is 2 and tmSpeed becomes 6.
        NewSpeed = GameGlobal.Joystick.GetComponent<ETCJoystick>().tmSpeed * SkillValue;
        GameGlobal.Joystick.GetComponent<ETCJoystick>().tmSpeed += NewSpeed;

        GetComponent<HeroCtrl>().IsFly = true;
        GetComponent<HeroCtrl>().MoveBegin();
    }

    void OnDestroy()
    {
        if (EffectObj != null)
        {
            DestroyImmediate(EffectObj);
        }

        if (tag == "OtherPlayer")
        {
            GetComponent<Lerp>().IsFly = false;
            GetComponent<Lerp>().UpdateAnimation();
        }

        if (tag != "Player")
            return;

        // Subtracting the stored NewSpeed returns tmSpeed to 4 in that example only if nothing
        // else changed tmSpeed during the boost.
        GameGlobal.Joystick.GetComponent<ETCJoystick>().tmSpeed -= NewSpeed;
        GameGlobal.curPlayerObj.GetComponent<ActorBase>().CanUpdateSpeed = true;

        GetComponent<HeroCtrl>().IsFly = false;
        GetComponent<HeroCtrl>().MoveBegin();
    }
}
