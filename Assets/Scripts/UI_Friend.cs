/*
 * Drives a friend-list window. A toggle handler picks one of the hero's friend dictionaries (good,
 * fans, attack or bad), stores it in the static FriendList with a matching category string, and
 * Friend() rebuilds the grid of UI_FriendItem rows from it. The rebuild also sends one
 * online-state request per id. UpdateFriend() adds rows only for ids missing from ItemList, so it
 * can refresh the view without destroying existing rows. Every five seconds Update sends an info
 * request for the hero's own id. Start blocks player movement and Close restores it.
 */
using UnityEngine;
using MiteVia;
using System.Collections.Generic;
using Common.Base;

public class UI_Friend : MonoBehaviour {

	public UILabel IsKillNum;

	/// <summary>
	/// UI_FriendItem.OnClick writes the clicked row's id here before it sends its info request; the
	/// value is -1 until a row is clicked.
	/// </summary>
	public static int OtherUserID=-1;
	public GameObject UIFriendItem;
	public GameObject UIFriendGrid;
	public UILabel FriendNum;
	public UIInput FinFriend;
	public SpringPanel Panel;

	/// <summary>
	/// The Btn handlers assign one of the hero's dictionaries here by reference, so this holds that
	/// same object rather than a copy, and it is shared by every instance through the static field.
	/// </summary>
	public static Dictionary<int,FriendData> FriendList = new Dictionary<int,FriendData>();

    public UILabel UIlabel1;
    public UILabel UILabel2;
	/// <summary>
	/// Category key handed to each row: "Good", "Fans", "Attack" or "Bad", matching the switch in
	/// UI_FriendItem.UIFriendItem.
	/// </summary>
	public string FriendInfo=string.Empty;

	public int OnLineNum;

	/// <summary>
	/// Maps user id to its row. Friend() replaces it on every rebuild, and UpdateFriend() uses it
	/// to skip ids that already have a row.
	/// </summary>
	public Dictionary<int,UI_FriendItem> ItemList=new Dictionary<int, UI_FriendItem>();

    private void Start()
    {
        UI_PlayerShow.IsCanMove = false;
        OpenJackaroo();
    }

    public void OpenJackaroo()
    {
        // Unity's GetString returns an empty string for a missing key, so the guide step runs only
        // when nothing is stored for this hero's id; JackarooIndex then advances to the next step.
        if (PlayerPrefs.GetString("UI_Friend" + Hero.playerData._id) == string.Empty)
        {
            GameGlobal.JackarooStr = "UI_Friend";
            GameGlobal.Jackaroo("UI_Friend",JackarooIndex);
            JackarooIndex++;
        }
    }

    public GameObject DelBad;

    public void OpenDesBad()
    {
        DelBad.SetActive(true);
    }

    public int UserID;

    /// <summary>
    /// UserID must already be set, which UI_FriendItem.DesBad does before calling OpenDesBad, so
    /// the delete request targets the row that was pressed.
    /// </summary>
    public void DesBad()
    {
        DelBad.SetActive(false);
        PK_Friend_Del_MiteVia_CMD cmd = new PK_Friend_Del_MiteVia_CMD();
        cmd.DelUserID = UserID;
        Global.Send(cmd);
    }

    public void CloseBad()
    {
        DelBad.SetActive(false);
    }
	public void Close()
	{
		// Destroy takes effect at the end of the frame, so the movement flag below is still
		// restored.
		Destroy(gameObject);

        UI_PlayerShow.IsCanMove = true;
	}

    public int JackarooIndex = 1;

    /// <summary>
    /// Countdown in seconds until the next periodic info request.
    /// </summary>
    float time = 5;

	private void Update()
	{
		time-=Time.deltaTime;
		if(time<=0)
		{
			PK_GetOtherPlayerInfo_MiteVia_CMD cmd = new PK_GetOtherPlayerInfo_MiteVia_CMD();
			cmd.OtherUserID = Hero.playerData._id;
			cmd.IsShow = false;
			Global.Send(cmd);
			// Reset to a flat 5 rather than adding 5, so any overshoot past zero is dropped.
			time=5;
		}

	}
  
    public void UpdateFriend()
    {
        OnLineNum = 0;
        Panel.target=new Vector3(-10,60,0);

        foreach (int id in FriendList.Keys)
        {
            if (!ItemList.ContainsKey(id))
            {
                GameObject itemObj = NGUITools.AddChild(UIFriendGrid,UIFriendItem);
                itemObj.GetComponent<UI_FriendItem>().UserID = id;
                itemObj.GetComponent<UI_FriendItem>().FriendInfo = FriendInfo;
                // UserID and FriendInfo must be set first, because UIFriendItem() switches on
                // FriendInfo and looks up UserID.
                itemObj.GetComponent<UI_FriendItem>().UIFriendItem();

                ItemList.Add(id, itemObj.GetComponent<UI_FriendItem>());
            }

            // Sent for every id, including ids whose rows already exist, so online states are
            // requested again on each refresh.
            PK_GetOtherOnLineState_MiteVia_CMD onlinecmd = new PK_GetOtherOnLineState_MiteVia_CMD();
            onlinecmd.OtherUserID = id;
            Global.Send(onlinecmd);
            
        }

        // Makes UIGrid lay out the new children on its next update.
        UIFriendGrid.GetComponent<UIGrid>().repositionNow = true;
        UpadteOnLineNum();
    }

	public void Friend()
	{
        OnLineNum = 0;
		Panel.target=new Vector3(-10,60,0);
        // Replaced before the children are destroyed, so no entry points at a destroyed row and
        // Add below cannot hit a leftover key.
        ItemList = new Dictionary<int, UI_FriendItem>();
		NGUITools.DestroyChildren(UIFriendGrid.transform);

		foreach(int id in FriendList.Keys)
		{
			GameObject itemObj = NGUITools.AddChild(UIFriendGrid,UIFriendItem);
			itemObj.GetComponent<UI_FriendItem>().UserID = id;
			itemObj.GetComponent<UI_FriendItem>().FriendInfo = FriendInfo;
			itemObj.GetComponent<UI_FriendItem>().UIFriendItem();

            ItemList.Add(id, itemObj.GetComponent<UI_FriendItem>());

            PK_GetOtherOnLineState_MiteVia_CMD onlinecmd = new PK_GetOtherOnLineState_MiteVia_CMD();
            onlinecmd.OtherUserID = id;
            Global.Send(onlinecmd);
        }

		UIFriendGrid.GetComponent<UIGrid>().repositionNow=true;
        UpadteOnLineNum();
	}

	public void UpadteOnLineNum()
	{
		// Shows online count over list size, e.g. "0/12" right after a rebuild of a 12-entry list.
		FriendNum.text = OnLineNum+"/"+FriendList.Count;
	}

	public void SeekFriend()
	{
	}

	public void AddFriend()
	{
		PK_Friend_Serch_MiteVia_CMD cmd = new PK_Friend_Serch_MiteVia_CMD();

		cmd.FriendName = FinFriend.value;
		Global.Send(cmd);
	}


	public void Btn_1(UIToggle obj)
	{
		// NGUI toggles call back on both select and deselect; only selection rebuilds the list.
		if(!obj.value)
		{
			return;
		}

        IsKillNum.text = "战斗记录";
		FriendList = Hero.playerData.FriendInfo.FriendList_Good;
		FriendInfo="Good";
        Friend();

        UIlabel1.text = "战斗记录";
        UILabel2.text = "在线状态";

        // ChangeLabel is optional on each label; when present it is told to refresh after the text
        // changes.
        if (IsKillNum.gameObject.GetComponent<ChangeLabel>() != null)
        {
            IsKillNum.gameObject.GetComponent<ChangeLabel>().UpdateText();
        }

        if (UILabel2.gameObject.GetComponent<ChangeLabel>() != null)
        {
            UILabel2.gameObject.GetComponent<ChangeLabel>().UpdateText();
        }

        if (UIlabel1.gameObject.GetComponent<ChangeLabel>() != null)
        {
            UIlabel1.gameObject.GetComponent<ChangeLabel>().UpdateText();
        }
	}

	public void Btn_2(UIToggle obj)
	{
		if(!obj.value)
		{
			return;
		}

        IsKillNum.text = "战斗记录";
		FriendList = Hero.playerData.FriendInfo.FriendList_Fans;
		FriendInfo="Fans";
        Friend();

        UIlabel1.text = "战斗记录";
        UILabel2.text = "在线状态";
        if (IsKillNum.gameObject.GetComponent<ChangeLabel>() != null)
        {
            IsKillNum.gameObject.GetComponent<ChangeLabel>().UpdateText();
        }

        if (UILabel2.gameObject.GetComponent<ChangeLabel>() != null)
        {
            UILabel2.gameObject.GetComponent<ChangeLabel>().UpdateText();
        }

        if (UIlabel1.gameObject.GetComponent<ChangeLabel>() != null)
        {
            UIlabel1.gameObject.GetComponent<ChangeLabel>().UpdateText();
        }
	}

	public void Btn_3(UIToggle obj)
	{
		if(!obj.value)
		{
			return;
		}

        IsKillNum.text = "击败我次数";
        if (IsKillNum.gameObject.GetComponent<ChangeLabel>() != null)
        {
            IsKillNum.gameObject.GetComponent<ChangeLabel>().UpdateText();
        }
		FriendList = Hero.playerData.FriendInfo.FriendList_Attack;
		FriendInfo="Attack";
        Friend();
	}

	public void Btn_4(UIToggle obj)
	{
		if(!obj.value)
		{
			return;
		}
		// The blocked list clears both column headers instead of setting them.
		FriendList = Hero.playerData.FriendInfo.FriendList_Bad;
		FriendInfo="Bad";
        Friend();

        UIlabel1.text = string.Empty;
        UILabel2.text = string.Empty;

        if (UILabel2.gameObject.GetComponent<ChangeLabel>() != null)
        {
            UILabel2.gameObject.GetComponent<ChangeLabel>().UpdateText();
        }

        if (UIlabel1.gameObject.GetComponent<ChangeLabel>() != null)
        {
            UIlabel1.gameObject.GetComponent<ChangeLabel>().UpdateText();
        }
	}
}
