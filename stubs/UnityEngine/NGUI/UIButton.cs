// Stands in for the NGUI kit: UIButton, running its onClick list when clicked (the OnClick message
// NGUI sends to the object under the finger) while it is enabled.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : MonoBehaviour
{
    public List<EventDelegate> onClick = new List<EventDelegate>();

    public bool isEnabled
    {
        get { return enabled; }
        set { enabled = value; }
    }

    void OnClick()
    {
        if (!isEnabled) return;
        EventDelegate.Execute(onClick);
    }
}
