using UnityEngine;

/// <summary>
/// One chat line (the row is its own label, MessageStr). Scroll and Message are the chat panel
/// it sits in. Tapping a line from another player picks that player for private chat
/// (GameGlobal.MessageUserID / MessageName, which UI_Message's private channel uses).
/// </summary>
public class UI_PropsMessageItem : MonoBehaviour
{
    public UILabel MessageStr;
    public UIScrollView Scroll;
    public UITable Message;
    /// <summary> Sender; -1 for the player's own echoed lines. </summary>
    public int UserID = -1;

    void OnClick()
    {
        if (UserID == -1 || UserID == MiteVia.Hero.playerData._id)
            return;
        // The text reads "[color][channel] [color] Name:message" or "... Name对你说:message".
        string text = MessageStr.text;
        int colon = text.IndexOf(':');
        if (colon == -1)
            return;
        string name = text.Substring(0, colon);
        name = name.Substring(name.LastIndexOf(']') + 1).Replace("对你说", string.Empty).Trim();
        GameGlobal.MessageUserID = UserID;
        GameGlobal.MessageName = name;
    }
}
