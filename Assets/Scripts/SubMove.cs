/*
 * Eases this object toward Pos while IsMove is true. It removes itself within 0.02 units, or at
 * once when ETCJoystick.UseGlobalAxis is set. In the PVP scenes it also queues position and
 * rotation snapshots into GameGlobal.MoveDataList.
 */
using UnityEngine;

public class SubMove: UnityEngine.MonoBehaviour
{
    public bool IsMove;

    public Vector3 Pos = Vector3.zero;

    private int UpdateCount = 0;

	// Use this for initialization
    void Start()
    {
    }

    void Update()
    {
        //禁用这个脚本
        if (!IsMove)
        {
            return;
        }

        if(ETCJoystick.UseGlobalAxis)
        {
            DestroyImmediate(GetComponent("SubMove"));
            return;
        }

        //移动
        transform.position = Vector3.Lerp(transform.position, Pos, 7f * Time.deltaTime);

        // Lerp closes only 7 * Time.deltaTime of the gap per frame (about 0.12 at 60 frames per
        // second), so arrival is tested against a 0.02-unit threshold.
        float tempDistance = Vector3.Distance(transform.position, Pos);

        if(GameGlobal.SceneName == "PVP" || GameGlobal.SceneName == "MiteVia_OnLinePVP_Team")
        {
            UpdateCount++;

            // UpdateCount goes to 1 on the first frame, then to 2 and back to 1 on every later
            // frame, so a snapshot is queued each frame from the second on, including the arrival
            // frame.
            if(UpdateCount == 2)
            {
                SendMove();
                UpdateCount = 1;
            }
        }

        //如果到达目标点，关掉该脚本
        if (tempDistance <= 0.02f)
        {
            DestroyImmediate(GetComponent("SubMove"));
        }
    }

    public void SendMove()
    {
        //发送操作序列
        FPS.MoveData tempMoveData = new FPS.MoveData();

        tempMoveData.ActorID = GetComponent<ActorBase>().ActorID;
        tempMoveData.IsMove = IsMove;
        tempMoveData.Pos_X = transform.position.x;
        tempMoveData.Pos_Y = transform.position.y;
        tempMoveData.Pos_Z = transform.position.z;
        // These are quaternion components, not Euler angles.
        tempMoveData.Rot_X = transform.rotation.x;
        tempMoveData.Rot_Y = transform.rotation.y;
        tempMoveData.Rot_Z = transform.rotation.z;
        tempMoveData.Rot_W = transform.rotation.w;

        GameGlobal.MoveDataList.Add(tempMoveData);
    }
}
