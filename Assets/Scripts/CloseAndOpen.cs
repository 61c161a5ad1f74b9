using UnityEngine;

/// <summary>
/// Popup button: closes the popup it sits on, then does EventName: "GoBattle" starts the next
/// match on the same map and mode; any other name opens that screen.
/// </summary>
public class CloseAndOpen : MonoBehaviour
{
    public string EventName = string.Empty;

    void OnClick()
    {
        gameObject.SetActive(false);
        if (EventName == "GoBattle")
        {
            GameGlobal.LoadLevel(GameGlobal.MapName);
        }
        else if (EventName != string.Empty)
        {
            GameGlobal.OpenInterface(EventName);
        }
    }
}
