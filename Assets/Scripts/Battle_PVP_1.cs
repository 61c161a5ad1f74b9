/*
 * Runs timed pickup and hazard spawning for a PVP map and teleports players who enter its trigger.
 * Spawning happens only on the master client, once WebSocketClient.IsEnd is true. Update keeps two
 * timers. The shorter one removes the two current Item pickups by actor ID, then requests fresh
 * shield and speed pickups at the two SkillTransform markers. The longer one requests a wave of
 * ten meteorite effects at random ground points. Every spawn goes out as a PK_FPS_CreateObj_CMD
 * whose payload is a JSON list, compressed, then JSON-encoded again.
 */
using Common;
using FPS;
using Newtonsoft.Json;
using System.Collections.Generic;
using UnityEngine;

public class Battle_PVP_1 : MonoBehaviour
{
    /// <summary>
    /// Seconds since the last pickup wave. With UpdateTimeMax at 60, the first wave comes about 60
    /// s after the master starts counting.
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
            Destroy(this.gameObject);
        }
        // Destroy takes effect at the end of the frame, so this registration still runs in the PVE
        // scene.
        GameGlobal.Map_PVP_1 = this;
    }

    void Update()
    {
        if (GameGlobal.SceneName == "MiteVia_OnLinePVE")
        {
            return;
        }
        // Neither timer advances while IsEnd is false or on a non-master client, so only the
        // master issues spawn and remove commands.
        if (!WebSocketClient.IsEnd)
        {
            return;
        }
        if (WebSocketClient.IsMaster)
        {
            UpdateTime += Time.deltaTime;
            UpdateSkillTime += Time.deltaTime;
            // The timer is reset to 0 rather than reduced by the max, so any overshoot is dropped;
            // for example, 60.02 s becomes 0, not 0.02.
            if (UpdateTime > UpdateTimeMax)
            {
                // Each slot is skipped when null. A set slot must carry an ActorBase, whose
                // ActorID names the object to remove.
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
                //SkillSpeed
                Skill_Hudun();
                // Removal commands go out before the new pickup requests, in the same frame.
                Skill_Speed();
                UpdateTime = 0;
            }
            if (UpdateSkillTime > UpdateSkillTimeMax)
            {
                Skill_Meteorite();
                UpdateSkillTime = 0;
            }
        }
    }

    /// <summary>
    /// 护盾刷新技能
    /// </summary>
    void Skill_Hudun()
    {
        // Builds a one-entry object list and serializes it to JSON. That JSON is compressed with
        // CompressHelper, and the compressed result is JSON-serialized into ObjectListStr, so a
        // reader must undo all three steps in reverse order.
        PK_FPS_CreateObj_CMD cmd = new PK_FPS_CreateObj_CMD();
        List<SceneObjectData> list = new List<SceneObjectData>();
        SceneObjectData objdata = new SceneObjectData();
        objdata.data["PrefabName"] = "Skill_Hudun";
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
    /// 加速刷新技能
    /// </summary>
    void Skill_Speed()
    {
        // Same payload scheme as Skill_Hudun, placed at SkillTransform[1] instead of [0].
        PK_FPS_CreateObj_CMD cmd = new PK_FPS_CreateObj_CMD();
        List<SceneObjectData> list = new List<SceneObjectData>();
        SceneObjectData objdata = new SceneObjectData();
        objdata.data["PrefabName"] = "Skill_Speed";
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
    /// 陨石刷新
    /// </summary>
    void Skill_Meteorite()
    {
        PK_FPS_CreateObj_CMD cmd = new PK_FPS_CreateObj_CMD();
        List<SceneObjectData> list = new List<SceneObjectData>();
        Vector3 groundPoint = Vector3.zero;
        List<Vector3> NoSameVec = new List<Vector3>();
        // The markers are looked up by name on every call and must all exist. The sample area is
        // the x and z rectangle spanned by LeftTop and RightBottom, and rays start at Top's
        // height.
        GameObject LeftTop = GameObject.Find("LeftTop_Pos");
        GameObject RightBottom = GameObject.Find("RightBottom_Pos");
        GameObject Top = GameObject.Find("Top_Pos");
        while (true)
        {
            float x = Random.Range(LeftTop.transform.position.x, RightBottom.transform.position.x);
            float z = Random.Range(LeftTop.transform.position.z, RightBottom.transform.position.z);
            Vector3 rayOrigin = new Vector3(x, Top.transform.position.y, z);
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
            // The ray runs 100 units down and hits only the Ground layer. A spot that misses is
            // discarded and the outer loop draws again, so the loop ends only after ten hits.
            if (Physics.Raycast(rayOrigin, Vector3.down, out hit, 100, LayerMask.GetMask("Ground")))
            {
                // The stored point keeps the sampled x and z with the hit height, so later spacing
                // checks compare each new ray origin at Top height against these ground points.
                groundPoint.y = hit.point.y;
                groundPoint.x = x;
                groundPoint.z = z;
                NoSameVec.Add(groundPoint);
            }
            if (NoSameVec.Count == 10)
            {
                break;
            }
        }
        for (int i = 0; i < NoSameVec.Count; i++)
        {
            SceneObjectData objdata = new SceneObjectData();
            objdata.data["PrefabName"] = "Effect_boss_yunshitianjiang";
            objdata.data["Pos_X"] = NoSameVec[i].x.ToString();
            objdata.data["Pos_Y"] = NoSameVec[i].y.ToString();
            objdata.data["Pos_Z"] = NoSameVec[i].z.ToString();
            // BodySize is sent as the string 3000 with every meteorite entry.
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
        // An AI-driven OtherPlayer is moved to the first spawn position, but only on the master.
        // It then reaches the tag check below and returns, since its tag is not Player.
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
        // A Player is moved to the first position from GameGlobal.GetCreatePos(1).
        // HeroCtrl.SendMove is called at once so the new position goes out, so the object must
        // carry HeroCtrl.
        List<MapPos> createPosList = GameGlobal.GetCreatePos(1);
        other.transform.position = new Vector3(createPosList[0].PosX, createPosList[0].PosY, createPosList[0].PosZ);
        other.GetComponent<HeroCtrl>().SendMove();
    }
}
