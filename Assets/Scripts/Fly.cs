using UnityEngine;

/// <summary>
/// Flying effect (a pulled pellet): moves to target every frame and removes itself on arrival, or
/// when the target is gone.
/// </summary>
public class Fly : MonoBehaviour
{
    public GameObject target;

    /// <summary> 飞行速度(米/秒) </summary>
    float Speed = 20f;

    void Update()
    {
        if (target == null)
        {
            Destroy(gameObject);
            return;
        }
        transform.position = Vector3.MoveTowards(transform.position, target.transform.position, Speed * Time.deltaTime);
        if (Vector3.Distance(transform.position, target.transform.position) < 0.1f)
        {
            Destroy(gameObject);
        }
    }
}
