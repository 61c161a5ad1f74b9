// Stands in for the NGUI kit: UIFollowTarget as this game changed it, keeping a head bar over its
// target, Height units above it. IsPlayer marks the bar of a player's ball.
using UnityEngine;

public class UIFollowTarget : MonoBehaviour
{
    public Transform target;
    public float Height;
    public bool IsPlayer;

    void LateUpdate()
    {
        if (target != null) transform.position = target.position + Vector3.up * Height;
    }
}
