// Stands in for the NGUI kit: TweenColor, fading a widget's colour from one value to another.
using UnityEngine;

public class TweenColor : UITweener
{
    public Color from = Color.white;
    public Color to = Color.white;

    protected override void OnUpdate(float f)
    {
        UIWidget w = GetComponent<UIWidget>();
        if (w != null)
            w.color = new Color(from.r + (to.r - from.r) * f, from.g + (to.g - from.g) * f,
                from.b + (to.b - from.b) * f, from.a + (to.a - from.a) * f);
    }

    public static TweenColor Begin(GameObject go, float duration, Color color)
    {
        TweenColor comp = Begin<TweenColor>(go, duration);
        UIWidget w = go.GetComponent<UIWidget>();
        comp.from = w != null ? w.color : Color.white;
        comp.to = color;
        return comp;
    }
}
