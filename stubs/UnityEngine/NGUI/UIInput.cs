// Stands in for the NGUI kit: UIInput, a text field; typing is setting value, which its label shows.
using UnityEngine;

public class UIInput : MonoBehaviour
{
    public UILabel label;

    string mValue = "";

    public string value
    {
        get { return mValue; }
        set
        {
            if (value == null) value = "";
            mValue = value;
            if (label != null) label.text = value;
        }
    }

    public string text
    {
        get { return value; }
        set { this.value = value; }
    }
}
