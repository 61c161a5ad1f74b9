using UnityEngine;
using MiteVia;

/// <summary>
/// One comment row. Clicking it opens the profile of the comment's author.
/// </summary>
public class UI_MessageSubItem : MonoBehaviour {
    public UILabel MessageStr;
    public int UserID = -1;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    void  OnClick()
    {
        // Clicking your own comment, or a row with no bound author (-1), does nothing.
        if (UserID == Hero.playerData._id)
        {
            return;
        }
        if (UserID == -1)
        {
            return;
        }
        Global.Send(new PK_GetOtherPlayerInfo_MiteVia_CMD() { OtherUserID = UserID, IsShow = true }, true);

    }
}
