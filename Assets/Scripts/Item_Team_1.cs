using UnityEngine;
using Common;
using MiteVia;

/// <summary>
/// Team speed boost (狂暴团队, team skill 2): the speed skill's effect and, for the local player,
/// its speed gain at base level, for the skill's time. Destroying it takes the gain back.
/// </summary>
public class Item_Team_1 : Item_Base
{
    float NewSpeed;
    GameObject EffectObj;

    void Start()
    {
        EffectObj = Instantiate(Resources.Load(GameGlobal.GameEffectPath + "Effect_jiasu")) as GameObject;
        Helper.Bind(GetComponent<ActorBase>().EffectPos.transform, EffectObj, false);
        Destroy(this, SkillParser.SkillDefInfos[40002].SkillTime);

        if (tag != "Player")
            return;

        GameGlobal.curPlayerObj.GetComponent<ActorBase>().CanUpdateSpeed = false;
        NewSpeed = GameGlobal.Joystick.GetComponent<ETCJoystick>().tmSpeed * SkillParser.SkillDefInfos[40002].SkillValue;
        GameGlobal.Joystick.GetComponent<ETCJoystick>().tmSpeed += NewSpeed;
    }

    void OnDestroy()
    {
        if (EffectObj != null)
        {
            DestroyImmediate(EffectObj);
        }

        if (tag != "Player")
            return;

        GameGlobal.Joystick.GetComponent<ETCJoystick>().tmSpeed -= NewSpeed;
        GameGlobal.curPlayerObj.GetComponent<ActorBase>().CanUpdateSpeed = true;
    }
}
