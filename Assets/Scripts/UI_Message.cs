/*
 * Drives a chat panel that filters and sends messages by channel. UpdateMessage reads the popup
 * label's text to pick a channel. It hides every item in AllList, measures the chosen channel's
 * labels to pick the scroll pivot, and then activates that channel's items. SenMessage builds a
 * PK_FPS_Global_CMD for the chosen channel and passes it to WebSocketClient. For private and team
 * messages it also adds an echo item to the lists of UI_Message panels found in the scene and has
 * each of them refresh. Tween slides the panel in and out and sets UI_PlayerShow.MessageCanMove.
 */
using UnityEngine;
using System;
using System.Collections.Generic; 
using MiteVia;
using System.Net.Sockets;//提供TcpClient类 
using System.IO;//提供NetworkStream 
using System.Text;//提供Encoding
using System.Threading;//线程
using UnityEngine.UI;

using Common;
using FPS;
using FPS.TDGame;

public class UI_Message :MonoBehaviour {
    /// <summary>
    /// Chooses the city item prefab for private echoes, and makes SenMessage skip this panel when
    /// it echoes team messages.
    /// </summary>
    public bool IsCity = false;
    public List<GameObject> WordList = new List<GameObject>();
    public List<GameObject> TroopsList = new List<GameObject>();
    /// <summary>
    /// UpdateMessage hides only what is in AllList, so an item added to a channel list but not to
    /// this one would stay visible under other channels; SenMessage adds each echo to both lists.
    /// </summary>
    public List<GameObject> AllList = new List<GameObject>();
    public List<GameObject> PersonalList = new List<GameObject>();
    public UITable Message;
    /// <summary>
    /// The text of its UILabel, not a selection index, picks the channel in both UpdateMessage and
    /// SenMessage.
    /// </summary>
    public UIPopupList PopupList;
    /// <summary>
    /// Read through its UIInput value for the emptiness check and through its UILabel text for the
    /// message body.
    /// </summary>
    public GameObject StrText;
    public UIScrollView Scroll;
    public AudioClip audioClip;
    public GameObject BinObj;
    public bool IsOpen = false;
    // Use this for initialization
    void Start () {
        // Applies the popup's current channel filter when the panel starts.
        UpdateMessage();
    }
     
    // Update is called once per frame
    void Update () {

    }

    public void Tween()
    {
        // The TweenPosition is reused across calls and is added only when it is missing.
        TweenPosition tween = this.GetComponent<TweenPosition>();
        if (tween == null)
        {
           tween = this.gameObject.AddComponent<TweenPosition>();
        }

        // The branch reads IsOpen before it is flipped. Starting from false, the first call slides
        // x from 132 to 597 and sets MessageCanMove true, and the second slides it back to 132 and
        // sets it false.
        if (IsOpen)
        {
            tween.from = new Vector3(597, 0, 0);
            tween.to = new Vector3(132, 0, 0);
            tween.worldSpace = false;
            tween.duration = 0.5f;
            // ResetToBeginning rewinds the tween so that Play runs the full 0.5 s from 'from',
            // even after an earlier run has finished.
            tween.ResetToBeginning();
            tween.Play();
            UI_PlayerShow.MessageCanMove = false;
        }
        else
        {
            tween.from = new Vector3(132,0, 0);
            tween.to = new Vector3(597, 0, 0);
            tween.worldSpace = false;
            tween.duration = 0.5f;
            tween.ResetToBeginning();
            tween.Play();
            UI_PlayerShow.MessageCanMove = true;
        }
        IsOpen = !IsOpen;
    }
    public void UpdateMessage()
    {
        switch (PopupList.GetComponent<UILabel>().text)
        {
            case "全部":
                foreach(GameObject Item in  AllList)
                {
                    Item.SetActive(false);
                    Item.GetComponent<UI_PropsMessageItem>().enabled = false;
                }
              
                // Sums the label heights of the channel to compare them with the panel's visible
                // height. For example, three 40-unit labels give 120, which exceeds a 100-unit
                // view, so the content is anchored at the bottom; a total of 80 would anchor it at
                // the top.
                float values = 0f;
                foreach (GameObject Item in this.AllList)
                {
                    values += Item.GetComponent<UILabel>().localSize.y;
                }

                if (values > this.Scroll.GetComponent<UIPanel>().GetViewSize().y)
                {
                    this.Scroll.contentPivot = UIWidget.Pivot.Bottom;
                }
                else
                {
                    this.Scroll.contentPivot = UIWidget.Pivot.Top;
                }

                foreach (GameObject Item in AllList)
                {
                    Item.SetActive(true);
                    Item.GetComponent<UI_PropsMessageItem>().enabled = true;
                }
                break;
            case "私聊":
                foreach (GameObject Item in AllList)
                {
                    Item.SetActive(false);
                    Item.GetComponent<UI_PropsMessageItem>().enabled = false;
                }
              
                 // Reuses the variable declared in the first case, which stays in scope across the
                 // whole switch block.
                 values = 0f;
                foreach (GameObject Item in this.PersonalList)
                {
                    values += Item.GetComponent<UILabel>().localSize.y;
                }

                if (values > this.Scroll.GetComponent<UIPanel>().GetViewSize().y)
                {
                    this.Scroll.contentPivot = UIWidget.Pivot.Bottom;
                }
                else
                {
                    this.Scroll.contentPivot = UIWidget.Pivot.Top;
                }

                foreach (GameObject Item in PersonalList)
                {
                    Item.SetActive(true);
                    Item.GetComponent<UI_PropsMessageItem>().enabled = true;
                }

                // Prefills the input with the "对<name>说:" prefix for the selected player,
                // replacing any text already typed. SenMessage later requires this exact prefix in
                // the text and strips it.
                if (GameGlobal.MessageName != string.Empty)
                {
                    StrText.GetComponent<UIInput>().text = "对" + GameGlobal.MessageName + "说:";
                }
                break;
            case "世界":
                foreach (GameObject Item in AllList)
                {
                    Item.SetActive(false);
                    Item.GetComponent<UI_PropsMessageItem>().enabled = false;
                }
              
                 values = 0f;
                foreach (GameObject Item in this.WordList)
                {
                    values += Item.GetComponent<UILabel>().localSize.y;
                }

                if (values > this.Scroll.GetComponent<UIPanel>().GetViewSize().y)
                {
                    this.Scroll.contentPivot = UIWidget.Pivot.Bottom;
                }
                else
                {
                    this.Scroll.contentPivot = UIWidget.Pivot.Top;
                }

                foreach (GameObject Item in WordList)
                {
                    Item.SetActive(true);
                    Item.GetComponent<UI_PropsMessageItem>().enabled = true;
                }
                break;
            case "队伍":
                foreach (GameObject Item in AllList)
                {
                    Item.SetActive(false);
                    Item.GetComponent<UI_PropsMessageItem>().enabled = false;
                }
                // Troop items are activated before the WordList pass deactivates word items. The
                // later loop activates troop items again, so an item in both lists ends up
                // visible.
                foreach (GameObject Item in TroopsList)
                {
                    Item.SetActive(true);
                    Item.GetComponent<UI_PropsMessageItem>().enabled = true;
                }
                foreach (GameObject Item in WordList)
                {
                    Item.GetComponent<UI_PropsMessageItem>().enabled = false;

                    Item.SetActive(false);
                }
                 values = 0f;
                foreach (GameObject Item in this.TroopsList)
                {
                    values += Item.GetComponent<UILabel>().localSize.y;
                }

                if (values > this.Scroll.GetComponent<UIPanel>().GetViewSize().y)
                {
                    this.Scroll.contentPivot = UIWidget.Pivot.Bottom;
                }
                else
                {
                    this.Scroll.contentPivot = UIWidget.Pivot.Top;
                }
                foreach (GameObject Item in TroopsList)
                {
                    Item.SetActive(true);
                    Item.GetComponent<UI_PropsMessageItem>().enabled = true;
                }
                break;
            default:break;
        }
            // Runs for every case, including a label that matches no case: it requests a table
            // reposition, plays the clip if sound is on, and resets the scroll. SenMessage
            // refreshes each panel after an echo, so the clip plays once per refreshed panel.
            Message.repositionNow = true;
        if (GameGlobal.Sound)
            GameGlobal.PlayClipAtPoint(audioClip, 1.0f);
        Scroll.ResetPosition();
    }
    public void SenMessage()
    {
        // Checks the UIInput value, while the body sent below is read from the UILabel text.
        if (StrText.GetComponent<UIInput>().value == string.Empty)
        {
            GameGlobal.BuyCur("聊天内容为空，不能发送",0.5f);
            return;
        }
        switch (PopupList.GetComponent<UILabel>().text)
        {
            // Both labels send to the World room, and no local item is added for them.
            case "全部":
            case "世界":
                PK_FPS_Global_CMD worldCmd = new PK_FPS_Global_CMD();
                worldCmd.data["Event"] = ClientNoticeType.ServerTalk.ToString();
                worldCmd.data["UserID"] = Hero.playerData._id.ToString();
                worldCmd.data["MessageStr"] = StrText.GetComponent<UILabel>().text;
                worldCmd.data["Name"] = Hero.playerData.PlayerName.ToString();
                worldCmd.data["Type"] = RoomType.World.ToString();

                WebSocketClient.Send(worldCmd);
                break;
            case "私聊":
                string StrMessage = StrText.GetComponent<UILabel>().text;
                // The private prefix written by UpdateMessage must still be in the text; without
                // it, the send is refused.
                int index = StrMessage.IndexOf("对" + GameGlobal.MessageName + "说:");
                if (index == -1)
                {
                    GameGlobal.BuyCur("请选择要私聊的玩家", 0.5f);
                    return;
                }
                // Replace removes every occurrence of the prefix, not only the leading one. With
                // MessageName "Tom", "对Tom说:hi" becomes "hi", while "对Tom说:" alone becomes empty
                // and is refused below.
                StrMessage = StrMessage.Replace("对" + GameGlobal.MessageName + "说:",string.Empty);
                if (StrMessage == string.Empty)
                {
                    GameGlobal.BuyCur("聊天内容为空，不能发送", 0.5f);
                    return;
                }
                PK_FPS_Global_CMD personalCmd = new PK_FPS_Global_CMD();
                personalCmd.data["Event"] = ClientNoticeType.ServerTalk.ToString();
                personalCmd.data["UserID"] = Hero.playerData._id.ToString();
                personalCmd.data["MessageStr"] = StrMessage;
                personalCmd.data["Name"] = Hero.playerData.PlayerName.ToString();
                personalCmd.data["Type"] = RoomType.Personal.ToString();
                // Only private messages carry TriggerUserID, taken from GameGlobal.MessageUserID.
                personalCmd.data["TriggerUserID"] = GameGlobal.MessageUserID.ToString();
                WebSocketClient.Send(personalCmd);

                // Echoes the sent text into each UI_Message found in the scene, city and non-city
                // alike. Each panel gets its own prefab and lists, and then its filter is
                // refreshed.
                UI_Message[] UI_MessageList = FindObjectsOfType<UI_Message>();
                foreach (UI_Message Item in UI_MessageList)
                {
                    GameObject newItem = null;
                    if (Item.IsCity)
                    {
                        newItem = NGUITools.AddChild(Item.Message.gameObject, Resources.Load(GameGlobal.GameUIPath + "UI_PropsMessageCityItem") as GameObject);
                    }
                    else
                    {
                        newItem = NGUITools.AddChild(Item.Message.gameObject, Resources.Load(GameGlobal.GameUIPath + "UI_PropsMessageItem") as GameObject);
                    }
                    
                    // The new item is pointed at the Scroll and Message of the panel that receives it.
                    newItem.GetComponent<UI_PropsMessageItem>().Scroll = Item.Scroll;
                    newItem.GetComponent<UI_PropsMessageItem>().Message = Item.Message;
                    newItem.GetComponent<UI_PropsMessageItem>().MessageStr.text = "[fd816cff][私聊] [91e8f6ff] 你对" + GameGlobal.MessageName + "说:" + StrMessage;
                    Item.PersonalList.Add(newItem);
                    Item.AllList.Add(newItem);
            
                    Item.UpdateMessage();
                }
                UpdateMessage();
                Message.repositionNow = true;
                Scroll.ResetPosition();
                // Returns instead of breaking, so the clearing at the end is skipped and the
                // prefix and text stay in the input.
                return;
            // This label ends with a space, so it differs from the next case; it only shows the
            // no-team notice and sends nothing.
            case "队伍 ":
                GameGlobal.BuyCur("您没有加入任何队伍", 0.5f);
                break;
            case "队伍": 
                // In a City room the team channel only shows the notice. Elsewhere the message
                // goes out as a CityMessage event through SendByte, with no Type field.
                if (GameGlobal.roomtype == RoomType.City)
                {
                    GameGlobal.BuyCur("您没有加入任何队伍", 0.5f);
                }
                else
                {
                    PK_FPS_Global_CMD teamCmd = new PK_FPS_Global_CMD();
                    teamCmd.data["Event"] = ClientNoticeType.CityMessage.ToString();
                    teamCmd.data["UserID"] = Hero.playerData._id.ToString() ;
                    teamCmd.data["MessageStr"] = StrText.GetComponent<UILabel>().text;
                    teamCmd.data["Name"] = Hero.playerData.PlayerName.ToString();

                    WebSocketClient.SendByte(teamCmd);

                    // Team echoes go only to non-city panels, into their TroopsList and AllList.
                    UI_Message[] UI_MessageList2 = FindObjectsOfType<UI_Message>();
                    foreach (UI_Message Item in UI_MessageList2)
                    {
                        if (Item.IsCity)
                        {
                            continue;
                        }
                        GameObject newItem = NGUITools.AddChild(Item.Message.gameObject, Resources.Load(GameGlobal.GameUIPath + "UI_PropsMessageItem") as GameObject);
                        newItem.GetComponent<UI_PropsMessageItem>().Scroll = Item.Scroll;
                        newItem.GetComponent<UI_PropsMessageItem>().Message = Item.Message;
                        newItem.GetComponent<UI_PropsMessageItem>().MessageStr.text = "[8ff078ff][队伍] [91e8f6ff]" + Hero.playerData.PlayerName.ToString() + ":" + StrText.GetComponent<UILabel>().text;
                        Item.TroopsList.Add(newItem);
                        Item.AllList.Add(newItem);
                      
                        Item.UpdateMessage();
                    }
                    Message.repositionNow = true;
                }
                break;
            default:break;
        }
        // Clears both the UIInput value and the UILabel text, because the check and the body read
        // different properties; the world, team and unmatched cases reach this point.
        StrText.GetComponent<UIInput>().value = string.Empty;
        StrText.GetComponent<UILabel>().text = string.Empty;
        Scroll.ResetPosition();
    }
}
