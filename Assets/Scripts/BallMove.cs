/*
 * Moves a networked ball toward a target position every frame and, in three online scenes, queues
 * its transform for sending. Update does nothing unless IsMove is set. In the PVE scene, a boss
 * within 9 units pulls the ball toward it and suppresses the normal glide toward Pos. SendMove
 * only adds a MoveData record to GameGlobal.MoveDataList. BallType shows one child model from
 * list, chosen by BallTypeStr.
 */
using Common;
using FPS;
using System.Collections.Generic;
using UnityEngine;
using XNetwork;
using XNetwork.XClient;
using XNetwork.Message.Bodies;
using XNetwork.Message.HeadValues;
using XNetwork.Message.HeadKeys;
public class BallMove : MonoBehaviour
{
    [HideInInspector]
    private int UpdateCount = 0;
    /// <summary>
    /// Target the ball glides toward when no boss pull applies. Nothing in this class writes it.
    /// </summary>
    public Vector3 Pos = Vector3.zero;
    public bool IsMove = false;
    private static Dictionary<string, int> jx;
    private static Dictionary<string, int> jy;
    public List<GameObject> list = new List<GameObject>();
    [HideInInspector]
    public string BallTypeStr = string.Empty;
    /// <summary>
    /// Set only by the boss check in the PVE scene. While it is true, the glide toward Pos is
    /// skipped.
    /// </summary>
    private bool PVEIsMove = false;
    private void Update()
    {
        if (!IsMove)
        {
            return;
        }
        switch (GameGlobal.SceneName)
        {
            case "MiteVia_OnLinePVE":
                // UpdateCount starts at 0, so frame 1 sets it to 1. Frame 2 reaches 2, sends, and
                // drops back to 1. From then on, every frame sends.
                UpdateCount++;
                if (UpdateCount == 2)
                {
                    SendMove();
                    UpdateCount = 1;
                }
                if (GameGlobal.PVEBoss != null)
                {
                    float dis=Vector3.Distance(GameGlobal.PVEBoss.transform.position, this.transform.position);
                    // Inside 9 units the ball closes 2*deltaTime of the gap to the boss per frame,
                    // which is about 3% at 60 fps.
                    if (dis < 9)
                    {
                        this.transform.position=Vector3.Lerp(this.transform.position, GameGlobal.PVEBoss.transform.position,2*Time.deltaTime);
                        PVEIsMove = true;
                    }
                    else {
                        PVEIsMove = false;
                    }
                }
                break;
            case "PVP":
                UpdateCount++;
                if (UpdateCount == 2)
                {
                    SendMove();
                    UpdateCount = 1;
                }
                break;
            case "MiteVia_OnLinePVP_Team":
                UpdateCount++;
                if (UpdateCount == 2)
                {
                    SendMove();
                    UpdateCount = 1;
                }
                break;
            default:
                break;
        }
        
        if (!PVEIsMove)
        {
            // Exponential smoothing: at 60 fps, 7*deltaTime is about 0.12, so each frame closes
            // roughly 12% of the remaining gap to Pos.
            this.transform.position = Vector3.Lerp(this.transform.position, Pos, 7 * Time.deltaTime);
        }
    }
    public void BallType()
    {
        // All models are hidden first, so a BallTypeStr outside the four cases leaves every model
        // hidden. The list needs at least four entries for Grape.
        for (int i = 0;i < list.Count; i++)
        {
            list[i].SetActive(false);
        }
        switch (BallTypeStr)
        {
            case "Default":
                list[0].SetActive(true);
                break;
            case "Apple":
                list[1].SetActive(true);
                break;
            case "Watermelon":
                list[2].SetActive(true);
                break;
            case "Grape":
                list[3].SetActive(true);
                break;
            default:
                break;
        }
    }
    public void SendMove()
    {
        // Needs an ActorBase on the same object. The rotation fields take the raw quaternion
        // components, not Euler angles, and the record is queued here rather than sent.
        FPS.MoveData move = new MoveData();
        move.ActorID = this.GetComponent<ActorBase>().ActorID;
        move.IsMove = IsMove;
        move.Pos_X = this.transform.position.x;
        move.Pos_Y = this.transform.position.y;
        move.Pos_Z = this.transform.position.z;
        move.Rot_X = this.transform.rotation.x;
        move.Rot_Y = this.transform.rotation.y;
        move.Rot_Z = this.transform.rotation.z;
        move.Rot_W = this.transform.rotation.w;
        GameGlobal.MoveDataList.Add(move);
    }
    void OnDestroy()
    {
    }
}
