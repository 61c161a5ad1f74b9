/*
 * Area effect for the master client. Every 0.4 seconds it looks for Player and OtherPlayer
 * colliders within 3 metres, applies Item_FuKong to them, and sends a Skill_FuKong event with each
 * target's ActorID. A target holding an Item_1 shield has it shredded and removed instead of
 * getting Item_FuKong, though the event is sent either way. The holder itself is skipped because
 * it carries Item_17.
 */
using UnityEngine;

public class Item_17 : Item_Base
{
    float time = 0.4f;
    float ActorBaseId = -1;

    void Start()
    {
    }

    void Update()
    {
        if (!WebSocketClient.IsMaster)
            return;

        // Frame time is subtracted until the timer reaches zero. At that tick it restarts at 0.4
        // and the overshoot is not kept.
        time -= Time.deltaTime;
        if (time <= 0)
        {
            time = 0.4f;

            //3米取所有碰撞体
            Collider[] cd = Physics.OverlapSphere(transform.position, 3);
            // An empty result leaves nothing to do until the next tick, since the timer was
            // already reset above.
            if (cd.Length == 0)
                return;

            foreach (Collider col in cd)
            {
                ActorBase AB = col.GetComponent<ActorBase>();
                switch (col.tag)
                {
                    case "Player":
                        // Local players are checked only against Item_17 and Item_FuKong, while
                        // remote players are checked against the full list below.
                        if (col.GetComponent<Item_17>() != null)
                            continue;
                        if (col.GetComponent<Item_FuKong>() != null)
                            continue;

                        if (col.gameObject.GetComponent<Item_1>() != null)
                        {
                            col.GetComponent<Item_1>().Shred();
                            // The shield is removed in the same frame, so a target still inside
                            // the sphere at the next tick gets Item_FuKong then, unless a check
                            // above skips it.
                            DestroyImmediate(col.GetComponent<Item_1>());
                        }
                        else
                            col.gameObject.AddComponent<Item_FuKong>();

                        FPS.PK_FPS_Global_CMD playerCmd = new FPS.PK_FPS_Global_CMD();
                        playerCmd.data["Event"] = "Skill_FuKong";
                        playerCmd.data["TargetActorID"] = AB.ActorID.ToString();
                        WebSocketClient.SendByte(playerCmd);
                        break;
                    case "OtherPlayer":
                        // A player with an existing effect, or the owner, is skipped.
                        if (col.GetComponent<Item_17>() != null)
                            continue;
                        if (col.GetComponent<Item_6>() != null)
                            continue;
                        if (col.GetComponent<Item_4>() != null)
                            continue;
                        if (col.GetComponent<Item_7>() != null)
                            continue;
                        if (col.GetComponent<Item_9>() != null)
                            continue;
                        if (col.GetComponent<Item_FuKong>() != null)
                            continue;

                        if (col.gameObject.GetComponent<Item_1>() != null)
                        {
                            col.GetComponent<Item_1>().Shred();
                            DestroyImmediate(col.GetComponent<Item_1>());
                        }
                        else
                            col.gameObject.AddComponent<Item_FuKong>();

                        FPS.PK_FPS_Global_CMD otherPlayerCmd = new FPS.PK_FPS_Global_CMD();
                        otherPlayerCmd.data["Event"] = "Skill_FuKong";
                        otherPlayerCmd.data["TargetActorID"] = AB.ActorID.ToString();
                        WebSocketClient.SendByte(otherPlayerCmd);
                        break;
                }
            }
        }
    }
}
