/*
 * Slows the actor it is attached to for a timed period and then restores its speed. Start spawns
 * an effect and computes a slow amount, NewSpeed, as a fraction of the current speed. It subtracts
 * that amount from StateMachineInfo.MoveSpeed on AI actors, or from the joystick's tmSpeed for the
 * "Player" actor, and turns the matching CanUpdateSpeed flag off. OnDestroy adds the same NewSpeed
 * back and turns the flag on again. The two methods must therefore see the same scene and the same
 * stored NewSpeed, or the speed would not return to its old value.
 */
using UnityEngine;
using Common;
using MiteVia;

public class Item_7 : Item_Base
{
    /// <summary>
    /// Cached by the player branch of Start, so OnDestroy can restore the same joystick's speed.
    /// </summary>
    private ETCJoystick curJoystick;
    /// <summary>
    /// The absolute amount subtracted in Start; OnDestroy adds exactly this back instead of
    /// recomputing it.
    /// </summary>
    private float NewSpeed;
    private GameObject EffectObj;
    [HideInInspector]
    public float SkillLevel;
    private float SkillTime;
    /// <summary>
    /// A fraction of the current speed, used only in the "PVP" scene.
    /// </summary>
    private float SkillValue;

    // Use this for initialization
    void Start()
    {
        // In any other scene no slow is applied and no removal is scheduled.
        switch (GameGlobal.SceneName)
        {
            case "PVP":
                {
                    EffectObj = Instantiate(Resources.Load(GameGlobal.GameEffectPath + "Effect_skill_jiansu")) as GameObject;
                    Helper.Bind(GetComponent<ActorBase>().EffectPos.transform, EffectObj, false);
                    // Both time and value grow with SkillLevel in PVP. For example, a base
                    // SkillValue of 0.3, a SkillValueAdd of 0.1 and a level of 2 give 0.5, that
                    // is, half the speed.
                    SkillTime = SkillParser.SkillDefInfos[40007].SkillTime + SkillParser.SkillDefInfos[50007].SkillTimeAdd * SkillLevel;
                    SkillValue = SkillParser.SkillDefInfos[40007].SkillValue + SkillParser.SkillDefInfos[50007].SkillValueAdd * SkillLevel;
                    Destroy(this, SkillTime);
                    // AI actors are slowed through the state machine, with their own speed updates
                    // turned off so that the reduced value is kept.
                    if (GetComponent<GameState_PVPAI>() != null)
                    {
                        GetComponent<GameState_PVPAI>().CanUpdateSpeed = false;
                        // For example, a GetSpeed of 8 and a SkillValue of 0.5 give a NewSpeed of
                        // 4, so MoveSpeed drops by 4.
                        NewSpeed = GetComponent<ActorBase>().GetSpeed() * SkillValue;
                        GetComponent<StateMachineInfo>().MoveSpeed -= NewSpeed;
                    }
                    if (tag == "Player")
                    {
                        // The local player is slowed through the joystick, with the player
                        // ActorBase's speed updates turned off meanwhile.
                        curJoystick = FindObjectOfType<ETCJoystick>();
                        GameGlobal.curPlayerObj.GetComponent<ActorBase>().CanUpdateSpeed = false;
                        // For example, a tmSpeed of 10 and a SkillValue of 0.3 give a NewSpeed of
                        // 3, leaving tmSpeed at 7; OnDestroy restores it to 10.
                        NewSpeed = curJoystick.tmSpeed * SkillValue;
                        curJoystick.tmSpeed -= NewSpeed;
                        if (GameGlobal.Sound)
                        {
                            AudioClip Clip = Resources.Load("Prefab/Sound/龟壳生效") as AudioClip;
                            GameGlobal.PlayClipAtPoint(Clip, 1f);
                        }
                    }
                }
                break;
            case "MiteVia_OnLinePVP_Team":
                {
                    EffectObj = Instantiate(Resources.Load(GameGlobal.GameEffectPath + "Effect_skill_jiansu")) as GameObject;
                    Helper.Bind(GetComponent<ActorBase>().EffectPos.transform, EffectObj, false);
                    // In this scene only the base SkillTime and SkillValue are used, and
                    // SkillLevel has no effect.
                    Destroy(this, SkillParser.SkillDefInfos[40007].SkillTime);
                    if (GetComponent<GameState_PVPAI>() != null)
                    {
                        GetComponent<GameState_PVPAI>().CanUpdateSpeed = false;
                        NewSpeed = GetComponent<ActorBase>().GetSpeed() * SkillParser.SkillDefInfos[40007].SkillValue;
                        GetComponent<StateMachineInfo>().MoveSpeed -= NewSpeed;
                    }
                    if (tag == "Player")
                    {
                        curJoystick = FindObjectOfType<ETCJoystick>();
                        GameGlobal.curPlayerObj.GetComponent<ActorBase>().CanUpdateSpeed = false;
                        NewSpeed = curJoystick.tmSpeed * SkillParser.SkillDefInfos[40007].SkillValue;
                        curJoystick.tmSpeed -= NewSpeed;
                        if (GameGlobal.Sound)
                        {
                            AudioClip Clip = Resources.Load("Prefab/Sound/龟壳生效") as AudioClip;
                            GameGlobal.PlayClipAtPoint(Clip, 1f);
                        }
                    }
                }
                break;
            case "MiteVia_OnLinePVE":
                {
                    // The PVE scene uses the "_01" variant of the effect prefab.
                    EffectObj = Instantiate(Resources.Load(GameGlobal.GameEffectPath + "Effect_skill_jiansu_01")) as GameObject;
                    Helper.Bind(GetComponent<ActorBase>().EffectPos.transform, EffectObj, false);
                    Destroy(this, SkillParser.SkillDefInfos[40007].SkillTime);
                    if (GetComponent<GameState_PVPAI>() != null)
                    {
                        GetComponent<GameState_PVPAI>().CanUpdateSpeed = false;
                        NewSpeed = GetComponent<ActorBase>().GetSpeed() * SkillParser.SkillDefInfos[40007].SkillValue;
                        GetComponent<StateMachineInfo>().MoveSpeed -= NewSpeed;
                    }
                    if (tag == "Player")
                    {
                        curJoystick = FindObjectOfType<ETCJoystick>();
                        GameGlobal.curPlayerObj.GetComponent<ActorBase>().CanUpdateSpeed = false;
                        NewSpeed = curJoystick.tmSpeed * SkillParser.SkillDefInfos[40007].SkillValue;
                        curJoystick.tmSpeed -= NewSpeed;
                        if (GameGlobal.Sound)
                        {
                            AudioClip Clip = Resources.Load("Prefab/Sound/龟壳生效") as AudioClip;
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
        // Restores the speed in reverse, adding back the stored NewSpeed rather than setting a
        // fixed value.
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
                        // curJoystick is only set in the player branch of Start, so this is
                        // reached only for the "Player" actor.
                        curJoystick.tmSpeed += NewSpeed;
                        GameGlobal.curPlayerObj.GetComponent<ActorBase>().CanUpdateSpeed = true;
                    }
                    if (GetComponent<GameState_PVPAI>() != null)
                    {
                        // The AI speed is restored only when GameState_PVPAI is present, matching
                        // the check in Start.
                        GetComponent<StateMachineInfo>().MoveSpeed += NewSpeed;
                        GetComponent<GameState_PVPAI>().CanUpdateSpeed = true;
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
                        curJoystick.tmSpeed += NewSpeed;
                        GameGlobal.curPlayerObj.GetComponent<ActorBase>().CanUpdateSpeed = true;
                    }
                    if (GetComponent<GameState_PVPAI>() != null)
                    {
                        GetComponent<StateMachineInfo>().MoveSpeed += NewSpeed;
                        GetComponent<GameState_PVPAI>().CanUpdateSpeed = true;
                    }
                }
                break;
            default:
                break;
        }
    }
}
