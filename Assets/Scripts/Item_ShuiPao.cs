using UnityEngine;
using Common;
using MiteVia;

/// <summary>
/// Small bubble (小水泡) from the big bubble skill (Item_9): the trapped actor shows the bubble and
/// cannot move for the skill's time. IsHost marks the instance made on the client that trapped it.
/// </summary>
public class Item_ShuiPao : Item_Base
{
    public bool IsHost;
    private GameObject EffectObj;

    void Start()
    {
        EffectObj = Instantiate(Resources.Load(GameGlobal.GameEffectPath + "Effect_skill_shuipao")) as GameObject;
        Helper.Bind(GetComponent<ActorBase>().EffectPos.transform, EffectObj, false);
        Destroy(this, SkillParser.SkillDefInfos[40009].SkillTime);
        if (tag == "Player")
        {
            if (GameGlobal.Sound)
            {
                AudioClip Clip = Resources.Load("Prefab/Sound/shuipao") as AudioClip;
                GameGlobal.PlayClipAtPoint(Clip, 1f);
            }
            GameGlobal.CanMove = false;
        }
        if (GetComponent<GameState_PVPAI>() != null)
        {
            GetComponent<GameState_PVPAI>().CanMove = false;
        }
    }

    void OnDestroy()
    {
        if (EffectObj != null)
        {
            DestroyImmediate(EffectObj);
        }
        if (tag == "Player")
        {
            GameGlobal.CanMove = true;
        }
        if (GetComponent<GameState_PVPAI>() != null)
        {
            GetComponent<GameState_PVPAI>().CanMove = true;
        }
    }
}
