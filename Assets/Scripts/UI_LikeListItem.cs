using UnityEngine;
using System;
using MiteVia;
using Network;
using Common;

public class UI_LikeListItem : MonoBehaviour
{
    public UILabel Name;
    public UILabel Num;
    public GameObject HeadPhoto;
    public int Key = -1;


    void Start()
    {

    }

    /// <summary> 更新信息 </summary>
    public void UpdateItem()
    {
        // Key stays -1 until the list assigns it. A missing key leaves the labels untouched.
        if(!GameGlobal.FriendList_Like.ContainsKey(Key))
        {
            return;
        }

        MiteVia.FriendData data = GameGlobal.FriendList_Like[Key];
        string photoStr = data.HeadPhoto;
        if (photoStr != String.Empty)
        {
            // A "###" prefix marks an icon name in the item atlas rather than compressed image
            // data. A non-empty photoStr shorter than 3 characters would throw in Substring.
            if (photoStr.Substring(0, 3) == "###")
            {
                GameGlobal.SetItemIcon(HeadPhoto, photoStr.Remove(0, 3));
            }
            else
            {
                HeadPhoto.GetComponent<UITexture>().mainTexture = GameGlobal.GetTexture2D(photoStr);
            }
        }

        Name.text = data.Name;
        Num.text = data.Num.ToString();
    }

    public void Button()
    {
        if(!GameGlobal.FriendList_Like.ContainsKey(Key))
        {
            return;
        }
        MiteVia.FriendData data = GameGlobal.FriendList_Like[Key];
        // Asks the server for that player's details. IsShow makes the reply open the player info
        // panel.
        PK_GetOtherPlayerInfo_MiteVia_CMD cmd = new PK_GetOtherPlayerInfo_MiteVia_CMD();
        cmd.OtherUserID = data.UserID;                //目标的ID
        cmd.IsShow = true;          //是否开启玩家信息界面
        Global.Send(cmd, true);     //true该条协议不受发送间隔时间改变
    }
}
