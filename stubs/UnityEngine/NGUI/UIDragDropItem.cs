// Stands in for the NGUI kit: UIDragDropItem, an item the player drags. The OnDragStart / OnDrag /
// OnDragEnd messages (sent by UICamera) move it; on release the overridable OnDragDropRelease gets
// the object it was dropped on and by default puts the item back where the drag started.
using UnityEngine;

public class UIDragDropItem : MonoBehaviour
{
    Transform mParent;
    Vector3 mStart;
    bool mDragging;

    protected void OnDragStart()
    {
        if (!enabled) return;
        mDragging = true;
        OnDragDropStart();
    }

    protected void OnDrag(Vector2 delta)
    {
        if (mDragging) OnDragDropMove(delta);
    }

    protected void OnDragEnd()
    {
        if (!mDragging) return;
        mDragging = false;
        OnDragDropRelease(UICamera.hoveredObject);
    }

    protected virtual void OnDragDropStart()
    {
        mParent = transform.parent;
        mStart = transform.localPosition;
    }

    protected virtual void OnDragDropMove(Vector2 delta)
    {
        transform.localPosition += new Vector3(delta.x, delta.y, 0f);
    }

    protected virtual void OnDragDropRelease(GameObject surface)
    {
        transform.SetParent(mParent, false);
        transform.localPosition = mStart;
    }
}
