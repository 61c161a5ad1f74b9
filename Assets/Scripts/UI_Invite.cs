/*
 * Runs the invitation panel. Four tabs fill ItemList with candidates: good friends, recently
 * invited users, same-city players, or nothing. Each candidate triggers a CheckOnline request.
 * InviteList holds the ticked subset and is edited both by Toogle here and by
 * UI_InviteItem.Toggle_1. InviteBtn sends InvitePlayer for each ticked user. Recently invited IDs
 * persist in InviteListdef, which is loaded from PlayerPrefs in Start and saved in OnDestroy. Each
 * tab refresh clears the grid and replaces both dictionaries, so ticks do not carry across tabs.
 */
using UnityEngine;

using System.Collections.Generic;

public class UI_Invite : MonoBehaviour
{
    public GameObject Corps;
    public UIGrid Grid;
    /// <summary>
    /// Keyed by user ID; holds every candidate in the current tab.
    /// </summary>
    public Dictionary<int, UI_InviteItem> ItemList = new Dictionary<int, UI_InviteItem>();
    /// <summary>
    /// Keyed by user ID; only the ticked candidates that InviteBtn will invite.
    /// </summary>
    public Dictionary<int, UI_InviteItem> InviteList = new Dictionary<int, UI_InviteItem>();
    public UIToggle ToggleObj;

    /// <summary>
    /// Recently invited user IDs in first-invited order, stored as a count under "InviteListIndex"
    /// and entries "InviteList0", "InviteList1", and so on.
    /// </summary>
    public List<int> InviteListdef = new List<int>();
	// Use this for initialization
	void Start () {
	   // GetInt returns 0 for a missing key, so on a first run nothing is loaded.
	   int count = PlayerPrefs.GetInt("InviteListIndex");

       for (int i = 0; i < count; i++)
       {
           InviteListdef.Add(PlayerPrefs.GetInt("InviteList"+i));
	   	
       }
	}

    // Update is called once per frame
    void Update ()
    {	
	}
    public void Toogle(UIToggle Obj)
    {
        foreach (KeyValuePair<int, UI_InviteItem> pair in ItemList)
        {
            // Stops at the first item without a Toggle; items after it keep their previous tick
            // and selection.
            if (pair.Value.Toggle == null)
            {
                return;           
            }
            pair.Value.Toggle.value = Obj.value;
            // Ticking all puts every item in InviteList, unticking all takes them out.
            if (Obj.value)
                InviteList[pair.Key] = pair.Value;
            else
                InviteList.Remove(pair.Key);
        }
    }
    public void UpdateFriend()
    {
        // The select-all toggle is reset so that it does not appear ticked for the freshly built
        // list.
        ToggleObj.value = false;
        NGUITools.DestroyChildren(Grid.transform);
        ItemList = new Dictionary<int, UI_InviteItem>();
		InviteList = new Dictionary<int, UI_InviteItem>();
        foreach (int userId in MiteVia.Hero.playerData.FriendInfo.FriendList_Good.Keys)
        {
            UI_InviteItem item = new UI_InviteItem();
            item.UserID = userId;
            item.Invite = this;
            ItemList.Add(userId, item);


            FPS.PK_FPS_Global_CMD cmd = new FPS.PK_FPS_Global_CMD();
            cmd.data["Event"] = "CheckOnline";
            cmd.data["TargetUserID"] = userId.ToString();
            WebSocketClient.Send(cmd);
        }
    }
	
	public void UpdateOther()
    {
        ToggleObj.value = false;
        NGUITools.DestroyChildren(Grid.transform);
		InviteList = new Dictionary<int, UI_InviteItem>();
        ItemList = new Dictionary<int, UI_InviteItem>();
	}
    public void UpdateCity()
    {
		// With no city list received yet, this returns before clearing anything, so the previous
		// tab's rows stay shown.
		if(GameGlobal.CityFriendList==null)return;
        ToggleObj.value = false;
        NGUITools.DestroyChildren(Grid.transform);
        ItemList = new Dictionary<int, UI_InviteItem>();
		InviteList = new Dictionary<int, UI_InviteItem>();
        foreach (MiteVia.SearchFriendData_SameCity data in GameGlobal.CityFriendList)
        {
            UI_InviteItem item = new UI_InviteItem();
            item.UserID = data.UserID;
            item.Invite = this;
            ItemList.Add(data.UserID, item);


            FPS.PK_FPS_Global_CMD cmd = new FPS.PK_FPS_Global_CMD();
            cmd.data["Event"] = "CheckOnline";
            cmd.data["TargetUserID"] = data.UserID.ToString();
            WebSocketClient.Send(cmd);
        }
        Grid.GetComponent<UIGrid>().repositionNow = true;
    }

    public void GetCityFriends()
    {
        float lat = Input.location.lastData.latitude;
        float lng = Input.location.lastData.longitude;
        // Zero coordinates are treated as no location and nothing is sent.
        if (lat == 0 && lng == 0)
        {
            return;
        }
        FPS.PK_FPS_Global_CMD cmd = new FPS.PK_FPS_Global_CMD();
        cmd.data["Event"] = "GetCityFriends";
        cmd.data["lat"] = lat.ToString();
        cmd.data["lng"] = lng.ToString();
        WebSocketClient.Send(cmd);
       	
    }

    public void Toggle_1(UIToggle Obj)
    {
        if (!Obj.value)
        {
            return;
        }
        UpdateFriend();
    }
	public void Toggle_2(UIToggle Obj)
    {
        if (!Obj.value)
        {
            return;
        }
        RecentlyInvite();
    }
	public void Toggle_3(UIToggle Obj)
    {
        if (!Obj.value)
        {
            return;
        }
        UpdateCity();
    }
	public void Toggle_4(UIToggle Obj)
    {
        if (!Obj.value)
        {
            return;
        }
        UpdateOther();
    }
    public void InviteBtn()
    {
        if (InviteList.Count > 0)
        {
            GameGlobal.BuyCur("发送邀请成功", 0.5f);
            foreach (KeyValuePair<int, UI_InviteItem> pair in InviteList)
            {
                FPS.PK_FPS_Global_CMD cmd = new FPS.PK_FPS_Global_CMD();
                cmd.data["Event"] = "InvitePlayer";
                cmd.data["TargetUserID"] = pair.Key.ToString();
                cmd.data["MapName"] = GameGlobal.MapName;
                // Sends the room type's integer value minus one; for example, an enum value of 2
                // is sent as "1".
                cmd.data["GameIndex"] = (System.Convert.ToInt32(GameGlobal.roomtype)-1).ToString();
                cmd.data["PlayerName"] = MiteVia.Hero.playerData.PlayerName;
                WebSocketClient.Send(cmd);
				// An ID is appended only if it is absent, so the recent list holds no duplicates
				// and RecentlyInvite's ItemList.Add does not meet the same key twice.
				int index=InviteListdef.IndexOf(pair.Key);
				if(index==-1)
				{
					InviteListdef.Add(pair.Key);
				}
            }
        }
    }

	void OnDestroy()
	{
		// The count is written first; Start reads only that many entries, so any leftover
		// higher-numbered keys are ignored.
		PlayerPrefs.SetInt("InviteListIndex",InviteListdef.Count);
		for (int i = 0; i < InviteListdef.Count; i++)
       		{
         		PlayerPrefs.SetInt("InviteList" + i, InviteListdef[i]);

       		}
	}


	public void RecentlyInvite()
    {
         ToggleObj.value = false;
        NGUITools.DestroyChildren(Grid.transform);
        ItemList = new Dictionary<int, UI_InviteItem>();
		InviteList = new Dictionary<int, UI_InviteItem>();
	    // Rebuilds the list in saved order, sending one CheckOnline request per remembered ID.
	    foreach(int userId in InviteListdef)
		{
			  UI_InviteItem item = new UI_InviteItem();
            item.UserID = userId;
          
            item.Invite = this;
            ItemList.Add(userId, item);


            FPS.PK_FPS_Global_CMD cmd = new FPS.PK_FPS_Global_CMD();
            cmd.data["Event"] = "CheckOnline";
            cmd.data["TargetUserID"] = userId.ToString();
            WebSocketClient.Send(cmd);
		}
    }

    public void CorpsBtn()
    {
        GameGlobal.BuyCur("只能进行战队邀请", 0.5f);
    }
}
