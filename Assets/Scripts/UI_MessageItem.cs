/*
 * Fills one post entry in a profile's message board and switches the owning panel between its list
 * view and its detail view. Most methods first pick a data source by IsHero: the hero path reads
 * GameGlobal.MessageDateList at PlayerDataListIndex and then MessageList at Index, and the other
 * path reads GameGlobal.OtherPlayerData.MessageList at Index. UpdateUI, UpdateLike and
 * UpdatePhotoGrid each rebuild a separate part of the entry, so the index fields must be set
 * before any of them runs. OpenCur, Close and LookAllMessage find the scene's UI_PlayerMain or
 * UI_FriendInfo by type and toggle its MessageSub, MessageItem and AddMessage objects.
 * LookAllMessage also hands this entry's binding to the UI_MessageSub detail view and refreshes
 * it.
 */
using UnityEngine;
using System.Collections.Generic;
using MiteVia;

/// <summary>
/// One message-board post. With IsHero set, the post is read from
/// GameGlobal.MessageDateList[PlayerDataListIndex]; otherwise it is read from
/// GameGlobal.OtherPlayerData. Index -1 means nothing is bound.
/// </summary>
public class UI_MessageItem : MonoBehaviour {
    /// <summary>
    /// Parent for the post's photo children; UpdatePhotoGrid empties and refills it.
    /// </summary>
    public GameObject PhotoGrid;
    public UILabel Name;
    public UITexture HeadPhoto;
    public UILabel TimeDate;
    public GameObject Like;
    /// <summary>
    /// The two fixed comment-preview slots that UpdateUI fills from the first two comments.
    /// </summary>
    public GameObject UI_MessageSub1;
    public GameObject UI_MessageSub2;
    /// <summary>
    /// Chooses the data source and the owning panel type, UI_PlayerMain when true and UI_FriendInfo
    /// when false.
    /// </summary>
    public bool IsHero;
    public UILabel MessageStr;
    public GameObject LikeGrid;
    public GameObject Btn;
    public GameObject NoLike;
    /// <summary>
    /// Position of the post in MessageList. Only UpdateUI returns early on -1; UpdateLike,
    /// UpdatePhotoGrid and LookAllMessage use the value as it is, so it must be valid before they
    /// are called.
    /// </summary>
    public int Index = -1;
    /// <summary>
    /// Read only on the hero path; the other-player path ignores it.
    /// </summary>
    public int PlayerDataListIndex = -1;
    // Use this for initialization
    void Start () {
	    
	}
    /// <summary>
    /// Shows the detail panel and hides the list and the add-post panel. Unlike LookAllMessage it
    /// does not bind or refresh the detail view, so that view shows whatever it last held. Nothing
    /// happens if the matching owner panel is missing.
    /// </summary>
    public void OpenCur()
    {
        if (IsHero)
        {
            UI_PlayerMain UI = GameObject.FindObjectOfType<UI_PlayerMain>();
            if (UI != null)
            {
                UI.MessageSub.SetActive(true);
                UI.MessageItem.SetActive(false);
                UI.AddMessage.SetActive(false);
            }
        }
        else
        {
            UI_FriendInfo UI = GameObject.FindObjectOfType<UI_FriendInfo>();
            if (UI != null)
            {
                UI.MessageSub.SetActive(true);
                UI.MessageItem.SetActive(false);
                UI.AddMessage.SetActive(false);
            }
        }
    }
    /// <summary>
    /// Reverse of OpenCur: back to the list view. AddMessage is hidden in both directions.
    /// </summary>
    public void Close()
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
    /// Fills name, head photo, time, text and the two comment previews from the bound post.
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
            // On this path both indexes must be in range; an out-of-range value throws here,
            // whereas UI_MessageSub.UpdateUI returns instead.
            Message = GameGlobal.MessageDateList[PlayerDataListIndex].MessageList[Index];
            string strHeadPhoto = GameGlobal.MessageDateList[PlayerDataListIndex].HeadPhoto;
            // A head photo beginning with "###" names an item icon once that marker is removed;
            // anything else is decoded as a texture. Substring(0,3) throws on a non-empty string
            // shorter than three characters.
            if (strHeadPhoto != string.Empty)
            {
                if (strHeadPhoto.Substring(0,3) == "###")
                {
                    GameGlobal.SetItemIcon(HeadPhoto.gameObject, strHeadPhoto.Remove(0,3));
                }
                else
                {
                    HeadPhoto.GetComponent<UITexture>().mainTexture = GameGlobal.GetTexture2D(strHeadPhoto);
                }        
            }
            Name.text = GameGlobal.MessageDateList[PlayerDataListIndex].PlayerName;
            Btn.SetActive(true);
        }
        else
        {
            // The other player's head photo and name belong to the profile, not the post, so every
            // entry on that profile shows the same ones.
            string strHeadPhoto = GameGlobal.OtherPlayerData.HeadPhoto;
            if (strHeadPhoto != string.Empty)
            {
                if (strHeadPhoto.Substring(0, 3) == "###")
                {
                    GameGlobal.SetItemIcon(HeadPhoto.gameObject, strHeadPhoto.Remove(0, 3));
                }
                else
                {
                    HeadPhoto.GetComponent<UITexture>().mainTexture = GameGlobal.GetTexture2D(strHeadPhoto);
                }
            }
            Message = GameGlobal.OtherPlayerData.MessageList[Index];
            Name.text = GameGlobal.OtherPlayerData.PlayerName;
            // The action button is shown only on the hero's own posts.
            Btn.SetActive(false);
        }
        TimeDate.text = Message.BornTime.ToString();
        MessageStr.text = Message.MessageStr;

        // Only the first two comments are previewed, in two fixed slots. Any further comments are
        // ignored here; the slots are cleared first, so none keeps an earlier post's comment.
        UI_MessageSub1.GetComponent<UI_MessageSubItem>().MessageStr.text = "";
        UI_MessageSub1.GetComponent<UI_MessageSubItem>().UserID = -1;
        UI_MessageSub2.GetComponent<UI_MessageSubItem>().MessageStr.text = "";
        UI_MessageSub2.GetComponent<UI_MessageSubItem>().UserID = -1;
        if (Message.MessageSubList.Count > 0)
        {
            for(int i = 0 ; i < Message.MessageSubList.Count; i++)
            {
                // With three comments, i = 2 matches no case and is skipped. With one comment, the
                // second slot keeps the empty text and UserID -1 set just above.
                switch (i)
                {
                    case 0:
                        UI_MessageSub1.GetComponent<UI_MessageSubItem>().MessageStr.text = Message.MessageSubList[i].Name + " : " + Message.MessageSubList[i].TalkStr;
                        UI_MessageSub1.GetComponent<UI_MessageSubItem>().UserID = Message.MessageSubList[i].UserID;
                        break;
                    case 1:
                        UI_MessageSub2.GetComponent<UI_MessageSubItem>().MessageStr.text = Message.MessageSubList[i].Name + " : " + Message.MessageSubList[i].TalkStr;
                        UI_MessageSub2.GetComponent<UI_MessageSubItem>().UserID = Message.MessageSubList[i].UserID;
                        break;
                }
            }
        }
    }
    /// <summary>
    /// Clears LikeGrid, then adds one head-photo child per like.
    /// </summary>
    public  void UpdateLike()
    {
        // Picks the post the same way as UpdateUI, but with no -1 guard.
        MessageData Message = new MessageData();
        if (IsHero)
        {
            Message = GameGlobal.MessageDateList[PlayerDataListIndex].MessageList[Index];
        }
        else
        {
            Message = GameGlobal.OtherPlayerData.MessageList[Index];
        }
        // The prefab is loaded once and reused for every like.
        GameObject itemPrefab = Resources.Load(GameGlobal.GameUIPath + "UI_MessageLikeHeadPhoto") as GameObject;
        NGUITools.DestroyChildren(LikeGrid.transform);
        // One child per LikeList entry, in the dictionary's enumeration order; only the value's
        // HeadPhoto is used.
        foreach (KeyValuePair<int , FriendData>  Obj in Message.LikeList)
        {
            GameObject newItem = NGUITools.AddChild(LikeGrid, itemPrefab);
            string strHeadPhoto = Obj.Value.HeadPhoto;
            if (strHeadPhoto != string.Empty)
            {
                // Same "###" icon or texture rule as the post's head photo, applied to the new
                // child.
                if (strHeadPhoto.Substring(0,3) == "###")
                {
                    GameGlobal.SetItemIcon(newItem, strHeadPhoto.Remove(0,3));
                }
                else
                {
                    newItem.GetComponent<UITexture>().mainTexture = GameGlobal.GetTexture2D(strHeadPhoto);
                }        
            }
        }
        // Asks the grid to lay out the freshly added children.
        LikeGrid.GetComponent<UIGrid>().repositionNow = true;
    }
    /// <summary>
    /// Unlike OpenCur, this copies the binding into the detail view before refreshing it, so the
    /// view shows this post.
    /// </summary>
    public void LookAllMessage()
    {
        if (IsHero)
        {
            UI_PlayerMain UI = GameObject.FindObjectOfType<UI_PlayerMain>();
            if (UI != null)
            {
                UI.MessageSub.SetActive(true);
                UI.MessageItem.SetActive(false);
                UI.AddMessage.SetActive(false);
                // The index fields are set before UpdateSub and UpdateUI are called, because both
                // methods read them. The friend branch leaves PlayerDataListIndex untouched, since
                // that path does not use it.
                GameObject MessageSub = UI.MessageSub;
                MessageSub.GetComponent<UI_MessageSub>().Index = Index;
                MessageSub.GetComponent<UI_MessageSub>().PlayerDataListIndex = PlayerDataListIndex;
                MessageSub.GetComponent<UI_MessageSub>().IsHero = IsHero;
                // UpdateSub rebuilds the comment grid and UpdateUI fills the header; both guard
                // against Index -1 and stale hero indexes.
                MessageSub.GetComponent<UI_MessageSub>().UpdateSub();
                MessageSub.GetComponent<UI_MessageSub>().UpdateUI();
            }
        }
        else
        {
            UI_FriendInfo UI = GameObject.FindObjectOfType<UI_FriendInfo>();
            if (UI != null)
            {
                UI.MessageSub.SetActive(true);
                UI.MessageItem.SetActive(false);
                UI.AddMessage.SetActive(false);
                GameObject MessageSub = UI.MessageSub;
                MessageSub.GetComponent<UI_MessageSub>().Index = Index;
                MessageSub.GetComponent<UI_MessageSub>().IsHero = IsHero;
                MessageSub.GetComponent<UI_MessageSub>().UpdateSub();
                MessageSub.GetComponent<UI_MessageSub>().UpdateUI();
            }
        }
    }
    /// <summary>
    /// Adds one child per photo string in the post's PhotoDataList, decoding each with
    /// GetTexture2D.
    /// </summary>
    public void UpdatePhotoGrid()
    {
        GameObject itemPrefab = Resources.Load(GameGlobal.GameUIPath + "UI_AddMessageItem") as GameObject;
        // The grid is cleared first so that rebinding to another post does not keep the old
        // photos.
        NGUITools.DestroyChildren(PhotoGrid.transform);
        if (IsHero)
        {
            foreach (string PhotoStr in GameGlobal.MessageDateList[PlayerDataListIndex].MessageList[Index].PhotoDataList)
            {
                GameObject newItem = NGUITools.AddChild(PhotoGrid, itemPrefab);
                newItem.GetComponent<UITexture>().mainTexture = GameGlobal.GetTexture2D(PhotoStr);
            }
        }
        else
        {
            foreach (string PhotoStr in GameGlobal.OtherPlayerData.MessageList[Index].PhotoDataList)
            {
                GameObject newItem = NGUITools.AddChild(PhotoGrid, itemPrefab);
                newItem.GetComponent<UITexture>().mainTexture = GameGlobal.GetTexture2D(PhotoStr);
            }
        }
        // Lays out the rebuilt photo children.
        PhotoGrid.GetComponent<UIGrid>().repositionNow = true;
    }
    /// <summary>
    /// Passes the index through a static field because OPenDelUI takes no arguments. This throws if
    /// no UI_PlayerMain exists.
    /// </summary>
    public void RemoveMessage()
    {
        UI_PlayerMain.MessageIndex = Index;
        // Uses UI_PlayerMain whatever IsHero is.
        GameObject.FindObjectOfType<UI_PlayerMain>().OPenDelUI();
    }
}
