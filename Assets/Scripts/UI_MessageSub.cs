/*
 * Shows one post in full, with header, like count and every comment, and sends new comments and
 * likes for it. The binding fields are set from outside before UpdateSub and UpdateUI run; both
 * return early on Index -1 and read the source that IsHero picks. AddMessageSub and LikeMessage
 * send a command through Global.Send addressed by the post owner's _id and the post's Index.
 * Neither refreshes the view, so new comments and likes show only after another refresh. Del
 * returns the owning panel to its list view.
 */
using UnityEngine;
using MiteVia;

/// <summary>
/// Detail view of one post with all of its comments. It uses the same IsHero, Index and
/// PlayerDataListIndex binding as UI_MessageItem.
/// </summary>
public class UI_MessageSub : MonoBehaviour {
    public bool IsHero;
    public UILabel Name;
    public UILabel MessageStr;
    public UILabel Time;
    public GameObject HeadPhoto;
    /// <summary>
    /// Parent for one UI_MessageSubItem per comment, rebuilt by UpdateSub.
    /// </summary>
    public GameObject Grid;
    /// <summary>
    /// Holds the UIInput whose value is the comment text to send.
    /// </summary>
    public GameObject TalkStr;
    /// <summary>
    /// Shows the number of likes, taken from LikeList.Count.
    /// </summary>
    public UILabel LikeNum;
    public int Index = -1;
    /// <summary>
    /// Selects the owner's entry in MessageDateList; read only when IsHero is true.
    /// </summary>
    public int PlayerDataListIndex = -1;
    // Use this for initialization
    void Start () {
	    
	}
    /// <summary>
    /// Fills name, head photo, time, text and like count; head photos beginning with "###" are
    /// shown as item icons.
    /// </summary>
    public void UpdateUI()
    {
        if (Index == -1)
        {
            return;
        }
        MessageData Message = new MessageData();
        if (IsHero)
        {
            // For the hero's posts, out-of-range indexes abort silently, for instance after a post
            // is deleted while this view is open. The branch for the other player does no such
            // check.
            if (PlayerDataListIndex >= GameGlobal.MessageDateList.Count)
            {
                return;
            }
            // Valid indexes run from 0 to Count-1. With three posts, Index 3 returns here and the
            // labels keep showing the previous post.
            if (Index >= GameGlobal.MessageDateList[PlayerDataListIndex].MessageList.Count)
            {
                return;
            }
            Message = GameGlobal.MessageDateList[PlayerDataListIndex].MessageList[Index];
            string strHeadPhoto = GameGlobal.MessageDateList[PlayerDataListIndex].HeadPhoto;
            if (strHeadPhoto != string.Empty)
            {
                if (strHeadPhoto.Substring(0, 3) == "###")
                {
                    GameGlobal.SetItemIcon(HeadPhoto, strHeadPhoto.Remove(0, 3));
                }
                else
                {
                    HeadPhoto.GetComponent<UITexture>().mainTexture = GameGlobal.GetTexture2D(strHeadPhoto);
                }
            }
            Name.text = GameGlobal.MessageDateList[PlayerDataListIndex].PlayerName;
        }
        else
        {
            string strHeadPhoto = GameGlobal.OtherPlayerData.HeadPhoto;
            if (strHeadPhoto != string.Empty)
            {
                if (strHeadPhoto.Substring(0, 3) == "###")
                {
                    GameGlobal.SetItemIcon(HeadPhoto, strHeadPhoto.Remove(0, 3));
                }
                else
                {
                    HeadPhoto.GetComponent<UITexture>().mainTexture = GameGlobal.GetTexture2D(strHeadPhoto);
                }
            }
            Message = GameGlobal.OtherPlayerData.MessageList[Index];
            Name.text = GameGlobal.OtherPlayerData.PlayerName;
        }
        Time.text = Message.BornTime.ToString();
        MessageStr.text = Message.MessageStr;
        LikeNum.text = Message.LikeList.Count.ToString();
    }
    /// <summary>
    /// Rebuilds the full comment list for the bound post, using the same guards as UpdateUI.
    /// </summary>
    public void UpdateSub()
    {
        if (Index == -1)
        {
            return;
        }
        MessageData Message = new MessageData();
        if (IsHero)
        {
            if (PlayerDataListIndex >= GameGlobal.MessageDateList.Count)
            {
                return;
            }
            if (Index >= GameGlobal.MessageDateList[PlayerDataListIndex].MessageList.Count)
            {
                return;
            }
            Message = GameGlobal.MessageDateList[PlayerDataListIndex].MessageList[Index];
        }
        else
        {
            Message = GameGlobal.OtherPlayerData.MessageList[Index];
        }
        GameObject itemPrefab = Resources.Load(GameGlobal.GameUIPath + "UI_MessageSubItem") as GameObject;
        // Children are destroyed before adding, so calling this again does not duplicate comments.
        NGUITools.DestroyChildren(Grid.transform);
        // Every comment is listed here, unlike the two-slot preview in UI_MessageItem.
        for (int i = 0; i < Message.MessageSubList.Count; i++)
        {
            GameObject newItem = NGUITools.AddChild(Grid, itemPrefab);
            newItem.GetComponent<UI_MessageSubItem>().MessageStr.text = Message.MessageSubList[i].Name + " : " + Message.MessageSubList[i].TalkStr;
            newItem.GetComponent<UI_MessageSubItem>().UserID = Message.MessageSubList[i].UserID;
        }
        Grid.GetComponent<UIGrid>().repositionNow = true;
    }
    /// <summary>
    /// The comment is sent to the server and the input is cleared, but the comment list is not
    /// refreshed here, so it appears only once UpdateSub runs again.
    /// </summary>
    public void AddMessageSub()
    {
        // An empty input is ignored without any notice to the user.
        if (TalkStr.GetComponent<UIInput>().value == string.Empty)
        {
            return;
        }
        if (IsHero)
        {
            PK_Message_AddSub_MiteVia_CMD cmd = new PK_Message_AddSub_MiteVia_CMD();
            // The post owner comes from the MessageDateList entry; the comment's author UserID and
            // Name are always the local hero.
            cmd.OtherUserID = GameGlobal.MessageDateList[PlayerDataListIndex]._id;
            cmd.messageSubData.TalkStr = TalkStr.GetComponent<UIInput>().value;
            cmd.messageSubData.UserID = Hero.playerData._id;
            cmd.MessageIndex = Index;
            cmd.messageSubData.Name = Hero.playerData.PlayerName;
            Global.Send(cmd, true);
        }
        else
        {
            PK_Message_AddSub_MiteVia_CMD cmd = new PK_Message_AddSub_MiteVia_CMD();
            // On this path the post owner is the other player being viewed.
            cmd.OtherUserID = GameGlobal.OtherPlayerData._id;
            cmd.messageSubData.Name = Hero.playerData.PlayerName;
            cmd.MessageIndex = Index;
            cmd.messageSubData.UserID = Hero.playerData._id;
            cmd.messageSubData.TalkStr = TalkStr.GetComponent<UIInput>().value;
            Global.Send(cmd, true);
        }
        // Cleared right after sending, without waiting for a reply.
        TalkStr.GetComponent<UIInput>().value = string.Empty;
    }
    /// <summary>
    /// Only switches panels back to the list view; this object and its Index stay as they are.
    /// </summary>
    public void Del()
    {
        if (IsHero)
        {
            UI_PlayerMain UI = GameObject.FindObjectOfType<UI_PlayerMain>();
            if (UI != null)
            {
                UI.MessageSub.SetActive(false);
                UI.MessageItem.SetActive(true);
                UI.AddMessage.SetActive(false);
            }
        }
        else
        {
            UI_FriendInfo UI = GameObject.FindObjectOfType<UI_FriendInfo>();
            if (UI != null)
            {
                UI.MessageSub.SetActive(false);
                UI.MessageItem.SetActive(true);
                UI.AddMessage.SetActive(false);
            }
        }
    }
    /// <summary>
    /// Reports success as soon as the like is sent, without waiting for the server's reply. The
    /// like count is not updated here.
    /// </summary>
    public void LikeMessage()
    {
        // Both branches send the same command and differ only in where the post owner's _id comes
        // from. Index is sent as it is, with no -1 guard.
        if (!IsHero)
        {
            PK_Message_Like_MiteVia_CMD CMD = new PK_Message_Like_MiteVia_CMD();
            CMD.OtherUserID = GameGlobal.OtherPlayerData._id;
            CMD.MessageIndex = Index;
            Global.Send(CMD, true);
            GameGlobal.BuyCur("点赞成功", 0.5f);
        }
        else
        {
            PK_Message_Like_MiteVia_CMD CMD = new PK_Message_Like_MiteVia_CMD();
            CMD.OtherUserID = GameGlobal.MessageDateList[PlayerDataListIndex]._id;
            CMD.MessageIndex = Index;
            Global.Send(CMD, true);
            GameGlobal.BuyCur("点赞成功", 0.5f);
        }
    }
}
