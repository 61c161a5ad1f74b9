/*
 * Shield status on an actor. Start spawns the shield effect at the actor's EffectPos, sizes it to
 * the body scale, and plays a sound for the local player, and OnDestroy removes that effect. Shred
 * plays a break effect and sound but leaves the component in place, so callers such as Item_15,
 * Item_16 and Item_17 call Shred and then destroy the Item_1 themselves.
 */
using UnityEngine;

public class Item_1 : Item_Base
{
    //特效
    GameObject EffectObj;

    //技能等级
    [HideInInspector]
    public float SkillLevel;

    void Start()
    {
        Debug.Log("Use Item 1");
        EffectObj = Instantiate(Resources.Load(GameGlobal.GameEffectPath + "Effect_hudun")) as GameObject;
        Common.Helper.Bind(GetComponent<ActorBase>().EffectPos.transform, EffectObj, false);
        // A body x scale of 1.5 gives particleScale 1.5, and UpdateItem_2 is called only after the
        // scale is set.
        EffectObj.GetComponent<ParticleScaler>().particleScale = GetComponent<ActorBase>().BodyObj.transform.localScale.x;
        EffectObj.GetComponent<ParticleScaler>().UpdateItem_2();

        if (tag == "Player" && GameGlobal.Sound)
        {
            AudioClip ac = Resources.Load("Prefab/Sound/hudun") as AudioClip;
            GameGlobal.PlayClipAtPoint(ac, 1);
        }
    }
    
    void OnDestroy()
    {
        if (EffectObj != null)
        {
            DestroyImmediate(EffectObj);
        }
    }

    /// <summary>
    /// 碎裂破盾
    /// </summary>
    public void Shred()
    {
        // The break effect removes itself after 3 seconds, so it outlives
        // the shield component.
        GameObject shredEffectObj = Instantiate(Resources.Load(GameGlobal.GameEffectPath + "Effect_hudun_posui")) as GameObject;
        Destroy(shredEffectObj, 3);
        Common.Helper.Bind(GetComponent<ActorBase>().EffectPos.transform, shredEffectObj, false);

        if (tag == "Player" && GameGlobal.Sound)
        {
            AudioClip ac = Resources.Load("Prefab/Sound/Destroyhudun") as AudioClip;
            GameGlobal.PlayClipAtPoint(ac, 1);
        }
    }
}
