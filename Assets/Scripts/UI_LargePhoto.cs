using UnityEngine;

/// <summary>
/// Full-screen view of a message photo; Item shows the texture the thumbnail passes in. A tap
/// closes it.
/// </summary>
public class UI_LargePhoto : MonoBehaviour
{
    public UITexture Item;

    public void OnClick()
    {
        Destroy(gameObject);
    }
}
