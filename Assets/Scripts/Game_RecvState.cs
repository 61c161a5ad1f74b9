/*
 * Handles packets sent by the server to the game client. RegRecvFuncs binds each EServerOrder code
 * to a static handler in PackTool.recvFunc, and OnRecvPacket hands every incoming packet to that
 * table. A handler can only run after RegRecvFuncs has registered it. Each handler parses the
 * packet's JsonStr with Newtonsoft.Json into its PK_ type, changes shared state in Hero.playerData
 * or GameGlobal, then looks up open UI components with FindObjectOfType and refreshes the ones it
 * finds. Several handlers send a PK_GetOtherPlayerInfo_MiteVia_CMD request with IsShow true, and
 * the server's reply comes back through GetOtherPlayerInfo_MiteVia_CMD.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using Newtonsoft.Json;
using MiteVia;
using UnityEngine;

public class Game_RecvState
{
    static Dictionary<string, int> Bag_FontList;
    static Dictionary<string, int> Bag_SizeList;
    static Dictionary<string, int> Bag_MaxCharList;
    static Dictionary<string, int> Bag_NumberList;


    /// <summary>
    /// Registers the handlers below against their EServerOrder codes, cast to short for
    /// RegRecvFunc. A handler left out of this list is never reached through OnRecvPacket. Some
    /// code names differ from their handler names: PhotoAdd goes to Photo_Add_MiteVia_CMD,
    /// MessageAdd to Message_Add_MiteVia_CMD, and ErrorID_CMD to Error_CMD.
    /// </summary>
    public static void RegRecvFuncs()
    {
        Common.PackTool.recvFunc.RegRecvFunc((short)EServerOrder.Reg_MiteVia_ACK, Reg_MiteVia_ACK);
        Common.PackTool.recvFunc.RegRecvFunc((short)EServerOrder.Login_MiteVia_ACK, Login_MiteVia_ACK);
        Common.PackTool.recvFunc.RegRecvFunc((short)EServerOrder.SignWrite_MiteVia_CMD, SignWrite_MiteVia_CMD);
        Common.PackTool.recvFunc.RegRecvFunc((short)EServerOrder.Buy_MiteVia_ACK, Buy_MiteVia_ACK);
        Common.PackTool.recvFunc.RegRecvFunc((short)EServerOrder.ItemGive_MiteVia_CMD, ItemGive_MiteVia_CMD);
        Common.PackTool.recvFunc.RegRecvFunc((short)EServerOrder.ItemLose_MiteVia_CMD, ItemLose_MiteVia_CMD);
        Common.PackTool.recvFunc.RegRecvFunc((short)EServerOrder.MoneyChange_MiteVia_CMD, MoneyChange_MiteVia_CMD);
        Common.PackTool.recvFunc.RegRecvFunc((short)EServerOrder.Error_MiteVia_CMD, Error_MiteVia_CMD);
        Common.PackTool.recvFunc.RegRecvFunc((short)EServerOrder.ErrorID_CMD, Error_CMD);
        Common.PackTool.recvFunc.RegRecvFunc((short)EServerOrder.GivePlayer_MiteVia_CMD, GivePlayer_MiteVia_CMD);
        Common.PackTool.recvFunc.RegRecvFunc((short)EServerOrder.EditMachine_MiteVia_CMD, EditMachine_MiteVia_CMD);
        Common.PackTool.recvFunc.RegRecvFunc((short)EServerOrder.EditQuickSkill_MiteVia_CMD, EditQuickSkill_MiteVia_CMD);
        Common.PackTool.recvFunc.RegRecvFunc((short)EServerOrder.MachineLevelUp_MiteVia_CMD, MachineLevelUp_MiteVia_CMD);
        Common.PackTool.recvFunc.RegRecvFunc((short)EServerOrder.Friend_Select_MiteVia_CMD, Friend_Select_MiteVia_CMD);
        Common.PackTool.recvFunc.RegRecvFunc((short)EServerOrder.GetOtherPlayerInfo_MiteVia_CMD, GetOtherPlayerInfo_MiteVia_CMD);
        Common.PackTool.recvFunc.RegRecvFunc((short)EServerOrder.BattleFinish_MiteVia_CMD, BattleFinish_MiteVia_CMD);
        Common.PackTool.recvFunc.RegRecvFunc((short)EServerOrder.Global_CMD, Global_CMD);
        Common.PackTool.recvFunc.RegRecvFunc((short)EServerOrder.Ranking_Select_MiteVia_CMD, Ranking_Select_MiteVia_CMD);
        Common.PackTool.recvFunc.RegRecvFunc((short)EServerOrder.Friend_SelectCenter_MiteVia_CMD, Friend_SelectCenter_MiteVia_CMD);

        Common.PackTool.recvFunc.RegRecvFunc((short)EServerOrder.Set_SignName_MiteVia_CMD, Set_SignName_MiteVia_CMD);
        Common.PackTool.recvFunc.RegRecvFunc((short)EServerOrder.Set_TalkStr_MiteVia_CMD, Set_TalkStr_MiteVia_CMD);
        Common.PackTool.recvFunc.RegRecvFunc((short)EServerOrder.Set_HeadPhoto_MiteVia_CMD, Set_HeadPhoto_MiteVia_CMD);
        Common.PackTool.recvFunc.RegRecvFunc((short)EServerOrder.PhotoAdd_MiteVia_CMD, Photo_Add_MiteVia_CMD);
        Common.PackTool.recvFunc.RegRecvFunc((short)EServerOrder.PhotoRemove_MiteVia_CMD, Photo_Remove_MiteVia_CMD);
        Common.PackTool.recvFunc.RegRecvFunc((short)EServerOrder.MessageAdd_MiteVia_CMD, Message_Add_MiteVia_CMD);
        Common.PackTool.recvFunc.RegRecvFunc((short)EServerOrder.MessageRemove_MiteVia_CMD, Message_Remove_MiteVia_CMD);
        Common.PackTool.recvFunc.RegRecvFunc((short)EServerOrder.MessageLike_MiteVia_CMD, Message_Like_MiteVia_CMD);
        Common.PackTool.recvFunc.RegRecvFunc((short)EServerOrder.MessageAddSub_MiteVia_CMD, Message_AddSub_MiteVia_CMD);
        Common.PackTool.recvFunc.RegRecvFunc((short)EServerOrder.GetOtherLastBattleSaveData_MiteVia_CMD, GetOtherLastBattleSaveData_MiteVia_CMD);
        Common.PackTool.recvFunc.RegRecvFunc((short)EServerOrder.Friend_Del_MiteVia_CMD, Friend_Del_MiteVia_CMD);
        Common.PackTool.recvFunc.RegRecvFunc((short)EServerOrder.GetOtherOnLineState_MiteVia_CMD, GetOtherOnLineState_MiteVia_CMD);
    }
    /// <summary>
    /// Marks one friend row online or offline and updates the online count. The row is looked up by
    /// OtherUserID in ItemList. A reply for a friend who is not listed leaves every row unchanged,
    /// but UpadteOnLineNum still runs. OnLineNum only goes up here, by one for each online reply
    /// about a listed friend.
    /// </summary>
    public static void GetOtherOnLineState_MiteVia_CMD(Common.IPacket Pack)
    {
        PK_GetOtherOnLineState_MiteVia_CMD packet = JsonConvert.DeserializeObject<PK_GetOtherOnLineState_MiteVia_CMD>(Pack.JsonStr);
        UI_Friend ui_friend = GameObject.FindObjectOfType<UI_Friend>();
        if (ui_friend != null)
        {
            if (ui_friend.ItemList.ContainsKey(packet.OtherUserID))
            {
                if (packet.IsOnLine)
                {
                    ui_friend.ItemList[packet.OtherUserID].IsState.text = "在线";
                    ui_friend.OnLineNum++;
                }
                else
                {
                    ui_friend.ItemList[packet.OtherUserID].IsState.text = "离线";
                }

                // ChangeLabel is optional on the label's object. When it is present, UpdateText is
                // called after the new text has been set, so it reads the new value.
                if (ui_friend.ItemList[packet.OtherUserID].IsState.gameObject.GetComponent<ChangeLabel>() != null)
                {
                    ui_friend.ItemList[packet.OtherUserID].IsState.gameObject.GetComponent<ChangeLabel>().UpdateText();
                }
            }
            ui_friend.UpadteOnLineNum();
        }
    }
    /// <summary>
    /// After a deletion, points the static UI_Friend.FriendList at the Hero's list for the open tab
    /// ("Good", "Fans", "Attack" or "Bad") and rebuilds the view with Friend(). An unknown tab name
    /// leaves FriendList unchanged before the rebuild.
    /// </summary>
    public static void Friend_Del_MiteVia_CMD(Common.IPacket pack)
    {
        PK_Friend_Del_MiteVia_CMD packet = JsonConvert.DeserializeObject<PK_Friend_Del_MiteVia_CMD>(pack.JsonStr);
        UI_Friend ui_friend = GameObject.FindObjectOfType<UI_Friend>();
        if (ui_friend != null)
        {
            switch (ui_friend.FriendInfo)
            {
                case "Good":
                    UI_Friend.FriendList = Hero.playerData.FriendInfo.FriendList_Good;
                    break;
                case "Fans":
                    UI_Friend.FriendList = Hero.playerData.FriendInfo.FriendList_Fans;
	                break;
                case "Attack":
                    UI_Friend.FriendList = Hero.playerData.FriendInfo.FriendList_Attack;
	                break;
                case "Bad":
                    UI_Friend.FriendList = Hero.playerData.FriendInfo.FriendList_Bad;
	                break;
	            default:
	                  break;
            }
            ui_friend.Friend();
        }
    }
    /// <summary>
    /// 监听接收服务器发的包方法
    /// </summary>
    /// <param name="packet"></param>
    public static void OnRecvPacket(IPacket packet)
    {
        // Relies on the table that RegRecvFuncs fills. This method adds no filtering of its own.
        Common.PackTool.recvFunc.CallRecvFunc(packet);
    }
    /// <summary>
    /// Stores another player's last battle save on that player's friend row and redraws the row.
    /// The reply is dropped if UI_Friend is closed or the player is not in ItemList.
    /// </summary>
    public static void GetOtherLastBattleSaveData_MiteVia_CMD(Common.IPacket pack)
    {
        PK_GetOtherLastBattleSaveData_MiteVia_CMD packet = JsonConvert.DeserializeObject<PK_GetOtherLastBattleSaveData_MiteVia_CMD >(pack.JsonStr);
        UI_Friend ui_friend = GameObject.FindObjectOfType<UI_Friend>();
        if (ui_friend != null)
        {
            if (ui_friend.ItemList.ContainsKey(packet.OtherUserID))
            {
                ui_friend.ItemList[packet.OtherUserID].Save = packet.data;
                ui_friend.ItemList[packet.OtherUserID].UpdateLastBattleSave();
            }
        }
    }

    public static void Message_Add_MiteVia_CMD(IPacket pack)
    {
        // The message is appended to Hero.playerData before any UI check, so the data stays
        // current even when UI_PlayerMain is not open.
        PK_Message_Add_MiteVia_CMD packet = JsonConvert.DeserializeObject<PK_Message_Add_MiteVia_CMD>(pack.JsonStr);

        //增加留言
        Hero.playerData.MessageList.Add(packet.messageData);

        UI_PlayerMain uiPlayerMain = GameObject.FindObjectOfType<UI_PlayerMain>();
        if (uiPlayerMain != null)
        {
            uiPlayerMain.UpdateMessage();
        }
    }
    public static void Message_Remove_MiteVia_CMD(IPacket pack)
    {
        PK_Message_Remove_MiteVia_CMD packet = JsonConvert.DeserializeObject<PK_Message_Remove_MiteVia_CMD>(pack.JsonStr);

        // RemoveIndex -1 and any index at or past Count return before RemoveAt. With three
        // messages, index 3 is ignored and index 2 removes the last one.
        if (packet.RemoveIndex == -1 || packet.RemoveIndex >= Hero.playerData.MessageList.Count)
            return;

        Hero.playerData.MessageList.RemoveAt(packet.RemoveIndex);

        UI_PlayerMain uiPlayerMain = GameObject.FindObjectOfType<UI_PlayerMain>();
        if (uiPlayerMain != null)
        {
            uiPlayerMain.UpdateMessage();
        }
    }
    /// <summary>
    /// Nothing happens unless a UI_MessageSub is open. UI_MessageSub.IsHero chooses what gets
    /// refreshed: for the Hero's own messages, only the UI_PlayerMain message list is redrawn from
    /// local data.
    /// </summary>
    public static void Message_Like_MiteVia_CMD(IPacket pack)
    {
        PK_Message_Like_MiteVia_CMD packet = JsonConvert.DeserializeObject<PK_Message_Like_MiteVia_CMD>(pack.JsonStr);

        //是否存在
        UI_MessageSub uiMessageSub = GameObject.FindObjectOfType<UI_MessageSub>();
        if (uiMessageSub != null)
        {
            if (uiMessageSub.IsHero)
            {
                UI_PlayerMain uiPlayerMain = GameObject.FindObjectOfType<UI_PlayerMain>();
                if (uiPlayerMain !=null)
                {
                    uiPlayerMain.UpdateMessage();
                }
            }
            else
            {
                // For another player's message view, the change is shown by asking the server for
                // that player's full data again. The reply arrives through
                // GetOtherPlayerInfo_MiteVia_CMD with IsShow true.
                Global.Send(new PK_GetOtherPlayerInfo_MiteVia_CMD() { OtherUserID = GameGlobal.OtherPlayerData._id, IsShow = true }, true);
            }
        }
    }

    /// <summary>
    /// Uses the same branching as Message_Like_MiteVia_CMD. The Hero's own view is redrawn locally,
    /// and another player's view is refreshed by requesting that player's data again.
    /// </summary>
    public static void Message_AddSub_MiteVia_CMD(IPacket pack)
    {
        PK_Message_AddSub_MiteVia_CMD packet = JsonConvert.DeserializeObject<PK_Message_AddSub_MiteVia_CMD>(pack.JsonStr);

        //是否存在
        UI_MessageSub uiMessageSub = GameObject.FindObjectOfType<UI_MessageSub>();
        if (uiMessageSub != null)
        {
            if (uiMessageSub.IsHero)
            {
                UI_PlayerMain uiPlayerMain = GameObject.FindObjectOfType<UI_PlayerMain>();
                if (uiPlayerMain != null)
                {
                    uiPlayerMain.UpdateMessage();
                }
            }
            else
            {
                // The requested id is read from GameGlobal.OtherPlayerData, so that field must
                // hold the player whose messages are on screen.
                Global.Send(new PK_GetOtherPlayerInfo_MiteVia_CMD() { OtherUserID = GameGlobal.OtherPlayerData._id, IsShow = true }, true);
            }
        }
    }

    public static void Photo_Add_MiteVia_CMD(IPacket pack)
    {
        // Wraps the uploaded photo string in a new PhotoData marked CanUse and appends it to the
        // Hero's PhotoList. A success toast follows, with 0.5 as the second argument of BuyCur. If
        // UI_PlayerMain is open, it then redraws its photos and closes its add-photo panel.
        PK_Photo_Add_MiteVia_CMD packet = JsonConvert.DeserializeObject<PK_Photo_Add_MiteVia_CMD>(pack.JsonStr);

        PhotoData photo = new PhotoData();
        photo.PhotoStr = packet.PhotoStr;
        photo.CanUse = true;

        //增加照片
        Hero.playerData.PhotoList.Add(photo);

        GameGlobal.BuyCur("照片上传成功", 0.5f);

        UI_PlayerMain uiPlayerMain = GameObject.FindObjectOfType<UI_PlayerMain>();
        
        if (uiPlayerMain != null)
        {
            uiPlayerMain.UpdatePhoto();
            uiPlayerMain.CloseAddPhoto();
        }
    }
    public static void Photo_Remove_MiteVia_CMD(IPacket pack)
    {

        PK_Photo_Remove_MiteVia_CMD packet = JsonConvert.DeserializeObject<PK_Photo_Remove_MiteVia_CMD>(pack.JsonStr);

        
        // The toast runs before the index check, so it shows for every reply, including one whose
        // index is rejected below.
        GameGlobal.BuyCur("照片删除成功", 0.5f);

        // Uses the same bounds rule as Message_Remove_MiteVia_CMD: -1 or an index at or past
        // PhotoList.Count leaves the list and the UI untouched.
        if (packet.PhotoIndex == -1 || packet.PhotoIndex >= Hero.playerData.PhotoList.Count)
            return;

        Hero.playerData.PhotoList.RemoveAt(packet.PhotoIndex);

        UI_PlayerMain uiPlayerMain = GameObject.FindObjectOfType<UI_PlayerMain>();
        if (uiPlayerMain != null)
        {
            uiPlayerMain.UpdatePhoto();
        }
    }

    public static void Set_SignName_MiteVia_CMD(Common.IPacket pack)
    {
        PK_Set_SignName_MiteVia_CMD packet = JsonConvert.DeserializeObject<PK_Set_SignName_MiteVia_CMD>(pack.JsonStr);

        // Only the stored value changes. No open view is refreshed by this handler.
        Hero.playerData.SignName = packet.SignName;
    }

    public static void Set_TalkStr_MiteVia_CMD(Common.IPacket pack)
    {
        PK_Set_TalkStr_MiteVia_CMD packet = JsonConvert.DeserializeObject<PK_Set_TalkStr_MiteVia_CMD>(pack.JsonStr);

        // The talk string is stored first, so UpdateUI reads the new value when it redraws.
        Hero.playerData.TalkStr = packet.TalkStr;

        UI_PlayerMain uiPlayerMain = GameObject.FindObjectOfType<UI_PlayerMain>();
        if (uiPlayerMain != null)
        {
            uiPlayerMain.UpdateUI();
        }
    }

    public static void Set_HeadPhoto_MiteVia_CMD(Common.IPacket pack)
    {
        PK_Set_HeadPhoto_MiteVia_CMD packet = JsonConvert.DeserializeObject<PK_Set_HeadPhoto_MiteVia_CMD>(pack.JsonStr);

        // GlobalFunc.Set_HeadPhoto receives DefaultPhotoStr, PhotoIndex and the Hero's data. When
        // it returns false, the handler stops and no view is refreshed. On true, each of
        // UI_PlayerMain, UI_City and UI_HeadPhoto redraws if it is open.
        if (GlobalFunc.Set_HeadPhoto(packet.DefaultPhotoStr, packet.PhotoIndex, Hero.playerData) == false)
        {
            return;
        }

        UI_PlayerMain uiPlayerMain = GameObject.FindObjectOfType<UI_PlayerMain>();
        if (uiPlayerMain != null)
        {
            uiPlayerMain.UpdateUI();
        }
        
        UI_City uiCity = GameObject.FindObjectOfType<UI_City>();
        if (uiCity != null)
        {
            uiCity.UpdateHeadPhoto();
        }
        UI_HeadPhoto uiHeadPhoto = GameObject.FindObjectOfType<UI_HeadPhoto>();
        if (uiHeadPhoto != null)
        {
            uiHeadPhoto.UpdatePhoto();
        }
        
    }

    static void Friend_SelectCenter_MiteVia_CMD(IPacket Packet)
    {
        PK_Friend_SelectCenter_MiteVia_CMD packet = JsonConvert.DeserializeObject<PK_Friend_SelectCenter_MiteVia_CMD>(Packet.JsonStr);

        // The server's list is stored whether or not the find-friend view is open, so it can be
        // drawn later from GameGlobal.FindFriendList.
        GameGlobal.FindFriendList = packet.ShowFriendList;

        UI_FindFriend ui_FindFriend = GameObject.FindObjectOfType<UI_FindFriend>();
        if (ui_FindFriend != null)
            ui_FindFriend.UpdetaFriend();
    }
    static void Ranking_Select_MiteVia_CMD(IPacket pack)
    {
        // Caches one ranking list per RankingSelectID in GameGlobal.RankingTimeList and makes the
        // received list the current one.
        PK_Ranking_Select_MiteVia_CMD packet = JsonConvert.DeserializeObject<PK_Ranking_Select_MiteVia_CMD>(pack.JsonStr);

        //创建时间列表
        if (GameGlobal.RankingTimeList.Count != 9)
        {
            GameGlobal.RankingTimeList.Clear();
            for (int i = 0; i < 9; i++)
            {
                List<RankingPlayerData> list = new List<RankingPlayerData>();
                GameGlobal.RankingTimeList.Add(list);
            }
        }
        // Example: id 4 is stored in slot 4 and becomes CurrRankingList. Id 9 or -1 returns early
        // with the nine slots created but nothing stored.
        if (packet.RankingSelectID == -1 || packet.RankingSelectID >= GameGlobal.RankingTimeList.Count)
            return;

        //记录数据
        GameGlobal.RankingSelectID = packet.RankingSelectID;
        // The slot holds the packet's list object itself, so CurrRankingList and the slot refer to
        // the same list.
        GameGlobal.RankingTimeList[GameGlobal.RankingSelectID] = packet.RankingDataList;

        //设置当前榜
        GameGlobal.CurrRankingList = GameGlobal.RankingTimeList[GameGlobal.RankingSelectID];







        UI_Ranking uiRanking = GameObject.FindObjectOfType<UI_Ranking>();
        if (uiRanking != null)
        {
            uiRanking.UpdateItem();
        }
    }
    /// <summary>
    /// 特殊服务器返回
    /// </summary>
    /// <param name="pack"></param>
    static void Global_CMD(Common.IPacket pack)
    {
        PK_Global_CMD packet = JsonConvert.DeserializeObject<PK_Global_CMD>(pack.JsonStr);
        // Packets without an "Event" key in data are ignored. The only event acted on is
        // "ServerList"; any other value reaches the default case and does nothing.
        if (!packet.data.ContainsKey("Event"))
            return;
        string EventStr = packet.data["Event"];
        switch (EventStr)
        {
            case "ServerList":
                // The "ServerList" entry is read without a ContainsKey check, so a ServerList
                // event must carry it. Its value is a JSON string that is parsed a second time
                // into a list of ServerListDef.
                string ServerList_Str = packet.data["ServerList"];

                // Clear empties the old list object before the field is pointed at the new list.
                // Any other holder of the old reference therefore sees an empty list.
                ServerListParser.ServerListDefInfos.Clear();
                ServerListParser.ServerListDefInfos = JsonConvert.DeserializeObject<List<ServerListDef>>(ServerList_Str);

                // If a GameObject named "ServerList" exists, the open UI_ServerList redraws
                // itself. Otherwise the "UI_Login" object is asked to run ShowServerList through
                // SendMessage, with no receiver required. That object must be found by name.
                GameObject ServerListObj = GameObject.Find("ServerList");
                if (ServerListObj != null)
                {
                    UI_ServerList ui_ServerList = GameObject.FindObjectOfType<UI_ServerList>();
                    if (ui_ServerList != null)
                        ui_ServerList.UpdateUI();
                }
                else
                {
                    GameObject.Find("UI_Login").SendMessage("ShowServerList", SendMessageOptions.DontRequireReceiver);
                }
                break;
            default:
                break;
        }
    }
    static void BattleFinish_MiteVia_CMD(Common.IPacket pack)
    {
        // Battle ids missing from BattleParser.BattleDefInfos are ignored. Progress unlocks only
        // on the first finish: the battle must be in CanAttackBattleIDList and have no finish
        // record yet. Example: finishing battle 5 whose NextBattleDefID is 6 removes 5 from the
        // list and adds 6 once. A second finish of 5 unlocks nothing.
        PK_BattleFinish_MiteVia_CMD packet = JsonConvert.DeserializeObject<PK_BattleFinish_MiteVia_CMD>(pack.JsonStr);

        if (BattleParser.BattleDefInfos.ContainsKey(packet.BattleID) == false)
            return;

        BattleDef bt = BattleParser.BattleDefInfos[packet.BattleID];
        if (Hero.playerData.battleData.CanAttackBattleIDList.Contains(packet.BattleID) && 
            Hero.playerData.battleData.BattleFinishList.ContainsKey(packet.BattleID) == false)
        {
            Hero.playerData.battleData.CanAttackBattleIDList.Remove(packet.BattleID);
            // A NextBattleDefID of 0 unlocks no further battle. The Contains check keeps the next
            // id from being listed twice.
            if (bt.NextBattleDefID != 0)
            {
                int NextBatID = bt.NextBattleDefID;
                if (Hero.playerData.battleData.CanAttackBattleIDList.Contains(NextBatID) == false)
                {
                    Hero.playerData.battleData.CanAttackBattleIDList.Add(NextBatID);
                }
            }
        }

        //记录数据
        if (Hero.playerData.battleData.BattleFinishList.ContainsKey(packet.BattleID) == false)
        {
            Hero.playerData.battleData.BattleFinishList[packet.BattleID] = new BattleFinishData();
        }
        // Merges results slot by slot. A zero in the packet is skipped, so it never overwrites an
        // earlier non-zero value. Example: stored {1,0,2} with packet {0,3,0} becomes {1,3,2}. The
        // loop runs over the packet's array, so the stored FinishData must be at least that long.
        for (int i = 0; i < packet.battleFinishData.FinishData.Length; i++)
        {
            if (packet.battleFinishData.FinishData[i] == 0)
                continue;
            Hero.playerData.battleData.BattleFinishList[packet.BattleID].FinishData[i] = packet.battleFinishData.FinishData[i];
        }
        // Results are recorded in any scene, but the result panel opens only while SceneName is
        // "PVE".
        if(GameGlobal.SceneName=="PVE")
        GameGlobal.OpenInterface("UI_BattleFinsh");
    }
    /// <summary>
    /// 得到其他玩家信息
    /// </summary>
    /// <param name="pack"></param>
    static void GetOtherPlayerInfo_MiteVia_CMD(Common.IPacket pack)
    {
        PK_GetOtherPlayerInfo_MiteVia_CMD packet = JsonConvert.DeserializeObject<PK_GetOtherPlayerInfo_MiteVia_CMD>(pack.JsonStr);

        // Points FriendList at the tab's list as the other friend handlers do, but refreshes with
        // UpdateFriend instead of Friend().
        UI_Friend ui_friend = GameObject.FindObjectOfType<UI_Friend>();
        if (ui_friend != null)
        {
            switch (ui_friend.FriendInfo)
            {
                case "Good":
                    UI_Friend.FriendList = Hero.playerData.FriendInfo.FriendList_Good;
                    break;
                case "Fans":
                    UI_Friend.FriendList = Hero.playerData.FriendInfo.FriendList_Fans;
                    break;
                case "Attack":
                    UI_Friend.FriendList = Hero.playerData.FriendInfo.FriendList_Attack;
                    break;
                case "Bad":
                    UI_Friend.FriendList = Hero.playerData.FriendInfo.FriendList_Bad;
                    break;
                default:
                    break;
            }
            ui_friend.UpdateFriend();
        }

        // IsShow false only updates cached data: the Hero's own record when the ids match,
        // otherwise an entry in GameGlobal.MessageDateList. IsShow true shows the player in
        // UI_FriendInfo, opening that view if needed.
        if(packet.IsShow ==false)
        {
            // When the reply is about the Hero, the received object replaces Hero.playerData
            // entirely. GameGlobal.OtherPlayerData is set only when both UI_MessageSub and
            // UI_PlayerMain are open.
            if (Hero.playerData._id == packet.OtherPlayerData._id)
            {
                Hero.playerData = packet.OtherPlayerData;
                UI_MessageSub uiMessageSub = GameObject.FindObjectOfType<UI_MessageSub>();
                if (uiMessageSub != null)
                {
                    uiMessageSub.UpdateSub();
                    uiMessageSub.UpdateUI();
                    UI_PlayerMain uiPlayerMain = GameObject.FindObjectOfType<UI_PlayerMain>();
                    if (uiPlayerMain != null)
                    {
                        GameGlobal.OtherPlayerData = packet.OtherPlayerData;
                        uiPlayerMain.UpdaterAllMessage();
                    }
                }
            }
            else
            {
                Debug.Log(GameGlobal.MessageDateList.Count);
                bool IsInList = false;
                // Searches MessageDateList by _id. A match is replaced in place and anything else
                // is appended, so this handler keeps at most one entry per id.
                for (int i = 0; i < GameGlobal.MessageDateList.Count; i++)
                {
                    if (GameGlobal.MessageDateList[i]._id == packet.OtherPlayerData._id)
                    {
                        GameGlobal.MessageDateList[i] = packet.OtherPlayerData;
                        IsInList = true;
                        break;
                    }
                }
                if (IsInList == false)
                {
                    GameGlobal.MessageDateList.Add(packet.OtherPlayerData);
                }
                Debug.Log(GameGlobal.MessageDateList.Count);
                // UI_MessageSub is refreshed only inside the UI_PlayerMain check, so it stays as
                // it is while UI_PlayerMain is closed.
                UI_PlayerMain uiPlayerMain = GameObject.FindObjectOfType<UI_PlayerMain>();
                if (uiPlayerMain != null)
                {
                    uiPlayerMain.UpdaterAllMessage();

                    UI_MessageSub uiMessageSub = GameObject.FindObjectOfType<UI_MessageSub>();
                    if (uiMessageSub != null)
                    {
                        uiMessageSub.UpdateSub();
                        uiMessageSub.UpdateUI();
                    }
                }
            }
        }
        else
        {
            UI_LikeList  uiLikeList = GameObject.FindObjectOfType<UI_LikeList>();
            // When a like list is open, its camera's depth is set to 14 and its UICamera component
            // is turned off and on again before the friend info is shown.
            if (uiLikeList != null)
            {
                uiLikeList.Camera.GetComponent<Camera>().depth = 14f;
                uiLikeList.Camera.GetComponent<UICamera>().enabled = false;
                uiLikeList.Camera.GetComponent<UICamera>().enabled = true;
            }

            UI_FriendInfo uiFriendInfo = GameObject.FindObjectOfType<UI_FriendInfo>();
            // Both branches set OtherPlayerData before it is used. A newly opened UI_FriendInfo
            // reads it, and an already open one is refreshed from it.
            if (uiFriendInfo == null)
            {
                GameGlobal.OtherPlayerData = packet.OtherPlayerData;
                GameGlobal.OpenInterface("UI_FriendInfo");
            }
            else
            {
                GameGlobal.OtherPlayerData = packet.OtherPlayerData;

                uiFriendInfo.UpdateMessage();
                uiFriendInfo.OtherFriendInfo();
                UI_MessageSub uiMessageSub = GameObject.FindObjectOfType<UI_MessageSub>();
                if (uiMessageSub != null)
                {
                    uiMessageSub.UpdateSub();
                    uiMessageSub.UpdateUI();
                }
            }
        }
    }

    /// <summary>
    /// 返回好友列表
    /// </summary>
    /// <param name="pack"></param>
    static void Friend_Select_MiteVia_CMD(Common.IPacket pack)
    {
        PK_Friend_Select_MiteVia_CMD packet = JsonConvert.DeserializeObject<PK_Friend_Select_MiteVia_CMD>(pack.JsonStr);

        // Replaces FriendInfo as a whole. UI_Friend.FriendList still refers to a list inside the
        // previous object, which is why it is pointed at the new lists below.
        Hero.playerData.FriendInfo = packet.info;

        UI_FriendInfo ui_friendInfo = GameObject.FindObjectOfType<UI_FriendInfo>();
        if (ui_friendInfo != null)
        {
            // An open UI_FriendInfo is refreshed by asking the server again for the shown player,
            // with IsShow true.
            Global.Send(new PK_GetOtherPlayerInfo_MiteVia_CMD() { OtherUserID = GameGlobal.OtherPlayerData._id, IsShow = true }, true);
        }
        UI_Friend ui_friend = GameObject.FindObjectOfType<UI_Friend>();
        if (ui_friend != null)
        {
            switch (ui_friend.FriendInfo)
            {
                case "Good":
                    UI_Friend.FriendList = Hero.playerData.FriendInfo.FriendList_Good;
                    break;
                case "Fans":
                    UI_Friend.FriendList = Hero.playerData.FriendInfo.FriendList_Fans;
                    break;
                case "Attack":
                    UI_Friend.FriendList = Hero.playerData.FriendInfo.FriendList_Attack;
                    break;
                case "Bad":
                    UI_Friend.FriendList = Hero.playerData.FriendInfo.FriendList_Bad;
                    break;
                default:
                    break;
            }
            ui_friend.Friend();
        }
    }
    /// <summary>
    /// 机甲升级
    /// </summary>
    /// <param name="pack"></param>
    static void MachineLevelUp_MiteVia_CMD(Common.IPacket pack)
    {
        PK_MachineLevelUp_MiteVia_CMD packet = JsonConvert.DeserializeObject<PK_MachineLevelUp_MiteVia_CMD>(pack.JsonStr);
        // GlobalFunc.MachineLevelUp receives the machine id, the Hero's money array and the Hero's
        // machine list. Every refresh below runs only when it returns true. The success toast
        // shows only if UI_LvUp is open.
        if (GlobalFunc.MachineLevelUp(packet.MachineDefID, Hero.playerData.Money, Hero.playerData.MachineDataList))
        {

            UI_LvUp ui_LvUp = GameObject.FindObjectOfType<UI_LvUp>();
            if (ui_LvUp != null)
            {
                ui_LvUp.UpLv();
                GameGlobal.BuyCur("升级成功", 0.75f);
            }

            UI_City ui_city = GameObject.FindObjectOfType<UI_City>();
            if (ui_city != null)
            {
                ui_city.UpdateMoney();
            }
            UI_Machine ui_machine = GameObject.FindObjectOfType<UI_Machine>();
            if (ui_machine != null)
            {
                ui_machine.UpdateMoney();
            }
            UI_PlayerShow ui_playerShow = GameObject.FindObjectOfType<UI_PlayerShow>();
            if (ui_playerShow != null)
            {
                ui_playerShow.UpdateLvUp();
            }
            // UI_LvUp.LvUpMachineItem is a static reference. When it is set, the UI_MachineItem on
            // it redraws.
            if (UI_LvUp.LvUpMachineItem != null)
            {
                UI_LvUp.LvUpMachineItem.GetComponent<UI_MachineItem>().UIMachine();
            }
        }
        
    }
    /// <summary>
    /// 编辑快捷技能的相关操作
    /// </summary>
    /// <param name="pack"></param>
    static void EditQuickSkill_MiteVia_CMD(Common.IPacket pack)
    {
        PK_EditQuickSkill_MiteVia_CMD packet = JsonConvert.DeserializeObject<PK_EditQuickSkill_MiteVia_CMD>(pack.JsonStr);
        // Passes the skill bag, the quick-skill bag, both indexes and IsDelete to
        // GlobalFunc.EditQuickSkill. The skill and props views refresh only when it returns true.
        if (GlobalFunc.EditQuickSkill(Hero.playerData.SkillBag, Hero.playerData.QuickSkillBag, packet.SkillIndex, packet.QuickSkillIndex,packet.IsDelete))
        {
            //更新编辑技能的ui信息
            UI_Skill ui_skill = GameObject.FindObjectOfType<UI_Skill>();
            if (ui_skill != null)
            {
                ui_skill.UIEquipSkill();
            }
            UI_PropsItem ui_propsItem = GameObject.FindObjectOfType<UI_PropsItem>();
            if (ui_propsItem != null)
            {
                ui_propsItem.UpdateSkill();
            }
        }
    }
    /// <summary>
    /// 客户端发来编辑机甲的相关
    /// </summary>
    /// <param name="pack"></param>
    static void EditMachine_MiteVia_CMD(Common.IPacket pack)
    {
        PK_EditMachine_MiteVia_CMD packet = JsonConvert.DeserializeObject<PK_EditMachine_MiteVia_CMD>(pack.JsonStr);

        // Only the id of the machine in use is stored. No view is refreshed here.
        Hero.playerData.UseMachineDefID = packet.EditMachineDefID;
    }

    /// <summary>
    /// 获得物品相关
    /// </summary>
    /// <param name="pack"></param>
    public static void ItemGive_MiteVia_CMD(Common.IPacket pack)
    {
        PK_ItemGive_MiteVia_CMD packet = JsonConvert.DeserializeObject<PK_ItemGive_MiteVia_CMD>(pack.JsonStr);

        // Each received item is added by DefId and CurStack. The bag view is redrawn once, after
        // every item has been added.
        for (int i = 0; i < packet.ItemList.Count; i++)
        {
            ItemData itemData = packet.ItemList[i];
            Hero.playerData.InventoryBag.AddItem(itemData.DefId, itemData.CurStack);
        }

        UI_Bag uiBag = GameObject.FindObjectOfType<UI_Bag>();
        if (uiBag != null)
        {
            uiBag.UIBag();
        }
    }
    /// <summary>
    /// 获得机甲
    /// </summary>
    /// <param name="pack"></param>
    public static void GivePlayer_MiteVia_CMD(Common.IPacket pack)
    {
        PK_GivePlayer_MiteVia_CMD packet = JsonConvert.DeserializeObject<PK_GivePlayer_MiteVia_CMD>(pack.JsonStr);

        // The machine is written under its MachineDefID, so receiving a machine at that id
        // replaces whatever entry was there.
        Hero.playerData.MachineDataList[packet.newMachineData.MachineDefID] = packet.newMachineData;

        UI_PlayerShow ui_playerShow = GameObject.FindObjectOfType<UI_PlayerShow>();
        if (ui_playerShow != null)
        {
            ui_playerShow.PlayerCreate();
        }
        UI_Shop ui_shop = GameObject.FindObjectOfType<UI_Shop>();
        if (ui_shop != null)
        {
            ui_shop.UpdateShop();
        }
    }
    /// <summary>
    /// 失去物品相关
    /// </summary>
    /// <param name="pack"></param>
    public static void ItemLose_MiteVia_CMD(Common.IPacket pack)
    {
        PK_ItemLose_MiteVia_CMD packet = JsonConvert.DeserializeObject<PK_ItemLose_MiteVia_CMD>(pack.JsonStr);

        for (int i = 0; i < packet.ItemList.Count; i++)
        {
            ItemArrayDef itemArray = packet.ItemList[i];
            // Item ids unknown to ItemParser.ItemDefInfos are skipped. The others are removed by
            // id and count.
            if (ItemParser.ItemDefInfos.ContainsKey(itemArray.ItemID) == false)
                continue;

            Hero.playerData.InventoryBag.DelItemByCode(itemArray.ItemID, itemArray.ItemNum);
        }

        UI_Bag uiBag = GameObject.FindObjectOfType<UI_Bag>();
        if (uiBag != null)
        {
            uiBag.UIBag();
        }
    }
    /// <summary>
    /// 金钱更新
    /// </summary>
    /// <param name="pack"></param>
    public static void MoneyChange_MiteVia_CMD(Common.IPacket pack)
    {
        PK_MoneyChange_MiteVia_CMD packet = JsonConvert.DeserializeObject<PK_MoneyChange_MiteVia_CMD>(pack.JsonStr);

        // Adds each change to the matching currency, so negative values subtract. Example: Money
        // {100, 5} with ChangeMoney {-30, 2} becomes {70, 7}. ChangeMoney is read at every index
        // of Money, so it must have at least Money.Length entries.
        for (int i = 0; i < Hero.playerData.Money.Length; i++)
        {
            Hero.playerData.Money[i] += packet.ChangeMoney[i];
        }
        UI_Machine uiMachine = GameObject.FindObjectOfType<UI_Machine>();
        if (uiMachine != null)
        {
            uiMachine.UpdateMoney();
        }
        UI_City ui_city = GameObject.FindObjectOfType<UI_City>();
        if (ui_city != null)
        { ui_city.UpdateMoney(); }
        UI_Shop ui_shop = GameObject.FindObjectOfType<UI_Shop>();
        if (ui_shop != null)
        { ui_shop.RefreshMoney(); }
    }

    /// <summary>
    /// 错误相关
    /// </summary>
    /// <param name="pack"></param>
    public static void Error_CMD(Common.IPacket pack)
    {
        Common.PK_Error_CMD packet = JsonConvert.DeserializeObject<Common.PK_Error_CMD>(pack.JsonStr);

        // The error is only logged. Player data and the UI stay unchanged.
        Debug.LogError(packet.ErrorStr);
    }
    /// <summary>
    /// 错误相关
    /// </summary>
    /// <param name="pack"></param>
    public static void Error_MiteVia_CMD(Common.IPacket pack)
    {
        // Does the same as Error_CMD, but parses the MiteVia error packet type.
        PK_Error_MiteVia_CMD packet = JsonConvert.DeserializeObject<PK_Error_MiteVia_CMD>(pack.JsonStr);

        Debug.LogError(packet.ErrorStr);
    }

    /// <summary>
    /// 购买信息 返回
    /// </summary>
    /// <param name="pack"></param>
    public static void Buy_MiteVia_ACK(Common.IPacket pack)
    {
        PK_Buy_MiteVia_ACK packet = JsonConvert.DeserializeObject<PK_Buy_MiteVia_ACK>(pack.JsonStr);

        // Uses a two-level lookup: ShopIndex selects a shop's list and BuyItemIndex selects an
        // entry in it. An unknown shop or an index of -1 or past the end returns with no feedback.
        // A shop with four entries accepts indexes 0 to 3.
        if (ShopParser.ShopDefInfos.ContainsKey(packet.ShopIndex) == false)
            return;
        List<ShopDef_MiteVia> shopDefList = ShopParser.ShopDefInfos[packet.ShopIndex];
        if (packet.BuyItemIndex == -1 || packet.BuyItemIndex >= shopDefList.Count)
            return;

        ShopDef_MiteVia shopDef = shopDefList[packet.BuyItemIndex];
        // Only skill purchases change local data here. Other item types skip to the refreshes and
        // the feedback below. A skill unknown to SkillParser, or one the Hero already has, returns
        // before the refreshes, so no success toast or sound plays.
        switch (shopDef.ItemType)
        {
            case (int)EM_SellItemsType.Skill:
                {
                    int SkillDefID = shopDef.DefId;
                    if (SkillParser.SkillDefInfos.ContainsKey(SkillDefID) == false)
                        return;
                    if (Hero.playerData.SkillBag.IsHave(SkillDefID))
                        return;
                    Hero.playerData.SkillBag.AddSkill(SkillDefID);
                    UI_Skill ui_Skill = GameObject.FindObjectOfType<UI_Skill>();
                    if (ui_Skill != null)
                    {
                        ui_Skill.UIEquipSkill();
                        
                    }
                }
                break;
            default:
                break;
        }

        UI_PlayerShow ui_playerShow = GameObject.FindObjectOfType<UI_PlayerShow>();
        if (ui_playerShow != null)
        {
            ui_playerShow.PlayerCreate();
        }
        UI_Shop ui_shop = GameObject.FindObjectOfType<UI_Shop>();
        if (ui_shop != null)
        {
            ui_shop.UpdateShop();
        }
        GameGlobal.BuyCur("购买成功", 0.75f);

        UI_PropsItem uiPropsItem = GameObject.FindObjectOfType<UI_PropsItem>();
        if (uiPropsItem != null)
        {
            uiPropsItem.UpdateMap();
        }

        if (GameGlobal.Sound)
        {
            // The clip is loaded from Resources on every purchase, and only while GameGlobal.Sound
            // is on.
            AudioClip Sound = Resources.Load("Prefab/Sound/购买成功") as AudioClip;
            GameGlobal.PlayClipAtPoint(Sound, 1f);
        }
    }

    /// <summary>
    /// 签到返回客户端
    /// </summary>
    /// <param name="pack"></param>
    public static void SignWrite_MiteVia_CMD(Common.IPacket pack)
    {
        PK_SignWrite_MiteVia_CMD packet = JsonConvert.DeserializeObject<PK_SignWrite_MiteVia_CMD>(pack.JsonStr);
      
        // When GetSignNum reports 28 or more, the sign data is reset before this day is marked, so
        // the new mark begins a fresh cycle. DayIndex must be a valid index into SignList.
        if (Hero.playerData.signData.GetSignNum() >= 28)
        {
            Hero.playerData.signData.Reset();
        }

        Hero.playerData.signData.SignList[packet.DayIndex] = 1;
     
        UI_Sign uiSign = GameObject.FindObjectOfType<UI_Sign>();
        if (uiSign != null)
        {
            // The sign panel is closed after the day has been stored.
            uiSign.DestroyUI();
        }
    }
    /// <summary>
    /// 注册返回角色成功
    /// </summary>
    /// <param name="pack"></param>
    static void Reg_MiteVia_ACK(Common.IPacket pack)
    {
        PK_Reg_MiteVia_ACK packet = JsonConvert.DeserializeObject<PK_Reg_MiteVia_ACK>(pack.JsonStr);
        Debug.Log(packet.message);
        // Registration counts as successful only when the message exactly equals the role-created
        // text. Any other message is logged and shown in the ErrorTip label, if that object
        // exists.
        if (packet.message != "创建角色成功")
        {
            Debug.LogError(packet.message);
            GameObject tips = GameObject.Find("ErrorTip");
            if (tips != null)
                tips.GetComponent<UILabel>().text = packet.message;
            return;
        }

        //设置成功返回注册信息
        Hero.playerData = packet.playerData;

        UI_Login ui_login = GameObject.FindObjectOfType<UI_Login>();
        // The result of FindObjectOfType is used without a null check, so UI_Login must be open
        // when this reply arrives.
        ui_login.IsMaster();

        // After registering, the client goes straight into battle 10101 as PVE with IsItem set,
        // and loads that battle's map. Login_MiteVia_ACK uses the same setup for early players, so
        // BattleDefInfos must contain 10101.
        GameGlobal.BattleDefID = 10101;
        BattleDef battleDef = BattleParser.BattleDefInfos[10101];
        GameGlobal.IsItem = true;
        GameGlobal.SceneName = "PVE";
        GameGlobal.LoadLevel(battleDef.MapName);
    }

    /// <summary>
    /// 登陆返回用QiuQiu的角色数据登陆
    /// </summary>
    /// <param name="pack"></param>
    static void Login_MiteVia_ACK(Common.IPacket pack)
    {
        PK_Login_MiteVia_ACK packet = JsonConvert.DeserializeObject<PK_Login_MiteVia_ACK>(pack.JsonStr);
        Debug.Log(packet.message);
        // A player id of zero or less marks a failed login. The message is logged and shown in
        // ErrorTip, and no state changes.
        if (packet.playerData._id <= 0)
        {
            Debug.LogError(packet.message);
            GameObject tips = GameObject.Find("ErrorTip");
            if (tips != null)
                tips.GetComponent<UILabel>().text =packet.message;
            return;
        }

        // Once IsLogin is set, later login replies are ignored, so a repeated reply cannot replace
        // Hero.playerData.
        if (Global.IsLogin)
            return;

        //设置客户端角色数据
        Global.IsLogin = true;
        Hero.playerData = packet.playerData;

        // A UseMachineDefID of 0 sends the player to the registration step in UI_Login, which must
        // be open.
        if (Hero.playerData.UseMachineDefID == 0)
        {
            UI_Login ui_login = GameObject.FindObjectOfType<UI_Login>();
            ui_login.IsRegister();
        }

        else
        {
            // A NewPlayerTeachID at or below EM_NewPlayerTeach.安家 restarts the opening battle
            // 10101. A higher value loads the "City" scene.
            if (Hero.playerData.NewPlayerTeachID <= (int)EM_NewPlayerTeach.安家)
            {
                GameGlobal.BattleDefID = 10101;
                BattleDef battleDef = BattleParser.BattleDefInfos[10101];
                GameGlobal.IsItem = true;
                GameGlobal.SceneName = "PVE";
                GameGlobal.LoadLevel(battleDef.MapName);
            }
            else
            {
                GameGlobal.LoadLevel("City");
            }
        }
    }
}
