/*
 * Runs a timed bubble on its actor in the PVP, team PVP and online PVE scenes. Start reads the
 * level once to set the duration and trap radius, then spawns two effects, hides the body, blocks
 * movement for the local player or an AI, and schedules this component's own removal. While it
 * lives, the host instance scans a sphere each frame, either traps rivals with Item_ShuiPao or
 * strips their Item_1, and sends one event per target. OnDestroy undoes what Start set. Start,
 * Update and OnDestroy each pick their branch from GameGlobal.SceneName, so cleanup only mirrors
 * setup when that name reads the same at both times.
 */
using UnityEngine;
using System.Collections.Generic;
using Common;
using FPS;
using MiteVia;

/// <summary>
/// Bubble effect. It hides the owner's body, stops its movement, and, on the hosting side, traps
/// rivals in range in smaller bubbles.
/// </summary>
public class Item_9 : Item_Base {
    /// <summary>
    /// Start reads this once, so it must be set before Start runs; later changes affect neither the
    /// duration nor the radius.
    /// </summary>
    [HideInInspector]
    public float SkillLevel;
    /// <summary>
    /// The large bubble visual, bound to EffectPos and removed in OnDestroy.
    /// </summary>
    private GameObject EffectObj;
    private float SkillTime;
    /// <summary>
    /// Stays null in any scene outside the three handled ones, which is why OnDestroy checks both
    /// effects for null.
    /// </summary>
    private GameObject EffectObj2;
    private float SkillValue;
    /// <summary>
    /// Only the instance with IsHost set runs the scan and sends events. Other clients just show
    /// the visuals, so each trap is reported once.
    /// </summary>
    public bool IsHost;
    /// <summary>
    /// Rivals whose shield this bubble took: the shield keeps them free of it.
    /// </summary>
    private List<GameObject> Shielded = new List<GameObject>();

    void Start()
    {
        // Duration grows linearly with level. For example, a base of 5 s plus 1 s times level 2
        // gives 7 s.
        SkillTime = SkillParser.SkillDefInfos[40009].SkillTime + SkillLevel * SkillParser.SkillDefInfos[50009].SkillTimeAdd;
        // This value is the trap radius passed to OverlapSphere.
        SkillValue = SkillParser.SkillDefInfos[40009].SkillValue + SkillLevel * SkillParser.SkillDefInfos[50009].SkillValueAdd;
        // Both scene branches run the same setup. In any other scene nothing is spawned and no
        // timed destroy is scheduled.
        switch (GameGlobal.SceneName)
        {
            case "PVP":
            case "MiteVia_OnLinePVP_Team":
                {
                    EffectObj = Instantiate(Resources.Load(GameGlobal.GameEffectPath + "Effect_dashuipao")) as GameObject;
                    Helper.Bind(GetComponent<ActorBase>().EffectPos.transform, EffectObj, false);
                    // This removes only this component after SkillTime seconds, not the actor, and
                    // that removal is what triggers OnDestroy's restore.
                    Destroy(this, SkillTime);
                    EffectObj2 = Instantiate(Resources.Load(GameGlobal.GameEffectPath + "Effect_skill_shuipao")) as GameObject;
                    Helper.Bind(GetComponent<ActorBase>().EffectPos.transform, EffectObj2, false);
                    // The body is hidden only for the duration, and OnDestroy always shows it
                    // again.
                    GetComponent<ActorBase>().BodyObj.SetActive(false);
                    if (tag == "Player")
                    {
                        Debug.Log("Use Item 5");
                        if (GameGlobal.Sound)
                        {
                            AudioClip Clip = Resources.Load("Prefab/Sound/shuipao") as AudioClip;
                            GameGlobal.PlayClipAtPoint(Clip, 1f); 
                        }
                        // GameGlobal.CanMove is the local player's movement switch, so it is
                        // cleared only for the Player tag.
                        GameGlobal.CanMove = false;
                    }
                    // AI actors carry their own movement flag, which is cleared whatever the tag.
                    if (GetComponent<GameState_PVPAI>() != null)
                    {
                        GetComponent<GameState_PVPAI>().CanMove = false;
                    }
                }
                break;
            // Same setup as the PVP branch.
            case "MiteVia_OnLinePVE":
                {
                    EffectObj = Instantiate(Resources.Load(GameGlobal.GameEffectPath + "Effect_dashuipao")) as GameObject;
                    Helper.Bind(GetComponent<ActorBase>().EffectPos.transform, EffectObj, false);
                    Destroy(this, SkillTime);
                    EffectObj2 = Instantiate(Resources.Load(GameGlobal.GameEffectPath + "Effect_skill_shuipao")) as GameObject;
                    Helper.Bind(GetComponent<ActorBase>().EffectPos.transform, EffectObj2, false);
                    GetComponent<ActorBase>().BodyObj.SetActive(false);
                    if (tag == "Player")
                    {
                        Debug.Log("Use Item 5");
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
                break;
            default:
                break;
        }

    }

    /// <summary>
    /// Non-host instances and unlisted scenes do nothing here, so only the host can trap anyone.
    /// </summary>
    void Update()
    {
        switch (GameGlobal.SceneName)
        {
            case "PVP":
            case "MiteVia_OnLinePVP_Team":
                {
                    if (!IsHost)
                    {
                        return;
                    }
                    // The scan repeats every frame. The component checks below stop an already
                    // trapped target from being trapped or reported again.
                    Collider[] V_ColliderArray = Physics.OverlapSphere(transform.position, SkillValue);
                    // With no colliders in range there is nothing to check this frame.
                    if (V_ColliderArray.Length == 0) return;
                    foreach (Collider c in V_ColliderArray)
                    {
                        // Only colliders tagged OtherPlayer or Player are considered; everything
                        // else in the sphere is ignored.
                        switch (c.tag)
                        {
                            case "OtherPlayer":
                                {
                                    // Targets that already have a bubble, their own big bubble, or
                                    // immunity are left alone.
                                    if (c.GetComponent<Item_ShuiPao>() != null) break;
                                    // Because the sphere is centred on this actor, this check also
                                    // skips the owner when its collider sits on this object.
                                    if (c.GetComponent<Item_9>() != null) break;
                                    if (c.GetComponent<Item_ImmuneSkill>() != null) break;
                                    if (Shielded.Contains(c.gameObject)) break;
                                    // A target holding Item_1 loses it instead of being trapped,
                                    // and is not trapped by this bubble later. The event is still
                                    // sent for that target.
                                    if (c.GetComponent<Item_1>() != null)
                                    {
                                        // Shred runs on the component first; DestroyImmediate then
                                        // removes it at once, so a GetComponent later in the same
                                        // frame no longer finds it.
                                        c.GetComponent<Item_1>().Shred();
                                        DestroyImmediate(c.GetComponent<Item_1>());
                                        Shielded.Add(c.gameObject);
                                    }
                                    else
                                    {
                                        // Unity runs the new component's Start later, so IsHost
                                        // set on the next line is already in place when it starts.
                                        c.gameObject.AddComponent<Item_ShuiPao>();
                                        // The new bubble is marked as host so its own logic runs
                                        // on this client.
                                        c.GetComponent<Item_ShuiPao>().IsHost = true;
                                    }
                                    PK_FPS_Global_CMD V_CMD = new PK_FPS_Global_CMD();
                                    V_CMD.data["Event"] = "Skill_XiaoShuiPao";
                                    // The target ID goes out as text in the command's data.
                                    V_CMD.data["TargetActorID"] = c.GetComponent<ActorBase>().ActorID.ToString();
                                    // Every target that was trapped or stripped produces one
                                    // Skill_XiaoShuiPao event carrying its actor ID.
                                    WebSocketClient.SendByte(V_CMD);
                                    break;
                                }
                            // The local player gets exactly the same checks and treatment as a
                            // remote rival.
                            case "Player":
                                {
                                    if (c.GetComponent<Item_ShuiPao>() != null) break;
                                    if (c.GetComponent<Item_9>() != null) break;
                                    if (c.GetComponent<Item_ImmuneSkill>() != null) break;
                                    if (Shielded.Contains(c.gameObject)) break;
                                    if (c.GetComponent<Item_1>() != null)
                                    {
                                        c.GetComponent<Item_1>().Shred();
                                        DestroyImmediate(c.GetComponent<Item_1>());
                                        Shielded.Add(c.gameObject);
                                    }
                                    else
                                    {
                                        c.gameObject.AddComponent<Item_ShuiPao>();
                                        c.GetComponent<Item_ShuiPao>().IsHost = true;
                                    }
                                    PK_FPS_Global_CMD V_CMD = new PK_FPS_Global_CMD();
                                    V_CMD.data["Event"] = "Skill_XiaoShuiPao";
                                    V_CMD.data["TargetActorID"] = c.GetComponent<ActorBase>().ActorID.ToString();
                                    WebSocketClient.SendByte(V_CMD);
                                    break;
                                }
                            default:
                                break;
                        }
                    }
                }
                break;
            // PVE repeats the host-only scan with a shorter set of checks.
            case "MiteVia_OnLinePVE":
                {
                    if (!IsHost)
                    {
                        return;
                    }
                    Collider[] V_ColliderArray = Physics.OverlapSphere(transform.position, SkillValue);
                    if (V_ColliderArray.Length == 0) return;
                    // In PVE only OtherPlayer actors are trapped, and immunity and Item_1 are not
                    // checked.
                    foreach (Collider c in V_ColliderArray)
                    {
                        switch (c.tag)
                        {
                            case "OtherPlayer":
                                {
                                    if (c.GetComponent<Item_ShuiPao>() != null) break;
                                    // A target already holding its own Item_9 is not excluded
                                    // here.
                                    c.gameObject.AddComponent<Item_ShuiPao>();
                                    c.GetComponent<Item_ShuiPao>().IsHost = true;
                                    PK_FPS_Global_CMD V_CMD = new PK_FPS_Global_CMD();
                                    V_CMD.data["Event"] = "Skill_XiaoShuiPao";
                                    V_CMD.data["TargetActorID"] = c.GetComponent<ActorBase>().ActorID.ToString();
                                    WebSocketClient.SendByte(V_CMD);
                                    break;
                                }
                            default:
                                break;
                        }
                    }
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Called when the timed Destroy from Start fires, or earlier if the actor itself is destroyed.
    /// </summary>
    void OnDestroy()
    {
        switch (GameGlobal.SceneName)
        {
            case "PVP":
            case "MiteVia_OnLinePVP_Team":
                {
                    if (EffectObj != null)
                    {
                        // DestroyImmediate removes the visuals in the same frame the bubble ends.
                        DestroyImmediate(EffectObj);
                    }
                    if (EffectObj2 != null)
                    {
                        DestroyImmediate(EffectObj2);
                    }
                    // This runs without a tag check, which matches Start hiding the body for every
                    // actor.
                    GetComponent<ActorBase>().BodyObj.SetActive(true);
                    // This restores the AI flag cleared in Start, behind the same component check.
                    if (GetComponent<GameState_PVPAI>() != null)
                    {
                        GetComponent<GameState_PVPAI>().CanMove = true;
                    }
                    // Only the Player tag cleared the global flag, so only it sets the flag back.
                    if (tag == "Player")
                    {
                        GameGlobal.CanMove = true;
                    }
                }
                break;
            // Mirrors the PVE setup in Start step for step.
            case "MiteVia_OnLinePVE":
                {
                    if (EffectObj != null)
                    {
                        DestroyImmediate(EffectObj);
                    }
                    if (EffectObj2 != null)
                    {
                        DestroyImmediate(EffectObj2);
                    }
                    GetComponent<ActorBase>().BodyObj.SetActive(true);
                    if (GetComponent<GameState_PVPAI>() != null)
                    {
                        GetComponent<GameState_PVPAI>().CanMove = true;
                    }
                    if (tag == "Player")
                    {
                        GameGlobal.CanMove = true;
                    }
                }
                break;
            // Start set nothing in other scenes, so there is nothing to undo.
            default:
                break;
        }
    }
}
