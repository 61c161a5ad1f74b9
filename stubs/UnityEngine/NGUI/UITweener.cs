// Stands in for the NGUI kit: UITweener, the base of the tweens. While enabled, each Update moves
// it along its curve over duration seconds; at the end it stops and runs onFinished.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public static UITweener current;

    public float duration = 1f;
    public AnimationCurve animationCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f));
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    float mFactor;

    void Update()
    {
        mFactor = duration > 0f ? Mathf.Clamp01(mFactor + Time.deltaTime / duration) : 1f;
        OnUpdate(animationCurve.Evaluate(mFactor));
        if (mFactor < 1f) return;
        enabled = false;
        UITweener prev = current;
        current = this;
        EventDelegate.Execute(onFinished);
        current = prev;
    }

    public void Play()
    {
        enabled = true;
    }

    public void ResetToBeginning()
    {
        mFactor = 0f;
        OnUpdate(animationCurve.Evaluate(0f));
    }

    /// <summary>Applies the tween at factor f (0 = from, 1 = to).</summary>
    protected abstract void OnUpdate(float f);

    /// <summary>Gets or adds the tween on go and plays it from the start over duration.</summary>
    public static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        T comp = go.GetComponent<T>();
        if (comp == null) comp = go.AddComponent<T>();
        comp.duration = duration;
        comp.mFactor = 0f;
        comp.enabled = true;
        return comp;
    }
}
