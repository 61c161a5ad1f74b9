// Stands in for the FingerGestures input kit: its global drag events. DragBegin, DragMove and
// DragEnd are the finger on the screen and raise them.
using UnityEngine;

public class FingerGestures
{
    public delegate void DragBeginEventHandler(Vector2 fingerPos, Vector2 startPos);
    public delegate void DragMoveEventHandler(Vector2 fingerPos, Vector2 delta);
    public delegate void DragEndEventHandler(Vector2 fingerPos);

    public static event DragBeginEventHandler OnDragBegin;
    public static event DragMoveEventHandler OnDragMove;
    public static event DragEndEventHandler OnDragEnd;

    public static void DragBegin(Vector2 fingerPos)
    {
        if (OnDragBegin != null) OnDragBegin(fingerPos, fingerPos);
    }

    public static void DragMove(Vector2 fingerPos, Vector2 delta)
    {
        if (OnDragMove != null) OnDragMove(fingerPos, delta);
    }

    public static void DragEnd(Vector2 fingerPos)
    {
        if (OnDragEnd != null) OnDragEnd(fingerPos);
    }
}
