/*
 * Shows the player's own profile screen. It fills labels from MiteVia.Hero.playerData and switches
 * among four tab pages through the toggle callbacks Btn_1 to Btn_4, each of which refreshes its
 * own page. Battle records, photos and messages are built as grids of prefab instances under their
 * parent objects. The stored voice message is a JSON byte array of compressed JSON float samples;
 * it is decoded once to show its length and again to play it. When the screen is destroyed, a
 * non-empty signature is sent to the server.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Net.Sockets;
using System.IO;
using Newtonsoft.Json;
using Common;
using SampleClassLibrary;
using Stores;

public class UI_PlayerMain : MonoBehaviour
{
    /// <summary>
    /// Index into PhotoList of the photo that UpdateNowPhoto shows and DelPhoto removes; -1 means
    /// none is selected, and this class never assigns it.
    /// </summary>
    public static int NowPhotoIndex = -1;
    /// <summary>
    /// Index that YesDel sends as the message to remove; it starts at -1 and this class never
    /// assigns it.
    /// </summary>
    public static int MessageIndex = -1;
    public GameObject IsDel;
    public GameObject PlayerMain;
    public GameObject Battle;
    public UILabel Money;
    public UILabel Rmb;
    public UILabel GameNum;
    public UILabel BodySize;
    public UILabel FirstNum;
    public UILabel KillNum;
    public UILabel Name;
    public UILabel Underwrite;
    public GameObject BattleSaveGrid;
    public GameObject BattleSaveItem;
    public GameObject Panel;
    public UIInput SignName;

    /// <summary>
    /// UpdateUI hides both markers and then activates only Sex[data.Sex], so data.Sex must be 0 or
    /// 1.
    /// </summary>
    public GameObject[] Sex = new GameObject[2];
    public GameObject HeadPhoto;

    public GameObject PhotoGrid;
    public UILabel PhotoNum;
    public GameObject PhotoTextrue;

    public GameObject MessageGrid;
    public SpringPanel PanelMessage;

    public UILabel Audlabel;
    public GameObject SetTalk;
    public GameObject HaveMessage;
    public GameObject MessageSub;
    public GameObject MessageItem;
    public GameObject AddMessage;
    public GameObject Grid;
    public UILabel LikeNum;
    public UI_PlayTalk PlayTalk;
    public GameObject InAddPhoto;

    //参数列表
    public List<GameObject> ToggleList = new List<GameObject>();

    /// <summary>
    /// Blocks UI_PlayerShow movement while this screen is open (Close lifts the block again), then
    /// fills the profile and may start the guide.
    /// </summary>
    private void Start()
    {
        UI_PlayerShow.IsCanMove = false;

        UpdateUI();
        OpenJackaroo();
    }

    /// <summary>
    /// Step number passed to GameGlobal.Jackaroo; it is incremented after each call, so a second
    /// call in the same screen passes 2.
    /// </summary>
    public int JackarooIndex = 1;
    public void OpenJackaroo()
    {
        // PlayerPrefs.GetString returns an empty string for a missing key, so this runs whenever
        // no value is stored under "UI_PlayerMain" plus this player's id; the key is not written
        // here.
        if (PlayerPrefs.GetString("UI_PlayerMain" + MiteVia.Hero.playerData._id) == string.Empty)
        {
            GameGlobal.JackarooStr = "UI_PlayerMain";
            GameGlobal.Jackaroo("UI_PlayerMain", JackarooIndex);
            JackarooIndex++;
        }
    }

    public void CurInAddPhoto()
    {
        InAddPhoto.SetActive(true);
    }

    public void CloseAddPhoto()
    {
        InAddPhoto.SetActive(false);
    }

    /// <summary>
    /// Unity defers Destroy to the end of the frame, so the line after it still runs, and OnDestroy
    /// later sends the signature.
    /// </summary>
    public void Close()
    {
        GameObject.Destroy(this.gameObject);
        UI_PlayerShow.IsCanMove = true;
    }

    public void OpenLikeList()
    {
        // 喜欢大厅
        GameGlobal.FriendList_Like = MiteVia.Hero.playerData.FriendInfo.FriendList_Like;
        // Camera depth 18 draws the like list above cameras with lower depth; turning the UICamera
        // off and on again makes its disable and enable handlers run once more.
        GameObject LikeList = Instantiate(Resources.Load(GameGlobal.GameUIPath + "UI_LikeList")) as GameObject;
        LikeList.GetComponent<UI_LikeList>().Camera.GetComponent<Camera>().depth = 18;

        LikeList.GetComponent<UI_LikeList>().Camera.GetComponent<UICamera>().enabled = false;
        LikeList.GetComponent<UI_LikeList>().Camera.GetComponent<UICamera>().enabled = true;

        LikeList.GetComponent<UI_LikeList>().UpdateLikeList();
    }

    public void OpenAddMessage()
    {
        MessageSub.SetActive(false);
        MessageItem.SetActive(false);
        AddMessage.SetActive(true);
    }

    /// <summary>
    /// 更新UI
    /// </summary>
    public void UpdateUI()
    {
        // Money[0] goes to the Money label and Money[1] to the Rmb label.
        MiteVia.PlayerData data = MiteVia.Hero.playerData;
        Money.text = data.Money[0].ToString();
        Rmb.text = data.Money[1].ToString();
        LikeNum.text = MiteVia.Hero.playerData.FriendInfo.FriendList_Like.Count.ToString();
        Sex[0].SetActive(false);
        Sex[1].SetActive(false);
        Sex[data.Sex].SetActive(true);

        Name.text = MiteVia.Hero.playerData.PlayerName;

        // The label is only overwritten when a signature exists, so an empty signature leaves the
        // input's current text.
        if (MiteVia.Hero.playerData.SignName.ToString() != string.Empty)
            SignName.label.text = MiteVia.Hero.playerData.SignName.ToString();


        String photoStr = MiteVia.Hero.playerData.HeadPhoto;
        if (photoStr != string.Empty)
        {
            // A "###" prefix marks an icon name: the rest after the first three characters goes to
            // SetItemIcon, and any other value is turned into a texture by GetTexture2D.
            if (photoStr.Substring(0, 3) == "###")
            {
                GameGlobal.SetItemIcon(HeadPhoto, photoStr.Remove(0, 3));
            }
            else
            {
                HeadPhoto.GetComponent<UITexture>().mainTexture = GameGlobal.GetTexture2D(photoStr);
            }
        }


        // Each counter is read as a string from AchievementNum, and a missing key shows "0".
        if (MiteVia.Hero.playerData.AchievementInfo.AchievementNum.ContainsKey("BattleNum"))
            GameNum.text = MiteVia.Hero.playerData.AchievementInfo.AchievementNum["BattleNum"];
        else
            GameNum.text = "0";

        if (MiteVia.Hero.playerData.AchievementInfo.AchievementNum.ContainsKey("TheBigestBodySize"))
            BodySize.text = MiteVia.Hero.playerData.AchievementInfo.AchievementNum["TheBigestBodySize"];
        else
            BodySize.text = "0";

        if (MiteVia.Hero.playerData.AchievementInfo.AchievementNum.ContainsKey("MVP_Num"))
            FirstNum.text = MiteVia.Hero.playerData.AchievementInfo.AchievementNum["MVP_Num"];
        else
            FirstNum.text = "0";

        if (MiteVia.Hero.playerData.AchievementInfo.AchievementNum.ContainsKey("KillNum"))
            KillNum.text = MiteVia.Hero.playerData.AchievementInfo.AchievementNum["KillNum"];
        else
            KillNum.text = "0";

        // Keeps the city screen's head photo in step when a UI_City is present in the scene.
        UI_City _UI_City = GameObject.FindObjectOfType<UI_City>();
        if (_UI_City != null)
        {
            _UI_City.UpdateHeadPhoto();
        }


        // Without a voice message the duration label keeps its previous text.
        if (MiteVia.Hero.playerData.TalkStr == string.Empty)
            return;

        // Decoding chain: TalkStr is parsed as a JSON byte array, decompressed to a string, and
        // parsed again as float samples.
        byte[] bytes = JsonConvert.DeserializeObject<byte[]>(MiteVia.Hero.playerData.TalkStr);
        string str = CompressHelper.DecompressString(bytes);
        float[] array = JsonConvert.DeserializeObject<float[]>(str);

        // The clip is mono at GameCtrl.SamplingRate and is never filled; only its length is used,
        // which is samples divided by rate. For example, 80000 samples at 16000 Hz give 5 seconds,
        // and the fraction is truncated.
        AudioClip _clip = AudioClip.Create("a", array.Length, 1, GameCtrl.SamplingRate, false);
        Audlabel.text = ((int)_clip.length).ToString();            
    }

    /// <summary>
    /// 更新对局战报
    /// </summary>
    public void UpdateBattleFinish()
    {
        // Old rows are cleared first, then one row is added per BattleSaveDataList entry, with its
        // list position as Index.
        NGUITools.DestroyChildren(BattleSaveGrid.transform);


        for (int i = 0; i < MiteVia.Hero.playerData.battleData.BattleSaveDataList.Count; i++)
        {

            GameObject gridItem = NGUITools.AddChild(BattleSaveGrid, BattleSaveItem);
            gridItem.GetComponent<UI_BattleSaveItem>().Index = i;
            gridItem.GetComponent<UI_BattleSaveItem>().UpdateItem();
            gridItem.GetComponent<UI_BattleSaveItem>().IsHero = true;
        }
        // repositionNow asks the UIGrid to lay out the new children on its next update.
        BattleSaveGrid.GetComponent<UIGrid>().repositionNow = true;

    }

    /// <summary>
    /// 更新记忆
    /// </summary>
    public void UpdatePhoto()
    {
        // Resets the counter until UpdateNowPhoto writes the current position.
        PhotoNum.text = "0 / 0" ;

        // The prefab is loaded once and reused for every row.
        GameObject photoItem = Resources.Load(GameGlobal.GameUIPath + "UI_PhotoItem") as GameObject;

        NGUITools.DestroyChildren(PhotoGrid.transform);
        for (int i = 0; i < MiteVia.Hero.playerData.PhotoList.Count; i++)
        {
            GameObject gridItem = NGUITools.AddChild(PhotoGrid, photoItem);
            gridItem.GetComponent<UI_PhotoItem>().Index = i;
            gridItem.GetComponent<UI_PhotoItem>().UpdateItem();

        }
        PhotoGrid.GetComponent<UIGrid>().repositionNow = true;
    }

    public void UpdateNowPhoto()
    {
        // Returns when no photo is selected or the index is past the end of the list, which can
        // happen once the list has shrunk; the label and texture are then left unchanged.
        if (NowPhotoIndex == -1 || NowPhotoIndex >= MiteVia.Hero.playerData.PhotoList.Count)
            return;

        MiteVia.PhotoData curPhoto = MiteVia.Hero.playerData.PhotoList[NowPhotoIndex];


        // The display is 1-based, so index 0 of three photos shows "1 / 3".
        PhotoNum.text = (NowPhotoIndex + 1) +" / " +MiteVia.Hero.playerData.PhotoList.Count;
        PhotoTextrue.GetComponent<UITexture>().mainTexture = GameGlobal.GetTexture2D(curPhoto.PhotoStr);
    }
    
    /// <summary>
    /// UIToggle calls this when a toggle turns both on and off, and only the on call proceeds.
    /// ToggleList must hold at least four pages, ordered like the tabs.
    /// </summary>
    public void Btn_1(UIToggle Obj)
    {
        if (!Obj.value)
        {
            return;
        }
        foreach (GameObject item in ToggleList)
        {
            item.SetActive(false);
        }
        ToggleList[0].SetActive(true);

        UpdateUI();
    }

    public void Btn_2(UIToggle Obj)
    {
        if (!Obj.value)
        {
            return;
        }
        foreach (GameObject item in ToggleList)
        {
            item.SetActive(false);
        }
        ToggleList[1].SetActive(true);
        UpdatePhoto();
    }

    public void Btn_3(UIToggle Obj)
    {
        if (!Obj.value)
        {
            return;
        }
        foreach (GameObject item in ToggleList)
        {
            item.SetActive(false);
        }
        ToggleList[2].SetActive(true);

        UpdateBattleFinish();
        // Setting the SpringPanel target to zero scrolls the battle list back to its start.
        Panel.GetComponent<SpringPanel>().target = new UnityEngine.Vector3(0, 0, 0);
    }

    public void Btn_4(UIToggle Obj)
    {
        if (!Obj.value)
        {
            return;
        }
        foreach (GameObject item in ToggleList)
        {
            item.SetActive(false);
        }
        ToggleList[3].SetActive(true);

        UpdateMessage();
    }


    public void BrowseImage()
    {
        // Nothing happens when no PhotoManager exists in the scene.
        PhotoManager _PhotoManager = GameObject.FindObjectOfType<PhotoManager>();

        if (_PhotoManager == null)
            return;

        _PhotoManager.BrowseImage();

    }
    /// <summary>
    /// Any non-empty SignName input is sent whenever the screen is destroyed, whether or not it
    /// changed.
    /// </summary>
    public void OnDestroy()
    {
        //签名不为空时发送请求，更新数据
        if (SignName.value == string.Empty)
            return;

        MiteVia.PK_Set_SignName_MiteVia_CMD cmd = new MiteVia.PK_Set_SignName_MiteVia_CMD();
        cmd.SignName = SignName.value;
        Global.Send(cmd, true);
    }
    //播放留言音频
    public void PlayTalkSound()
    {
        if (MiteVia.Hero.playerData.TalkStr == string.Empty)
            return;

        // Same decoding as in UpdateUI, but here the samples are written into the clip so it can
        // play.
        byte[] bytes = JsonConvert.DeserializeObject<byte[]>(MiteVia.Hero.playerData.TalkStr);
        string str = CompressHelper.DecompressString(bytes);
        float[] array = JsonConvert.DeserializeObject<float[]>(str);

        AudioClip clip = AudioClip.Create("a", array.Length, 1, GameCtrl.SamplingRate, false);
        clip.SetData(array, 0);

        AudioSource track = GameGlobal.PlayClipAtPoint(clip, 1);
        // Scene music is muted while the clip plays, and BreakSound restores it.
        GameGlobal.ScenesAudioSound.mute = true;

        // Invoke counts scaled time, so the clip length is multiplied by timeScale to end near the
        // real end of the clip. For example, a 4 s clip at timeScale 0.5 waits 2 scaled seconds,
        // which is 4 real seconds. The 0.01 floor keeps the delay positive when the game is
        // paused.
        Invoke("BreakSound", clip.length * (Time.timeScale >= 0.01f ? Time.timeScale : 0.01f));
    }

    public void BreakSound()
    {
        // Restores the mute state from the GameGlobal.Music setting rather than always unmuting.
        GameGlobal.ScenesAudioSound.mute = !GameGlobal.Music;
    }

    /// <summary>
    /// 更新所有留言
    /// </summary>
    public void UpdaterAllMessage()
    {

        // Clears all old rows and loads the four row prefabs once for the whole rebuild.
        NGUITools.DestroyChildren(MessageGrid.transform);
        HaveMessage.SetActive(false);
        GameObject item1 = Resources.Load(GameGlobal.GameUIPath + "UI_MessageItem1") as GameObject;
        GameObject item2 = Resources.Load(GameGlobal.GameUIPath + "UI_MessageItem2") as GameObject;
        GameObject item3 = Resources.Load(GameGlobal.GameUIPath + "UI_MessageItem3") as GameObject;
        GameObject item4 = Resources.Load(GameGlobal.GameUIPath + "UI_MessageItem4") as GameObject;

        bool haveData = false;

        // Replaces the entry whose _id matches the hero with the hero's current data, or appends
        // it, so the hero appears once in the list.
        for (int i = 0; i < GameGlobal.MessageDateList.Count; i++)
        {
            if (GameGlobal.MessageDateList[i]._id == MiteVia.Hero.playerData._id)
            {
                GameGlobal.MessageDateList[i] = MiteVia.Hero.playerData;
                haveData = true;
                break;
            }
        }

        if (!haveData)
            GameGlobal.MessageDateList.Add(MiteVia.Hero.playerData);


        // Adds one row per message of every player in the list, where j is the player index and i
        // the message index. The prefab depends on content: item4 for none, item2 for photos only,
        // item3 for likes or sub-messages without photos, item1 for both.
        for (int j = 0; j < GameGlobal.MessageDateList.Count; j++)
        {
            for (int i = 0; i < GameGlobal.MessageDateList[j].MessageList.Count; i++)
            {
                MiteVia.MessageData message = GameGlobal.MessageDateList[j].MessageList[i];

                HaveMessage.SetActive(false);
                // 留言没有照片也没有点赞
                if (message.LikeList.Count == 0 && message.MessageSubList.Count == 0 && message.PhotoDataList.Count == 0)
                {
                    GameObject gridItem = NGUITools.AddChild(MessageGrid, item4);
                    gridItem.GetComponent<UI_MessageItem>().IsHero = true;
                    gridItem.GetComponent<UI_MessageItem>().Index = i;
                    gridItem.GetComponent<UI_MessageItem>().PlayerDataListIndex = j;
                    gridItem.GetComponent<UI_MessageItem>().UpdateUI();
                    TimeSpan timeSpan = DateTime.Now.Subtract(GameGlobal.MessageDateList[j].MessageList[i].BornTime);

                    // The row name holds the minutes elapsed since BornTime; a message 90.5
                    // minutes old is named "90.5".
                    gridItem.name = timeSpan.TotalMinutes.ToString();
                }
                // 有留言没有点赞有照片
                else if (message.LikeList.Count == 0 && message.MessageSubList.Count == 0 && message.PhotoDataList.Count != 0)
                {
                    GameObject gridItem = NGUITools.AddChild(MessageGrid, item2);
                    gridItem.GetComponent<UI_MessageItem>().IsHero = true;
                    gridItem.GetComponent<UI_MessageItem>().Index = i;
                    gridItem.GetComponent<UI_MessageItem>().PlayerDataListIndex = j;
                    gridItem.GetComponent<UI_MessageItem>().UpdatePhotoGrid();
                    gridItem.GetComponent<UI_MessageItem>().UpdateUI();
                    TimeSpan timeSpan = DateTime.Now.Subtract(GameGlobal.MessageDateList[j].MessageList[i].BornTime);
                    gridItem.name = timeSpan.TotalMinutes.ToString();


                }
                // 有留言有点赞没有照片
                else if ((message.LikeList.Count != 0 || message.MessageSubList.Count != 0) && message.PhotoDataList.Count == 0)
                {
                    GameObject gridItem = NGUITools.AddChild(MessageGrid, item3);
                    gridItem.GetComponent<UI_MessageItem>().IsHero = true;
                    gridItem.GetComponent<UI_MessageItem>().Index = i;
                    gridItem.GetComponent<UI_MessageItem>().PlayerDataListIndex = j;
                    gridItem.GetComponent<UI_MessageItem>().UpdateLike();
                    gridItem.GetComponent<UI_MessageItem>().UpdateUI();
                    TimeSpan timeSpan = DateTime.Now.Subtract(GameGlobal.MessageDateList[j].MessageList[i].BornTime);
                    gridItem.name = timeSpan.TotalMinutes.ToString();
                }
                else
                {
                    GameObject gridItem = NGUITools.AddChild(MessageGrid, item1);
                    gridItem.GetComponent<UI_MessageItem>().IsHero = true;
                    gridItem.GetComponent<UI_MessageItem>().Index = i;
                    gridItem.GetComponent<UI_MessageItem>().PlayerDataListIndex = j;
                    gridItem.GetComponent<UI_MessageItem>().UpdatePhotoGrid();
                    gridItem.GetComponent<UI_MessageItem>().UpdateUI();
                    gridItem.GetComponent<UI_MessageItem>().UpdateLike();
                    TimeSpan timeSpan = DateTime.Now.Subtract(GameGlobal.MessageDateList[j].MessageList[i].BornTime);
                    gridItem.name = timeSpan.TotalMinutes.ToString();
                }
            }
        }


        // After all rows exist, the sub-message panel is refreshed, the table is laid out and the
        // scroll position is reset.
        MessageSub.GetComponent<UI_MessageSub>().UpdateSub();
        MessageGrid.GetComponent<UITable>().repositionNow = true;
        PanelMessage.target = new Vector3(0, 0, 0);
    }

    /// <summary>
    /// 更新留言
    /// </summary>
    public void UpdateMessage()
    {
        // UpdaterAllMessage, called at the end of this method, sets this back to false in the same
        // call.
        HaveMessage.SetActive(true);

        // Recreates the list, then requests info for the hero and for each FriendList_Good entry
        // with IsShow false. The rebuild below runs straight after the sends, using whatever the
        // list holds at that moment.
        GameGlobal.MessageDateList = new List<MiteVia.PlayerData>();
        MiteVia.PK_GetOtherPlayerInfo_MiteVia_CMD cmd = new MiteVia.PK_GetOtherPlayerInfo_MiteVia_CMD();
        cmd.OtherUserID = MiteVia.Hero.playerData._id;
        cmd.IsShow = false;
        Global.Send(cmd, true);

        foreach (MiteVia.FriendData item in MiteVia.Hero.playerData.FriendInfo.FriendList_Good.Values)
        {
            MiteVia.PK_GetOtherPlayerInfo_MiteVia_CMD friendCmd = new MiteVia.PK_GetOtherPlayerInfo_MiteVia_CMD();
            friendCmd.OtherUserID = item.UserID;
            friendCmd.IsShow = false;
            Global.Send(friendCmd, true);
        }

        UpdaterAllMessage();
    }


    public void DelPhoto()
    {
        // Asks the server to remove the photo at NowPhotoIndex and clears the displayed texture
        // locally.
        MiteVia.PK_Photo_Remove_MiteVia_CMD cmd = new MiteVia.PK_Photo_Remove_MiteVia_CMD();
        cmd.PhotoIndex = NowPhotoIndex;
        Global.Send(cmd, true);

        PhotoTextrue.GetComponent<UITexture>().mainTexture = null;
    }

    public void OpenSetTalk()
    {
        SetTalk.SetActive(true);
    }

    public void CloseSetTalk()
    {

        // PlayTalk's recording state is reset only when a GameCtrl exists in the scene, but the
        // panel is hidden in either case.
        GameCtrl _GameCtrl = GameObject.FindObjectOfType<GameCtrl>();
        if (_GameCtrl != null)
        {
            PlayTalk.TalkStr = string.Empty;
            PlayTalk.EndLabel.text = "点击开始";
            PlayTalk.button = true;
            PlayTalk.TimeFl = 0;
            PlayTalk.Recording = UI_PlayTalk.Talk.None;
        }
        SetTalk.SetActive(false);
    }

    public void YesDel(int Index)
    {
        // Sends MessageIndex as the index to remove and hides the confirmation panel.
        MiteVia.PK_Message_Remove_MiteVia_CMD cmd = new MiteVia.PK_Message_Remove_MiteVia_CMD();
        cmd.RemoveIndex = MessageIndex;
        Global.Send(cmd, true);
        IsDel.SetActive(false);
    }

    public void NoDel()
    {
        IsDel.SetActive(false);
    }

    public void OPenDelUI()
    {
        IsDel.SetActive(true);
    }
    

}

/// <summary>
/// Plain holder of an id, a shop index and two GameObject references, with no behaviour of its own.
/// </summary>
public class UI_CityPlayer
{
    public int Id;
    public GameObject CityPlayer;
    public int ShopIndex;
    public GameObject BagPlayer;
}
