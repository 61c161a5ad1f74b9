// Stands in for the NGUI kit: UIPanel, the clipped area a scroll view shows.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
    /// <summary>Width and height of the clipped area.</summary>
    public Vector2 clipSize = new Vector2(400f, 300f);

    public Vector2 GetViewSize()
    {
        return clipSize;
    }
}
