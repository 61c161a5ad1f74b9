/*
 * Fills one row of the friend list. After UI_Friend sets UserID and FriendInfo, it calls
 * UIFriendItem, which looks the id up in the hero's dictionary for that category. It then fills
 * the name, sex icon and head photo and switches between the IsBad and NoBad objects. Good and
 * Fans rows also request the user's last battle record, and UpdateLastBattleSave formats Save as
 * elapsed time plus rank. OnClick records the id in UI_Friend.OtherUserID and requests that
 * player's info, while DesBad passes the id to the open UI_Friend window for removal.
 */
using UnityEngine;
using MiteVia;

public class UI_FriendItem : MonoBehaviour {

	public int UserID;
	public UILabel Name;
	public GameObject[] Sex = new GameObject[2];
	public UILabel Time;
	public UILabel Battle;
	public GameObject HeadPhoto;
	public UILabel LastGame;

	public string FriendInfo =string.Empty;

	public BattleSaveData Save;

    public GameObject IsBad;
    public GameObject NoBad;

    public UILabel IsState;

    public void UpdateLastBattleSave()
    {
        // Each total is truncated to an int, and the largest unit of at least one is shown. For
        // example, 26 hours gives d = 1 and "1 day", 90 minutes gives h = 1, and 45 minutes gives
        // m = 45. Anything up to 1 minute, including zero or negative spans, falls through to a
        // fixed 1-minute text.
        var subtraction = System.DateTime.Now.Subtract(Save.SaveTime);
        int d = (int)subtraction.TotalDays;
        int h = (int)subtraction.TotalHours;
        int m = (int)subtraction.TotalMinutes;


		if(d>=1)
		{
            // RankNum is stored from zero, so 1 is added for display; RankNum 0 shows as rank 1.
            int rank = Save.RankNum + 1;
            LastGame.text = d+"天前获得第"+rank+"名";
		}
		else if(h>=1)
		{
            int rank = Save.RankNum + 1;
            LastGame.text = h + "小时前获得第" + rank + "名";
		}
		else if(m>1)
		{
            int rank = Save.RankNum + 1;
            LastGame.text = m + "分钟前获得第" + rank + "名";
		}
		else
		{
            int rank = Save.RankNum + 1;
            LastGame.text = 1 + "分钟前获得第" + rank + "名";
		}
    }

	public void UIFriendItem()
	{
		// An unmatched FriendInfo, or an id missing from the chosen dictionary, leaves the row
		// with its prefab values.
		switch(FriendInfo)
		{
		case "Good":
			if(!Hero.playerData.FriendInfo.FriendList_Good.ContainsKey(UserID))
			{
				return;
			}

            IsBad.SetActive(false);
            NoBad.SetActive(true);
			FriendData fd = Hero.playerData.FriendInfo.FriendList_Good[UserID];
			Name.text = fd.Name;
			
			Sex[0].SetActive(false);
			Sex[1].SetActive(false);
			Sex[fd.Sex].SetActive(true);
			string photostr = fd.HeadPhoto;

			// A "###" prefix marks an item-icon name and is removed before SetItemIcon; any other
			// non-empty value is decoded into a texture.
			if(photostr!=string.Empty)
			{
                if (photostr.Substring(0, 3) == "###")
                {
                    GameGlobal.SetItemIcon(HeadPhoto, photostr.Remove(0, 3));
                }
                else
                {
                    HeadPhoto.GetComponent<UITexture>().mainTexture = GameGlobal.GetTexture2D(photostr);
                }
			}

            PK_GetOtherLastBattleSaveData_MiteVia_CMD cmd = new PK_GetOtherLastBattleSaveData_MiteVia_CMD();
            cmd.OtherUserID = UserID;
            Global.Send(cmd);
			break;
		case "Fans":
			if(!Hero.playerData.FriendInfo.FriendList_Fans.ContainsKey(UserID))
			{
				return;
			}

            NoBad.SetActive(true);
            IsBad.SetActive(false);
			FriendData fd1 = Hero.playerData.FriendInfo.FriendList_Fans[UserID];
			Name.text = fd1.Name;
			
			Sex[0].SetActive(false);
			Sex[1].SetActive(false);
			Sex[fd1.Sex].SetActive(true);
			string photostr1 = fd1.HeadPhoto;
			
			if(photostr1!=string.Empty)
			{
                if (photostr1.Substring(0, 3) == "###")
                {
                    GameGlobal.SetItemIcon(HeadPhoto, photostr1.Remove(0, 3));
                }
                else
                {
                    HeadPhoto.GetComponent<UITexture>().mainTexture = GameGlobal.GetTexture2D(photostr1);
                }
			}

            PK_GetOtherLastBattleSaveData_MiteVia_CMD cmd1 = new PK_GetOtherLastBattleSaveData_MiteVia_CMD();
            cmd1.OtherUserID = UserID;
            Global.Send(cmd1);

            break;
		case "Attack":
			if(!Hero.playerData.FriendInfo.FriendList_Attack.ContainsKey(UserID))
			{
				return;
			}

            NoBad.SetActive(true);
            IsBad.SetActive(false);
			FriendData fd2 = Hero.playerData.FriendInfo.FriendList_Attack[UserID];
			Name.text = fd2.Name;
			
			Sex[0].SetActive(false);
			Sex[1].SetActive(false);
			Sex[fd2.Sex].SetActive(true);
            // Attack rows show the stored Num count in the Battle label and send no battle-record
            // request.
            Battle.text = fd2.Num.ToString();
			string photostr2 = fd2.HeadPhoto;
			
			if(photostr2!=string.Empty)
			{
                if (photostr2.Substring(0, 3) == "###")
                {
                    GameGlobal.SetItemIcon(HeadPhoto, photostr2.Remove(0, 3));
                }
                else
                {
                    HeadPhoto.GetComponent<UITexture>().mainTexture = GameGlobal.GetTexture2D(photostr2);
                }
			}
			break;
		case "Bad":
            if (!Hero.playerData.FriendInfo.FriendList_Bad.ContainsKey(UserID))
			{
				return;
			}

            // Blocked rows reverse the usual pair, showing IsBad and hiding NoBad.
            NoBad.SetActive(false);
            IsBad.SetActive(true);
            FriendData fd3 = Hero.playerData.FriendInfo.FriendList_Bad[UserID];
			Name.text = fd3.Name;
			
			Sex[0].SetActive(false);
			Sex[1].SetActive(false);
			Sex[fd3.Sex].SetActive(true);
            string photostr3 = fd3.HeadPhoto;
			
			if(photostr3!=string.Empty)
			{
                if (photostr3.Substring(0, 3) == "###")
                {
                    GameGlobal.SetItemIcon(HeadPhoto, photostr3.Remove(0, 3));
                }
                else
                {
                    HeadPhoto.GetComponent<UITexture>().mainTexture = GameGlobal.GetTexture2D(photostr3);
                }
			}
			break;
		}
	}

    /// <summary>
    /// Does nothing when no UI_Friend exists. Otherwise it copies this row's id into the window and
    /// opens its confirmation, and UI_Friend.DesBad then sends the delete for that id.
    /// </summary>
    public void DesBad()
    {
        UI_Friend Friend = FindObjectOfType(typeof(UI_Friend)) as UI_Friend;

        if(Friend!=null)
        {
            Friend.UserID = UserID;
            Friend.OpenDesBad();

        }

    }

	public void OnClick()
	{
		// Recorded before the guards below, so clicks on the hero's own row or a -1 row still
		// overwrite the static id.
		UI_Friend.OtherUserID = UserID;

        // No info request is sent for the hero's own id or the unset id -1.
        if (UserID == Hero.playerData._id)
        {
            return;
        }

        if (UserID == -1)
        {
            return;
        }


		PK_GetOtherPlayerInfo_MiteVia_CMD cmd = new PK_GetOtherPlayerInfo_MiteVia_CMD();
		cmd.OtherUserID = UserID;
		cmd.IsShow = true;
		Global.Send(cmd);
	}
}
