/*
 * Row in a friend-search list. UpdateItem, Good and Open use Index into GameGlobal.FindFriendList,
 * while UpdateCity uses it into GameGlobal.CityFriendList and also shows distance. The update
 * methods copy name, fan and follow counts and the head photo into labels. Good flips a per-row
 * isClick flag on each press: it sends a Fans-type add command, switches the button label, moves
 * the stored fan count by one and redraws. Open asks the server for another player's info unless
 * the entry is the local player or has UserID -1.
 */
using UnityEngine;
using System.Collections.Generic;
using MiteVia;
public class UI_FindFriendItem : MonoBehaviour {

    public int Index = -1;
    public UILabel NameLabel;
    public UILabel FansLabel;
    public UILabel GoodLabel;
    public UILabel Day_7;

    public UITexture HeadPhoto;
    public UILabel Label;
    public UILabel Metre;

    /// <summary>
    /// Starts false, so the first press of Good takes the follow branch; the flag is kept on this
    /// component, not on the list entry.
    /// </summary>
    private bool isClick = false;

	void Start () 
    {
	}
    //附近
    public void UpdateCity()
    {
        // Out-of-range or unset Index leaves the row unchanged.
        if (Index == -1 || Index >= GameGlobal.CityFriendList.Count)
            return;
        SearchFriendData_SameCity mCity = GameGlobal.CityFriendList[Index];
        NameLabel.text = mCity.Name.ToString();
        FansLabel.text = "粉丝" + mCity.FriendList_Fans_Num.ToString();
        GoodLabel.text = "关注" + mCity.FriendList_Good_Num.ToString();
        string Photo = mCity.HeadPhoto;
        if (Photo != string.Empty)
        {
            // "###" prefix means an icon name after the first three characters; anything else
            // non-empty is loaded as a texture.
            if (Photo.Substring(0, 3) == "###")
            {
                GameGlobal.SetItemIcon(HeadPhoto.gameObject, Photo.Remove(0, 3));
            }
            else
            {
                HeadPhoto.GetComponent<UITexture>().mainTexture = GameGlobal.GetTexture2D(Photo);
            }
        }
        // The cast drops any fraction, so a distance of 12.9 is shown as 12.
        Metre.text = "距离:" + (int)mCity.distance + "米";
    }

    //更新条目数据
    public void UpdateItem()
    {
        if (Index == -1 || Index >= GameGlobal.FindFriendList.Count)
            return;
        SearchFriendData mFriend = GameGlobal.FindFriendList[Index];
        NameLabel.text = mFriend.Name.ToString();
        FansLabel.text = "粉丝" + mFriend.FriendList_Fans_Num.ToString();
        GoodLabel.text = "关注" + mFriend.FriendList_Good_Num.ToString();
        string Photo = mFriend.HeadPhoto;
        if (Photo != string.Empty)
        {
            if (Photo.Substring(0,3) == "###")
            {
                GameGlobal.SetItemIcon(HeadPhoto.gameObject, Photo.Remove(0, 3));
            }
            else
            {
                HeadPhoto.GetComponent<UITexture>().mainTexture = GameGlobal.GetTexture2D(Photo);
            }
        }
    }

    //TOP-关注
    public void Good()
    {
        isClick = !isClick;
        if (isClick)
        {
            if (Index == -1 || Index >= GameGlobal.FindFriendList.Count)
                return;
            SearchFriendData mFriend = GameGlobal.FindFriendList[Index];
            // Both branches send the same Fans command for this user; only the label, message and
            // count change differ.
            Global.Send(new PK_Friend_Add_MiteVia_CMD() { friendType = FriendType.Fans, AddUserID = mFriend.UserID }, true);
            Label.text = "取消关注";
            GameGlobal.BuyCur("关注成功", 0.75f);
            // The count is changed in the shared list, then UpdateItem redraws it, e.g. 10 becomes
            // "粉丝11".
            GameGlobal.FindFriendList[Index].FriendList_Fans_Num = GameGlobal.FindFriendList[Index].FriendList_Fans_Num + 1;
            UpdateItem();
        }
        else
        {
            if (Index == -1 || Index >= GameGlobal.FindFriendList.Count)
                return;
            SearchFriendData mFriend = GameGlobal.FindFriendList[Index];
            Global.Send(new PK_Friend_Add_MiteVia_CMD() { friendType = FriendType.Fans, AddUserID = mFriend.UserID }, true);
            Label.text = "关注";
            GameGlobal.BuyCur("取消成功", 0.75f);
            // Reverses the earlier increment, e.g. 11 back to 10.
            GameGlobal.FindFriendList[Index].FriendList_Fans_Num = GameGlobal.FindFriendList[Index].FriendList_Fans_Num - 1;
            UpdateItem();
        }
    }

    //TOP-查看用户
    public void Open()
    {
        if (Index == -1 || Index >= GameGlobal.FindFriendList.Count)
            return;
        SearchFriendData mFriend = GameGlobal.FindFriendList[Index];
        // No request is sent for the local player's own entry.
        if (mFriend.UserID == Hero.playerData._id)
            return;
        if (mFriend.UserID == -1)
            return;
        // Sends the target's UserID with IsShow set to true.
        Global.Send(new PK_GetOtherPlayerInfo_MiteVia_CMD() { OtherUserID = mFriend.UserID, IsShow = true}, true);
    }
}
