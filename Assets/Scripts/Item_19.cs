/*
 * Only on the client where WebSocketClient.IsMaster is true, a 0.4-second countdown runs; each
 * time it expires, every collider within 3 world units is checked. "Player" and "OtherPlayer"
 * colliders go through the same steps in two copied cases. A collider is passed over if its object
 * already carries Item_19, Item_6, Item_4, Item_7, Item_9 or Item_FuKong. Otherwise an Item_1 is
 * shredded and removed, or Item_6 is added when there is none, and then a PK_FPS_Global_CMD naming
 * the target's ActorID is sent. The countdown field is the only state kept between frames.
 */
using UnityEngine;

/// <summary>
/// Host-only aura: every 0.4 seconds, players within 3 meters get Item_6 or lose their shield, and
/// "Item_6" is broadcast.
/// </summary>
public class Item_19 : Item_Base
{
    /// <summary>
    /// Seconds left until the next scan. The first scan comes once 0.4 s of master-side frame time
    /// has passed.
    /// </summary>
    float time = 0.4f;

    void Start()
    {
    }

    void Update()
    {
        // On a non-master client nothing runs, not even the countdown. If this client becomes
        // master later, the count resumes where it stopped.
        if (!WebSocketClient.IsMaster)
            return;

        // Overshoot is dropped, not carried over. With 0.1 left and a 0.3 s frame, time reaches
        // -0.2, one scan runs, and the next waits a full 0.4 s; a long frame never causes more
        // than one scan.
        time -= Time.deltaTime;
        if (time <= 0)
        {
            // Restart the 0.4-second countdown before scanning.
            time = 0.4f;

            //3米取所有碰撞体
            Collider[] cd = Physics.OverlapSphere(transform.position, 3);
            // An empty result ends this Update early; the loop would do nothing in that case
            // anyway.
            if (cd.Length == 0)
                return;
            foreach (Collider col in cd)
            {
                // Fetched for every collider, whatever its tag. It is used only to put the
                // target's ActorID into the packet.
                ActorBase AB = col.GetComponent<ActorBase>();
                // Compares the tag of the collider's own GameObject, so a collider on a
                // differently tagged child of a player matches neither case.
                switch (col.tag)
                {
                    case "Player":
                        print("1");
                        // An already-affected player, or the owner, is skipped.
                        if (col.GetComponent<Item_19>() != null)
                            continue;
                        // Inside the switch, continue moves the foreach to the next collider and
                        // skips the shield, Item_6 and send steps; a break would only leave the
                        // switch.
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

                        // A shield absorbs the effect and is removed immediately.
                        if (col.gameObject.GetComponent<Item_1>() != null)
                        {
                            // DestroyImmediate removes Item_1 before the next collider is checked.
                            // A second collider of the same player in this scan then finds neither
                            // Item_1 nor Item_6, so it adds Item_6 and sends a second packet.
                            col.GetComponent<Item_1>().Shred();
                            DestroyImmediate(col.GetComponent<Item_1>());
                        }
                        else
                            col.gameObject.AddComponent<Item_6>();

                        // The event goes out even if only the shield broke.
                        FPS.PK_FPS_Global_CMD playerCmd = new FPS.PK_FPS_Global_CMD();
                        // The target goes into the data dictionary as the string form of its
                        // ActorID, next to the Event name.
                        playerCmd.data["Event"] = "Item_6";
                        playerCmd.data["TargetActorID"] = AB.ActorID.ToString();
                        WebSocketClient.SendByte(playerCmd);
                        break;
                    // Same checks and steps as the Player case, with its own packet variable; the
                    // two cases must be changed together.
                    case "OtherPlayer":
                        if (col.GetComponent<Item_19>() != null)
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
                            col.gameObject.AddComponent<Item_6>();

                        FPS.PK_FPS_Global_CMD otherPlayerCmd = new FPS.PK_FPS_Global_CMD();
                        otherPlayerCmd.data["Event"] = "Item_6";
                        otherPlayerCmd.data["TargetActorID"] = AB.ActorID.ToString();
                        WebSocketClient.SendByte(otherPlayerCmd);
                        break;
                }
            }
        }
    }
}
