/*
 * Row in a post-battle results list that shows another player and offers praise and follow
 * buttons. UpdatItem hides both buttons when ID is the local player's own id, and removes the
 * heart object when ID is already in the local FriendList_Good. Like and Fans each send a
 * friend-add command of their type, destroy their own button so it works once per row, and show a
 * short confirmation.
 */
using UnityEngine;
using MiteVia;

public class UI_BattleFinshItem : MonoBehaviour {

    public UILabel PlayerName;  //名字
    public UILabel PlayerBodySize;  //体积
    public GameObject LikeObj; //关注obj
    public GameObject LoveObj; //爱心obj
    /// <summary>
    /// -1 means unset; Like and Fans return without sending while it stays -1.
    /// </summary>
    public int ID = -1;

    public void UpdatItem()
    {
        //本人则全隐藏
        if (ID == Hero.playerData._id)
        {
            // The player's own row only hides the buttons, while a followed player's heart is
            // destroyed.
            LoveObj.SetActive(false);
            LikeObj.SetActive(false);
        }
        //已关注
        if (Hero.playerData.FriendInfo.FriendList_Good.ContainsKey(ID))
        {
            Destroy(LoveObj);
        }

        UpdataLikeButton();
    }
    public void GetRoleInfo()
    {
        // Only clears both labels; nothing is filled in here.
        PlayerName.text = string.Empty;
        PlayerBodySize.text = string.Empty;
    }
    //更新爱心按钮状态
    public void UpdataLikeButton()
    {
        if (Hero.playerData.FriendInfo.FriendList_Good.ContainsKey(ID))
        {
            Destroy(LoveObj);
        }
    }
    //点赞
    public void Like()
    {
        if (ID == -1)
            return;
        Global.Send(new PK_Friend_Add_MiteVia_CMD() { friendType = FriendType.Praise, AddUserID = ID}, true);
        // Destroyed after the send so the same row cannot send a second praise.
        Destroy(LikeObj);
        GameGlobal.BuyCur("点赞成功", 0.75f);
    }

    //关注
    public void Fans()
    {
        if (ID == -1)
            return;
        Global.Send(new PK_Friend_Add_MiteVia_CMD() { friendType = FriendType.Fans, AddUserID = ID}, true);
        Destroy(LoveObj);
        GameGlobal.BuyCur("关注成功", 0.75f);
    }
}
