/*
 * Applies a timed effect to the actor it is attached to, but only in the "PVP",
 * "MiteVia_OnLinePVP_Team" and "MiteVia_OnLinePVE" scenes. Start spawns a particle effect at the
 * actor's EffectPos and schedules this component's own removal. If the actor is tagged "Player",
 * Start also sets the shared GameGlobal.ChaosMove flag. OnDestroy undoes both: it removes the
 * effect and clears ChaosMove. Because the two methods branch on the same GameGlobal.SceneName,
 * the scene is expected to stay the same for the effect's whole lifetime.
 */
using UnityEngine;
using Common;
using FPS;
using MiteVia;

public class Item_4 : Item_Base
{
    /// <summary>
    /// Particle instance spawned in Start; OnDestroy destroys it, so it never outlives the
    /// component.
    /// </summary>
    private GameObject EffectObj;
    [HideInInspector]
    public float SkillLevel;
    /// <summary>
    /// Only filled in the "PVP" branch; the other scenes pass the base time straight to Destroy.
    /// </summary>
    private float SkillTime;

    // Use this for initialization
    void Start()
    {
        // In any other scene nothing is spawned and no removal is scheduled, so the component
        // stays until something else removes it.
        switch (GameGlobal.SceneName)
        {
            case "PVP":
                {
                    EffectObj = Instantiate(Resources.Load(GameGlobal.GameEffectPath + "Effect_skill_emo")) as GameObject;
                    // The effect is parented to EffectPos, and its particle scale follows the
                    // body's x scale, so a body scaled by 2 gets particles at scale 2.
                    Helper.Bind(GetComponent<ActorBase>().EffectPos.transform, EffectObj, false);
                    EffectObj.GetComponent<ParticleScaler>().particleScale = GetComponent<ActorBase>().BodyObj.transform.localScale.x;
                    EffectObj.GetComponent<ParticleScaler>().UpdateItem_2();
                    // SkillLevel must already be set when Start runs, that is, right after
                    // AddComponent. For example, a base SkillTime of 3, a SkillTimeAdd of 0.5 and
                    // a level of 2 give 3 + 2 × 0.5 = 4 seconds.
                    SkillTime = SkillParser.SkillDefInfos[40004].SkillTime + SkillLevel * SkillParser.SkillDefInfos[50004].SkillTimeAdd;
                    // Destroy(this, t) removes only this component after t seconds, which triggers
                    // OnDestroy; the GameObject survives.
                    Destroy(this, SkillTime);
                    // Only the local player's actor touches the global ChaosMove flag and plays
                    // the sound.
                    if (tag == "Player")
                    {
                        GameGlobal.ChaosMove = true;
                        if (GameGlobal.Sound)
                        {
                            AudioClip Clip = Resources.Load("Prefab/Sound/emo") as AudioClip;
                            GameGlobal.PlayClipAtPoint(Clip, 1f);
                        }
                    }
                }
                break;
            case "MiteVia_OnLinePVP_Team":
                {
                    EffectObj = Instantiate(Resources.Load(GameGlobal.GameEffectPath + "Effect_skill_emo")) as GameObject;
                    Helper.Bind(GetComponent<ActorBase>().EffectPos.transform, EffectObj, false);
                    EffectObj.GetComponent<ParticleScaler>().particleScale = GetComponent<ActorBase>().BodyObj.transform.localScale.x;
                    EffectObj.GetComponent<ParticleScaler>().UpdateItem_2();
                    // In this scene the duration is the base SkillTime alone, and SkillLevel has
                    // no effect.
                    Destroy(this, SkillParser.SkillDefInfos[40004].SkillTime);
                    if (tag == "Player")
                    {
                        GameGlobal.ChaosMove = true;
                        if (GameGlobal.Sound)
                        {
                            AudioClip Clip = Resources.Load("Prefab/Sound/emo") as AudioClip;
                            GameGlobal.PlayClipAtPoint(Clip, 1f);
                        }
                    }
                }
                break;
            case "MiteVia_OnLinePVE":
                {
                    // The PVE scene uses the "_01" variant of the effect prefab.
                    EffectObj = Instantiate(Resources.Load(GameGlobal.GameEffectPath + "Effect_skill_emo_01")) as GameObject;
                    Helper.Bind(GetComponent<ActorBase>().EffectPos.transform, EffectObj, false);
                    EffectObj.GetComponent<ParticleScaler>().particleScale = GetComponent<ActorBase>().BodyObj.transform.localScale.x;
                    EffectObj.GetComponent<ParticleScaler>().UpdateItem_2();
                    Destroy(this, SkillParser.SkillDefInfos[40004].SkillTime);
                    if (tag == "Player")
                    {
                        GameGlobal.ChaosMove = true;
                        if (GameGlobal.Sound)
                        {
                            AudioClip Clip = Resources.Load("Prefab/Sound/emo") as AudioClip;
                            GameGlobal.PlayClipAtPoint(Clip, 1f);
                        }
                    }
                }
                break;
            default:
                break;
        }
    }

    void OnDestroy()
    {
        // The cleanup is the same in all three scenes; DestroyImmediate removes the effect in this
        // same frame instead of at frame end.
        switch (GameGlobal.SceneName)
        {
            case "PVP":
            case "MiteVia_OnLinePVP_Team":
                {
                    if (EffectObj != null)
                    {
                        DestroyImmediate(EffectObj);
                    }
                    if (tag == "Player")
                    {
                        GameGlobal.ChaosMove = false;
                    }
                }
                break;
            case "MiteVia_OnLinePVE":
                {
                    if (EffectObj != null)
                    {
                        DestroyImmediate(EffectObj);
                    }
                    if (tag == "Player")
                    {
                        GameGlobal.ChaosMove = false;
                    }
                }
                break;
            default:
                break;
        }
    }
}
