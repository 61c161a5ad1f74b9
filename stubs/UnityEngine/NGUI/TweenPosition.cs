// Stands in for the NGUI kit: TweenPosition, moving an object from one position to another.
using UnityEngine;

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;
    public bool worldSpace;

    protected override void OnUpdate(float f)
    {
        Vector3 pos = from * (1f - f) + to * f;
        if (worldSpace) transform.position = pos;
        else transform.localPosition = pos;
    }

    public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
    {
        TweenPosition comp = Begin<TweenPosition>(go, duration);
        comp.from = comp.transform.localPosition;
        comp.to = pos;
        return comp;
    }
}
