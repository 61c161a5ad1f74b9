// Stands in for the NGUI kit: UIToggledObjects as this game changed it, holding the names of the
// scenes its toggles lead to.
using System.Collections.Generic;
using UnityEngine;

public class UIToggledObjects : MonoBehaviour
{
    public List<string> ActivateList = new List<string>();
}
