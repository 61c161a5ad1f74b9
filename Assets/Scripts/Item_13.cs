/*
 * Monster speed boost. Start attaches the speed effect, raises StateMachineInfo.MoveSpeed by a
 * fifth of ActorBase.GetSpeed() and sets CanUpdateSpeed to false. OnDestroy removes the effect and
 * turns CanUpdateSpeed back on.
 */
using UnityEngine;

public class Item_13 : Item_Base
{
    //加速度值
    float NewSpeed;

    //特效
    GameObject EffectObj;

    void Start()
    {
        EffectObj = Instantiate(Resources.Load(GameGlobal.GameEffectPath + "Effect_jiasu")) as GameObject;
        Common.Helper.Bind(GetComponent<ActorBase>().EffectPos.transform, EffectObj, false);
        EffectObj.GetComponent<ParticleScaler>().particleScale = GetComponent<ActorBase>().BodyObj.transform.localScale.x;
        EffectObj.GetComponent<ParticleScaler>().UpdateItem_2();

        // With GetSpeed() at 5, NewSpeed is 1 and MoveSpeed becomes 6.
        NewSpeed = GetComponent<ActorBase>().GetSpeed() * 0.2f;

        GetComponent<GameState_Monster>().CanUpdateSpeed = false;
        GetComponent<StateMachineInfo>().MoveSpeed = GetComponent<ActorBase>().GetSpeed() + NewSpeed;
    }

    void Update()
    {
    }

    void OnDestroy()
    {
        if (EffectObj != null)
        {
            DestroyImmediate(EffectObj);
        }

        GetComponent<GameState_Monster>().CanUpdateSpeed = true;
        GetComponent<StateMachineInfo>().MoveSpeed = GetComponent<ActorBase>().GetSpeed() - NewSpeed;
    }
}
