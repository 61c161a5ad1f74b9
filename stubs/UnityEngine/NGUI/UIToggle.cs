// Stands in for the NGUI kit: UIToggle, a check box or radio button. Every change runs onChange with
// UIToggle.current set to the toggle that changed; a toggle with a group number that turns on then
// turns the other toggles of its group off. A click (the OnClick message) flips it.
using System.Collections.Generic;
using UnityEngine;

public class UIToggle : MonoBehaviour
{
    public static UIToggle current;

    public int group;
    public List<EventDelegate> onChange = new List<EventDelegate>();

    bool mIsActive;

    public bool value
    {
        get { return mIsActive; }
        set
        {
            if (mIsActive == value) return;
            mIsActive = value;
            UIToggle prev = current;
            current = this;
            EventDelegate.Execute(onChange);
            current = prev;
            if (value && group != 0)
            {
                foreach (UIToggle t in FindObjectsOfType<UIToggle>())
                    if (t != this && t.group == group) t.value = false;
            }
        }
    }

    /// <summary>A click flips the toggle; a grouped toggle that is on stays on.</summary>
    void OnClick()
    {
        if (!enabled) return;
        if (group != 0 && mIsActive) return;
        value = !mIsActive;
    }
}
