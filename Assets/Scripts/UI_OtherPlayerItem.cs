/*
 * One player slot in a room screen. ResetUI puts the slot back to its empty state: both ids are
 * -1, the add button shows, the delete button and ready mark are hidden, the name is cleared and
 * the model children are destroyed. OpenInfo asks the server for another player's details.
 * OpenInvite picks an invite screen by room type.
 */
using UnityEngine;

public class UI_OtherPlayerItem : MonoBehaviour {
    public UILabel Name;

    public GameObject AddOtherPlayer;
    public GameObject DelOtherPlayer;
    //显示位置
    public GameObject OtherPlayerTransfrom;
    //当前物体下面是否准备
    public GameObject IsPrepare;

    /// <summary>
    /// -1 marks an empty slot. ResetUI restores this value, and OpenInfo ignores a slot whose UseID
    /// is -1.
    /// </summary>
    public int ActorID = -1;
    public int UseID = -1;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    /// <summary>
    /// 更改准备状态
    /// </summary>
    /// <param name="SetActive"></param>
    public void UpdateIsPrepare(bool SetActive)
    {
        if (SetActive)
        {
            IsPrepare.SetActive(true);
        }
        else
        {
            IsPrepare.SetActive(false);
        }
    }
    /// <summary>
    /// 显示玩家
    /// </summary>
    public void OpenInfo()
    {
        // No request is sent for the local player's own slot or for an empty slot.
        if (UseID == MiteVia.Hero.playerData._id)
        {
            return;
        }
        if (UseID == -1)
        {
            return;
        }
        Global.Send(new MiteVia.PK_GetOtherPlayerInfo_MiteVia_CMD { OtherUserID = UseID, IsShow = true }, true);
    }
    /// <summary>
    /// 重置UI
    /// </summary>
    public void ResetUI()
    {
        IsPrepare.SetActive(false);
        UseID = -1;
        ActorID = -1;
        DelOtherPlayer.SetActive(false);
        AddOtherPlayer.SetActive(true);
        Name.text = string.Empty;
        NGUITools.DestroyChildren(OtherPlayerTransfrom.transform);
    }
    /// <summary>
    /// 打开
    /// </summary>
    public void OpenInvite()
    {
        // Personal rooms only show a message. Room types not listed here do nothing.
        switch (GameGlobal.roomtype)
        {
            case Common.RoomType.PERSONAL:
                GameGlobal.BuyCur("个人模式不能邀请", 0.5f);
                break;
            case Common.RoomType.TEAM:
                GameGlobal.OpenInterface("UI_Invite");
                break;
            case Common.RoomType.MUTITEAM:
                GameGlobal.OpenInterface("UI_InviteCorps");
                break;
        }
        
    }
    public void UpdatePlayer()
    {
    }
    public void UpdateInfo()
    {
        
    }

}
