/*
 * Area effect run only on the master client. Every 0.4 seconds it scans a 3-metre sphere and gives
 * Item_4 to each Player or OtherPlayer collider that carries none of Item_16, Item_6, Item_4,
 * Item_7, Item_9 or Item_FuKong. A shielded target has its Item_1 shredded and removed in place of
 * the Item_4. In both cases an Item_4 event naming the target's ActorID is sent through
 * WebSocketClient.SendByte. The timer field persists across frames and only counts down on the
 * master.
 */
using UnityEngine;

public class Item_16 : Item_Base
{
    float time = 0.4f;

    void Start()
    {
    }

    void Update()
    {
        if (!WebSocketClient.IsMaster)
            return;
        
        // Counts down by frame time. At 60 frames per second about 24 frames pass between scans,
        // and the leftover below zero is dropped when the timer resets.
        time -= Time.deltaTime;
        if (time <= 0)
        {
            time = 0.4f;

            //3米取所有碰撞体
            Collider[] cd = Physics.OverlapSphere(transform.position, 3);
            if (cd.Length == 0)
                return;
            foreach (Collider col in cd)
            {
                // AB is fetched before the tag switch, and only the Player and OtherPlayer
                // branches use it, for the ActorID sent in the event.
                ActorBase AB = col.GetComponent<ActorBase>();
                switch (col.tag)
                {
                    case "Player":
                        // A target that already has a status effect, or the owner, is skipped;
                        // the scan goes on with the later colliders.
                        if (col.GetComponent<Item_16>() != null)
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
                            // Removing the shield at once means a target still in range on the
                            // next tick has no Item_1 and is given Item_4 then.
                            DestroyImmediate(col.GetComponent<Item_1>());
                        }
                        else
                            col.gameObject.AddComponent<Item_4>();

                        FPS.PK_FPS_Global_CMD playerCmd = new FPS.PK_FPS_Global_CMD();
                        playerCmd.data["Event"] = "Item_4";
                        playerCmd.data["TargetActorID"] = AB.ActorID.ToString();
                        WebSocketClient.SendByte(playerCmd);
                        break;
                    case "OtherPlayer":
                        if (col.GetComponent<Item_16>() != null)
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
                            col.gameObject.AddComponent<Item_4>();

                        FPS.PK_FPS_Global_CMD otherPlayerCmd = new FPS.PK_FPS_Global_CMD();
                        otherPlayerCmd.data["Event"] = "Item_4";
                        otherPlayerCmd.data["TargetActorID"] = AB.ActorID.ToString();
                        WebSocketClient.SendByte(otherPlayerCmd);
                        break;
                }
            }
        }
    }
}
