/*
 * Pulls nearby "Ball" objects toward the actor it is attached to for a timed period. Start spawns
 * an effect, computes a duration and a radius from SkillLevel, and turns on IsUse for the "Player"
 * actor, or for AI actors when this client is the master. While IsUse is set, Update scans a
 * sphere around the actor. For each new ball it finds, Update spawns a FlyEffect aimed at the
 * actor and sends a PK_FPS_RemoveObj_CMD.
 */
using UnityEngine;
using FPS;
using Common;
using MiteVia;
using System.Collections.Generic;

public class Item_8 : Item_Base {
    private GameObject EffectObj;
    [HideInInspector]
    public float SkillLevel;
    private float SkillTime;
    private float SkillValue;
    /// <summary>
    /// Turns the Update scan on; it stays false on actors that neither are the player nor are AI
    /// run by the master client.
    /// </summary>
    private bool IsUse;
    /// <summary>
    /// Actor IDs already pulled, so each ball ID is sent at most once for the lifetime of this
    /// component.
    /// </summary>
    private List<int> ID_List = new List<int>();
    /// <summary>
    /// Never read.
    /// </summary>
    private float time = 0.2f;

    // Use this for initialization
    void Start () {
        EffectObj = Instantiate(Resources.Load(GameGlobal.GameEffectPath + "Effect_skill_xiyin")) as GameObject;
        Helper.Bind(GetComponent<ActorBase>().EffectPos.transform, EffectObj, false);
        EffectObj.GetComponent<ParticleScaler>().particleScale = GetComponent<ActorBase>().BodyObj.transform.localScale.x;
        EffectObj.GetComponent<ParticleScaler>().UpdateItem_2();
        SkillTime = SkillParser.SkillDefInfos[40008].SkillTime + SkillLevel * SkillParser.SkillDefInfos[50008].SkillTimeAdd;
        // SkillValue is used as the pickup radius. For example, a base of 3, an add of 1 and a
        // level of 2 give a 5 unit radius.
        SkillValue = SkillParser.SkillDefInfos[40008].SkillValue + SkillLevel * SkillParser.SkillDefInfos[50008].SkillValueAdd;
        Destroy(this, SkillTime);
        if (tag == "Player")
        {
            if (GameGlobal.Sound)
            {
                AudioClip Clip = Resources.Load("Prefab/Sound/吸铁石") as AudioClip;
                GameGlobal.PlayClipAtPoint(Clip, 1f);
            }
            IsUse = true;
        }

        // AI actors scan only on the master client, which keeps the scan for an AI actor to that
        // single client.
        if (WebSocketClient.IsMaster && GetComponent<GameState_PVPAI>() != null)
        {
            IsUse = true;
        }
    }

    private void Update()
    {
        if (!IsUse)
        {
            return;
        }
        // Only colliders within SkillValue of the actor's position are checked each frame.
        Collider[] V_ColliderArray = Physics.OverlapSphere(transform.position, SkillValue);
        if (V_ColliderArray.Length == 0) return;
        ActorBase curActor = GetComponent<ActorBase>();
        foreach (Collider c in V_ColliderArray)
        {
            if (c.tag != "Ball") continue;
            // Balls that have a BallMove component are skipped, so only balls without one are
            // pulled.
            if (c.GetComponent<BallMove>()) continue;
            ActorBase TargetActorObj = c.GetComponent<ActorBase>();
            // A ball already sent in an earlier frame is ignored, even if it is still inside the
            // sphere.
            if (ID_List.Contains(TargetActorObj.ActorID)) continue;
            GameObject flyEffect = Instantiate(Resources.Load(GameGlobal.GameEffectPath + "FlyEffect")) as GameObject;
            flyEffect.transform.position = c.transform.position;
            flyEffect.GetComponent<Fly>().target = gameObject;
            ID_List.Add(TargetActorObj.ActorID);
            // The removal request names both the collecting actor and the ball, and is sent once
            // per ball ID.
            WebSocketClient.Send(new PK_FPS_RemoveObj_CMD()
            {
                ActorID = curActor.ActorID,
                TargetActorID = TargetActorObj.ActorID
            });
        }
    }

    void OnDestroy()
    {
        // DestroyImmediate removes the effect in this same frame, and clearing IsUse ends any
        // further scan.
        if (EffectObj != null)
        {
            DestroyImmediate(EffectObj);
        }
        if (tag == "Player")
        {
            IsUse = false;
        }
        if (WebSocketClient.IsMaster && GetComponent<GameState_PVPAI>() != null)
        {
            IsUse = false;
        }
    }
}
