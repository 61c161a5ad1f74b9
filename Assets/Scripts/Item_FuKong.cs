using UnityEngine;

/// <summary>
/// Knock-up (浮空) status: the actor cannot move while it lasts, and the component removes itself
/// once DestroyTime seconds have passed. Its presence is what the auras check to skip an actor
/// already in the air.
/// </summary>
public class Item_FuKong : Item_Base
{
    /// <summary>
    /// Seconds the status lasts; callers may set it right after AddComponent.
    /// </summary>
    public float DestroyTime = 3f;

    void Start()
    {
        if (tag == "Player")
        {
            GameGlobal.CanMove = false;
        }
        if (GetComponent<GameState_PVPAI>() != null)
        {
            GetComponent<GameState_PVPAI>().CanMove = false;
        }
    }

    void Update()
    {
        DestroyTime -= Time.deltaTime;
        if (DestroyTime <= 0)
        {
            Destroy(this);
        }
    }

    void OnDestroy()
    {
        if (tag == "Player")
        {
            GameGlobal.CanMove = true;
        }
        if (GetComponent<GameState_PVPAI>() != null)
        {
            GetComponent<GameState_PVPAI>().CanMove = true;
        }
    }
}
