// Stands in for the NGUI kit: UILabel, a text widget; it keeps its text and colours.
using UnityEngine;

public class UILabel : UIWidget
{
    public string text = "";
    public Color effectColor = Color.black;
}
