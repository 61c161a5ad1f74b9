// Stands in for the NGUI kit: UITexture, a widget showing a texture; it keeps the texture set.
using UnityEngine;

public class UITexture : UIWidget
{
    public Texture mainTexture;
    public Rect uvRect = new Rect(0f, 0f, 1f, 1f);
}
