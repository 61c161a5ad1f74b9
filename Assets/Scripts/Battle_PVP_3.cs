/*
 * Spawns timed pickups and ground-spike hazards for a PVP map from the master client once
 * WebSocketClient.IsEnd is true, and teleports players who enter its trigger. One timer removes
 * the two current Item pickups, then requests a Skill_NoReduction pickup and a Skill_ImmuneSkill
 * pickup at the two SkillTransform markers. A second, longer timer requests two Skill_Dici spikes
 * at random ground points. Requests go out as PK_FPS_CreateObj_CMD with a JSON list that is
 * compressed and then JSON-encoded again.
 */
using Common;
using FPS;
using Newtonsoft.Json;
using System.Collections.Generic;
using UnityEngine;

public class Battle_PVP_3 : MonoBehaviour
{
    /// <summary>
    /// Both timers count up from 0. With maxima of 60 and 90, the first pickup wave comes near 60 s
    /// and the first spike wave near 90 s after counting starts.
    /// </summary>
    public float UpdateTime = 0;
    public float UpdateSkillTime = 0;
    public float UpdateTimeMax = 60;
    public float UpdateSkillTimeMax = 90;
    public GameObject[] SkillTransform = new GameObject[2];
    public GameObject[] Item = new GameObject[2];
    void Start()
    {
        if (GameGlobal.SceneName == "MiteVia_OnLinePVE")
        {
            // Destroy is deferred to the end of the frame, so the registration below still runs in
            // the PVE scene.
            Destroy(this.gameObject);
        }
        GameGlobal.Map_PVP_3 = this;
    }

    void Update()
    {
        if (GameGlobal.SceneName == "MiteVia_OnLinePVE")
        {
            return;
        }
        // Timers stay frozen until IsEnd is true, and only the master advances them.
        if (!WebSocketClient.IsEnd)
        {
            return;
        }
        if (WebSocketClient.IsMaster)
        {
            UpdateTime += Time.deltaTime;
            UpdateSkillTime += Time.deltaTime;
            // The reset to 0 drops the overshoot, so each wave lands up to a frame later than an
            // exact 60 s cadence; for example, 60.02 s becomes 0.
            if (UpdateTime > UpdateTimeMax)
            {
                // Null slots are skipped. A set slot must have an ActorBase whose ActorID names
                // the object to remove.
                if (Item[0] != null)
                {
                    WebSocketClient.Send(new PK_FPS_RemoveObj_CMD()
                    {
                        TargetActorID = Item[0].GetComponent<ActorBase>().ActorID,

                    });
                }
                if (Item[1] != null)
                {
                    WebSocketClient.Send(new PK_FPS_RemoveObj_CMD()
                    {
                        TargetActorID = Item[1].GetComponent<ActorBase>().ActorID,

                    });
                }
                //WuDidu NoSkill
                Skill_NoReduction();
                // Both removal commands are sent before these two pickup requests, in the same
                // frame.
                Skill_NoSkill();
                UpdateTime = 0;
            }
            if (UpdateSkillTime > UpdateSkillTimeMax)
            {
                Skill_Dici();
                UpdateSkillTime = 0;
            }
        }
    }

    /// <summary>
    /// 无敌度技能
    /// </summary>
    void Skill_NoReduction()//无敌度
    {
        // Builds a one-entry list at SkillTransform[0], serializes it to JSON, compresses it,
        // JSON-encodes the compressed result, then sends it.
        PK_FPS_CreateObj_CMD cmd = new PK_FPS_CreateObj_CMD();
        List<SceneObjectData> list = new List<SceneObjectData>();
        SceneObjectData objdata = new SceneObjectData();
        objdata.data["PrefabName"] = "Skill_NoReduction";
        objdata.data["Pos_X"] = SkillTransform[0].transform.position.x.ToString();
        objdata.data["Pos_Y"] = SkillTransform[0].transform.position.y.ToString();
        objdata.data["Pos_Z"] = SkillTransform[0].transform.position.z.ToString();
        list.Add(objdata);
        var json = JsonConvert.SerializeObject(list);
        var compressBytes = CompressHelper.CompressString(json);
        cmd.ObjectListStr = JsonConvert.SerializeObject(compressBytes);
        WebSocketClient.Send(cmd);
    }
    /// <summary>
    /// 免疫技能
    /// </summary>
    void Skill_NoSkill()//免疫技能
    {
        // Sends the prefab name Skill_ImmuneSkill, not Skill_NoSkill, at SkillTransform[1].
        PK_FPS_CreateObj_CMD cmd = new PK_FPS_CreateObj_CMD();
        List<SceneObjectData> list = new List<SceneObjectData>();
        SceneObjectData objdata = new SceneObjectData();
        objdata.data["PrefabName"] = "Skill_ImmuneSkill";
        objdata.data["Pos_X"] = SkillTransform[1].transform.position.x.ToString();
        objdata.data["Pos_Y"] = SkillTransform[1].transform.position.y.ToString();
        objdata.data["Pos_Z"] = SkillTransform[1].transform.position.z.ToString();
        list.Add(objdata);
        var json = JsonConvert.SerializeObject(list);
        var compressBytes = CompressHelper.CompressString(json);
        cmd.ObjectListStr = JsonConvert.SerializeObject(compressBytes);
        WebSocketClient.Send(cmd);
    }
    /// <summary>
    /// 刷新地刺
    /// </summary>
    void Skill_Dici()
    {
        // Spawns Skill_Dici, two per wave.
        PK_FPS_CreateObj_CMD cmd = new PK_FPS_CreateObj_CMD();
        List<SceneObjectData> list = new List<SceneObjectData>();
        Vector3 groundPoint = Vector3.zero;
        List<Vector3> NoSameVec = new List<Vector3>();
        // The markers are found by name on each call and must all exist. The x and z rectangle
        // between LeftTop and RightBottom bounds the draws, and Top sets the ray height.
        GameObject LeftTop = GameObject.Find("LeftTop_Pos");
        GameObject RightBottom = GameObject.Find("RightBottom_Pos");
        GameObject Top = GameObject.Find("Top_Pos");
        while (true)
        {
            float x = Random.Range(LeftTop.transform.position.x, RightBottom.transform.position.x);
            float z = Random.Range(LeftTop.transform.position.z, RightBottom.transform.position.z);
            Vector3 rayOrigin = new Vector3(x, Top.transform.position.y, z);
            // The two spikes end up at least 4 units apart, with distance measured from the new
            // ray origin at Top height to each stored ground point.
            for (int i = 0; i < NoSameVec.Count; i++)
            {

                // A spot within 4 units of an earlier point is rerolled.
                if (Vector3.Distance(rayOrigin, NoSameVec[i]) < 4)
                {
                    while (true)
                    {
                        x = Random.Range(LeftTop.transform.position.x, RightBottom.transform.position.x);
                        z = Random.Range(LeftTop.transform.position.z, RightBottom.transform.position.z);
                        rayOrigin = new Vector3(x, Top.transform.position.y, z);
                        if (Vector3.Distance(rayOrigin, NoSameVec[i]) > 4)
                        {
                            break;
                        }
                    }
                    // The new spot is checked against every point again.
                    i = -1;
                }
            }
            RaycastHit hit = new RaycastHit();
            // A miss adds nothing. The loop keeps drawing until two rays land on Ground within 100
            // units.
            if (Physics.Raycast(rayOrigin, Vector3.down, out hit, 100, LayerMask.GetMask("Ground")))
            {
                groundPoint.y = hit.point.y;
                groundPoint.x = x;
                groundPoint.z = z;
                NoSameVec.Add(groundPoint);
            }
            if (NoSameVec.Count == 2)
            {
                break;
            }
        }
        for (int i = 0; i < NoSameVec.Count; i++)
        {
            SceneObjectData objdata = new SceneObjectData();
            objdata.data["PrefabName"] = "Skill_Dici";
            objdata.data["Pos_X"] = NoSameVec[i].x.ToString();
            objdata.data["Pos_Y"] = NoSameVec[i].y.ToString();
            objdata.data["Pos_Z"] = NoSameVec[i].z.ToString();
            // BodySize 3000 is sent as a string, as with the other hazard spawns.
            objdata.data["BodySize"] = 3000.ToString();
            list.Add(objdata);
        }
        // The whole list goes out once, after its last point.
        var json = JsonConvert.SerializeObject(list);
        var compressBytes = CompressHelper.CompressString(json);
        cmd.ObjectListStr = JsonConvert.SerializeObject(compressBytes);
        WebSocketClient.Send(cmd);
    }

    void OnTriggerEnter(Collider other)
    {
        // An AI OtherPlayer is moved to the first spawn position only on the master. It then
        // returns at the tag check below.
        if (other.tag == "OtherPlayer" && other.GetComponent<GameState_PVPAI>() != null)
        {
            if (WebSocketClient.IsMaster)
            {
                List<MapPos> list = GameGlobal.GetCreatePos(1);
                other.transform.position = new Vector3(list[0].PosX, list[0].PosY, list[0].PosZ);
            }
        }
        if (other.tag != "Player")
        {
            return;
        }
        // Teleports to the first entry of GetCreatePos(1) and sends the move at once through
        // HeroCtrl, which must be on the object.
        List<MapPos> createPosList = GameGlobal.GetCreatePos(1);
        other.transform.position = new Vector3(createPosList[0].PosX, createPosList[0].PosY, createPosList[0].PosZ);
        other.GetComponent<HeroCtrl>().SendMove();
    }
}
