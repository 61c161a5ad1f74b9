using UnityEngine;

/// <summary>
/// Keeps this object on target's position every frame (the boss pointer stays on the local player;
/// GameState_Boss turns it toward the boss).
/// </summary>
public class FollowNode : MonoBehaviour
{
    public GameObject target;

    void LateUpdate()
    {
        if (target == null)
            return;
        transform.position = target.transform.position;
    }
}
