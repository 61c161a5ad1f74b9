/*
 * Runs a networked monster's AI on top of StateMachineBase. OnInit caches the ActorBase and
 * StateMachineInfo components, registers guards for Idle and Patrol, and links those two states in
 * both directions. Each state update does nothing until the socket link exists, is connected and
 * IsEnd is set. After that, only the master client sends position every 0.35 s, requests items
 * every 15 s, and in Patrol either moves away from GameGlobal.PVEBoss or wanders over Ground.
 * Trigger contacts and the chase and flee guards compare body sizes against 1.2 and 0.8 ratios to
 * decide whether to eat, chase or flee.
 */
using System;
using System.Collections.Generic;
using FPS;
using UnityEngine;

/// <summary>
/// OnInit fetches StateMachineInfo with GetComponent, so Unity is made to add it alongside this
/// component.
/// </summary>
[RequireComponent(typeof(StateMachineInfo))]
public class GameState_Monster : StateMachineBase {
    private List<int> skillGroup1 = new List<int>();
    private List<int> skillGroup2 = new List<int>();

    /// <summary>
    /// Copied into curMoveTimer by OnInit.
    /// </summary>
    [HideInInspector] public float ConstMoveTimer = 0.2f;
    public List<MoveData> MoveDataList = new List<MoveData>();
    /// <summary>
    /// OnInit replaces this with the ActorBase component on the same object, and the self-contact
    /// check in AiTriggerEnter compares against that component.
    /// </summary>
    public ActorBase curActorBase = new ActorBase();
    private float curMoveTimer;
    /// <summary>
    /// When false, OnUpdateState still runs the item and body-size steps but skips the upright
    /// correction and all Patrol movement.
    /// </summary>
    public bool CanMove = true;
    /// <summary>
    /// Gates the speed refresh at the end of AiTriggerEnter.
    /// </summary>
    public bool CanUpdateSpeed = true;
    public bool isSkilling;
    [HideInInspector] public LayerMask targetLayerMask;
    private float startTime;
    [HideInInspector] public int SkillDefID;
    private StateMachineInfo info;
    private bool isBoss;

    public string skillHurtCount;
    public GameObject saveEffect;

    public AiState ThisEnum;

    int Angle;

    /// <summary>
    /// UseItemTime_2 gates UseSkill and UseItemTime_1 gates item requests. Both count down by
    /// deltaTime in OnUpdateState and reset to 15, and both start at 0, so the first use is allowed
    /// at once.
    /// </summary>
    float UseItemTime_2;
    float UseItemTime_1;
    public bool skillCD = true;
    /// <summary>
    /// Delay in seconds that DeathDef waits before Death runs.
    /// </summary>
    private float DeathTime = 10;
    /// <summary>
    /// Starts at 0, so the first master update sends a move right after the one in OnInit, then one
    /// every SendMoveMaxTime seconds.
    /// </summary>
    private float SendMoveTime;
    private float SendMoveMaxTime = 0.35f;
    /// <summary>
    /// Countdown until the wander heading is re-rolled, reset to a whole 2, 3 or 4 seconds because
    /// the int overload of Random.Range excludes its maximum.
    /// </summary>
    private float RotationTime;
    private float UseItemNum;

    public override void OnInit() {
        // SendMove reads ActorBase through its own GetComponent call, so it works even though
        // curActorBase is not assigned yet.
        SendMove();
        curActorBase = GetComponent<ActorBase>();
        curActorBase.UpdateEquipItem();
        curMoveTimer = ConstMoveTimer;
        info = GetComponent<StateMachineInfo>();
        info.MoveSpeed = curActorBase.GetSpeed();

        //定义事件
        AddEvent(AiState.Idle, IdleGuard);
        AddEvent(AiState.Patrol, PatrolGuard);

        //有向加线
        RegFsm(AiState.Idle, AiState.Patrol);
        RegFsm(AiState.Patrol, AiState.Idle);
        // Item requests in OnUpdateState need ItemNum above zero, so none go out until something
        // raises it.
        info.ItemNum = 0;
        // Only the master disables Lerp; every other client keeps it enabled.
        if (WebSocketClient.IsMaster) {
            GetComponent<Lerp>().enabled = false;
        }
    }
    private Vector3 Direction = Vector3.zero;
    public void DeathDef() {
        // Invoke finds Death by its string name, so renaming that method stops the call without
        // any compile error.
        Invoke("Death", DeathTime);
    }

    public override void OnUpdateState() {
        if (WebSocketClient.Link == null) {
            return;
        }
        if (!WebSocketClient.Link.Connected) {
            return;
        }
        if (!WebSocketClient.IsEnd) {
            return;
        }

        // ThisEnum is mirrored before the master check, so non-master clients still expose the
        // current state.
        ThisEnum = m_eState;
        if (!WebSocketClient.IsMaster)
            return;
        SendMoveTime -= Time.deltaTime;
        if (SendMoveTime <= 0) {
            SendMove();
            SendMoveTime = SendMoveMaxTime;

        }
        UseItemTime_1 -= Time.deltaTime;

        UseItemTime_2 -= Time.deltaTime;
        // Both item uses only fire while ItemNum is above zero, and then wait 15 seconds, as the
        // skill use does.
        if (UseItemTime_1 <= 0 && info.ItemNum > 0)
        {
            // The timer resets before the per-item checks, so a tick where both requests are
            // skipped still waits the full 15 s.
            UseItemTime_1 = 15;
            // A request is skipped while a component of that item type is already on the object.
            // Both can go out in one tick, with ItemIndex 0 and 1, and TargetActorID equals
            // ActorID, so the monster targets itself.
            if (GetComponent<Item_1>() == null && info.ItemNum > 0)
            {
                PK_FPS_Global_CMD c = new PK_FPS_Global_CMD();
                c.data["Event"] = "UseItem";
                c.data["ActorID"] = curActorBase.ActorID.ToString();
                c.data["TargetActorID"] = curActorBase.ActorID.ToString();

                c.data["ItemIndex"] = 0.ToString();
                WebSocketClient.Send(c);
            }

            if (GetComponent<Item_8>() == null && info.ItemNum > 0)
            {
                PK_FPS_Global_CMD c = new PK_FPS_Global_CMD();
                c.data["Event"] = "UseItem";
                c.data["ActorID"] = curActorBase.ActorID.ToString();
                c.data["TargetActorID"] = curActorBase.ActorID.ToString();
                c.data["ItemIndex"] = 1.ToString();
                WebSocketClient.Send(c);
            }
        }
        int PlayerBodySize = 0;
        // Refreshed every tick before the CanMove check, so info.BodySize stays current even while
        // movement is frozen.
        info.BodySize = GetComponent<ActorBase>().BodySize;
        if (info.targetPlayer != null)
        {
            PlayerBodySize = info.targetPlayer.GetComponent<ActorBase>().BodySize;
        }
        if (!CanMove)
            return;
        // Zeroes pitch each tick to keep the monster upright, for example after the LookAt in
        // ChaseGuard.
        transform.eulerAngles = new Vector3(0, transform.eulerAngles.y, transform.eulerAngles.z);
        switch (m_eState)
        {
            case AiState.Idle:
                break;
            case AiState.Patrol:
                if (GameGlobal.PVEBoss == null)
                { return; }
                float BossDistance = Vector3.Distance(transform.position, GameGlobal.PVEBoss.transform.position);
                // Within 5 units the boss-to-monster direction is flattened and faced, and the
                // monster steps forward. For example, a monster at (3,0,4) with the boss at the
                // origin is exactly 5 away and turns toward (0.6,0,0.8).
                if (BossDistance <= 5)
                {
                    Vector3 v3 = transform.position - GameGlobal.PVEBoss.transform.position;
                    v3.Normalize();
                    v3 = new Vector3(v3.x, 0, v3.z);
                    transform.localRotation = Quaternion.FromToRotation(Vector3.forward, v3);
                    transform.eulerAngles = new Vector3(0, transform.eulerAngles.y, transform.eulerAngles.z);
                    // TransformDirection turns forward times MoveSpeed into a world velocity along
                    // the facing, and multiplying by deltaTime gives this frame's step.
                    Vector3 newVelocity = GetComponent<CharacterController>().transform.TransformDirection(Vector3.forward * info.MoveSpeed);
                    GetComponent<CharacterController>().Move(newVelocity * Time.deltaTime);
                }
                else
                {
                    RotationTime -= Time.deltaTime;

                    if (RotationTime <= 0)
                    {
                        RotationTime = UnityEngine.Random.Range(2, 5);
                        // Angle is 0 to 179. The int Random.Range(3, 4) always returns 3, so the
                        // target yaw is 3 × Angle, up to 537 degrees.
                        Angle = UnityEngine.Random.Range(0, 180);
                        Quaternion rotation = Quaternion.Euler(0, UnityEngine.Random.Range(3, 4) * Angle, 0);
                        // Slerp clamps t to 1, and deltaTime × 100 is about 1.67 at 60 fps, so the
                        // turn is normally instant.
                        transform.rotation = Quaternion.Slerp(transform.rotation, rotation, Time.deltaTime * 100);
                    }


                    // Probes a point 2 units ahead. The ray starts 50 units above it along local
                    // up and is cast 100 units down against the Ground layer only.
                    Vector3 v3 = (transform.rotation * Vector3.forward) * 2;

                    Vector3 aheadPos = v3 + transform.position;
                    RaycastHit hit;
                    hit = new RaycastHit();
                    Vector3 rayStart = aheadPos + transform.rotation * Vector3.up * 50;
                    if (Physics.Raycast(rayStart, Vector3.down, out hit, 100, LayerMask.GetMask("Ground")))
                    {
                        gameObject.GetComponent<ActorBase>().ani.CrossFade("Move");

                        Vector3 newVelocity = GetComponent<CharacterController>().transform.TransformDirection(Vector3.forward * info.MoveSpeed);
                        GetComponent<CharacterController>().Move(newVelocity * Time.deltaTime);
                    }
                    else
                    {
                        // With no ground ahead, the absolute yaw target moves up one degree per
                        // frame until a probe hits Ground.
                        Angle++;
                        Quaternion rotation = Quaternion.Euler(0, Angle, 0);
                        transform.rotation = Quaternion.Slerp(transform.rotation, rotation, Time.deltaTime * 100);
                    }

                }

                break;
            default:
                break;
        }
    }

    public void Death() {
        // Asks the server to remove this actor by its ActorID.
        WebSocketClient.Send(new PK_FPS_RemoveObj_CMD() { TargetActorID = curActorBase.ActorID });
    }

    public void AiTriggerEnter(Collider other) {
        if (!WebSocketClient.IsMaster) {
            return;
        }
        if (!WebSocketClient.IsEnd) {
            return;
        }
        ActorBase OtherActorBase = other.GetComponent<ActorBase>();
        // Contacts with the monster's own colliders end here.
        if (curActorBase == OtherActorBase) return;
        // An Item_12 component on this monster, or on the other actor in either branch, blocks
        // eating.
        if (GetComponent<Item_12>() != null)
        {
            return;
        }
        // Only the "MiteVia_OnLinePVE" scene can eat. In other scenes control falls through to the
        // sub-list update and the speed refresh.
        switch (GameGlobal.SceneName) {
            case "MiteVia_OnLinePVE":
                switch (other.tag) {
                    case "OtherPlayer":
                        if (other.GetComponent<Item_12>() != null)
                        {
                            return;
                        }
                        // The eater needs more than other + (int)(other × 0.2). For other = 10 the
                        // bar is 12, so 13 or more eats; for other = 4 it is 4 + 0, so 5 eats.
                        if (curActorBase.BodySize > OtherActorBase.BodySize + (int)(OtherActorBase.BodySize * 0.2f)) {
                            // The OtherPlayer branch plays Eat and queues Move, while the Player
                            // branch only sends the command.
                            curActorBase.ani.CrossFade("Eat");
                            curActorBase.ani.PlayQueued("Move");
                            WebSocketClient.Send(new PK_FPS_EatOtherPlayer_CMD() { ActorID = curActorBase.ActorID, TargetActorID = OtherActorBase.ActorID });
                        }
                        break;
                    case "Player":
                        if ((curActorBase == null) || (OtherActorBase == null)) return;
                        if (curActorBase == OtherActorBase) return;
                        if (other.GetComponent<Item_12>() != null)
                        {
                            return;
                        }
                        if (curActorBase.BodySize > OtherActorBase.BodySize + (int)(OtherActorBase.BodySize * 0.2f)) {
                            WebSocketClient.Send(new PK_FPS_EatOtherPlayer_CMD() { ActorID = curActorBase.ActorID, TargetActorID = OtherActorBase.ActorID });
                            Debug.Log("你被小怪杀了");
                        }

                        break;
                }

                break;
        }
        // Runs after any contact that did not return early, whether or not anything was eaten.
        curActorBase.UpdateSubList();
        if (CanUpdateSpeed)
            info.MoveSpeed = curActorBase.GetSpeed();
    }

    private void initMonsterStartTime() {
        // Bosses wait a fixed 10 s before EndSkillCD and get bossSpecialSKill at 35 s. Others wait
        // a random 3 to 8 s, both ends included in the float overload.
        if (isBoss) {
            startTime = 10.0f;
            Invoke("bossSpecialSKill", 35);
        }
        else {
            startTime = UnityEngine.Random.Range(3.0f, 8.0f);
        }
        Invoke("EndSkillCD", startTime);
    }

    public void MonsterSkillWarning(string effect) {
        // Does nothing without saveEffect. Otherwise it loads the prefab by its Resources path and
        // parents it at saveEffect's origin.
        if (saveEffect != null) {
            GameObject warningEffect = Instantiate(Resources.Load(effect)) as GameObject;
            warningEffect.transform.parent = saveEffect.transform;
            warningEffect.transform.localPosition = Vector3.zero;
        }
    }

    /// <summary>
    /// Returns the smallest key. The dictionary must not be empty, or indexing sorted[0] throws.
    /// </summary>
    private float SortDistance(Dictionary<float, Collider> distances) {
        // Copies the pairs into a list and sorts it ascending by key, so index 0 holds the
        // smallest distance.
        List<KeyValuePair<float, Collider>> sorted = new List<KeyValuePair<float, Collider>>(distances);
        sorted.Sort((s1, s2) => {
            return s1.Key.CompareTo(s2.Key);
        });
        return sorted[0].Key;
    }

    private bool PatrolGuard() {
        if (!WebSocketClient.IsMaster) {
            return false;
        }
        if (!IsChase && !IsFlee) {
            return true;
        }
        return false;
    }

    private bool SkillGuard() {
        return false;
    }

    private bool IsChase;
    private bool IsFlee;
    /// <summary>
    /// 逃跑
    /// </summary>
    /// <returns></returns>
    private bool FleeGuard() {
        if (!WebSocketClient.IsMaster) {
            return false;
        }
        int index = -1;
        if (info.targetPlayer == null)
        {

            Collider[] list = Physics.OverlapSphere(transform.position,
            15);
            if (list.Length > 0)
            {
                for (int i = 0; i < list.Length; i++)
                {
                    if (list[i].tag == "Player" || list[i].tag == "OtherPlayer")
                    {
                        if (list[i].GetComponent<ActorBase>() != null)
                        {
                            if (GetComponent<ActorBase>().BodySize <
                                   (list[i].GetComponent<ActorBase>().BodySize * 0.8f))
                            {
                                index = i;
                            }
                        }

                    }
                }
                if (index != -1)
                {
                    info.targetPlayer = list[index].gameObject;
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
            if (GetComponent<ActorBase>().BodySize <
               (info.targetPlayer.GetComponent<ActorBase>().BodySize * 0.8f))
            {
                IsFlee = true;
                IsChase = false;
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Cancels a skill in progress when the monster is hit.
    /// </summary>
    public void BeAttack() {
        if (isSkilling) {
            isSkilling = false;
        }
    }

    private bool IdleGuard() {
        return false;
    }

    /// <summary>
    /// 追逐
    /// </summary>
    /// <returns></returns>
    private bool ChaseGuard() {
        if (!WebSocketClient.IsMaster)
        {
            return false;
        }
        int MaxBodySize = 0;
        int index = -1;
        if (info.targetPlayer == null)
        {
            Collider[] list = Physics.OverlapSphere(transform.position, 15);
            if (list.Length > 0)
            {
                for (int i = 0; i < list.Length; i++)
                {
                    if (list[i].tag == "Player" || list[i].tag == "OtherPlayer")
                    {
                        if (list[i].GetComponent<ActorBase>() != null && list[i].GetComponent<ActorBase>().BodySize * 1.2f < GetComponent<ActorBase>().BodySize && MaxBodySize < list[i].GetComponent<ActorBase>().BodySize)
                        {
                            MaxBodySize = list[i].GetComponent<ActorBase>().BodySize;
                            index = i;
                        }
                    }
                }
            }
            if (index == -1)
            {
                return false;
            }
            else
            {
                info.targetPlayer = list[index].gameObject;
                gameObject.transform.LookAt(info.targetPlayer.transform);
                IsChase = true;
                IsFlee = false;
                return true;
            }
        }
        else
        {
            if (info.targetPlayer.GetComponent<ActorBase>().BodySize * 1.2f < GetComponent<ActorBase>().BodySize)
            {
                IsChase = true;
                IsFlee = false;
                return true;
            }
        }

        return false;
    }

    public void SendAction(string AnimationName) {

    }
    /// <summary>
    /// 移动
    /// </summary>
    public void SendMove() {
        if (WebSocketClient.OnlyHero)
        {
            return;
        }
        if (!WebSocketClient.IsMaster)
        {
            return;
        }
        MoveData d = new MoveData();
        d.IsMove = true;


        d.ActorID = GetComponent<ActorBase>().ActorID;
        d.Pos_X = transform.position.x;
        d.Pos_Y = transform.position.y;
        d.Pos_Z = transform.position.z;
        d.Rot_X = transform.rotation.x;
        d.Rot_Y = transform.rotation.y;
        d.Rot_Z = transform.rotation.z;
        d.Rot_W = transform.rotation.w;
        GameGlobal.MoveDataList.Add(d);
    }

    public void UseSkill() {
        // Acts only in the "PVP" scene after the cooldown elapses. It reads info.targetPlayer's
        // ActorBase, so a target must be set, and it resets the cooldown to 15 whichever SkillBag
        // value matched.
        if (UseItemTime_2 <= 0)
        {
            switch (GameGlobal.SceneName) {
                case "PVP":
                    ActorBase ab = info.targetPlayer.GetComponent<ActorBase>();
                    switch (curActorBase.data["SkillBag"]) {
                        case "50013":
                            break;
                        case "50014":
                            break;
                        case "50015":
                            break;
                        case "50016":
                            break;
                        case "50017":
                            break;
                        case "50018":
                            break;
                        case "50019":
                            break;
                    }
                    UseItemTime_2 = 15;
                    break;
            }
        }
    }
}
