// Stands in for the NGUI kit: UIPopupList, a drop-down choice; the code reads the chosen entry from
// the UILabel beside it.
using UnityEngine;

public class UIPopupList : MonoBehaviour
{
}
