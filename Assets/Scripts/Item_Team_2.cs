/*
 * Start creates the Effect_skill_xiyin effect on the actor's EffectPos, reads its radius from
 * skill 40008, and schedules this component's removal after that skill's SkillTime. Each frame on
 * a "Player"-tagged object, Ball colliders without BallMove inside the radius get a FlyEffect
 * aimed at this object and one PK_FPS_RemoveObj_CMD. OnDestroy then removes the effect.
 */
using UnityEngine;
using FPS;
using Common;
using MiteVia;
using System.Collections.Generic;

/// <summary>
/// Team magnet (team skill 8): for the magnet skill's time, the local player pulls in the pellets
/// within the skill's radius and reports each one once, as Item_8 does at base level.
/// </summary>
public class Item_Team_2 : Item_Base
{
    private GameObject EffectObj;
    private float SkillValue;
    /// <summary>
    /// Actor IDs already reported. The list is never cleared, so each ball is sent at most once for
    /// the component's whole life.
    /// </summary>
    private List<int> ID_List = new List<int>();

    void Start()
    {
        EffectObj = Instantiate(Resources.Load(GameGlobal.GameEffectPath + "Effect_skill_xiyin")) as GameObject;
        Helper.Bind(GetComponent<ActorBase>().EffectPos.transform, EffectObj, false);
        SkillValue = SkillParser.SkillDefInfos[40008].SkillValue;
        // Destroy(this, t) removes only this component after t seconds. Its OnDestroy then removes
        // the effect, and the GameObject stays.
        Destroy(this, SkillParser.SkillDefInfos[40008].SkillTime);
    }

    void Update()
    {
        // Checked every frame, so copies on objects with other tags show the effect but pull and
        // report nothing.
        if (tag != "Player")
            return;
        ActorBase curActor = GetComponent<ActorBase>();
        foreach (Collider c in Physics.OverlapSphere(transform.position, SkillValue))
        {
            if (c.tag != "Ball") continue;
            if (c.GetComponent<BallMove>()) continue;
            ActorBase TargetActorObj = c.GetComponent<ActorBase>();
            if (ID_List.Contains(TargetActorObj.ActorID)) continue;
            GameObject flyEffect = Instantiate(Resources.Load(GameGlobal.GameEffectPath + "FlyEffect")) as GameObject;
            flyEffect.transform.position = c.transform.position;
            flyEffect.GetComponent<Fly>().target = gameObject;
            // Recorded before sending, so a second collider of the same ball in this scan is
            // skipped.
            ID_List.Add(TargetActorObj.ActorID);
            WebSocketClient.Send(new PK_FPS_RemoveObj_CMD()
            {
                ActorID = curActor.ActorID,
                TargetActorID = TargetActorObj.ActorID
            });
        }
    }

    void OnDestroy()
    {
        if (EffectObj != null)
        {
            DestroyImmediate(EffectObj);
        }
    }
}
