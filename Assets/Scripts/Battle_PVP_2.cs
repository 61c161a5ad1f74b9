/*
 * Drives a PVP map's periodic fountain hazard and pickup spawn from the master client, and
 * teleports players who touch its trigger. A countdown starts at FountainTimeMax. Each time it
 * runs out, ten fountain effects are requested at random ground points. If the Item slot is empty,
 * one of two pickups is also requested at SkillTransform. Update does not check
 * WebSocketClient.IsEnd.
 */
using Common;
using FPS;
using Newtonsoft.Json;
using System.Collections.Generic;
using UnityEngine;

public class Battle_PVP_2 : MonoBehaviour
{
    /// <summary>
    /// 喷泉技能
    /// </summary>
    public GameObject SkillTransform;
    /// <summary>
    /// 刷新的道具
    /// </summary>
    public GameObject Item;

    /// <summary>
    /// Starts at 90, so the first wave comes about 90 s after Update begins running on the master.
    /// </summary>
    public float FountainTime = 90;
    public float FountainTimeMax = 90;
    void Start()
    {
        if (GameGlobal.SceneName == "MiteVia_OnLinePVE")
        {
            Destroy(this.gameObject);
        }
        GameGlobal.Map_PVP_2 = this;
    }

    void Update()
    {
        // Only the master counts down and sends spawn commands.
        if (!WebSocketClient.IsMaster)
        {
            return;
        }
        if (GameGlobal.SceneName == "MiteVia_OnLinePVE")
        {
            return;
        }
        FountainTime -= Time.deltaTime;
        // The reset sets a full 90 again and drops any overshoot; for example, a frame ending at
        // -0.03 gives 90, not 89.97.
        if (FountainTime <= 0)
        {
            Skill_Fountain();
            // While Item is assigned, only the fountain wave runs. When Item is null, a new pickup
            // is requested as well.
            if (Item != null)
            {
                FountainTime = FountainTimeMax;
            }
            else {
                // The int overload of Random.Range excludes its max, so this yields 0 or 1, giving
                // Map_TriggerBall and Map_Item equal odds.
                if (UnityEngine.Random.Range(0, 2) == 1)
                {
                    Skill_BigBall();
                }
                else {
                    Skill_BigItem();
                }
                FountainTime = FountainTimeMax;
            }
         }
    }

    /// <summary>
    /// 大球刷新技能
    /// </summary>
    void Skill_BigBall()
    {
        // Uses the same three-step payload as the other spawns: a JSON list, compressed by
        // CompressHelper, then the compressed data JSON-encoded into ObjectListStr.
        PK_FPS_CreateObj_CMD cmd = new PK_FPS_CreateObj_CMD();
        List<SceneObjectData> list = new List<SceneObjectData>();
        SceneObjectData objdata = new SceneObjectData();
        objdata.data["PrefabName"] = "Map_TriggerBall";
        objdata.data["Pos_X"] = SkillTransform.transform.position.x.ToString();
        objdata.data["Pos_Y"] = SkillTransform.transform.position.y.ToString();
        objdata.data["Pos_Z"] = SkillTransform.transform.position.z.ToString();
        list.Add(objdata);
        var json = JsonConvert.SerializeObject(list);
        var compressBytes = CompressHelper.CompressString(json);
        cmd.ObjectListStr = JsonConvert.SerializeObject(compressBytes);
        WebSocketClient.Send(cmd);
    }
    /// <summary>
    /// 道具刷新
    /// </summary>
    void Skill_BigItem()
    {
        // Uses the same SkillTransform marker as Skill_BigBall, so either pickup appears at one
        // spot.
        PK_FPS_CreateObj_CMD cmd = new PK_FPS_CreateObj_CMD();
        List<SceneObjectData> list = new List<SceneObjectData>();
        SceneObjectData objdata = new SceneObjectData();
        objdata.data["PrefabName"] = "Map_Item";
        objdata.data["Pos_X"] = SkillTransform.transform.position.x.ToString();
        objdata.data["Pos_Y"] = SkillTransform.transform.position.y.ToString();
        objdata.data["Pos_Z"] = SkillTransform.transform.position.z.ToString();
        list.Add(objdata);
        var json = JsonConvert.SerializeObject(list);
        var compressBytes = CompressHelper.CompressString(json);
        cmd.ObjectListStr = JsonConvert.SerializeObject(compressBytes);
        WebSocketClient.Send(cmd);
    }
    /// <summary>
    /// 喷泉刷新
    /// </summary>
    void Skill_Fountain()
    {
        PK_FPS_CreateObj_CMD cmd = new PK_FPS_CreateObj_CMD();
        List<SceneObjectData> list = new List<SceneObjectData>();
        Vector3 groundPoint = Vector3.zero;
        List<Vector3> NoSameVec = new List<Vector3>();
        // Area and ray height come from the LeftTop, RightBottom and Top markers, found by name on
        // each call. All three must exist in the scene.
        GameObject LeftTop = GameObject.Find("LeftTop_Pos");
        GameObject RightBottom = GameObject.Find("RightBottom_Pos");
        GameObject Top = GameObject.Find("Top_Pos");
        while (true)
        {
            float x = Random.Range(LeftTop.transform.position.x, RightBottom.transform.position.x);
            float z = Random.Range(LeftTop.transform.position.z, RightBottom.transform.position.z);
            Vector3 rayOrigin = new Vector3(x, Top.transform.position.y, z);
            // A spot leaves this loop only when no stored point is under 4 units from its ray
            // origin at Top height.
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
            // A miss on the Ground layer within 100 units adds nothing and the loop draws again.
            // The tenth hit ends the loop.
            if (Physics.Raycast(rayOrigin, Vector3.down, out hit, 100, LayerMask.GetMask("Ground")))
            {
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
            // Each of the ten entries carries the fountain prefab name, its position and BodySize
            // 3000, all as strings.
            objdata.data["PrefabName"] = "Effect_boss_jingtaohailang";
            objdata.data["Pos_X"] = NoSameVec[i].x.ToString();
            objdata.data["Pos_Y"] = NoSameVec[i].y.ToString();
            objdata.data["Pos_Z"] = NoSameVec[i].z.ToString();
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
        // An AI OtherPlayer is relocated only by the master. The Player branch below runs on any
        // client.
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
        List<MapPos> createPosList = GameGlobal.GetCreatePos(1);
        other.transform.position = new Vector3(createPosList[0].PosX, createPosList[0].PosY, createPosList[0].PosZ);
        // SendMove on HeroCtrl follows the teleport so the new position is sent, so the object
        // must have HeroCtrl.
        other.GetComponent<HeroCtrl>().SendMove();
    }
}
