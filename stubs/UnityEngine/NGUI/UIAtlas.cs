// Stands in for the NGUI kit: UIAtlas, a sprite sheet; a reference atlas can be pointed at another
// one (replacement), which then skins every sprite using it.
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
    public UIAtlas replacement { get; set; }
}
