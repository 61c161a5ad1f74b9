// Stands in for the NGUI kit: SpringPanel, easing a panel's local position to target while it is
// enabled, switching itself off on arrival.
using UnityEngine;

public class SpringPanel : MonoBehaviour
{
    public Vector3 target = Vector3.zero;
    public float strength = 10f;

    public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
    {
        SpringPanel sp = go.GetComponent<SpringPanel>();
        if (sp == null) sp = go.AddComponent<SpringPanel>();
        sp.target = pos;
        sp.strength = strength;
        sp.enabled = true;
        return sp;
    }

    void Update()
    {
        Vector3 pos = Vector3.Lerp(transform.localPosition, target, Mathf.Clamp01(strength * Time.deltaTime));
        if (Vector3.Distance(pos, target) < 0.01f)
        {
            pos = target;
            enabled = false;
        }
        transform.localPosition = pos;
    }
}
