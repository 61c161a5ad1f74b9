/*
 * Switches the actor's Item_12 mode on, then off again after three seconds.
 */
using UnityEngine;

public class Item_12 : Item_Base
{
    void Start()
    {
        GetComponent<ActorBase>().Item_12(true);
        Destroy(this, 3);
    }

    void OnDestroy()
    {
        GetComponent<ActorBase>().Item_12(false);
    }
}
