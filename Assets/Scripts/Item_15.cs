/*
 * Area effect run on the master client only. Every 0.4 seconds it checks a 3-metre sphere around
 * the holder and applies Item_7 to each nearby Player or OtherPlayer that has none of the listed
 * status components. A target with an Item_1 shield loses the shield through Shred instead of
 * receiving Item_7, yet the Item_7 event with its ActorID is sent in both cases. The Player and
 * OtherPlayer branches run the same checks.
 */
using UnityEngine;

public class Item_15 : Item_Base
{
    float time = 0.4f;
    public int ActorBaseID = -1;

    void Start()
    {
    }

    void Update()
    {
        if (!WebSocketClient.IsMaster)
            return;

        // The timer is reset to a flat 0.4 rather than carrying over the overshoot: at time 0.05
        // with a 0.1 s frame it drops to -0.05, fires, and restarts at 0.4.
        time -= Time.deltaTime;
        if (time <= 0)
        {
            time = 0.4f;

            //3米取所有碰撞体
            Collider[] cd = Physics.OverlapSphere(transform.position, 3);
            // The timer is already reset here, so an empty scan simply waits for the next 0.4 s
            // tick.
            if (cd.Length == 0)
                return;

            foreach (Collider col in cd)
            {
                switch (col.tag)
                {
                    case "Player":
                        // An already-affected player, or the owner, is skipped; the scan goes on
                        // with the later colliders.
                        if (col.GetComponent<Item_15>() != null)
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
                            // DestroyImmediate removes the shield this frame, so on the next tick
                            // a target still in range has neither shield nor status and receives
                            // Item_7.
                            DestroyImmediate(col.GetComponent<Item_1>());
                        }
                        else
                            col.gameObject.AddComponent<Item_7>();

                        FPS.PK_FPS_Global_CMD playerCmd = new FPS.PK_FPS_Global_CMD();
                        playerCmd.data["Event"] = "Item_7";
                        playerCmd.data["TargetActorID"] = col.GetComponent<ActorBase>().ActorID.ToString();
                        WebSocketClient.SendByte(playerCmd);
                        break;
                    case "OtherPlayer":
                        if (col.GetComponent<Item_15>() != null)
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
                            col.gameObject.AddComponent<Item_7>();

                        FPS.PK_FPS_Global_CMD otherPlayerCmd = new FPS.PK_FPS_Global_CMD();
                        otherPlayerCmd.data["Event"] = "Item_7";
                        otherPlayerCmd.data["TargetActorID"] = col.GetComponent<ActorBase>().ActorID.ToString();
                        WebSocketClient.SendByte(otherPlayerCmd);
                        break;
                }
            }
        }
    }
}
