// Stands in for the NGUI kit: TweenRotation, turning an object between two sets of Euler angles.
using UnityEngine;

public class TweenRotation : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void OnUpdate(float f)
    {
        transform.localRotation = Quaternion.Euler(from * (1f - f) + to * f);
    }

    public static TweenRotation Begin(GameObject go, float duration, Quaternion rot)
    {
        TweenRotation comp = Begin<TweenRotation>(go, duration);
        comp.from = comp.transform.localEulerAngles;
        comp.to = rot.eulerAngles;
        return comp;
    }
}
