/*
 * One avatar entry in a photo list, used either for the local player (Index, UpdateItem, Toggle)
 * or for another player (OtherIndex, OtherUpdateItem, OtherToggle). An update loads the texture
 * named by the entry's PhotoStr and shows the CanUseObj overlay when the entry can't be used.
 * Toggling stores the index in a static field on UI_PlayerMain or UI_FriendInfo, then asks that
 * screen, if one exists, to refresh its current photo.
 */
using UnityEngine;
using MiteVia;

public class UI_PhotoItem : MonoBehaviour {
    public int Index = -1;
    public int OtherIndex = -1;
    /// <summary>
    /// 底板
    /// </summary>
    public GameObject CanUseObj;
	// Use this for initialization
	void Start () {
        
	}

	/// <summary>
    /// 更新列表
    /// </summary>
    public void UpdateItem()
    {
        // Entry 0 selects itself while updating, so the first avatar becomes the default
        // selection.
        if (Index == 0)
        {
            Toggle();
        }

        // Index must be a valid position in PhotoList; the default of -1 is not checked here.
        PhotoData curPhotodata = Hero.playerData.PhotoList[Index];
        //UI就是使用来自于头像数据
        string StrSprite = curPhotodata.PhotoStr;
        if (StrSprite != string.Empty)
        {
            // A leading "###" is removed before the lookup, so "###abc" loads "abc". A non-empty
            // PhotoStr shorter than three characters makes Substring throw.
            if (StrSprite.Substring(0, 3) == "###")
            {
                this.GetComponent<UITexture>().mainTexture = GameGlobal.GetTexture2D(StrSprite.Remove(0, 3));
            }
            else
            {
                this.GetComponent<UITexture>().mainTexture = GameGlobal.GetTexture2D(StrSprite);
            }
        }
       // CanUse true hides the overlay, and false shows it.
       switch (curPhotodata.CanUse)
        {
            case true:
                CanUseObj.SetActive(false);
                break;
            case false:
                CanUseObj.SetActive(true);
                break;
             
        }
    }
    /// <summary>
    /// 更新列表
    /// </summary>
    public void OtherUpdateItem()
    {
        if (OtherIndex == 0)
        {
            OtherToggle();
        }

        // Same steps as UpdateItem, but reading GameGlobal.OtherPlayerData at OtherIndex.
        PhotoData curPhotodata = GameGlobal.OtherPlayerData.PhotoList[OtherIndex];
        string StrSprite = curPhotodata.PhotoStr;
        if (StrSprite != string.Empty)
        {
            if (StrSprite.Substring(0, 3) == "###")
            {
                this.GetComponent<UITexture>().mainTexture = GameGlobal.GetTexture2D(StrSprite.Remove(0, 3));
            }
            else
            {
                this.GetComponent<UITexture>().mainTexture = GameGlobal.GetTexture2D(StrSprite);
            }
        }
        switch (curPhotodata.CanUse)
        {
            case true:
                CanUseObj.SetActive(false);
                break;
            case false:
                CanUseObj.SetActive(true);
                break;

        }
    }
    public void Toggle()
    {
        if (Index == -1)
        {
            return;
        }
        UI_PlayerMain.NowPhotoIndex = Index;
        UI_PlayerMain playerMain = GameObject.FindObjectOfType<UI_PlayerMain>();
        if (playerMain != null)
        {
            playerMain.UpdateNowPhoto();
        }
    }
    public void OtherToggle()
    {
        if (OtherIndex == -1)
        {
            return;
        }
        UI_FriendInfo.NowPhotoIndex = OtherIndex;
        UI_FriendInfo friendInfo = GameObject.FindObjectOfType<UI_FriendInfo>();
        if (friendInfo != null)
        {
            friendInfo.UpdateNowPhoto();
        }
    }
}
