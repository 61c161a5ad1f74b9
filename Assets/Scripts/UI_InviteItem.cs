/*
 * One row in the invite panel for a single UserID. UpdateInfo fills the head photo, the sex marker
 * and the name from the player's good-friend entry for that user. Toggle_1 keeps Invite.InviteList
 * in step with this row's tick.
 */
using UnityEngine;

public class UI_InviteItem : MonoBehaviour
{
    public UIToggle Toggle;
    public UILabel IsState;
    public UILabel Name;
    public GameObject HeadPhoto;
    public UI_Invite Invite;
    public GameObject[] Sex = new GameObject[2];

    /// <summary>
    /// -1 until UI_Invite assigns the user this row stands for.
    /// </summary>
    public int UserID = -1;
	// Use this for initialization
	void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}

    public void UpdateInfo()
    {
        // Only good friends have data here; for any other user the row is left as it is.
        if (!MiteVia.Hero.playerData.FriendInfo.FriendList_Good.ContainsKey(UserID))
        {
            return;        
        }
        MiteVia.FriendData data = MiteVia.Hero.playerData.FriendInfo.FriendList_Good[UserID];
        string PhotoStr = data.HeadPhoto;
        if (PhotoStr != string.Empty)
        {
            // "###head_3" is passed as the icon name "head_3"; a string without the prefix is
            // turned into a texture instead.
            if (PhotoStr.Substring(0, 3) == "###")
            {
                GameGlobal.SetItemIcon(HeadPhoto, PhotoStr.Remove(0, 3));              
            }
            else
            {
                Texture2D texture = GameGlobal.GetTexture2D(PhotoStr);
                HeadPhoto.GetComponent<UITexture>().mainTexture = texture;
            }
        }
        Sex[0].SetActive(false);
        Sex[1].SetActive(false);
        // data.Sex is used as an index into Sex, so it has to be 0 or 1.
        Sex[data.Sex].SetActive(true);
        Name.text = data.Name;
    }

    public void Toggle_1(UIToggle Obj)
    {
        if (!Obj.value)
        {
            Invite.InviteList.Remove(UserID);
            // Unticking one row also clears the select-all toggle, since no longer every row is
            // selected.
            Invite.ToggleObj.GetComponent<UIToggle>().value = false;
        }
        else if (!Invite.InviteList.ContainsKey(UserID))
        {
            Invite.InviteList.Add(UserID, this);
        }
    }
}
