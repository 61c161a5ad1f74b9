using UnityEngine;
using FPS;

/// <summary>
/// Revive countdown for an eaten actor (TargetActorID, eaten by ActorID). When ReviveTime runs
/// out it sends the "Relive" event with the actor's new position, which the Relive handler uses
/// to show the actor again, and removes itself. The hero's panel counts in FixedUpdate and shows
/// the seconds; the master's bare timer for an AI bot (IsFixedUpdate false) counts in Update.
/// </summary>
public class UI_Revive : MonoBehaviour
{
    public int ActorID;
    public int TargetActorID;
    public bool IsFixedUpdate = true;
    public UILabel TimeLabel;
    public float ReviveTime = 5f;

    void FixedUpdate()
    {
        if (!IsFixedUpdate)
            return;
        TimeLabel.text = ((int)ReviveTime).ToString();
        CountDown();
    }

    void Update()
    {
        if (IsFixedUpdate)
            return;
        CountDown();
    }

    void CountDown()
    {
        ReviveTime -= Time.deltaTime;
        if (ReviveTime > 0)
            return;
        if (GameGlobal.OtherPlayerList.ContainsKey(TargetActorID))
        {
            Vector3 pos = GameGlobal.OtherPlayerList[TargetActorID].transform.position;
            PK_FPS_Global_CMD cmd = new PK_FPS_Global_CMD();
            cmd.data["Event"] = "Relive";
            cmd.data["ActorID"] = TargetActorID.ToString();
            cmd.data["PosX"] = pos.x.ToString();
            cmd.data["PosY"] = pos.y.ToString();
            cmd.data["PosZ"] = pos.z.ToString();
            WebSocketClient.Send(cmd);
        }
        if (IsFixedUpdate)
        {
            Destroy(gameObject);
        }
        else
        {
            Destroy(this);
        }
    }
}
