/*
 * Shows another player's profile, held in GameGlobal.OtherPlayerData, across four tab panels in
 * Toggle. Btn_1 to Btn_4 each show one panel and rebuild it from OtherPlayerData: profile summary,
 * photos, battle records or messages. The other player's data must therefore be loaded before a
 * tab is chosen. Action methods send follow, like and block requests for that player's id and show
 * a short notice through BuyCur. Message redirects open chat windows to this player and closes the
 * friend, ranking and player-main windows. PlaySound decodes the stored voice clip and mutes scene
 * audio until it ends.
 */
using UnityEngine;
using MiteVia;
using Newtonsoft.Json;
using Common;

public class UI_FriendInfo : MonoBehaviour {

	public GameObject Texture;

	public UILabel FansNum;
	public UILabel FriendNum;
	public UILabel Name;
	public GameObject[] Sex = new GameObject[2];
	public UILabel LikeNum;
	
	public GameObject Button;
	
	public GameObject BattleSaveGrid;

	public GameObject Panel;

	public GameObject HeadPhoto;


    /// <summary>
    /// Index of the photo on display; -1 means none is selected. Shared through the static field,
    /// and UpdateNowPhoto ignores -1 and any index past the end of the list.
    /// </summary>
    public static int NowPhotoIndex = -1;

	public GameObject PhotoGrid;

	public UILabel PhotoNum;

	public GameObject PhotoTextrue;
	
	public GameObject[] Toggle = new GameObject[4];

    public GameObject BadCurObj;

    public GameObject MessageGrid;
    public SpringPanel MessagePanel;

    public UILabel SignName;

    public GameObject AudioTalk;

    public UILabel IsGood;

    public GameObject IsHaveMessage;

    public GameObject MessageSub;

    public GameObject MessageItem;

    public GameObject AddMessage;

    public GameObject BadObj;

    /// <summary>
    /// The block button is shown only when this player is not yet in the hero's blocked list;
    /// OtherFriendInfo repeats the same check when it refreshes.
    /// </summary>
    private void Start()
    {
        if (Hero.playerData.FriendInfo.FriendList_Bad.ContainsKey(GameGlobal.OtherPlayerData._id))
        {
            BadObj.SetActive(false);
        }
        else
        {
            BadObj.SetActive(true);
        }
        OtherFriendInfo();
    }

    /// <summary>
    /// Sets the chat target name and id, closes the windows that would cover chat, and points every
    /// UI_Message at this player.
    /// </summary>
    public void Message()
    {
        GameGlobal.MessageName = GameGlobal.OtherPlayerData.PlayerName;
        GameGlobal.MessageUserID = GameGlobal.OtherPlayerData._id; 

        // The message windows are collected before anything is destroyed. Destroy is deferred to
        // the end of the frame, so the objects and this component stay usable for the rest of the
        // method.
        UI_Message[] Message = FindObjectsOfType<UI_Message>();
        UI_Friend Friend = FindObjectOfType(typeof(UI_Friend)) as UI_Friend;

        if (Friend != null)
        {
            Destroy(Friend.gameObject);
        }

        UI_Ranking Rank = FindObjectOfType(typeof(UI_Ranking)) as UI_Ranking;

        if (Rank != null)
        {
            Destroy(Rank.gameObject);
        }

        UI_PlayerMain PlayerMain = FindObjectOfType(typeof(UI_PlayerMain)) as UI_PlayerMain;
        if (PlayerMain != null)
        {
            Destroy(PlayerMain.gameObject);
        }

        foreach (UI_Message mess in Message)
        {
            mess.StrText.GetComponent<UIInput>().text = "对" + GameGlobal.MessageName + "说:";
            mess.PopupList.GetComponent<UILabel>().text = "私聊";
            // Only a city chat window that is still closed is animated open; the others just get
            // their text updated.
            if (mess.IsCity && !mess.IsOpen)
            {
                mess.Tween();
            }
        }
        
        Destroy(gameObject);
    }

    public void NoAddBadCur()
    {
        BadCurObj.SetActive(false);
    }

    /// <summary>
    /// Shows the block confirmation only when the player is not already blocked; AddBad sends the
    /// actual request.
    /// </summary>
    public void BadCur()
    {
        if ( !Hero.playerData.FriendInfo.FriendList_Bad.ContainsKey(GameGlobal.OtherPlayerData._id))
        {
            BadCurObj.SetActive(true);
        }
    }

    public void OpenAddMessage()
    {
        GameGlobal.OpenInterface("UI_AddMessage");
    }

    public void UpdatePhoto()
    {
        // Counter reads "0 / 0" until a photo is picked and UpdateNowPhoto runs.
        PhotoNum.text = "0 / 0";

        GameObject go = Resources.Load(GameGlobal.GameUIPath + "UI_PhotoItem") as GameObject;

        NGUITools.DestroyChildren(PhotoGrid.transform);

        // One item per photo, each given its list index so it can read its own entry.
        for (int i = 0; i < GameGlobal.OtherPlayerData.PhotoList.Count; i++)
        {
            GameObject item = NGUITools.AddChild(PhotoGrid, go);
            item.GetComponent<UI_PhotoItem>().OtherIndex = i;
            item.GetComponent<UI_PhotoItem>().OtherUpdateItem();
        }

        PhotoGrid.GetComponent<UIGrid>().repositionNow = true;
    }

    /// <summary>
    /// Selecting index 0 of 3 photos shows "1 / 3" and loads that photo's texture.
    /// </summary>
    public void UpdateNowPhoto()
    {
        if (NowPhotoIndex == -1 || NowPhotoIndex >= GameGlobal.OtherPlayerData.PhotoList.Count)
        {
            return;
        }

        PhotoData pd = GameGlobal.OtherPlayerData.PhotoList[NowPhotoIndex];

        PhotoNum.text = (NowPhotoIndex + 1) + " / " + GameGlobal.OtherPlayerData.PhotoList.Count;

        PhotoTextrue.GetComponent<UITexture>().mainTexture = GameGlobal.GetTexture2D(pd.PhotoStr);
    }

    public void OtherFriendInfo()
    {
        if (GameGlobal.OtherPlayerData == null)
        {
            return;
        }

        if (!Hero.playerData.FriendInfo.FriendList_Bad.ContainsKey(GameGlobal.OtherPlayerData._id))
        {
            BadObj.SetActive(true);
        }
        else
        {
            BadObj.SetActive(false);
        }

        // An empty signature is replaced by a fixed placeholder, which ChangeLabel refreshes when
        // attached.
        if (GameGlobal.OtherPlayerData.SignName == string.Empty)
        {
            SignName.text = "对方很懒，什么都没留下";
            if (SignName.gameObject.GetComponent<ChangeLabel>() != null)
            {
                SignName.gameObject.GetComponent<ChangeLabel>().UpdateText();
            }
        }
        else
        {
            SignName.text = GameGlobal.OtherPlayerData.SignName.ToString();
        }


        // The follow label is based on whether the hero's id appears in the other player's fans
        // list, not on the hero's own Good list.
        if(GameGlobal.OtherPlayerData.FriendInfo.FriendList_Fans.ContainsKey(Hero.playerData._id))
        {
            IsGood.text = "已关注";
            if (IsGood.gameObject.GetComponent<ChangeLabel>() != null)
            {
                IsGood.gameObject.GetComponent<ChangeLabel>().UpdateText();
            }
        }
        else
        {
            IsGood.text = "关注";
            if (IsGood.gameObject.GetComponent<ChangeLabel>() != null)
            {
                IsGood.gameObject.GetComponent<ChangeLabel>().UpdateText();
            }
        }


        LikeNum.text = GameGlobal.OtherPlayerData.FriendInfo.FriendList_Like.Count.ToString();
        FriendNum.text = GameGlobal.OtherPlayerData.FriendInfo.FriendList_Good.Count.ToString();
        FansNum.text = GameGlobal.OtherPlayerData.FriendInfo.FriendList_Fans.Count.ToString();
        Name.text = GameGlobal.OtherPlayerData.PlayerName;

        Sex[0].SetActive(false);
        Sex[1].SetActive(false);
        // Sex is used directly as an index into the two-element array, so the stored value is
        // expected to be 0 or 1.
        Sex[GameGlobal.OtherPlayerData.Sex].SetActive(true);
        string photostr = GameGlobal.OtherPlayerData.HeadPhoto;

        if (photostr != string.Empty)
        {
            // A head photo starting with "###" names an item icon, with the prefix removed before
            // it is passed on, e.g. "###abc" gives "abc". Any other value is decoded into a
            // texture by GetTexture2D.
            if (photostr.Substring(0, 3) == "###")
            {
                GameGlobal.SetItemIcon(HeadPhoto, photostr.Remove(0,3));
            }
            else
            {
                HeadPhoto.GetComponent<UITexture>().mainTexture = GameGlobal.GetTexture2D(photostr);
            }
        }
    }

    public void UpdataBattleSeve()
    {
        GameObject go = Resources.Load(GameGlobal.GameUIPath + "UI_BattleSevaItem") as GameObject;

        // Old rows are destroyed before one row per battle record is added by index.
        NGUITools.DestroyChildren(BattleSaveGrid.transform);
        for (int i = 0; i < GameGlobal.OtherPlayerData.battleData.BattleSaveDataList.Count; i++)
        {
            GameObject item = NGUITools.AddChild(BattleSaveGrid, go);
            item.GetComponent<UI_BattleSaveItem>().Index = i;
            item.GetComponent<UI_BattleSaveItem>().OtherUpdateItem();
            item.GetComponent<UI_BattleSaveItem>().IsHero = false;
        }

        BattleSaveGrid.GetComponent<UIGrid>().repositionNow = true;
    }

	
	public void Btn_1(UIToggle obj)
	{
		if(!obj.value)
		{
			return;
		}
		
		// Each tab handler hides all four panels and then shows its own, so exactly one is
		// visible.
		for(int i=0;i<Toggle.Length;i++)
		{
			Toggle[i].SetActive(false);
		}
		
		Toggle[0].SetActive(true);

        OtherFriendInfo();
	}
	
	public void Btn_2(UIToggle obj)
	{
		if(!obj.value)
		{
			return;
		}
		
		for(int i=0;i<Toggle.Length;i++)
		{
			Toggle[i].SetActive(false);
		}
		
		Toggle[1].SetActive(true);
	
		UpdatePhoto();
	}

	public void Btn_3(UIToggle obj)
	{
		if(!obj.value)
		{
			return;
		}
		
		for(int i=0;i<Toggle.Length;i++)
		{
			Toggle[i].SetActive(false);
		}
		
		Toggle[2].SetActive(true);
		
		UpdataBattleSeve();

		// Scrolls the battle-record panel back to its origin after the rebuild.
		Panel.GetComponent<SpringPanel>().target = Vector3.zero;
	}

    public void Btn_4(UIToggle obj)
	{
		if(!obj.value)
		{
			return;
		}
		
		for(int i=0;i<Toggle.Length;i++)
		{
			Toggle[i].SetActive(false);
		}
		
		Toggle[3].SetActive(true);
		
		UpdateMessage();
	}

    public void Like()
    {
        // A like is sent once: nothing happens if the hero's id is already in this player's like
        // list.
        if (GameGlobal.OtherPlayerData.FriendInfo.FriendList_Like.ContainsKey(Hero.playerData._id))
        {
            return;
        }

        PK_Friend_Add_MiteVia_CMD cmd = new PK_Friend_Add_MiteVia_CMD();
        cmd.friendType = MiteVia.FriendType.Like;
        cmd.AddUserID = GameGlobal.OtherPlayerData._id;
        Global.Send(cmd);

        // The notice is shown right after sending and does not wait for a reply.
        GameGlobal.BuyCur("点赞成功", 0.75f); 
    }

    /// <summary>
    /// Reuses an open like-list window or instantiates one from Resources. In both paths the shared
    /// like list is set to this player's before UpdateLikeList runs, the window's camera depth is
    /// set to 18, and UICamera is disabled then enabled so its OnDisable and OnEnable run.
    /// </summary>
    public void OpenLikeList()
    {
        UI_LikeList LikeList = FindObjectOfType(typeof(UI_LikeList)) as UI_LikeList;

        if (LikeList != null)
        {
            GameGlobal.FriendList_Like = GameGlobal.OtherPlayerData.FriendInfo.FriendList_Like;
            LikeList.UpdateLikeList();
            LikeList.GetComponent<UI_LikeList>().Camera.GetComponent<Camera>().depth=18;
            LikeList.GetComponent<UI_LikeList>().Camera.GetComponent<UICamera>().enabled = false;
            LikeList.GetComponent<UI_LikeList>().Camera.GetComponent<UICamera>().enabled = true;
        }
        else
        {
            // The like list source is this player's, for a new window as for an existing one.
            GameGlobal.FriendList_Like = GameGlobal.OtherPlayerData.FriendInfo.FriendList_Like;

            GameObject go = Instantiate(Resources.Load(GameGlobal.GameUIPath + "UI_LikeList")) as GameObject;
            go.GetComponent<UI_LikeList>().Camera.GetComponent<Camera>().depth = 18;
            go.GetComponent<UI_LikeList>().Camera.GetComponent<UICamera>().enabled = false;
            go.GetComponent<UI_LikeList>().Camera.GetComponent<UICamera>().enabled = true;
            go.GetComponent<UI_LikeList>().UpdateLikeList();
        }

    }

    public void Good()
    {
        // Blocked players cannot be followed; the method returns without sending.
        if (Hero.playerData.FriendInfo.FriendList_Bad.ContainsKey(GameGlobal.OtherPlayerData._id))
        {
            return;
        }

        // Only the notice depends on whether the player is in the hero's Good list; the same
        // Friend-type request is sent in both cases.
        if (!Hero.playerData.FriendInfo.FriendList_Good.ContainsKey(GameGlobal.OtherPlayerData._id))
        {
            GameGlobal.BuyCur("关注成功", 0.75f);
        }
        else
        {
            GameGlobal.BuyCur("取消成功", 0.75f);
        }

        PK_Friend_Add_MiteVia_CMD cmd = new PK_Friend_Add_MiteVia_CMD();
        cmd.friendType = MiteVia.FriendType.Friend;
        cmd.AddUserID = GameGlobal.OtherPlayerData._id;
        Global.Send(cmd);  
    }

    /// <summary>
    /// Sends the block request and then a fresh info request with IsShow true for the same id. Both
    /// the confirmation and the block button are hidden right away.
    /// </summary>
    public void AddBad()
    {
        PK_Friend_Add_MiteVia_CMD cmd = new PK_Friend_Add_MiteVia_CMD();
        cmd.friendType = MiteVia.FriendType.Bad;
        cmd.AddUserID = GameGlobal.OtherPlayerData._id;
        Global.Send(cmd);    
        BadCurObj.SetActive(false);

        PK_GetOtherPlayerInfo_MiteVia_CMD Playercmd = new PK_GetOtherPlayerInfo_MiteVia_CMD();
        Playercmd.OtherUserID = GameGlobal.OtherPlayerData._id;
        Playercmd.IsShow = true;
        Global.Send(Playercmd);
        GameGlobal.BuyCur("添加黑名单成功", 0.75f);
        BadObj.SetActive(false);
    }

    public void PlaySound()
    {
        if (GameGlobal.OtherPlayerData.TalkStr == string.Empty)
        {
            return;
        }

        // TalkStr is JSON for a byte array. Those bytes decompress to a string that is itself JSON
        // for the float samples of a one-channel clip at GameCtrl.SamplingRate.
        byte[] bBuffer = JsonConvert.DeserializeObject<byte[]>(GameGlobal.OtherPlayerData.TalkStr);
        string str = CompressHelper.DecompressString(bBuffer);
        float[] buffer = JsonConvert.DeserializeObject<float[]>(str);

        AudioClip audioclip = AudioClip.Create("a", buffer.Length, 1, GameCtrl.SamplingRate, false);
        audioclip.SetData(buffer, 0);

        GameGlobal.PlayClipAtPoint(audioclip,1);
        GameGlobal.ScenesAudioSound.mute = true;
        // Invoke counts scaled time while audio plays in real time, so the clip length is
        // multiplied by timeScale. For example, a 2 s clip at timeScale 0.5 waits 1 scaled second,
        // which is 2 real seconds. The 0.01 floor keeps the delay above zero.
        Invoke("BreakSound", audioclip.length * (Time.timeScale >= 0.01f ? Time.timeScale : 0.01f));
    }

    public void BreakSound()
    {
        // Unmutes only when music is enabled; otherwise scene audio stays muted.
        GameGlobal.ScenesAudioSound.mute = !GameGlobal.Music;
    }

    /// <summary>
    /// Chooses a layout for each message. With no likes, replies or photos it uses item 4; photos
    /// alone use item 2. Likes or replies without photos use item 3, and likes or replies with
    /// photos use item 1. These four cases cover every combination.
    /// </summary>
    public void UpdateMessage()
    {
        NGUITools.DestroyChildren(MessageGrid.transform);

        // Placeholder shown only when this player has no messages.
        if (GameGlobal.OtherPlayerData.MessageList.Count == 0)
        {
            IsHaveMessage.SetActive(true);
        }
        else
        {
            IsHaveMessage.SetActive(false);
        }

        GameObject go1 = Resources.Load(GameGlobal.GameUIPath + "UI_MessageItem1") as GameObject;
        GameObject go2 = Resources.Load(GameGlobal.GameUIPath + "UI_MessageItem2") as GameObject;
        GameObject go3 = Resources.Load(GameGlobal.GameUIPath + "UI_MessageItem3") as GameObject;
        GameObject go4 = Resources.Load(GameGlobal.GameUIPath + "UI_MessageItem4") as GameObject;

        for (int i = 0; i < GameGlobal.OtherPlayerData.MessageList.Count; i++)
        {
            MessageData md = GameGlobal.OtherPlayerData.MessageList[i];

            if (md.LikeList.Count == 0 && md.MessageSubList.Count == 0 && md.PhotoDataList.Count == 0)
            {
                GameObject item = NGUITools.AddChild(MessageGrid, go4);
                item.GetComponent<UI_MessageItem>().IsHero = false;
                item.GetComponent<UI_MessageItem>().Index = i;
                item.GetComponent<UI_MessageItem>().UpdateUI();
            }
            else if (md.LikeList.Count == 0 && md.MessageSubList.Count == 0 && md.PhotoDataList.Count != 0)
            {
                GameObject item = NGUITools.AddChild(MessageGrid, go2);
                item.GetComponent<UI_MessageItem>().IsHero = false;
                item.GetComponent<UI_MessageItem>().Index = i;
                item.GetComponent<UI_MessageItem>().UpdatePhotoGrid();
                item.GetComponent<UI_MessageItem>().UpdateUI();
            }
            else if (md.LikeList.Count != 0 || md.MessageSubList.Count != 0)
            {

                if (md.PhotoDataList.Count == 0)
                {
                    GameObject item = NGUITools.AddChild(MessageGrid, go3);
                    item.GetComponent<UI_MessageItem>().IsHero = false;
                    item.GetComponent<UI_MessageItem>().Index = i;
                    item.GetComponent<UI_MessageItem>().UpdateLike();
                    item.GetComponent<UI_MessageItem>().UpdateUI();
                    continue;
                }
                else
                {
                    GameObject item = NGUITools.AddChild(MessageGrid, go1);
                    item.GetComponent<UI_MessageItem>().IsHero = false;
                    item.GetComponent<UI_MessageItem>().Index = i;
                    item.GetComponent<UI_MessageItem>().UpdatePhotoGrid();
                    item.GetComponent<UI_MessageItem>().UpdateUI();
                    item.GetComponent<UI_MessageItem>().UpdateLike();
                }
            }

            
        }

        MessageGrid.GetComponent<UITable>().repositionNow = true;

        // The y expression evaluates to -3.
        MessagePanel.target = new Vector3(0, 24-27, 0);
        // Enabling SpringPanel starts the move toward the target set just above.
        MessagePanel.enabled = true;
    }

 

}
