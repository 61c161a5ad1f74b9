using UnityEngine;

/// <summary>
/// Purchase result popup; CurLabel is set by whoever opens it.
/// </summary>
public class UI_BuySucceed : MonoBehaviour
{
    public UILabel CurLabel;
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}
