/*
 * Moves a projectile toward its target each frame; on arrival it applies an item effect and
 * reports it to the server. Update branches on GameGlobal.SceneName and handles only the team PVP,
 * PVP and online PVE scenes; in any other scene the object stays still. Each case waits until
 * target, Index and TargetActorID are set, then eases toward a point 0.5 above the target. Within
 * 0.5 units it changes components on the target according to SkillName, sends a UseItem command
 * through WebSocketClient and destroys itself.
 */
using System;
using UnityEngine;

public class ZhadanFly : MonoBehaviour
{

    /// <summary>
    /// Assigned from code; while it is null, Update returns early in every handled scene and the
    /// projectile does not move.
    /// </summary>
    [HideInInspector]
    public GameObject target;

    /// <summary>
    /// Lerp factor: each frame the projectile covers fSpeed * Time.deltaTime of the remaining gap,
    /// e.g. 10 * 0.0167 ≈ 0.17 at 60 frames per second, so it slows as it nears the target.
    /// </summary>
    public float fSpeed = 10f;
    
    // Use this for initialization
    void Start()
    {
        
    }
	
	// Update is called once per frame
	void Update () 
    {
	    switch(GameGlobal.SceneName)
        {
            case "MiteVia_OnLinePVP_Team":

                if (target == null)
                {
                    return;
                }

                // Index and TargetActorID stay -1 until assigned; ActorID is not checked here.
                if (Index == -1)
                {
                    return;
                }

                if(TargetActorID == -1)
                {
                    return;
                }

                // Aims 0.5 above the target's pivot; the distance below is measured to this raised
                // point.
                Vector3 tempTarget = new Vector3(target.transform.position.x, target.transform.position.y + 0.5f, target.transform.position.z);

                // Lerp closes only part of the gap each frame, so the 0.5-unit check below is what
                // ends the flight.
                transform.position = Vector3.Lerp(transform.position, tempTarget, fSpeed * Time.deltaTime);
                gameObject.transform.LookAt(target.transform);

                float tempDistance = Vector3.Distance(transform.position, tempTarget);

                if (tempDistance <= 0.5f)
                {
                    // A non-empty SkillName takes the Item_5 path; an empty one takes the Item_9
                    // path.
                    if (SkillName != string.Empty)
                    {
                        //免疫技能
                        if (target.GetComponent<Item_ImmuneSkill>() != null)
                        {
                            // An immune target gets only the hit effect, which is destroyed after
                            // 2 seconds; no component on it changes.
                            GameObject Effect_daodan_beiji = Instantiate(Resources.Load(GameGlobal.GameEffectPath + "Effect_daodan_beiji"), gameObject.transform.position, Quaternion.identity) as GameObject;
                            Destroy(Effect_daodan_beiji, 2f);
                        }
                        else
                        {
                            // The hit effect spawns only when the target has no Item_1.
                            if(target.GetComponent<Item_1>() == null)
                            {
                                GameObject Effect_daodan_beiji = Instantiate(Resources.Load(GameGlobal.GameEffectPath + "Effect_daodan_beiji"), gameObject.transform.position, Quaternion.identity) as GameObject;
                                Destroy(Effect_daodan_beiji, 2f);
                            }

                            // Components on the target change only when the firing actor's entry
                            // in GameGlobal.OtherPlayerList carries GameState_PVPAI.
                            if (GameGlobal.OtherPlayerList[ActorID].GetComponent<GameState_PVPAI>() != null)
                            {
                                if (target.GetComponent<Item_1>() != null)
                                {
                                    // An existing Item_1 is consumed instead of adding Item_5:
                                    // Shred runs first, then DestroyImmediate removes the
                                    // component within this frame.
                                    target.GetComponent<Item_1>().Shred();
                                    DestroyImmediate(target.GetComponent<Item_1>());
                                }
                                else
                                {
                                    target.AddComponent<Item_5>();
                                }
                            }
                        }
                        
                    }
                    else
                    {
                        // Same gating as above, but this path spawns no hit effect, and immunity
                        // blocks any change.
                        if (GameGlobal.OtherPlayerList[ActorID].GetComponent<GameState_PVPAI>() != null)
                        {
                            //免疫技能
                            if (target.GetComponent<Item_ImmuneSkill>() == null)
                            {
                                if (target.GetComponent<Item_1>() != null)
                                {
                                    target.GetComponent<Item_1>().Shred();
                                    DestroyImmediate(target.GetComponent<Item_1>());
                                }
                                else
                                {
                                    // AddComponent attaches at once, so the GetComponent call on
                                    // the next line finds the new Item_9 and sets IsHost.
                                    target.AddComponent<Item_9>();
                                    target.GetComponent<Item_9>().IsHost = true;
                                }
                            }
                        }                        
                    }

                    // Reports the hit with TargetActorID, the ActorID field and Index as
                    // ItemIndex; this case never includes SkillLevel.
                    FPS.PK_FPS_Global_CMD tempCmd = new FPS.PK_FPS_Global_CMD();
                    tempCmd.data["Event"] = "UseItem";
                    tempCmd.data["TargetActorID"] = TargetActorID.ToString();
                    tempCmd.data["ActorID"] = ActorID.ToString();
                    tempCmd.data["ItemIndex"] = Index.ToString();

                    WebSocketClient.Send(tempCmd);

                    // Destroy takes effect at the end of the frame, so the command goes out once
                    // per projectile.
                    Destroy(gameObject);
                }
                break;

            // Same flow and outcomes as the team case; only the command differs, since it can
            // carry SkillLevel.
            case "PVP":

            if (target == null)
            {
                return;
            }

            if (Index == -1)
            {
                return;
            }

            if (TargetActorID == -1)
            {
                return;
            }

            Vector3 tempTarget2 = new Vector3(target.transform.position.x, target.transform.position.y + 0.5f, target.transform.position.z);

            transform.position = Vector3.Lerp(transform.position, tempTarget2, fSpeed * Time.deltaTime);
            gameObject.transform.LookAt(target.transform);

            float tempDistance2 = Vector3.Distance(transform.position, tempTarget2);

            if (tempDistance2 <= 0.5f)
            {
                if (SkillName != string.Empty)
                {
                    //免疫技能
                    if (target.GetComponent<Item_ImmuneSkill>() != null)
                    {
                        GameObject Effect_daodan_beiji = Instantiate(Resources.Load(GameGlobal.GameEffectPath + "Effect_daodan_beiji"), gameObject.transform.position, Quaternion.identity) as GameObject;
                        Destroy(Effect_daodan_beiji, 2f);
                    }
                    else
                    {
                        if (target.GetComponent<Item_1>() == null)
                        {
                            GameObject Effect_daodan_beiji = Instantiate(Resources.Load(GameGlobal.GameEffectPath + "Effect_daodan_beiji"), gameObject.transform.position, Quaternion.identity) as GameObject;
                            Destroy(Effect_daodan_beiji, 2f);
                        }

                        if (GameGlobal.OtherPlayerList[ActorID].GetComponent<GameState_PVPAI>() != null)
                        {
                            if (target.GetComponent<Item_1>() != null)
                            {
                                target.GetComponent<Item_1>().Shred();
                                DestroyImmediate(target.GetComponent<Item_1>());
                            }
                            else
                            {
                                target.AddComponent<Item_5>();
                            }
                        }
                    }
                }
                else
                {
                    //免疫技能
                    if (target.GetComponent<Item_ImmuneSkill>() != null)
                    {
                        
                    }
                    else
                    {
                        // On this path an immune target gets nothing, not even a hit effect;
                        // otherwise the Item_1 or Item_9 rule matches the team case.
                        if (GameGlobal.OtherPlayerList[ActorID].GetComponent<GameState_PVPAI>() != null)
                        {
                            if (target.GetComponent<Item_1>() != null)
                            {
                                target.GetComponent<Item_1>().Shred();
                                DestroyImmediate(target.GetComponent<Item_1>());
                            }
                            else
                            {
                                target.AddComponent<Item_9>();
                                target.GetComponent<Item_9>().IsHost = true;
                            }
                        }
                    }
                }

                FPS.PK_FPS_Global_CMD tempCmd2 = new FPS.PK_FPS_Global_CMD();
                tempCmd2.data["Event"] = "UseItem";
                // SkillLevel is sent only when positive; the default of 0 leaves the key out.
                if(SkillLevel > 0)
                {
                    tempCmd2.data["SkillLevel"] = SkillLevel.ToString();
                }
                tempCmd2.data["TargetActorID"] = TargetActorID.ToString();
                tempCmd2.data["ActorID"] = ActorID.ToString();
                tempCmd2.data["ItemIndex"] = Index.ToString();

                WebSocketClient.Send(tempCmd2);

                Destroy(gameObject);
            }
            break;

            // PVE rules differ: there is no immunity check, changes depend on the target's
            // "Player" tag, and the hit effect spawns only when the target has an Item_1.
            case "MiteVia_OnLinePVE":

                if (target == null)
                {
                    return;
                }

                if (Index == -1)
                {
                    return;
                }

                if (TargetActorID == -1)
                {
                    return;
                }

                Vector3 tempTarget3 = new Vector3(target.transform.position.x, target.transform.position.y + 0.5f, target.transform.position.z);

                transform.position = Vector3.Lerp(transform.position, tempTarget3, fSpeed * Time.deltaTime);
                gameObject.transform.LookAt(target.transform);

                float tempDistance3 = Vector3.Distance(transform.position, tempTarget3);

                if (tempDistance3 <= 0.5f)
                {
                    if (SkillName != string.Empty)
                    {
                        if (target.GetComponent<Item_1>() != null)
                        {
                            GameObject Effect_daodan_beiji = Instantiate(Resources.Load(GameGlobal.GameEffectPath + "Effect_daodan_beiji"), gameObject.transform.position, Quaternion.identity) as GameObject;
                            Destroy(Effect_daodan_beiji, 2f);
                        }

                        if(target.tag == "Player")
                        {
                            if (target.GetComponent<Item_1>() != null)
                            {
                                target.GetComponent<Item_1>().Shred();
                                DestroyImmediate(target.GetComponent<Item_1>());
                            }
                            else
                            {
                                target.AddComponent<Item_5>();
                            }
                        }
                        
                    }
                    else
                    {
                        if (target.tag == "Player")
                        {
                            if (target.GetComponent<Item_1>() != null)
                            {
                                target.GetComponent<Item_1>().Shred();
                                DestroyImmediate(target.GetComponent<Item_1>());
                            }
                            else
                            {
                                // Item_9 is added here without setting IsHost.
                                target.AddComponent<Item_9>();
                            }
                        }
                    }

                    FPS.PK_FPS_Global_CMD tempCmd3 = new FPS.PK_FPS_Global_CMD();
                    tempCmd3.data["Event"] = "UseItem";
                    tempCmd3.data["TargetActorID"] = TargetActorID.ToString();
                    // ActorID comes from the ActorBase on GameGlobal.curPlayerObj, not from the
                    // ActorID field.
                    tempCmd3.data["ActorID"] = GameGlobal.curPlayerObj.GetComponent<ActorBase>().ActorID.ToString();
                    tempCmd3.data["ItemIndex"] = Index.ToString();

                    WebSocketClient.Send(tempCmd3);

                    Destroy(gameObject);
                }
                break;
        }
    }

    /// <summary>
    /// Sent only in the PVP case, and only when greater than 0.
    /// </summary>
    public int SkillLevel = 0;

    /// <summary>
    /// -1 means unset; Update waits until it is assigned.
    /// </summary>
    public int TargetActorID = -1;

    /// <summary>
    /// Looks up the firing actor in GameGlobal.OtherPlayerList and is sent as ActorID in both PVP
    /// cases; the PVE case uses curPlayerObj instead.
    /// </summary>
    public int ActorID = -1;

    /// <summary>
    /// An empty value selects the Item_9 path on arrival and any other value the Item_5 path; the
    /// text is only compared with empty.
    /// </summary>
    public string SkillName = string.Empty;

    /// <summary>
    /// Sent as ItemIndex; -1 means unset and keeps the projectile waiting.
    /// </summary>
    public int Index = -1;
}
