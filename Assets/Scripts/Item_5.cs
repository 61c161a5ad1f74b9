/*
 * Stuns the actor it is attached to for a timed period, then restores it. Start spawns an effect,
 * starts the "Boom" animation and blocks movement: through GameState_PVPAI.CanMove on AI actors,
 * and through the global GameGlobal.CanMove on the "Player" actor. Start also schedules this
 * component's removal. OnDestroy reverses each of these changes, including switching Lerp's
 * animation flag back on for "OtherPlayer" actors.
 */
using UnityEngine;
using Common;
using MiteVia;

public class Item_5 : Item_Base
{
    private GameObject EffectObj;
    [HideInInspector]
    public float SkillLevel;
    private float SkillTime;

    // Use this for initialization
    void Start()
    {
        EffectObj = Instantiate(Resources.Load(GameGlobal.GameEffectPath + "Effect_daodan_beiji")) as GameObject;
        Helper.Bind(GetComponent<ActorBase>().EffectPos.transform, EffectObj, false);
        // The duration is the base SkillTime plus SkillTimeAdd; SkillLevel is not used here.
        SkillTime = SkillParser.SkillDefInfos[40005].SkillTime + SkillParser.SkillDefInfos[50005].SkillTimeAdd;
        Destroy(this, SkillTime);
        if (tag == "OtherPlayer")
        {
            // Lerp's IsPlyaAni is turned off for the stun, so "Boom" is played directly on the
            // animation.
            GetComponent<Lerp>().IsPlyaAni = false;
            GetComponent<ActorBase>().ani.CrossFade("Boom");
        }
        GetComponent<ActorBase>().ani.CrossFade("Boom");
        if (GetComponent<GameState_PVPAI>() != null)
        {
            GetComponent<GameState_PVPAI>().CanMove = false;
        }
        if (tag == "Player")
        {
            GameGlobal.CanMove = false;
            if (GameGlobal.Sound)
            {
                AudioClip Clip = Resources.Load("Prefab/Sound/Daodan") as AudioClip;
                GameGlobal.PlayClipAtPoint(Clip, 1f);
            }
        }
    }

    void OnDestroy()
    {
        if (tag == "OtherPlayer")
        {
            // After IsPlyaAni is turned back on, UpdateAnimation is called to refresh the remote
            // actor's animation.
            GetComponent<Lerp>().IsPlyaAni = true;
            GetComponent<Lerp>().UpdateAnimation();
        }
        if (EffectObj != null)
        {
            DestroyImmediate(EffectObj);
        }
        // AI movement is restored only on actors that have GameState_PVPAI, matching the check in
        // Start.
        if (GetComponent<GameState_PVPAI>() != null)
        {
            GetComponent<GameState_PVPAI>().CanMove = true;
        }
        if (tag == "Player")
        {
            GameGlobal.CanMove = true;
        }
    }
}
