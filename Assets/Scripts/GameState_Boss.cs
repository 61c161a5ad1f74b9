/*
 * Drives a networked PVE boss. On init it registers itself as the global boss, creates a marker
 * that follows the local player, and registers Idle and Patrol guards with the state machine. Each
 * state update needs an open socket link, and most of its work also waits for
 * WebSocketClient.IsEnd. It then runs three timers: a 25/30-second help cycle that spawns sixteen
 * minions, a 60-second cycle that alternates two five-hazard attacks, and a 60-second relocation
 * of the boss. Minion spawning, relocation and the hazard attacks happen only on the master
 * client, which packs scene objects as compressed JSON, sends them, and announces each skill with
 * a BossSkill event whose Index identifies it.
 */
using UnityEngine;
using System.Collections.Generic;
using FPS;
using MiteVia;
using FPS.HelpClass;
using Common;
using Newtonsoft.Json;
using System;


/// <summary>
/// The attribute makes Unity add a StateMachineInfo along with this component, so the GetComponent
/// call in OnInit finds one.
/// </summary>
[RequireComponent(typeof(StateMachineInfo))]
public class GameState_Boss : StateMachineBase {
    /// <summary>
    /// Cached in OnInit, where its Battle is taken from the global battle UI; its MoveSpeed is
    /// refreshed from the actor on every update.
    /// </summary>
    private StateMachineInfo info;
    [HideInInspector]
    public float ConstMoveTimer = 0.2f;
    private float curMoveTimer;
    /// <summary>
    /// BeAttack clears this flag; nothing else in this class sets it.
    /// </summary>
    public bool isSkilling = false;
    [HideInInspector]
    public LayerMask targetLayerMask;
    float startTime;
    List<int> skillGroup1 = new List<int>();
    List<int> skillGroup2 = new List<int>();
    public bool skillCD = true;
    [HideInInspector]
    public int SkillDefID;
    /// <summary>
    /// Set true in OnInit and checked by initMonsterStartTime before the help timers run.
    /// </summary>
    bool isBoss;
    public string skillHurtCount;
    /// <summary>
    /// Parent for effects created by MonsterSkillWarning; while it is null, no warning is created.
    /// </summary>
    public GameObject saveEffect;
    public List<MoveData> MoveDataList = new List<MoveData>();
    /// <summary>
    /// Replaced in OnInit with the ActorBase on this GameObject; its speed feeds info.MoveSpeed.
    /// </summary>
    public ActorBase curActorBase = new ActorBase();
    public bool IsCanMove = true;
    /// <summary>
    /// False means the next hazard attack is Boss_Item_1 and true means Boss_Item_2; it flips after
    /// each attack.
    /// </summary>
    public bool Skill_Time_2 = false;
    /// <summary>
    /// Seconds until the next hazard attack; it resets to 60 whenever it reaches zero.
    /// </summary>
    public float Skill_Time_1 = 60f;
    /// <summary>
    /// Seconds until the master relocates the boss; reset to 60 after each move.
    /// </summary>
    public float GetPosTime = 60f;
    /// <summary>
    /// BossSkill_1 deactivates and then reactivates this object, so it is re-enabled even when it
    /// is already active.
    /// </summary>
    public GameObject SkillEffect_1;
    /// <summary>
    /// BossSkill_2 handles this object the same way.
    /// </summary>
    public GameObject SkillEffect_2;
    /// <summary>
    /// Countdown to the help call within one cycle; a reset sets it back to 25.
    /// </summary>
    public float CurTiem = 25f;
    /// <summary>
    /// Length of one help cycle; when it reaches zero, both help timers reset and IsCanHelp is set
    /// again.
    /// </summary>
    public float HelpTiem = 30f;
    /// <summary>
    /// Makes the help call fire at most once per cycle, even though CurTiem stays at or below zero
    /// until the reset.
    /// </summary>
    public bool IsCanHelp = true;
    /// <summary>
    /// Marker created in OnInit. It follows the local player, is turned to face the boss, and is
    /// hidden within 12 units.
    /// </summary>
    GameObject LookPos;
    int Angle = 0;
	/// <summary>
	/// Must run before OnUpdateState, because it fills info, LookPos and GameGlobal.PVEBoss, which
	/// the other methods read.
	/// </summary>
	public override void OnInit() {
		curActorBase = this.GetComponent<ActorBase>();
		// The skill methods reach the boss animator and EffectPos through this global, so they act
		// on whichever boss registered last.
		GameGlobal.PVEBoss = this.gameObject;
        curMoveTimer = ConstMoveTimer;
        info = GetComponent<StateMachineInfo>();
        info.Battle = GameGlobal.UI_BattleObj.GetComponent<UI_Battle>();
        curActorBase.UpdateSubList();
        GetComponent<Lerp>().IsPlyaAni = false;
        info.MoveSpeed = curActorBase.GetSpeed();
        // The master queues the starting position snapshot and disables Lerp on the boss; other
        // clients keep Lerp enabled.
        if (WebSocketClient.IsMaster)
        {
            SendMove();
            GetComponent<Lerp>().enabled = false;
        }

        // IdleGuard always returns false and PatrolGuard always returns true; both are handed to
        // the base state machine together with the two transitions below.
        AddEvent(AiState.Idle, IdleGuard);
        AddEvent(AiState.Patrol, PatrolGuard);
        
        RegFsm(AiState.Idle, AiState.Patrol);
        RegFsm(AiState.Patrol, AiState.Idle);
		this.GetComponent<ActorBase>().ani.PlayQueued("Idle");
        isBoss = true;
        // The marker prefab is loaded from GameGlobal.GameEffectPath and must carry a FollowNode,
        // because its target is assigned without a null check.
        LookPos = Instantiate(Resources.Load(GameGlobal.GameEffectPath + "Effect_go")) as GameObject;
        LookPos.GetComponent<FollowNode>().target = GameGlobal.curPlayerObj;
    }
    public override void OnUpdateState()
    {
        // With no link or a closed connection, the whole update is skipped, including the marker
        // visibility.
        if (WebSocketClient.Link == null)
        {
            return;
        }
        if (!WebSocketClient.Link.Connected)
        {
            return;
        }
        // Example: a player 15 units from the boss sees the marker, and at 11 units it is hidden.
        if (GameGlobal.curPlayerObj != null)
        {
            float dis = Vector3.Distance(GameGlobal.curPlayerObj.transform.position, transform.position);
            if (dis < 12)
            {
                LookPos.SetActive(false);
            }
            else
            {
                LookPos.SetActive(true);
            }
        }

        // Everything below waits for WebSocketClient.IsEnd; before that, only the marker
        // visibility above is updated.
        if (!WebSocketClient.IsEnd)
        {
            return;
        }
        if (LookPos != null)
        {
            LookPos.transform.LookAt(transform);
        }

        // Refreshed every frame, so info follows any change in the actor's speed.
        info.MoveSpeed = curActorBase.GetSpeed();
        // The help timers advance first, and only the master moves them.
        initMonsterStartTime();
        // On a client that is not the master, this timer and Skill_Time_2 still count and flip,
        // but Boss_Item_1 and Boss_Item_2 return at their master check, so no attack goes out.
        // Trace: starting from 60, the first attack at about 60 s is Boss_Item_1, the next at
        // about 120 s is Boss_Item_2, and so on in turn.
        Skill_Time_1 -= Time.deltaTime;
        if (Skill_Time_1 <= 0)
        {
            Skill_Time_1 = 60;
            if (!Skill_Time_2)
            {
                Boss_Item_1();
                Skill_Time_2 = !Skill_Time_2;
            }
            else
            {
                Boss_Item_2();
                Skill_Time_2 = !Skill_Time_2;
            }
        }

        // The relocation below runs only on the master.
        if (!WebSocketClient.IsMaster)
        {
            return;
        }
        GetPosTime -= Time.deltaTime;
        if (GetPosTime <= 0)
        {
            // Both objects are looked up by name each time this branch runs and must exist in the
            // scene.
            GameObject Boss_Pos = GameObject.Find("Boss_Pos");
            GameObject Top_Pos = GameObject.Find("Top_Pos");
            Vector3 CurPos = Vector3.zero;
            print(Boss_Pos.transform.position);
            while (true)
            {
                // Unity's integer Random.Range excludes its maximum, so the offsets are whole
                // numbers from -10 to 9; with Boss_Pos at x = 5, the new x lies between -5 and 14.
                // The ray starts at Top_Pos height and looks 100 units down on the Ground layer,
                // and the loop keeps rolling until a ray hits.
                float x = UnityEngine.Random.Range(-10, 10) + Boss_Pos.transform.position.x;
                float z = UnityEngine.Random.Range(-10, 10) + Boss_Pos.transform.position.z;
                Vector3 pos = new Vector3(x, Top_Pos.transform.position.y, z);
                RaycastHit hit = new RaycastHit();
                if (Physics.Raycast(pos, -Vector3.up, out hit, 100, LayerMask.GetMask("Ground")))
                {
                    CurPos.y = hit.point.y;
                    CurPos.x = x;
                    CurPos.z = z;
                    break;
                }
            }
            // The new position is queued through SendMove, so other clients receive the jump.
            transform.position = CurPos;
            SendMove();
            GetPosTime = 60;
        }
        
    }

    /// <summary>
    /// Handles contact with the boss. A player with an Item_12 component is ignored, any other
    /// player gets the eat animation and an EatOtherPlayer command, and a ball with BallMove gets a
    /// RemoveObj command. Other tags do nothing.
    /// </summary>
    public void BossTriggerEnter(Collider other)
    {
        // This local hides the curActorBase field and holds the same component.
        ActorBase curActorBase = GetComponent<ActorBase>();
        ActorBase otherActorBase = other.GetComponent<ActorBase>();
        switch (other.tag)
        {
            case "Player":
                if (other.GetComponent<Item_12>() != null)
                {

                    return;
                }
                GetComponent<ActorBase>().ani.CrossFade("Eat");
                GetComponent<ActorBase>().ani.PlayQueued("Idle");
                WebSocketClient.Send(new PK_FPS_EatOtherPlayer_CMD { ActorID = curActorBase.ActorID, TargetActorID = otherActorBase.ActorID });
                Debug.Log("你被Boss杀了");

                break;
            case "Ball":
                if (other.GetComponent<BallMove>() == null)
                {
                    return;
                }
                WebSocketClient.Send(new PK_FPS_RemoveObj_CMD { ActorID = curActorBase.ActorID, TargetActorID = otherActorBase.ActorID });
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Spawns a wave of minions around the boss, only on the master and only after IsEnd.
    /// initMonsterStartTime calls it right after CurNeedHelp.
    /// </summary>
    public void NeedHelp()
    {
        if (!WebSocketClient.IsMaster)
        {
            return;
        }
        if (!WebSocketClient.IsEnd)
        {
            return;
        }
        if (GameGlobal.Sound)
        {
            AudioClip clip = Resources.Load("Prefab/Sound/BOSS狮子怒吼") as AudioClip;
            GameGlobal.PlayClipAtPoint(clip, 1);
        }
        PK_FPS_CreateObj_CMD pk = new PK_FPS_CreateObj_CMD();
        Vector3 CurPos = Vector3.zero;
        List<SceneObjectData> datas = new List<SceneObjectData>();
        GameObject Top_Pos = GameObject.Find("Top_Pos");
        // Each pass picks whole-number offsets from -20 to 19 on x and z around the boss. A ray
        // miss decrements i and retries, so the list always ends with exactly sixteen entries.
        for (int i = 0; i < 16; i++)
        {
            float x = UnityEngine.Random.Range(-20, 20) + this.transform.position.x;
            float z = UnityEngine.Random.Range(-20, 20) + this.transform.position.z;

            Vector3 pos = new Vector3(x, Top_Pos.transform.position.y, z);

            RaycastHit hit = new RaycastHit();
            if (Physics.Raycast(pos, -Vector3.up, out hit, 100, LayerMask.GetMask("Ground")))
            {
                CurPos.y = hit.point.y;
                CurPos.x = x;
                CurPos.z = z;
            }
            else
            {
                i--;
                continue;
            }
            SceneObjectData data = new SceneObjectData();
            // The integer range 1 to 8 excludes 8, so index is 1 to 7 and a named case always
            // fills the entry. BodySize is 200 for Monster_1, 50 for Monster_6 and 100 for the
            // others.
            int index = UnityEngine.Random.Range(1, 8);
            switch (index)
            {
                case 1:
                    data.data["PrefabName"] = "AI_PVE_Monster_1";
                    data.data["Pos_X"] = CurPos.x.ToString();
                    data.data["Pos_Y"] = CurPos.y.ToString();
                    data.data["Pos_Z"] = CurPos.z.ToString();
                    data.data["BodySize"] = "200";
                    data.data["IsBoss"] = "0";
                    break;
                case 2:
                    data.data["PrefabName"] = "AI_PVE_Monster_2";
                    data.data["Pos_X"] = CurPos.x.ToString();
                    data.data["Pos_Y"] = CurPos.y.ToString();
                    data.data["Pos_Z"] = CurPos.z.ToString();
                    data.data["BodySize"] = "100";
                    data.data["IsBoss"] = "0";
                    break;
                case 3:
                    data.data["PrefabName"] = "AI_PVE_Monster_3";
                    data.data["Pos_X"] = CurPos.x.ToString();
                    data.data["Pos_Y"] = CurPos.y.ToString();
                    data.data["Pos_Z"] = CurPos.z.ToString();
                    data.data["BodySize"] = "100";
                    data.data["IsBoss"] = "0";
                    break;
                case 4:
                    data.data["PrefabName"] = "AI_PVE_Monster_4";
                    data.data["Pos_X"] = CurPos.x.ToString();
                    data.data["Pos_Y"] = CurPos.y.ToString();
                    data.data["Pos_Z"] = CurPos.z.ToString();
                    data.data["BodySize"] = "100";
                    data.data["IsBoss"] = "0";
                    break;
                case 5:
                    data.data["PrefabName"] = "AI_PVE_Monster_5";
                    data.data["Pos_X"] = CurPos.x.ToString();
                    data.data["Pos_Y"] = CurPos.y.ToString();
                    data.data["Pos_Z"] = CurPos.z.ToString();
                    data.data["BodySize"] = "100";
                    data.data["IsBoss"] = "0";
                    break;
                case 6:
                    data.data["PrefabName"] = "AI_PVE_Monster_6";
                    data.data["Pos_X"] = CurPos.x.ToString();
                    data.data["Pos_Y"] = CurPos.y.ToString();
                    data.data["Pos_Z"] = CurPos.z.ToString();
                    data.data["BodySize"] = "50";
                    data.data["IsBoss"] = "0";
                    break;
                case 7:
                    data.data["PrefabName"] = "AI_PVE_Monster_7";
                    data.data["Pos_X"] = CurPos.x.ToString();
                    data.data["Pos_Y"] = CurPos.y.ToString();
                    data.data["Pos_Z"] = CurPos.z.ToString();
                    data.data["BodySize"] = "100";
                    data.data["IsBoss"] = "0";
                    break;
                default:
                    break;
            }
            datas.Add(data);
        }
        if (WebSocketClient.IsMaster)
        {
            // The list is serialized to JSON and compressed, and the byte array is serialized
            // again; Json.NET writes a byte array as a base64 string, so ObjectListStr carries
            // text.
            string json = JsonConvert.SerializeObject(datas);
            byte[] buffer = CompressHelper.CompressString(json);
            pk.ObjectListStr = JsonConvert.SerializeObject(buffer);
            WebSocketClient.Send(pk);
        }
    }


    /// <summary>
    /// 倒计时
    /// </summary>
    void initMonsterStartTime()
    {
        if (!WebSocketClient.IsEnd)
        {
            return;
        }
        // Timeline from the starting values: CurTiem reaches zero after 25 s and help fires once,
        // because IsCanHelp then blocks repeats. At 30 s both timers reset and IsCanHelp is set
        // again, so help fires at about 25 s, 55 s, 85 s and so on, on the first frame past each
        // mark.
        if (isBoss)
        {
            if (!WebSocketClient.IsMaster)
            {
                return;
            }
            HelpTiem -= Time.deltaTime;
            CurTiem -= Time.deltaTime;
            if (CurTiem <= 0 && IsCanHelp)
            {
                IsCanHelp = false;
                // CurNeedHelp has no guard of its own; here it runs under the IsEnd and master
                // checks above, and its BossSkill Index 4 warning goes out before NeedHelp sends
                // the spawn packet.
                CurNeedHelp();
                NeedHelp();   
            }
            if (HelpTiem <= 0)
            {
                CurTiem = 25;
                HelpTiem = 30;
                IsCanHelp = true;
            }  
        }
    }

    /// <summary>
    /// Warning half of the help call: the boss plays Skill01 and then Idle, a skill effect is bound
    /// to EffectPos, a separate effect is spawned, BossSkill Index 4 is sent through SendByte, and
    /// a countdown sound plays when sound is on.
    /// </summary>
    public void CurNeedHelp()
    {
        GameGlobal.PVEBoss.GetComponent<ActorBase>().ani.CrossFade("Skill01");
        this.GetComponent<ActorBase>().ani.PlayQueued("Idle");
        GameObject CurEffect = Instantiate(Resources.Load(GameGlobal.GameEffectPath + "Effect_Player09_skill")) as GameObject;
        Helper.Bind(GameGlobal.PVEBoss.GetComponent<ActorBase>().EffectPos.transform, CurEffect);
        GameObject Effect = Resources.Load(GameGlobal.GameEffectPath + "Effect_guaiwulaixi_01") as GameObject;
        GameObject.Instantiate(Effect);
        PK_FPS_Global_CMD Cmd = new PK_FPS_Global_CMD();
        Cmd.data["Event"] = "BossSkill";
        Cmd.data["Index"] = 4.ToString();
        WebSocketClient.SendByte(Cmd);
        if (GameGlobal.Sound)
        {
            AudioClip clip = Resources.Load("Prefab/Sound/危险来袭倒计时") as AudioClip;
            GameGlobal.PlayClipAtPoint(clip, 1);
        }
    }

    /// <summary>
    /// Instantiates the resource at path effect as a child of saveEffect, placed at its local
    /// origin; it does nothing before IsEnd or while saveEffect is null.
    /// </summary>
    public void MonsterSkillWarning(string effect)
    {

        if (!WebSocketClient.IsEnd)
        {
            return;
        }
        if (saveEffect != null)
        {
            GameObject warningEffect = Instantiate(Resources.Load(effect)) as GameObject;
            warningEffect.transform.parent = saveEffect.transform;
            warningEffect.transform.localPosition = Vector3.zero;
        }
    }

    /// <summary>
    /// Returns the smallest distance key. An empty dictionary makes sorted[0] throw
    /// ArgumentOutOfRangeException.
    /// </summary>
    private float SortDistance(Dictionary<float, Collider> distances)
    {
        // A Dictionary has no order, so the pairs are copied into a list and sorted by ascending
        // key before the first one is taken.
        List<KeyValuePair<float, Collider>> sorted = new List<KeyValuePair<float, Collider>>(distances);
        sorted.Sort((KeyValuePair<float, Collider> s1, KeyValuePair<float, Collider> s2) =>
        {
            return s1.Key.CompareTo(s2.Key);
        });

        return sorted[0].Key;
    }
    /// <summary>
    /// Registered in OnInit as the Patrol guard.
    /// </summary>
    private bool PatrolGuard()
    {
        return true;
    }

    /// <summary>
    /// Setting the flag when it is already false would change nothing, so the check only avoids a
    /// redundant write.
    /// </summary>
    public void BeAttack()
    {
        if (isSkilling)
        {
            isSkilling = false;
        }
    }

    /// <summary>
    /// Registered in OnInit as the Idle guard.
    /// </summary>
    private bool IdleGuard()
    {
        return false;
    }


    /// <summary>
    /// Queues rather than sends: a snapshot of the current position and rotation goes into
    /// GameGlobal.MoveDataList, not this class's MoveDataList field. Rot_X to Rot_W are the
    /// rotation quaternion's components, not Euler angles.
    /// </summary>
    public void SendMove()
    {
        MoveData moveData = new MoveData();
        moveData.IsMove = true;
        moveData.ActorID = GetComponent<ActorBase>().ActorID;
        moveData.Pos_X = transform.position.x;
        moveData.Pos_Y = transform.position.y;
        moveData.Pos_Z = transform.position.z;
        moveData.Rot_X = transform.rotation.x;
        moveData.Rot_Y = transform.rotation.y;
        moveData.Rot_Z = transform.rotation.z;
        moveData.Rot_W = transform.rotation.w;

        GameGlobal.MoveDataList.Add(moveData);
    }

    /// <summary>
    /// First stage of a two-stage area skill, only on the master and after IsEnd. It plays the
    /// roar, re-enables SkillEffect_1, plays Skill01 then Idle, and binds the skill effect;
    /// BossSkill_Effect_1 follows 2 s later.
    /// </summary>
    public void BossSkill_1()
    {
        if (!WebSocketClient.IsEnd)
        {
            return;
        }
        if (!WebSocketClient.IsMaster)
        {
            return;
        }
        if (GameGlobal.Sound)
        {
            AudioClip clip = Resources.Load("Prefab/Sound/BOSS狮子怒吼") as AudioClip;
            GameGlobal.PlayClipAtPoint(clip, 1);
        }
        SkillEffect_1.SetActive(false);
        SkillEffect_1.SetActive(true);
        GameGlobal.PVEBoss.GetComponent<ActorBase>().ani.CrossFade("Skill01");
        this.GetComponent<ActorBase>().ani.PlayQueued("Idle");
        GameObject CurEffect = Instantiate(Resources.Load(GameGlobal.GameEffectPath + "Effect_Player09_skill")) as GameObject;
        Helper.Bind(GameGlobal.PVEBoss.GetComponent<ActorBase>().EffectPos.transform, CurEffect);
        // Invoke finds the method by its name string, so renaming BossSkill_Effect_1 silently
        // breaks this delayed call.
        Invoke("BossSkill_Effect_1", 2f);

    }

    /// <summary>
    /// Same sequence as BossSkill_1, but it re-enables SkillEffect_2 and schedules
    /// BossSkill_Effect_2 by name.
    /// </summary>
    public void BossSkill_2()
    {
        if (!WebSocketClient.IsEnd)
        {
            return;
        }
        if (!WebSocketClient.IsMaster)
        {
            return;
        }
        if (GameGlobal.Sound)
        {
            AudioClip clip = Resources.Load("Prefab/Sound/BOSS狮子怒吼") as AudioClip;
            GameGlobal.PlayClipAtPoint(clip, 1);
        }
        SkillEffect_2.SetActive(false);
        SkillEffect_2.SetActive(true);
        GameGlobal.PVEBoss.GetComponent<ActorBase>().ani.CrossFade("Skill01");
        this.GetComponent<ActorBase>().ani.PlayQueued("Idle");
        GameObject CurEffect = Instantiate(Resources.Load(GameGlobal.GameEffectPath + "Effect_Player09_skill")) as GameObject;
        Helper.Bind(GameGlobal.PVEBoss.GetComponent<ActorBase>().EffectPos.transform, CurEffect);
        Invoke("BossSkill_Effect_2", 2f);
    }

    /// <summary>
    /// Has no master check of its own; when reached through BossSkill_2, that check has already
    /// passed. It finishes with BossSkill Index 1.
    /// </summary>
    public void BossSkill_Effect_2()
    {
        if (!WebSocketClient.IsEnd)
        {
            return;
        }
        // OverlapSphere returns colliders, so a player with several colliders within 15 units is
        // handled once for each of them.
        Collider[] hitColliders = Physics.OverlapSphere(transform.position, 15f);
        foreach (var item in hitColliders)
        {
            if (item.tag == "Player" || item.tag == "OtherPlayer")
            {
                // Only the local player's data is changed here: its skill points go to zero and
                // the item UI is refreshed. Every player in range, local or other, also gets a
                // ClearSkillNum command.
                if (item.tag == "Player")
                {
                    Hero.playerData.SkillBag.SkillPoint = 0;
                    GameGlobal.UI_BattleObj.GetComponent<UI_Battle>().ShowItem();
                }
                ActorBase TargetBase = item.GetComponent<ActorBase>();
                PK_FPS_Global_CMD Cmd = new PK_FPS_Global_CMD();
                Cmd.data["Event"] = "ClearSkillNum";
                Cmd.data["ActorID"] = TargetBase.ActorID.ToString();
                WebSocketClient.Send(Cmd);
            }
        }
        PK_FPS_Global_CMD SkillCmd = new PK_FPS_Global_CMD();
        SkillCmd.data["Event"] = "BossSkill";
        SkillCmd.data["Index"] = 1.ToString();
        WebSocketClient.SendByte(SkillCmd);
    }


    /// <summary>
    /// Shrinks every player within 15 units to BodySize 1, recomputes its sub list and speed, and
    /// refreshes its UI item if it has one. It then sends UpdateDateInfo so other clients match,
    /// and finishes with BossSkill Index 0.
    /// </summary>
    public void BossSkill_Effect_1()
    {
        if (!WebSocketClient.IsEnd)
        {
            return;
        }
        Collider[] hitColliders = Physics.OverlapSphere(transform.position, 15f);
        foreach (var item in hitColliders)
        {
            if (item.tag == "Player" || item.tag == "OtherPlayer")
            {
                ActorBase TargetBase = item.GetComponent<ActorBase>();
                TargetBase.BodySize = 1;
                TargetBase.UpdateSubList();
                TargetBase.UpdateSpeed();
                if (TargetBase.curUI_PlayerItem != null)
                {
                    TargetBase.curUI_PlayerItem.UpdateInfo();
                }
                PK_FPS_Global_CMD Cmd = new PK_FPS_Global_CMD();
                Cmd.data["Event"] = "UpdateDateInfo";
                Cmd.data["ActorID"] = item.GetComponent<ActorBase>().ActorID.ToString();
                Cmd.data["BodySize"] = 1.ToString();
                WebSocketClient.Send(Cmd);
            }
        }
        PK_FPS_Global_CMD SkillCmd = new PK_FPS_Global_CMD();
        SkillCmd.data["Event"] = "BossSkill";
        SkillCmd.data["Index"] = 0.ToString();
        WebSocketClient.SendByte(SkillCmd);

    }

    /// <summary>
    /// Hazard attack from the 60-second cycle, only on the master after IsEnd. It picks five ground
    /// spots with whole-number offsets from -12 to 11 around the boss, each at least 4 units from
    /// the others. It then sends one CreateObj packet that spawns Effect_boss_yunshitianjiang at
    /// every spot, followed by BossSkill Index 2.
    /// </summary>
    public void Boss_Item_1()
    {
        if (!WebSocketClient.IsEnd)
        {
            return;
        }
        if (!WebSocketClient.IsMaster)
        {
            return;
        }
        if (GameGlobal.Sound)
        {
            AudioClip clip = Resources.Load("Prefab/Sound/BOSS狮子怒吼") as AudioClip;
            GameGlobal.PlayClipAtPoint(clip, 1);
        }
        GameGlobal.PVEBoss.GetComponent<ActorBase>().ani.CrossFade("Skill01");
        this.GetComponent<ActorBase>().ani.PlayQueued("Idle");
        GameObject CurEffect = Instantiate(Resources.Load(GameGlobal.GameEffectPath + "Effect_Player09_skill")) as GameObject;
        Helper.Bind(GameGlobal.PVEBoss.GetComponent<ActorBase>().EffectPos.transform, CurEffect);
        PK_FPS_CreateObj_CMD pk = new PK_FPS_CreateObj_CMD();
        List<SceneObjectData> datas = new List<SceneObjectData>();
        GameObject Top_Pos = GameObject.Find("Top_Pos");
        Vector3 CurPos = Vector3.zero;
        List<Vector3> PosList = new List<Vector3>();
        while (true)
        {
            float x = UnityEngine.Random.Range(-12, 12) + this.transform.position.x;
            float z = UnityEngine.Random.Range(-12, 12) + this.transform.position.z;
            Vector3 pos = new Vector3(x, Top_Pos.transform.position.y, z);
            // A candidate closer than 4 units to a spot already chosen is rolled again, and checked
            // against every spot once more, so that hazards spread out.
            for (int i = 0; i < PosList.Count; i++)
            {
                if (Vector3.Distance(pos, PosList[i]) < 4)
                {
                    while (true)
                    {
                        x = UnityEngine.Random.Range(-12, 12) + this.transform.position.x;
                        z = UnityEngine.Random.Range(-12, 12) + this.transform.position.z;
                        pos = new Vector3(x, Top_Pos.transform.position.y, z);
                        if (Vector3.Distance(pos, PosList[i]) > 4)
                        {
                            break;
                        }
                    }
                    // Setting i to -1 lets the loop increment restart the scan at 0, so a
                    // re-rolled candidate is checked against every stored spot, not only the later
                    // ones.
                    i = -1;
                }
            }

            RaycastHit hit = new RaycastHit();
            // A candidate whose ray misses Ground is dropped and the outer loop rolls again, so
            // PosList grows only on hits and stops at five.
            if (Physics.Raycast(pos, -Vector3.up, out hit, 100, LayerMask.GetMask("Ground")))
            {
                CurPos.y = hit.point.y;
                CurPos.x = x;
                CurPos.z = z;
                PosList.Add(CurPos);
            }
            if (PosList.Count == 5)
            {
                break;
            }
        }
        // The packet goes out once, after the loop, holding the five entries.
        for (int i = 0; i < PosList.Count; i++)
        {
            SceneObjectData data = new SceneObjectData();
            data.data["PrefabName"] = "Effect_boss_yunshitianjiang";
            data.data["Pos_X"] = PosList[i].x.ToString();
            data.data["Pos_Y"] = PosList[i].y.ToString();
            data.data["Pos_Z"] = PosList[i].z.ToString();
            datas.Add(data);
        }
        // Packed the same way as in NeedHelp: JSON, then compression, then the bytes serialized as
        // JSON.
        string json = JsonConvert.SerializeObject(datas);
        byte[] buffer = CompressHelper.CompressString(json);
        pk.ObjectListStr = JsonConvert.SerializeObject(buffer);
        WebSocketClient.Send(pk);
        PK_FPS_Global_CMD SkillCmd = new PK_FPS_Global_CMD();
        SkillCmd.data["Event"] = "BossSkill";
        SkillCmd.data["Index"] = 2.ToString();
        WebSocketClient.SendByte(SkillCmd);
    }

    /// <summary>
    /// Same spot picking and packing as Boss_Item_1, but it spawns Effect_boss_jingtaohailang at
    /// each spot.
    /// </summary>
    public void Boss_Item_2()
    {
        if (!WebSocketClient.IsEnd)
        {
            return;
        }
        if (!WebSocketClient.IsMaster)
        {
            return;
        }
        if (GameGlobal.Sound)
        {
            AudioClip clip = Resources.Load("Prefab/Sound/BOSS狮子怒吼") as AudioClip;
            GameGlobal.PlayClipAtPoint(clip, 1);
        }
        GameGlobal.PVEBoss.GetComponent<ActorBase>().ani.CrossFade("Skill01");
        this.GetComponent<ActorBase>().ani.PlayQueued("Idle");
        GameObject CurEffect = Instantiate(Resources.Load(GameGlobal.GameEffectPath + "Effect_Player09_skill")) as GameObject;
        Helper.Bind(GameGlobal.PVEBoss.GetComponent<ActorBase>().EffectPos.transform, CurEffect);
        PK_FPS_CreateObj_CMD pk = new PK_FPS_CreateObj_CMD();
        List<SceneObjectData> datas = new List<SceneObjectData>();
        Vector3 CurPos = Vector3.zero;
        List<Vector3> PosList = new List<Vector3>();
        GameObject Top_Pos = GameObject.Find("Top_Pos");
        while (true)
        {
            float x = UnityEngine.Random.Range(-12, 12) + this.transform.position.x;
            float z = UnityEngine.Random.Range(-12, 12) + this.transform.position.z;
            Vector3 pos = new Vector3(x, Top_Pos.transform.position.y, z);
            for (int i = 0; i < PosList.Count; i++)
            {
                if (Vector3.Distance(pos, PosList[i]) < 4)
                {
                    while (true)
                    {
                        x = UnityEngine.Random.Range(-12, 12) + this.transform.position.x;
                        z = UnityEngine.Random.Range(-12, 12) + this.transform.position.z;
                        pos = new Vector3(x, Top_Pos.transform.position.y, z);
                        if (Vector3.Distance(pos, PosList[i]) > 4)
                        {
                            break;
                        }
                    }
                    i = -1;
                }
            }

            RaycastHit hit = new RaycastHit();
            if (Physics.Raycast(pos, -Vector3.up, out hit, 100, LayerMask.GetMask("Ground")))
            {
                CurPos.y = hit.point.y;
                CurPos.x = x;
                CurPos.z = z;
                PosList.Add(CurPos);
            }
            if (PosList.Count == 5)
            {
                break;
            }
        }
        for (int i = 0; i < PosList.Count; i++)
        {
            SceneObjectData data = new SceneObjectData();
            data.data["PrefabName"] = "Effect_boss_jingtaohailang";
            data.data["Pos_X"] = PosList[i].x.ToString();
            data.data["Pos_Y"] = PosList[i].y.ToString();
            data.data["Pos_Z"] = PosList[i].z.ToString();
            datas.Add(data);
        }
        string json = JsonConvert.SerializeObject(datas);
        byte[] buffer = CompressHelper.CompressString(json);
        pk.ObjectListStr = JsonConvert.SerializeObject(buffer);
        WebSocketClient.Send(pk);

        // BossSkill indexes sent across this class: 0 from BossSkill_Effect_1, 1 from
        // BossSkill_Effect_2, 2 from Boss_Item_1, 3 here and 4 from CurNeedHelp.
        PK_FPS_Global_CMD SkillCmd = new PK_FPS_Global_CMD();
        SkillCmd.data["Event"] = "BossSkill";
        SkillCmd.data["Index"] = 3.ToString();
        WebSocketClient.SendByte(SkillCmd);
    }
}
