// Stands in for the NGUI kit: UITexture, a widget showing a texture; it keeps the texture set.
using UnityEngine;

public class UITexture : UIWidget
{
    public Texture mainTexture;
}
