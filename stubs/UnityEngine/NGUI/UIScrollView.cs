// Stands in for the NGUI kit: UIScrollView, a dragged list; ResetPosition brings it back to where
// it started.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
    public UIWidget.Pivot contentPivot = UIWidget.Pivot.TopLeft;

    Vector3 mStart;

    void Awake()
    {
        mStart = transform.localPosition;
    }

    public void ResetPosition()
    {
        SpringPanel sp = GetComponent<SpringPanel>();
        if (sp != null) sp.enabled = false;
        transform.localPosition = mStart;
    }
}
