using UnityEngine;

/// <summary>
/// Map picker of the team lobby: a sideways swipe steps the lobby's map, one step per swipe.
/// While IsCanMove is off (the skill screen is open) swipes are ignored.
/// </summary>
public class UI_PropsMap : MonoBehaviour
{
    public bool IsCanMove = true;
    bool IsDrag = false;

    void OnEnable()
    {
        FingerGestures.OnDragMove += FingerGestures_OnDragMove;
        FingerGestures.OnDragEnd += FingerGestures_OnDragEnd;
    }

    void OnDisable()
    {
        FingerGestures.OnDragMove -= FingerGestures_OnDragMove;
        FingerGestures.OnDragEnd -= FingerGestures_OnDragEnd;
    }

    void FingerGestures_OnDragMove(Vector2 fingerPos, Vector2 delta)
    {
        if (IsDrag || !IsCanMove || delta.x == 0)
            return;
        UI_PropsItem propsItem = FindObjectOfType<UI_PropsItem>();
        if (propsItem == null)
            return;
        propsItem.ChangeMap(delta.x < 0 ? 1 : -1);
        IsDrag = true;
    }

    void FingerGestures_OnDragEnd(Vector2 fingerPos)
    {
        IsDrag = false;
    }
}
