/*
 * Runs an AI-controlled actor in networked matches as a state machine over Idle, Patrol, Chase and
 * Flee. Its per-frame work, trigger handling and body-size sampling act only on the master client
 * after WebSocketClient.IsEnd is true, and other clients stop early. Guard methods scan nearby
 * colliders and set IsChase, IsFlee and info.targetPlayer, and OnUpdateState reads those to steer
 * the CharacterController toward balls, toward smaller actors or away from larger ones. Most size
 * contests use a 20% margin with int truncation. State is shared through the StateMachineInfo
 * component: targetPlayer, Body, EatBodyList, ItemNum, MoveSpeed and BodySize.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// RequireComponent makes Unity add a StateMachineInfo alongside this one, so the GetComponent
/// lookup in OnInit finds it.
/// </summary>
[RequireComponent(typeof(StateMachineInfo))]
public class GameState_PVPAI : StateMachineBase
{
    /// <summary>
    /// Cached in OnInit and used as the shared blackboard for the current target, the chosen ball,
    /// the eaten-ball list, the item count and the move speed.
    /// </summary>
    private StateMachineInfo info;
    [HideInInspector]
    public float ConstMoveTimer = 0.2f;
    private float curMoveTimer;
    public bool isSkilling = false;

    /// <summary>
    /// OnInit replaces this initial instance with the ActorBase found on the same GameObject, and
    /// every later read goes through that component.
    /// </summary>
    public ActorBase curActorBase = new ActorBase();

    List<int> skillGroup1 = new List<int>();
    List<int> skillGroup2 = new List<int>();

    //技能
    public bool skillCD = true;
    [HideInInspector]
    public LayerMask targetLayerMask;
    float startTime;
    [HideInInspector]
    public int SkillDefID;
    bool isBoss = false;
    public string skillHurtCount;

    //UI
    public GameObject saveEffect;
    public AiState ThisEnum;
    public bool CanMove = true;
    int Angle;
    public bool CanUpdateSpeed = true;
    public List<FPS.MoveData> MoveDataList = new List<FPS.MoveData>();

    /// <summary>
    /// Gets one sample of BodySize per SaveBodySize call. The list keeps growing, but only its last
    /// two entries are compared.
    /// </summary>
    List<int> BodySizeList = new List<int>();
    /// <summary>
    /// Chase budget in seconds. It drains only on Chase frames where the target is farther than
    /// 0.25 units. At zero the target moves to EattargetPlayer so ChaseGuard will not pick it
    /// again, and ChaseGuard sets the budget back to 30 when it finds a better candidate.
    /// </summary>
    public float CanEatPlayerTime = 30f;
    /// <summary>
    /// Interval between SendMove calls. SendMoveTime starts at 0, so the first master frame sends
    /// at once.
    /// </summary>
    float SendMoveMaxTime = 0.35f;
    float SendMoveTime;

    /// <summary>
    /// Item cooldowns that count down every master frame. UseSkill sets slot 2 to 15 s after a
    /// target-directed item and slot 1 to 10 s after a self-targeted one. Both start at 0, so items
    /// can be used as soon as the count allows.
    /// </summary>
    float UseItemTime_2;
    float UseItemTime_1;


    float MinusSizeTime;
    float MinusSizeMaxTime = 3f;

    /// <summary>
    /// Every ResetTimeMax seconds Reset empties EatBodyList, so balls that were eaten or given up
    /// on can be chosen again.
    /// </summary>
    float ResetTime = 20;
    float ResetTimeMax = 20;

    /// <summary>
    /// Time left to reach the chosen ball. Patrol sets it to 3 on each frame that has no Body, so
    /// every newly picked ball gets 3 seconds.
    /// </summary>
    float EatBallTime = 6;

    /// <summary>
    /// Countdown before Patrol rolls a new random heading. It is re-rolled with the int overload of
    /// Random.Range(2, 5), which gives 2, 3 or 4 seconds, and it is pushed to 20 when the ground
    /// probe misses.
    /// </summary>
    float RotationTime = 4;

    /// <summary>
    /// PatrolGuard allows Patrol only while both flags are false. The guards set them, and
    /// OnUpdateState clears them when it drops a target.
    /// </summary>
    bool IsChase = false;
    bool IsFlee = false;
    /// <summary>
    /// Unit direction pointing from the flee target to this actor. FleeGuard fills it when it picks
    /// a target, and the Flee branch recomputes it every frame.
    /// </summary>
    Vector3 Direction = Vector3.zero;
    /// <summary>
    /// Throttles for the collider scans in FleeGuard and ChaseGuard. Each guard rescans at most
    /// once every 0.15 s and returns false on frames in between.
    /// </summary>
    float FleeTime = 0.15f;
    float GuardTime = 0.15f;
    float UseItemNum;

    public override void OnInit()
    {
        curActorBase = GetComponent<ActorBase>();
        curActorBase.UpdateEquipItem();
        curMoveTimer = ConstMoveTimer;

        // Pairs each state with its guard. IdleGuard always returns false.
        AddEvent(AiState.Idle, IdleGuard);
        AddEvent(AiState.Patrol, PatrolGuard);
        AddEvent(AiState.Chase, ChaseGuard);
        AddEvent(AiState.Flee, FleeGuard);

        info = GetComponent<StateMachineInfo>();
        info.MoveSpeed = curActorBase.GetSpeed();

        // The registered pairs name Idle only as a source. Chase, Flee and Patrol are linked to
        // each other, and no pair involves Attack.
        RegFsm(AiState.Idle, AiState.Chase);
        RegFsm(AiState.Idle, AiState.Patrol);
        RegFsm(AiState.Idle, AiState.Flee);

        RegFsm(AiState.Chase, AiState.Patrol);
        RegFsm(AiState.Chase, AiState.Flee);

        RegFsm(AiState.Flee, AiState.Chase);
        RegFsm(AiState.Flee, AiState.Patrol);

        RegFsm(AiState.Patrol, AiState.Chase);
        RegFsm(AiState.Patrol, AiState.Flee);

        // Starts the item count at zero. "Item" pickups raise it in the PVP and team scenes, and
        // UseSkill spends it.
        info.ItemNum = 0;


        // Only the master runs the AI. It turns off the Lerp component and samples body size every
        // 3 s, starting after 3 s. InvokeRepeating finds the method by its string name, so
        // renaming SaveBodySize would stop the sampling without a compile error.
        if (WebSocketClient.IsMaster)
        {
            GetComponent<Lerp>().enabled = false;
            InvokeRepeating("SaveBodySize", 3f, 3f);
        }
    }

    /// <summary>
    /// Shrinks the actor when it grew by 10 or less since the previous 3-second sample, and a loss
    /// counts as well. For example, samples 120 then 128 give a difference of 8, so
    /// GetTimeMinusSize is subtracted. Samples 120 then 140 give 20, so nothing changes. The first
    /// call only records a sample.
    /// </summary>
    public void SaveBodySize()
    {
        // Uses the same IsEnd gate as OnUpdateState, so no samples are taken before that flag is
        // true.
        if (!WebSocketClient.IsEnd)
        {
            return;
        }

        BodySizeList.Add(GetComponent<ActorBase>().BodySize);

        if (BodySizeList.Count <= 1)
        {
            return;
        }

        int BodySize1 = BodySizeList[BodySizeList.Count - 1];

        int BodySize2 = BodySizeList[BodySizeList.Count - 2];

        // The body size is an int, so 10 is an exact threshold. A growth of exactly 10 still
        // shrinks the actor.
        if (BodySize1 - BodySize2 <= 10)
        {
            int MinusSize = GetComponent<ActorBase>().GetTimeMinusSize();

            // A zero shrink amount skips the whole update and the network message.
            if (MinusSize != 0)
            {
                GetComponent<ActorBase>().BodySize = GetComponent<ActorBase>().BodySize - MinusSize;

                // After the size changes, this refreshes the dependent data (sublist, speed and
                // the UI entry if one is bound) before the new size is broadcast.
                GetComponent<ActorBase>().UpdateSubList();

                GetComponent<ActorBase>().UpdateSpeed();


                if (GetComponent<ActorBase>().curUI_PlayerItem != null)
                {
                    GetComponent<ActorBase>().curUI_PlayerItem.UpdateInfo();
                }

                // Broadcasts the new size as strings in the command's data dictionary, keyed by
                // ActorID, so other clients can apply the same value.
                FPS.PK_FPS_Global_CMD cmd = new FPS.PK_FPS_Global_CMD();
                cmd.data["Event"] = "UpdateDateInfo";
                cmd.data["ActorID"] = GetComponent<ActorBase>().ActorID.ToString();
                cmd.data["BodySize"] = GetComponent<ActorBase>().BodySize.ToString();
                WebSocketClient.Send(cmd);
            }
        }
    }

    /// <summary>
    /// Replaces the list with a new empty one rather than clearing it. Any earlier reference to the
    /// old list keeps its contents.
    /// </summary>
    public void Reset()
    {
        info.EatBodyList = new List<GameObject>();
    }

    /// <summary>
    /// Per-frame AI step. It bails out without a live link, records the state, and leaves
    /// everything else to the master once IsEnd is true. It then runs the timers, skills and the
    /// current state's movement, and finally snaps the actor to the ground.
    /// </summary>
    public override void OnUpdateState()
    {
        if (WebSocketClient.Link == null)
        {
            return;
        }
        if (!WebSocketClient.Link.Connected)
        {
            return;
        }


        // ThisEnum is set before the master check, so it mirrors the current state on every
        // connected client.
        ThisEnum = m_eState;

        if (!WebSocketClient.IsMaster)
        {
            //其它内容交给分身.
            return;
        }

        if (!WebSocketClient.IsEnd)
        {
            return;
        }

        // Periodic forgetting of eaten balls, so the patrol search does not run out of candidates.
        ResetTime -= Time.deltaTime;

        if (ResetTime <= 0)
        {
            Reset();
            ResetTime = ResetTimeMax;
        }

        // Throttles position reports to one every 0.35 s instead of one per frame.
        SendMoveTime -= Time.deltaTime;
        if (SendMoveTime <= 0)
        {
            SendMove();
            SendMoveTime = SendMoveMaxTime;
        }

        // Skills run before movement and use whatever target the guards and earlier frames left in
        // info.targetPlayer.
        UseSkill();

        UseItemTime_1 -= Time.deltaTime;
        UseItemTime_2 -= Time.deltaTime;

        int TargetPlayerBodySize = 0;
        // Refreshed every frame, because the Flee and Chase branches compare the target's size
        // against info.BodySize.
        info.BodySize = GetComponent<ActorBase>().BodySize;

        if (info.targetPlayer != null)
        {
            TargetPlayerBodySize = info.targetPlayer.GetComponent<ActorBase>().BodySize;
        }

        // With CanMove false, movement and ground snapping are skipped, but timers, position
        // reports and skills above still run.
        if (!CanMove)
        {
            return;
        }

        // Keeps only the yaw, truncated to whole degrees, and zeroes pitch and roll. For example,
        // a yaw of 37.8 becomes 37.
        transform.eulerAngles = new Vector3(0, Mathf.FloorToInt(transform.eulerAngles.y), 0f);

        switch (m_eState)
        {
            case AiState.Idle:
                break;
            case AiState.Patrol:

                // With no ball chosen, this picks the first Ball-tagged collider within 3 units
                // that is not yet in EatBodyList.
                if (info.Body == null)
                {
                    EatBallTime = 3;

                    Collider[] cols = Physics.OverlapSphere(transform.position, 3);

                    if (cols.Length > 0)
                    {
                        for (int i = 0; i < cols.Length; i++)
                        {
                            if (cols[i].tag == "Ball")
                            {
                                bool HaveEat = false;

                                // Linear scan of the eaten list. The list grows until the next
                                // Reset, so this gets slower over time.
                                foreach (GameObject Obj in info.EatBodyList)
                                {
                                    if (Obj == cols[i].gameObject)
                                    {
                                        HaveEat = true;
                                    }
                                }

                                if (HaveEat)
                                {
                                    continue;
                                }


                                // The ball is marked eaten as soon as it is chosen. If it is never
                                // reached it still stays excluded until Reset.
                                info.EatBodyList.Add(cols[i].gameObject);
                                info.Body = cols[i].gameObject;
                                break;
                            }
                        }
                    }

                    // No ball nearby, so the actor wanders.
                    if (info.Body == null)
                    {
                        RotationTime -= Time.deltaTime;

                        // When the timer expires this picks a heading from 0 to 179 degrees. The
                        // Slerp fraction is deltaTime × 40, about 0.67 at 60 fps, and it is
                        // applied on that one frame only, so the turn can stop short of the target
                        // angle.
                        if (RotationTime <= 0)
                        {
                            RotationTime = Random.Range(2, 5);
                            Angle = Random.Range(0, 180);
                            Quaternion rottarget = Quaternion.Euler(0f, Angle, 0f);
                            transform.rotation = Quaternion.Slerp(transform.rotation, rottarget, Time.deltaTime * 40);
                        }

                        // Probes the ground ahead by half the BindObj x-scale plus 0.5. A scale of
                        // 2 puts the probe 1.5 units forward. The ray starts 50 units up along the
                        // actor's up axis and reaches 100 units down on the Ground layer.
                        Vector3 forwardOffset = transform.rotation * Vector3.forward * (curActorBase.BindObj.transform.localScale.x / 2f + 0.5f);
                        Vector3 nextPosition = transform.position + forwardOffset;
                        RaycastHit hit = new RaycastHit();
                        Vector3 newPos = nextPosition + (transform.rotation * Vector3.up * 50);

                        if (Physics.Raycast(newPos, Vector3.down, out hit, 100, LayerMask.GetMask("Ground")))
                        {
                            // Ground is ahead, so the actor plays Move and advances MoveSpeed ×
                            // deltaTime along its forward direction.
                            gameObject.GetComponent<ActorBase>().ani.CrossFade("Move");
                            Vector3 forward = GetComponent<CharacterController>().transform.TransformDirection(Vector3.forward) * info.MoveSpeed;
                            GetComponent<CharacterController>().Move(forward * Time.deltaTime);
                        }
                        else
                        {
                            // No ground ahead, so the stored angle goes up one degree per frame
                            // until the probe hits ground. Setting RotationTime to 20 stops a
                            // random re-roll from overriding this search.
                            Angle++;
                            Quaternion rottarget = Quaternion.Euler(0f, Angle, 0f);
                            transform.rotation = Quaternion.Slerp(transform.rotation, rottarget, Time.deltaTime * 40);
                            RotationTime = 20;
                        }
                    }
                }
                else
                {
                    // A ball that has become inactive is dropped so a new one can be chosen.
                    if (!NGUITools.GetActive(info.Body))
                    {
                        info.Body = null;
                        break;
                    }

                    // The ball counts as eaten when its distance is below half the rounded body
                    // x-scale minus 0.2. For example, a scale of 3 gives 1.5 − 0.2 = 1.3 units.
                    double BallDistance = Vector3.Distance(info.Body.transform.position, transform.position);

                    Vector3 BodyScale = curActorBase.BindObj.transform.localScale;
                    if (BallDistance < float.Parse(BodyScale.x.ToString("0.000")) / 2f - 0.2)
                    {
                        info.EatBodyList.Add(info.Body);
                        info.Body = null;
                        break;
                    }

                    // Gives up on a ball that was not reached within EatBallTime. The ball is
                    // already in EatBodyList, so it will not be chosen again before Reset.
                    EatBallTime -= Time.deltaTime;

                    if (EatBallTime <= 0)
                    {
                        info.EatBodyList.Add(info.Body);
                        info.Body = null;
                    }
                    else
                    {
                        // Faces the ball, truncates the yaw to whole degrees and moves straight
                        // toward it.
                        transform.LookAt(info.Body.transform.position);
                        transform.eulerAngles = new Vector3(0, Mathf.FloorToInt(transform.eulerAngles.y), 0f);
                        Vector3 forward = GetComponent<CharacterController>().transform.TransformDirection(Vector3.forward) * info.MoveSpeed;
                        GetComponent<CharacterController>().Move(forward * Time.deltaTime);
                    }



                }

                break;
            // Without a target this returns before the ground snap at the end. With one, nothing
            // happens in this state.
            case AiState.Attack:
                if (info.targetPlayer == null)
                {
                    return;
                }
                break;
            case AiState.Flee:

                if (info.targetPlayer != null)
                {

                    // An inactive flee target ends the flee.
                    if (!NGUITools.GetActive(info.targetPlayer))
                    {
                        IsFlee = false;
                        info.targetPlayer = null;
                        break;
                    }

                    int TPBs = info.targetPlayer.GetComponent<ActorBase>().BodySize;

                    // Sizes within the 20% margin either way mean neither actor can eat the other,
                    // so fleeing stops. With self 100 and target 115: 115 < 120 and 100 < 138, so
                    // fleeing stops. A target of 125 fails the first test, so fleeing goes on.
                    if (TPBs < info.BodySize + (int)(info.BodySize * 0.2f) && info.BodySize < TPBs + (int)(TPBs * 0.2f))
                    {
                        IsFlee = false;
                        info.targetPlayer = null;
                        break;
                    }

                    float dis = Vector3.Distance(transform.position, info.targetPlayer.transform.position);

                    // The direction points from the target to this actor. Zeroing y after
                    // normalizing keeps the heading but can shorten the vector, which is fine
                    // because only its direction feeds FromToRotation.
                    Direction = gameObject.transform.position - info.targetPlayer.transform.position;

                    Direction.Normalize();
                    Direction = new Vector3(Direction.x, 0, Direction.z);
                    transform.localRotation = Quaternion.FromToRotation(Vector3.forward, Direction);

                    transform.eulerAngles = new Vector3(0, Mathf.FloorToInt(transform.eulerAngles.y), 0f);

                    Vector3 forward = GetComponent<CharacterController>().transform.TransformDirection(Vector3.forward) * info.MoveSpeed;
                    GetComponent<CharacterController>().Move(forward * Time.deltaTime);

                    // Fleeing ends once the target is 15 or more units away.
                    if (dis >= 15f)
                    {
                        IsFlee = false;
                        info.targetPlayer = null;
                    }
                }
                else
                {
                    IsFlee = false;
                    info.targetPlayer = null;
                }
                break;

            case AiState.Chase:

                {

                    // The chase budget has run out. The target is recorded as the last one given
                    // up on and the chase is dropped.
                    if (CanEatPlayerTime <= 0)
                    {
                        info.EattargetPlayer = info.targetPlayer;

                        IsChase = false;
                        info.targetPlayer = null;
                    }
                    else
                    {
                        if (!NGUITools.GetActive(info.targetPlayer))
                        {
                            IsChase = false;
                            info.targetPlayer = null;
                            break;
                        }

                        if (info.targetPlayer != null)
                        {
                            int TPBs = info.targetPlayer.GetComponent<ActorBase>().BodySize;

                            // Same 20% band as in Flee. Near-equal sizes end the chase.
                            if (TPBs < info.BodySize + (int)(info.BodySize * 0.2f) && info.BodySize < TPBs + (int)(TPBs * 0.2f))
                            {
                                IsChase = false;
                                info.targetPlayer = null;
                                break;
                            }

                            // Within 0.25 units the actor stops moving, and the chase budget is
                            // not spent on that frame.
                            if (Vector3.Distance(transform.position, info.targetPlayer.transform.position) < 0.25f)
                            {
                                break;
                            }

                            CanEatPlayerTime -= Time.deltaTime;

                            float dis = Vector3.Distance(transform.position, info.targetPlayer.transform.position);

                            // LookAt can tilt the actor. The yaw truncation at the top of the next
                            // frame flattens it again.
                            gameObject.transform.LookAt(info.targetPlayer.transform.position);

                            Vector3 forward = GetComponent<CharacterController>().transform.TransformDirection(Vector3.forward) * info.MoveSpeed;
                            GetComponent<CharacterController>().Move(forward * Time.deltaTime);

                            // A target 15 or more units away ends the chase.
                            if (dis >= 15f)
                            {
                                IsChase = false;
                                info.targetPlayer = null;
                            }
                        }
                        else
                        {
                            IsChase = false;
                            info.targetPlayer = null;
                        }
                    }

                }
                break;
            default:
                break;
        }

        // Snaps the height to the Ground hit below the actor, casting from 50 units up along the
        // actor's up axis over 100 units. If nothing is hit, the height stays unchanged.
        Vector3 newPos2 = transform.position + (transform.rotation * Vector3.up * 50);
        RaycastHit hit2 = new RaycastHit();

        if (Physics.Raycast(newPos2, Vector3.down, out hit2, 100, LayerMask.GetMask("Ground")))
        {
            transform.position = new Vector3(transform.position.x, hit2.point.y, transform.position.z);
        }
    }


    /// <summary>
    /// Handles a collider this AI touched, on the master only after IsEnd. It ignores itself and
    /// does nothing while this actor has Item_12. It then branches on scene name and collider tag
    /// to send eat, remove or skill commands and to update the shared info fields.
    /// </summary>
    public void AiTriggerEnter(Collider other)
    {
        if (!WebSocketClient.IsMaster)
            return;

        if (!WebSocketClient.IsEnd)
        {
            return;
        }

        // The touched object's ActorBase. Its ActorID names the object in the commands sent below.
        ActorBase ab = other.GetComponent<ActorBase>();

        if (curActorBase == ab)
        {
            return;
        }

        // Item_12 on this actor turns off all contact handling. On the other actor it only
        // prevents that actor from being eaten.
        if (GetComponent<Item_12>() != null)
        {
            return;
        }

        switch (GameGlobal.SceneName)
        {
            case "PVP":
                switch (other.tag)
                {
                    case "OtherPlayer":
                        if (other.GetComponent<Item_12>() != null)
                        {
                            return;
                        }
                        // A Team of 0 means no team. Teammates are skipped only when the team
                        // number is non-zero.
                        if (curActorBase.Team != 0 && curActorBase.Team == ab.Team)
                        {
                            return;
                        }
                        // Eat rule: this body must exceed the other's size plus (int)(20%) of it.
                        // For an ab of 50 the threshold is 60, so 61 eats and 60 does not. For 54
                        // the threshold is 54 + 10 = 64.
                        if (curActorBase.BodySize > ab.BodySize + (int)(ab.BodySize * 0.2f))
                        {
                            // The net effect leaves targetPlayer null and records the eaten actor
                            // in EattargetPlayer, which ChaseGuard then skips.
                            info.targetPlayer = other.gameObject;
                            {
                                info.targetPlayer = null;
                                info.EattargetPlayer = other.gameObject;
                                IsChase = false;
                            }
                            // Plays the Eat animation and queues Move to follow it.
                            GetComponent<ActorBase>().ani.CrossFade("Eat");
                            curActorBase.ani.PlayQueued("Move");
                            // Sends the eat request with the eater and eaten IDs.
                            WebSocketClient.Send(new FPS.PK_FPS_EatOtherPlayer_CMD() { ActorID = curActorBase.ActorID, TargetActorID = ab.ActorID });
                        }
                        break;
                    // Asks for the ball's removal, records it as eaten and clears Body so Patrol
                    // picks a new ball.
                    case "Ball":
                        WebSocketClient.Send(new FPS.PK_FPS_RemoveObj_CMD() { ActorID = curActorBase.ActorID, TargetActorID = ab.ActorID });

                        info.EatBodyList.Add(ab.gameObject);
                        info.Body = null;
                        break;
                    // Removal request that is marked with Item_1 = "1" when this actor currently
                    // carries an Item_1 component.
                    case "Out_Item_3":
                        FPS.PK_FPS_RemoveObj_CMD removeCmd = new FPS.PK_FPS_RemoveObj_CMD();

                        if (GetComponent<Item_1>() != null)
                        {
                            removeCmd.data["Item_1"] = "1";
                        }

                        removeCmd.ActorID = curActorBase.ActorID;
                        removeCmd.TargetActorID = ab.ActorID;

                        WebSocketClient.Send(removeCmd);
                        break;
                    // Collected items feed the ItemNum count that UseSkill spends.
                    case "Item":
                        WebSocketClient.Send(new FPS.PK_FPS_RemoveObj_CMD() { ActorID = curActorBase.ActorID, TargetActorID = ab.ActorID });

                        info.ItemNum += 1;
                        break;
                    // Same eat logic as OtherPlayer. The null and self checks run after the team
                    // check has already read ab.Team.
                    case "Player":
                        if (curActorBase.Team != 0 && curActorBase.Team == ab.Team)
                        {
                            return;
                        }
                        if (curActorBase == null || ab == null)
                        {
                            return;
                        }
                        if (other.GetComponent<Item_12>() != null)
                        {
                            return;
                        }
                        if (curActorBase == ab)
                        {
                            return;
                        }

                        if (curActorBase.BodySize > ab.BodySize + (int)(ab.BodySize * 0.2f))
                        {
                            info.targetPlayer = other.gameObject;
                            {
                                info.targetPlayer = null;
                                info.EattargetPlayer = other.gameObject;
                                IsChase = false;
                            }
                            GetComponent<ActorBase>().ani.CrossFade("Eat");
                            curActorBase.ani.PlayQueued("Move");
                            WebSocketClient.Send(new FPS.PK_FPS_EatOtherPlayer_CMD() { ActorID = curActorBase.ActorID, TargetActorID = ab.ActorID });
                        }
                        break;
                    // Team item pickup: plays a sound if sound is on, then asks for removal. It
                    // does not change ItemNum.
                    case "Item_Team":
                        if (GameGlobal.Sound)
                        {
                            AudioClip clip = Resources.Load(GameGlobal.GameSoundPath + "EatItem") as AudioClip;
                            GameGlobal.PlayClipAtPoint(clip, 1);
                        }

                        WebSocketClient.Send(new FPS.PK_FPS_RemoveObj_CMD() { ActorID = curActorBase.ActorID, TargetActorID = ab.ActorID });
                        break;
                    // Removes any Item_2 before adding a new one, so one fresh Item_2 remains once
                    // Unity's deferred Destroy finishes. It then broadcasts TeamSkill with
                    // SkillIndex 2 through SendByte and asks for the pickup's removal without an
                    // ActorID.
                    case "Skill_Speed":
                        if (GetComponent<Item_2>() != null)
                        {
                            Destroy(GetComponent<Item_2>());
                        }
                        gameObject.AddComponent<Item_2>();
                        FPS.PK_FPS_Global_CMD Speedcmd = new FPS.PK_FPS_Global_CMD();
                        Speedcmd.data["Event"] = "TeamSkill";
                        Speedcmd.data["SkillIndex"] = 2.ToString();
                        Speedcmd.data["TargetActorID"] = curActorBase.ActorID.ToString();
                        WebSocketClient.SendByte(Speedcmd);
                        WebSocketClient.Send(new FPS.PK_FPS_RemoveObj_CMD() { TargetActorID = ab.ActorID });
                        break;
                    // Same pattern as Skill_Speed, using Item_1 and SkillIndex 1.
                    case "Skill_Hudun":
                        if (GetComponent<Item_1>() != null)
                        {
                            Destroy(GetComponent<Item_1>());
                        }
                        gameObject.AddComponent<Item_1>();
                        FPS.PK_FPS_Global_CMD Huduncmd = new FPS.PK_FPS_Global_CMD();
                        Huduncmd.data["Event"] = "TeamSkill";
                        Huduncmd.data["SkillIndex"] = 1.ToString();
                        Huduncmd.data["TargetActorID"] = curActorBase.ActorID.ToString();
                        WebSocketClient.SendByte(Huduncmd);
                        WebSocketClient.Send(new FPS.PK_FPS_RemoveObj_CMD() { TargetActorID = ab.ActorID });
                        break;
                    default:
                        break;
                }
                break;
            // In this scene there are no team checks, pickups play sounds, and Item does not raise
            // ItemNum.
            case "MiteVia_OnLinePVE":
                switch (other.tag)
                {
                    case "OtherPlayer":
                        if (other.GetComponent<Item_12>() != null)
                        {
                            return;
                        }
                        // The eat animation plays on this AI when the other body is at most 80% of
                        // this size.
                        if (other.GetComponent<ActorBase>().BodySize <= GetComponent<ActorBase>().BodySize * 0.8f)
                        {
                            curActorBase.ani.CrossFade("Eat");
                            curActorBase.ani.PlayQueued("Move");
                        }
                        // The eat threshold is separate from the 80% animation rule above. With
                        // self 100, an 80 plays Eat and also passes 80 + 16 = 96 < 100. An 85
                        // plays nothing and fails, because 85 + 17 = 102. A successful eat also
                        // sends AddAttackFriend with the target ID.
                        if (curActorBase.BodySize > ab.BodySize + (int)(ab.BodySize * 0.2f))
                        {
                            {
                                info.targetPlayer = other.gameObject;
                                {
                                    info.targetPlayer = null;
                                    IsChase = false;
                                }
                            }
                            WebSocketClient.Send(new FPS.PK_FPS_EatOtherPlayer_CMD() { ActorID = curActorBase.ActorID, TargetActorID = ab.ActorID });
                            FPS.PK_FPS_Global_CMD attackFriendCmd = new FPS.PK_FPS_Global_CMD();
                            attackFriendCmd.data["Event"] = "AddAttackFriend";
                            attackFriendCmd.data["TargetActorID"] = ab.ActorID.ToString();
                            WebSocketClient.Send(attackFriendCmd);
                        }
                        break;
                    // Ball pickup with sound. Like PVP, it records the ball as eaten and clears
                    // Body.
                    case "Ball":
                        if (GameGlobal.Sound)
                        {
                            AudioClip clip = Resources.Load(GameGlobal.GameSoundPath + "EatItem") as AudioClip;
                            GameGlobal.PlayClipAtPoint(clip, 1);
                        }
                        WebSocketClient.Send(new FPS.PK_FPS_RemoveObj_CMD() { ActorID = curActorBase.ActorID, TargetActorID = ab.ActorID });

                        info.EatBodyList.Add(ab.gameObject);

                        info.Body = null;
                        break;
                    // Plays the Boom sound, then sends the same Item_1-marked removal as in PVP.
                    case "Out_Item_3":
                        if (GameGlobal.Sound)
                        {
                            AudioClip clip = Resources.Load(GameGlobal.GameSoundPath + "Boom") as AudioClip;
                            GameGlobal.PlayClipAtPoint(clip, 1);
                        }

                        FPS.PK_FPS_RemoveObj_CMD removeCmd = new FPS.PK_FPS_RemoveObj_CMD();

                        if (GetComponent<Item_1>() != null)
                        {
                            removeCmd.data["Item_1"] = "1";
                        }

                        removeCmd.ActorID = curActorBase.ActorID;
                        removeCmd.TargetActorID = ab.ActorID;

                        WebSocketClient.Send(removeCmd);

                        break;
                    // Sends the removal only. ItemNum is not raised in this scene.
                    case "Item":
                        if (GameGlobal.Sound)
                        {
                            AudioClip clip = Resources.Load(GameGlobal.GameSoundPath + "EatItem") as AudioClip;
                            GameGlobal.PlayClipAtPoint(clip, 1);
                        }


                        WebSocketClient.Send(new FPS.PK_FPS_RemoveObj_CMD() { ActorID = curActorBase.ActorID, TargetActorID = ab.ActorID });
                        break;
                    // Player contact here has no team or Item_12 check and plays no animation. It
                    // sends only the eat request.
                    case "Player":
                        if (curActorBase == null || ab == null)
                        {
                            return;
                        }
                        if (curActorBase == ab)
                        {
                            return;
                        }

                        if (curActorBase.BodySize > ab.BodySize + (int)(ab.BodySize * 0.2f))
                        {
                            WebSocketClient.Send(new FPS.PK_FPS_EatOtherPlayer_CMD() { ActorID = curActorBase.ActorID, TargetActorID = ab.ActorID });
                        }
                        break;
                    default:
                        break;
                }
                break;
            // Team scene: teammates are always skipped, including Team 0. Two Team 0 actors are
            // ignored here but can eat each other in PVP.
            case "MiteVia_OnLinePVP_Team":
                switch (other.tag)
                {
                    case "OtherPlayer":
                        if (other.GetComponent<Item_12>() != null)
                        {
                            return;
                        }
                        if (curActorBase.Team == ab.Team)
                        {
                            return;
                        }
                        if (curActorBase.BodySize > ab.BodySize + (int)(ab.BodySize * 0.2f))
                        {
                            info.targetPlayer = other.gameObject;
                            {
                                info.targetPlayer = null;
                                info.EattargetPlayer = other.gameObject;
                                IsChase = false;
                            }
                            GetComponent<ActorBase>().ani.CrossFade("Eat");
                            curActorBase.ani.PlayQueued("Move");
                            WebSocketClient.Send(new FPS.PK_FPS_EatOtherPlayer_CMD() { ActorID = curActorBase.ActorID, TargetActorID = ab.ActorID });
                        }
                        break;
                    case "Ball":
                        WebSocketClient.Send(new FPS.PK_FPS_RemoveObj_CMD() { ActorID = curActorBase.ActorID, TargetActorID = ab.ActorID });
                        info.EatBodyList.Add(ab.gameObject);
                        info.Body = null;
                        break;
                    case "Out_Item_3":
                        FPS.PK_FPS_RemoveObj_CMD removeCmd = new FPS.PK_FPS_RemoveObj_CMD();

                        if (GetComponent<Item_1>() != null)
                        {
                            removeCmd.data["Item_1"] = "1";
                        }

                        removeCmd.ActorID = curActorBase.ActorID;
                        removeCmd.TargetActorID = ab.ActorID;

                        WebSocketClient.Send(removeCmd);
                        break;
                    case "Item":
                        WebSocketClient.Send(new FPS.PK_FPS_RemoveObj_CMD() { ActorID = curActorBase.ActorID, TargetActorID = ab.ActorID });
                        info.ItemNum += 1;
                        break;
                    // targetPlayer and IsChase are cleared before any check, so touching any
                    // Player, even a teammate, drops the current chase.
                    case "Player":
                        info.targetPlayer = other.gameObject;
                        {
                            info.targetPlayer = null;
                            IsChase = false;
                        }
                        if (curActorBase.Team == ab.Team)
                        {
                            return;
                        }
                        if (curActorBase == null || ab == null)
                        {
                            return;
                        }
                        if (other.GetComponent<Item_12>() != null)
                        {
                            return;
                        }

                        if (curActorBase == ab)
                        {
                            return;
                        }

                        if (curActorBase.BodySize > ab.BodySize + (int)(ab.BodySize * 0.2f))
                        {
                            info.targetPlayer = other.gameObject;
                            {
                                info.targetPlayer = null;
                                info.EattargetPlayer = other.gameObject;
                                IsChase = false;
                            }
                            GetComponent<ActorBase>().ani.CrossFade("Eat");
                            curActorBase.ani.PlayQueued("Move");
                            WebSocketClient.Send(new FPS.PK_FPS_EatOtherPlayer_CMD() { ActorID = curActorBase.ActorID, TargetActorID = ab.ActorID });
                        }
                        break;
                    // Same team-item handling as in PVP.
                    case "Item_Team":
                        if (GameGlobal.Sound)
                        {
                            AudioClip clip = Resources.Load(GameGlobal.GameSoundPath + "EatItem") as AudioClip;
                            GameGlobal.PlayClipAtPoint(clip, 1);
                        }

                        WebSocketClient.Send(new FPS.PK_FPS_RemoveObj_CMD() { ActorID = curActorBase.ActorID, TargetActorID = ab.ActorID });
                        break;
                    // Same Item_2 replacement and SkillIndex 2 broadcast as in PVP.
                    case "Skill_Speed":
                        if (GetComponent<Item_2>() != null)
                        {
                            Destroy(GetComponent<Item_2>());
                        }
                        gameObject.AddComponent<Item_2>();

                        FPS.PK_FPS_Global_CMD cmd_Speed = new FPS.PK_FPS_Global_CMD();
                        cmd_Speed.data["Event"] = "TeamSkill";
                        cmd_Speed.data["SkillIndex"] = 2.ToString();
                        cmd_Speed.data["TargetActorID"] = curActorBase.ActorID.ToString();
                        WebSocketClient.SendByte(cmd_Speed);

                        WebSocketClient.Send(new FPS.PK_FPS_RemoveObj_CMD() { TargetActorID = ab.ActorID });
                        break;
                    // Same Item_1 replacement and SkillIndex 1 broadcast as in PVP.
                    case "Skill_Hudun":
                        if (GetComponent<Item_1>() != null)
                        {
                            Destroy(GetComponent<Item_1>());
                        }
                        gameObject.AddComponent<Item_1>();

                        FPS.PK_FPS_Global_CMD cmd_Hudun = new FPS.PK_FPS_Global_CMD();
                        cmd_Hudun.data["Event"] = "TeamSkill";
                        cmd_Hudun.data["SkillIndex"] = 1.ToString();
                        cmd_Hudun.data["TargetActorID"] = curActorBase.ActorID.ToString();
                        WebSocketClient.SendByte(cmd_Hudun);

                        WebSocketClient.Send(new FPS.PK_FPS_RemoveObj_CMD() { TargetActorID = ab.ActorID });
                        break;
                    default:
                        break;
                }
                break;
            default:
                break;
        }

        // Runs only on paths that did not return early. It refreshes the sublist and, unless
        // CanUpdateSpeed is false, recomputes the move speed from the current size.
        curActorBase.UpdateSubList();

        if (CanUpdateSpeed)
            info.MoveSpeed = curActorBase.GetSpeed();
    }


    //初始化开始的前三秒钟，为了减少同步对面的发射三个不同的技能而存在的随机数。
    private void initMonsterStartTime()
    {
        // A boss waits a fixed 10 s and schedules bossSpecialSKill at 35 s. Other actors wait a
        // random float from 3 to 8 s. Both paths then schedule EndSkillCD. Invoke resolves these
        // by string name, so the names must match methods on this object.
        if (isBoss)
        {
            startTime = 10;
            Invoke("bossSpecialSKill", 35);
        }
        else
        {
            startTime = Random.Range(3f, 8f);
        }
        Invoke("EndSkillCD", startTime);
    }

    /// <summary>
    /// Runs only when saveEffect is assigned. It loads the named resource, instantiates it and
    /// parents it at saveEffect's local origin.
    /// </summary>
    public void MonsterSkillWarning(string effect)
    {
        if (saveEffect != null)
        {
            GameObject effectBack = (GameObject)Instantiate(Resources.Load(effect));
            effectBack.transform.parent = saveEffect.transform;
            effectBack.transform.localPosition = Vector3.zero;
        }
    }

    /// <summary>
    /// Returns the smallest distance key. An empty dictionary throws, because sorted[0] does not
    /// exist.
    /// </summary>
    float SortDistance(Dictionary<float, Collider> distances)
    {
        // Copies the pairs and sorts them by key in ascending order. Keys 3.2, 1.5 and 7.0 give
        // 1.5.
        List<KeyValuePair<float, Collider>> sorted =
            new List<KeyValuePair<float, Collider>>(distances);
        sorted.Sort(delegate(KeyValuePair<float, Collider> s1, KeyValuePair<float, Collider> s2)
        {
            return s1.Key.CompareTo(s2.Key);
        }
        );

        return sorted[0].Key;
    }

    #region 状态切换守护函数


    /// <summary>
    /// True on the master only while neither IsChase nor IsFlee is set, so an active chase or flee
    /// holds Patrol off until OnUpdateState clears its flag.
    /// </summary>
    bool PatrolGuard()
    {
        if (!WebSocketClient.IsMaster)
        {
            return false;
        }

        if (!IsChase && !IsFlee)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Not paired with any state in OnInit, and it always returns false.
    /// </summary>
    bool SkillGuard()
    {
        return false;
    }

    /// <summary>
    /// Every 0.15 s on the master this looks for someone to flee from. Without a target it scans 5
    /// units for Player or OtherPlayer bodies larger than self plus (int)(20%). Teammates are
    /// skipped only in the team scene. With a target it returns true while that target is still
    /// larger by the margin.
    /// </summary>
    bool FleeGuard()
    {
        if (!WebSocketClient.IsMaster)
        {
            return false;
        }

        FleeTime -= Time.deltaTime;

        if (FleeTime <= 0)
        {
            FleeTime = 0.15f;

            int Index = -1;

            if (info.targetPlayer == null)
            {
                Collider[] cols = Physics.OverlapSphere(transform.position, 5);

                if (cols.Length > 0)
                {
                    for (int i = 0; i < cols.Length; i++)
                    {
                        if (cols[i].tag == "Player" || cols[i].tag == "OtherPlayer")
                        {
                            if (cols[i].GetComponent<ActorBase>() != null)
                            {
                                //PVP
                                if (GameGlobal.SceneName == "MiteVia_OnLinePVP_Team" && curActorBase.Team == cols[i].GetComponent<ActorBase>().Team)
                                {
                                    continue;
                                }

                                // Index is overwritten, so the last qualifying collider in array
                                // order wins, not the largest. With self 100 (threshold 120) and
                                // sizes 130 then 125 in that order, the 125 is chosen.
                                if (cols[i].GetComponent<ActorBase>().BodySize > GetComponent<ActorBase>().BodySize + (int)(GetComponent<ActorBase>().BodySize * 0.2f))
                                {
                                    Index = i;
                                }
                            }
                        }
                    }

                    // Stores the threat and its flee direction and flips the flags from chasing to
                    // fleeing.
                    if (Index != -1)
                    {
                        info.targetPlayer = cols[Index].gameObject;
                        Direction = gameObject.transform.position - info.targetPlayer.transform.position;
                        Direction.Normalize();
                        IsFlee = true;
                        IsChase = false;

                        return true;
                    }
                }
            }
            else
            {
                // An existing target, such as a chase target, that has outgrown this actor by the
                // margin turns the chase into a flee.
                if (info.targetPlayer.GetComponent<ActorBase>().BodySize > GetComponent<ActorBase>().BodySize + (int)(GetComponent<ActorBase>().BodySize * 0.2f))
                {
                    IsFlee = true;
                    IsChase = false;

                    return true;
                }
            }


        }

        return false;
    }

    /// <summary>
    /// Clears isSkilling when set, so an in-progress skill flag does not survive a hit.
    /// </summary>
    public void BeAttack()
    {
        if (isSkilling)
        {
            isSkilling = false;
        }
    }

    bool IdleGuard()
    {
        return false;
    }

    /// <summary>
    /// Every 0.15 s on the master this looks for prey within 7 units. Prey must be smaller by the
    /// 20% margin, must not be a teammate in the team scene, and must not carry Item_12. The
    /// largest eligible body wins. With self 100, sizes 70, 85 and 60 give 84, 102 and 72 against
    /// 100, so the 70 is chosen.
    /// </summary>
    bool ChaseGuard()
    {
        if (!WebSocketClient.IsMaster)
        {
            return false;
        }

        GuardTime -= Time.deltaTime;

        if (GuardTime <= 0)
        {
            GuardTime = 0.15f;

            int MaxBodySize = 0;
            int Index = -1;

            if (info.targetPlayer == null)
            {
                Collider[] cols = Physics.OverlapSphere(transform.position, 7);

                if (cols.Length > 0)
                {
                    for (int i = 0; i < cols.Length; i++)
                    {
                        if (cols[i].tag == "Player" || cols[i].tag == "OtherPlayer")
                        {
                            if (cols[i].GetComponent<ActorBase>() != null && GetComponent<ActorBase>().BodySize > cols[i].GetComponent<ActorBase>().BodySize + (int)(cols[i].GetComponent<ActorBase>().BodySize * 0.2f))
                            {
                                //PVP
                                if (GameGlobal.SceneName == "MiteVia_OnLinePVP_Team" && curActorBase.Team == cols[i].GetComponent<ActorBase>().Team)
                                {
                                    continue;
                                }

                                if (cols[i].GetComponent<Item_12>() != null)
                                {
                                    continue;
                                }

                                // The player last given up on is skipped. Each better candidate
                                // also resets the 30-second chase budget.
                                if (cols[i].GetComponent<ActorBase>().BodySize > MaxBodySize && info.EattargetPlayer != cols[i].gameObject)
                                {
                                    CanEatPlayerTime = 30;
                                    MaxBodySize = cols[i].GetComponent<ActorBase>().BodySize;
                                    Index = i;
                                }

                            }
                        }
                    }

                    // No eligible prey was found, so Chase is not entered.
                    if (Index == -1)
                    {
                        return false;
                    }
                    else
                    {
                        // Faces the new prey at once and switches the flags to chasing.
                        info.targetPlayer = cols[Index].gameObject;
                        gameObject.transform.LookAt(info.targetPlayer.transform.position);
                        IsChase = true;
                        IsFlee = false;

                        return true;
                    }
                }
            }
            else
            {
                // Keeps chasing an existing target while it is still smaller by the margin. The
                // chase budget is not reset on this path.
                if (GetComponent<ActorBase>().BodySize > info.targetPlayer.GetComponent<ActorBase>().BodySize + (int)(info.targetPlayer.GetComponent<ActorBase>().BodySize * 0.2f))
                {
                    IsChase = true;
                    IsFlee = false;

                    return true;
                }
            }
        }

        return false;
    }
    #endregion

    #region 动画

    public void SendAction(string AnimationName)
    {
    }

    #endregion

    /// <summary>
    /// Appends this actor's position and raw rotation to GameGlobal.MoveDataList instead of sending
    /// directly. Nothing is added in OnlyHero mode or on non-master clients.
    /// </summary>
    public void SendMove()
    {
        if (WebSocketClient.OnlyHero)
        {
            return;
        }

        if (!WebSocketClient.IsMaster)
        {
            return;
        }

        FPS.MoveData md = new FPS.MoveData();
        md.IsMove = true;
        md.ActorID = GetComponent<ActorBase>().ActorID;
        md.Pos_X = transform.position.x;
        md.Pos_Y = transform.position.y;
        md.Pos_Z = transform.position.z;
        // Rotation is stored as quaternion components x, y, z and w, not Euler angles.
        md.Rot_X = transform.rotation.x;
        md.Rot_Y = transform.rotation.y;
        md.Rot_Z = transform.rotation.z;
        md.Rot_W = transform.rotation.w;
        GameGlobal.MoveDataList.Add(md);
    }

    /// <summary>
    /// Spends collected items against the current target, only in the PVP and team scenes. The
    /// SkillBag entry picks the item set. Slot 2, cooled by UseItemTime_2 for 15 s, targets the
    /// prey and needs Chase. Slot 1, cooled by UseItemTime_1 for 10 s, targets this actor. Both
    /// slots can fire on the same frame when enough items remain.
    /// </summary>
    public void UseSkill()
    {
        if (info.targetPlayer == null)
        {
            return;
        }

        switch (GameGlobal.SceneName)
        {
            case "MiteVia_OnLinePVP_Team":
            case "PVP":

                switch (curActorBase.data["SkillBag"])
                {
                    case "40005"://炸弹
                        // Needs at least 2 items and costs 2. The projectile spawns 2 units along
                        // GameGlobal.curPlayerObj's up axis from this actor and is aimed at the
                        // target.
                        if (UseItemTime_2 <= 0 && info.ItemNum > 1 && m_eState == AiState.Chase)
                        {
                            ActorBase ab = info.targetPlayer.GetComponent<ActorBase>();

                            //射线起始点
                            Vector3 dir = GameGlobal.curPlayerObj.transform.rotation * Vector3.up * 2;
                            Vector3 spawnPos = transform.position + dir;

                            GameObject Prefab = (GameObject)Resources.Load("Prefab/Effect/Effect_skill_zhadan");
                            GameObject Effect = (GameObject)Instantiate(Prefab, spawnPos, Quaternion.identity);

                            Effect.GetComponent<ZhadanFly>().TargetActorID = ab.ActorID;
                            Effect.GetComponent<ZhadanFly>().Index = 1;
                            Effect.GetComponent<ZhadanFly>().target = info.targetPlayer;
                            Effect.GetComponent<ZhadanFly>().SkillName = "Effect_skill_zhadan";
                            Effect.GetComponent<ZhadanFly>().ActorID = curActorBase.ActorID;

                            info.ItemNum -= 2;

                            UseItemTime_2 = 15;
                        }

                        // Fires only while this actor has no Item_1 component and costs 1. With 3
                        // items during a chase, the bomb leaves 1 and this step leaves 0 on the
                        // same frame.
                        if (UseItemTime_1 <= 0 && GetComponent<Item_1>() == null && info.ItemNum > 0)
                        {
                            FPS.PK_FPS_Global_CMD UseItemCMD = new FPS.PK_FPS_Global_CMD();
                            UseItemCMD.data["Event"] = "UseItem";
                            UseItemCMD.data["ActorID"] = curActorBase.ActorID.ToString();
                            UseItemCMD.data["TargetActorID"] = curActorBase.ActorID.ToString();
                            UseItemCMD.data["ItemIndex"] = 0.ToString();
                            WebSocketClient.Send(UseItemCMD);

                            info.ItemNum -= 1;

                            UseItemTime_1 = 10;
                        }
                        break;
                    case "40004"://水雷

                        // Target-directed use with ItemIndex 1 and the target's ID. It needs more
                        // than 1 item and costs 2.
                        if (info.ItemNum > 1 && UseItemTime_2 <= 0 && m_eState == AiState.Chase)
                        {
                            ActorBase ab = info.targetPlayer.GetComponent<ActorBase>();

                            FPS.PK_FPS_Global_CMD UseItemCMD = new FPS.PK_FPS_Global_CMD();
                            UseItemCMD.data["Event"] = "UseItem";
                            UseItemCMD.data["TargetActorID"] = ab.ActorID.ToString();
                            UseItemCMD.data["ActorID"] = curActorBase.ActorID.ToString();
                            UseItemCMD.data["ItemIndex"] = 1.ToString();
                            WebSocketClient.Send(UseItemCMD);

                            info.ItemNum -= 2;
                            UseItemTime_2 = 15;
                        }

                        // Self use that needs no Item_8 component and more than 1 item, and costs
                        // 2.
                        if (UseItemTime_1 <= 0 && GetComponent<Item_8>() == null && info.ItemNum > 1)
                        {
                            FPS.PK_FPS_Global_CMD UseItemCMD = new FPS.PK_FPS_Global_CMD();
                            UseItemCMD.data["Event"] = "UseItem";
                            UseItemCMD.data["ActorID"] = curActorBase.ActorID.ToString();
                            UseItemCMD.data["TargetActorID"] = curActorBase.ActorID.ToString();
                            UseItemCMD.data["ItemIndex"] = 0.ToString();
                            WebSocketClient.Send(UseItemCMD);

                            info.ItemNum -= 2;
                            UseItemTime_1 = 10;
                        }

                        break;
                    case "40009"://水球

                        // Needs 3 items and costs 3. The projectile spawns 2 units along this
                        // actor's own up axis.
                        if (info.ItemNum >= 3 && UseItemTime_2 <= 0 && m_eState == AiState.Chase)
                        {
                            ActorBase ab = info.targetPlayer.GetComponent<ActorBase>();

                            //射线起始点
                            Vector3 dir = transform.rotation * Vector3.up * 2;
                            Vector3 spawnPos = transform.position + dir;

                            GameObject Prefab = (GameObject)Resources.Load("Prefab/Effect/Effect_shuiqiutuowei");
                            GameObject Effect = (GameObject)Instantiate(Prefab, spawnPos, Quaternion.identity);
                            Effect.GetComponent<ZhadanFly>().TargetActorID = ab.ActorID;
                            Effect.GetComponent<ZhadanFly>().Index = 1;
                            Effect.GetComponent<ZhadanFly>().target = info.targetPlayer;
                            Effect.GetComponent<ZhadanFly>().ActorID = curActorBase.ActorID;

                            info.ItemNum -= 3;
                            UseItemTime_2 = 15;
                        }

                        // Self use that costs 1 item.
                        if (UseItemTime_1 <= 0 && info.ItemNum >= 1)
                        {
                            FPS.PK_FPS_Global_CMD UseItemCMD = new FPS.PK_FPS_Global_CMD();
                            UseItemCMD.data["Event"] = "UseItem";
                            UseItemCMD.data["ActorID"] = curActorBase.ActorID.ToString();
                            UseItemCMD.data["TargetActorID"] = curActorBase.ActorID.ToString();
                            UseItemCMD.data["ItemIndex"] = 0.ToString();
                            WebSocketClient.Send(UseItemCMD);

                            info.ItemNum -= 1;
                            UseItemTime_1 = 10;
                        }

                        break;
                    case "40007":

                        // Target-directed use that costs only 1 item.
                        if (info.ItemNum >= 1 && UseItemTime_2 <= 0 && m_eState == AiState.Chase)
                        {
                            ActorBase ab = info.targetPlayer.GetComponent<ActorBase>();

                            FPS.PK_FPS_Global_CMD UseItemCMD = new FPS.PK_FPS_Global_CMD();
                            UseItemCMD.data["Event"] = "UseItem";
                            UseItemCMD.data["TargetActorID"] = ab.ActorID.ToString();
                            UseItemCMD.data["ActorID"] = curActorBase.ActorID.ToString();
                            UseItemCMD.data["ItemIndex"] = 1.ToString();
                            WebSocketClient.Send(UseItemCMD);

                            info.ItemNum--;
                            UseItemTime_2 = 15;
                        }

                        // Places the item 2 units behind the actor at the Ground height found by a
                        // downward ray. If no ground is behind, it tries 2 units ahead. If both
                        // miss, the unprojected spawn height is used. The coordinates are sent as
                        // strings.
                        if (info.ItemNum >= 1 && UseItemTime_1 <= 0)
                        {
                            //射线起始点
                            Vector3 dir = transform.rotation * Vector3.back * 2;
                            Vector3 spawnPos = transform.position + dir;
                            float HPosY = spawnPos.y;
                            Vector3 newPos = spawnPos + (transform.rotation * Vector3.up * 50);
                            RaycastHit hit = new RaycastHit();

                            if (Physics.Raycast(newPos, Vector3.down, out hit, 100, LayerMask.GetMask("Ground")))
                            {
                                HPosY = hit.point.y;
                            }
                            else
                            {
                                dir = transform.rotation * Vector3.forward * 2;
                                spawnPos = transform.position + dir;
                                HPosY = spawnPos.y;
                                newPos = spawnPos + (transform.rotation * Vector3.up * 50);
                                if (Physics.Raycast(newPos, Vector3.down, out hit, 100, LayerMask.GetMask("Ground")))
                                {
                                    HPosY = hit.point.y;
                                }
                            }

                            FPS.PK_FPS_Global_CMD UseItemCMD = new FPS.PK_FPS_Global_CMD();
                            UseItemCMD.data["Event"] = "UseItem";
                            UseItemCMD.data["ActorID"] = GetComponent<ActorBase>().ActorID.ToString();
                            UseItemCMD.data["TargetActorID"] = GetComponent<ActorBase>().ActorID.ToString();
                            UseItemCMD.data["ItemIndex"] = 0.ToString();
                            UseItemCMD.data["Pos_X"] = spawnPos.x.ToString();
                            UseItemCMD.data["Pos_Y"] = HPosY.ToString();
                            UseItemCMD.data["Pos_Z"] = spawnPos.z.ToString();
                            WebSocketClient.Send(UseItemCMD);

                            info.ItemNum -= 1;
                            UseItemTime_1 = 10;
                        }

                        break;
                    default:
                        break;
                }

                break;
            default:
                break;
        }
    }


}
