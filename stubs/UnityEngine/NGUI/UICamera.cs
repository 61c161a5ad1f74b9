// Stands in for the NGUI kit: UICamera, which takes touches for the UI and sends the touched object
// the OnClick / OnDragStart / OnDrag / OnDragEnd messages. hoveredObject is what a drag ends over.
using UnityEngine;

public class UICamera : MonoBehaviour
{
    public static GameObject hoveredObject;
}
