// Stands in for the game's server: following, likes and the blacklist, finding players, other
// players' data and online state, and the ranking lists.
using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using MiteVia;

namespace GameServer
{
    public static class FriendHandlers
    {
        /// <summary>How many players the recommended list and a ranking list show.</summary>
        public const int ListSize = 20;

        public static void Reg()
        {
            HttpChannel.On<PK_Friend_Add_MiteVia_CMD>(Friend_Add);
            HttpChannel.On<PK_Friend_Del_MiteVia_CMD>(Friend_Del);
            HttpChannel.On<PK_Friend_Serch_MiteVia_CMD>(Friend_Serch);
            HttpChannel.On<PK_Friend_SelectCenter_MiteVia_CMD>(Friend_SelectCenter);
            HttpChannel.On<PK_GetOtherOnLineState_MiteVia_CMD>(GetOtherOnLineState);
            HttpChannel.On<PK_GetOtherLastBattleSaveData_MiteVia_CMD>(GetOtherLastBattleSaveData);
            HttpChannel.On<PK_GetOtherPlayerInfo_MiteVia_CMD>(GetOtherPlayerInfo);
            HttpChannel.On<PK_Ranking_Select_MiteVia_CMD>(Ranking_Select);
        }

        /// <summary>
        /// Bad blacklists the player (and stops following); Like and Praise like the player; the
        /// follow types toggle following, the same command serving follow and unfollow. Both sides
        /// get their new lists, the other on its next reply.
        /// </summary>
        static void Friend_Add(PK_Friend_Add_MiteVia_CMD pk, Reply reply)
        {
            PlayerData me = reply.Me;
            PlayerData target = State.Find(pk.AddUserID);
            if (target == null || target == me)
            {
                reply.Error("玩家不存在");
                return;
            }
            FriendDataInfo mine = me.FriendInfo, theirs = target.FriendInfo;
            if (pk.friendType == MiteVia.FriendType.Bad)
            {
                mine.FriendList_Bad[target._id] = State.AsFriend(target, MiteVia.FriendType.Type_Bad);
                mine.FriendList_Good.Remove(target._id);
                theirs.FriendList_Fans.Remove(me._id);
            }
            else if (pk.friendType == MiteVia.FriendType.Like || pk.friendType == MiteVia.FriendType.Praise)
            {
                if (!theirs.FriendList_Like.ContainsKey(me._id))
                    theirs.FriendList_Like[me._id] = State.AsFriend(me, MiteVia.FriendType.Type_Like);
                theirs.FriendList_Like[me._id].Num++;
            }
            else if (mine.FriendList_Good.ContainsKey(target._id))
            {
                mine.FriendList_Good.Remove(target._id);
                theirs.FriendList_Fans.Remove(me._id);
            }
            else if (mine.FriendList_Bad.ContainsKey(target._id))
            {
                reply.Error("黑名单中的玩家不能关注");
                return;
            }
            else
                Follow(me, target);

            reply.Add(new PK_Friend_Select_MiteVia_CMD { info = mine });
            State.Push(target._id, new PK_Friend_Select_MiteVia_CMD { info = theirs });
        }

        static void Follow(PlayerData me, PlayerData target)
        {
            me.FriendInfo.FriendList_Good[target._id] = State.AsFriend(target, MiteVia.FriendType.Type_Good);
            target.FriendInfo.FriendList_Fans[me._id] = State.AsFriend(me, MiteVia.FriendType.Type_Fans);
        }

        /// <summary>Takes a player off the blacklist.</summary>
        static void Friend_Del(PK_Friend_Del_MiteVia_CMD pk, Reply reply)
        {
            reply.Me.FriendInfo.FriendList_Bad.Remove(pk.DelUserID);
            reply.Add(new PK_Friend_Select_MiteVia_CMD { info = reply.Me.FriendInfo });
            reply.Add(new PK_Friend_Del_MiteVia_CMD { DelUserID = pk.DelUserID });
        }

        /// <summary>The friend screen's add button: follows the player of that name.</summary>
        static void Friend_Serch(PK_Friend_Serch_MiteVia_CMD pk, Reply reply)
        {
            PlayerData target = State.FindByName(pk.FriendName);
            if (target == null || target == reply.Me)
            {
                reply.Error("未找到该玩家");
                return;
            }
            if (reply.Me.FriendInfo.FriendList_Bad.ContainsKey(target._id))
            {
                reply.Error("黑名单中的玩家不能关注");
                return;
            }
            Follow(reply.Me, target);
            reply.Add(new PK_Friend_Select_MiteVia_CMD { info = reply.Me.FriendInfo });
            State.Push(target._id, new PK_Friend_Select_MiteVia_CMD { info = target.FriendInfo });
        }

        /// <summary>The recommended list: registered players the sender neither follows nor blacklisted.</summary>
        static void Friend_SelectCenter(PK_Friend_SelectCenter_MiteVia_CMD pk, Reply reply)
        {
            FriendDataInfo mine = reply.Me.FriendInfo;
            PK_Friend_SelectCenter_MiteVia_CMD answer = new PK_Friend_SelectCenter_MiteVia_CMD();
            foreach (PlayerData player in State.Players.Values)
            {
                if (answer.ShowFriendList.Count >= ListSize)
                    break;
                if (player == reply.Me || player.UseMachineDefID == 0 || mine.FriendList_Good.ContainsKey(player._id) || mine.FriendList_Bad.ContainsKey(player._id))
                    continue;
                answer.ShowFriendList.Add(new SearchFriendData
                {
                    UserID = player._id,
                    Name = player.PlayerName,
                    HeadPhoto = player.HeadPhoto,
                    Sex = player.Sex,
                    friendType = MiteVia.FriendType.Type_Like,
                    FriendList_Good_Num = player.FriendInfo.FriendList_Good.Count,
                    FriendList_Fans_Num = player.FriendInfo.FriendList_Fans.Count,
                });
            }
            reply.Add(answer);
        }

        static void GetOtherOnLineState(PK_GetOtherOnLineState_MiteVia_CMD pk, Reply reply)
        {
            reply.Add(new PK_GetOtherOnLineState_MiteVia_CMD { OtherUserID = pk.OtherUserID, IsOnLine = State.IsOnline(pk.OtherUserID) });
        }

        static void GetOtherLastBattleSaveData(PK_GetOtherLastBattleSaveData_MiteVia_CMD pk, Reply reply)
        {
            PlayerData other = State.Find(pk.OtherUserID);
            if (other == null)
            {
                reply.Error("玩家不存在");
                return;
            }
            List<BattleSaveData> saves = other.battleData.BattleSaveDataList;
            // A player who never fought has no record to answer with.
            if (saves.Count > 0)
                reply.Add(new PK_GetOtherLastBattleSaveData_MiteVia_CMD { OtherUserID = pk.OtherUserID, data = saves[saves.Count - 1] });
        }

        /// <summary>The server's copy of a player, also of the sender, whose own copy it replaces.</summary>
        static void GetOtherPlayerInfo(PK_GetOtherPlayerInfo_MiteVia_CMD pk, Reply reply)
        {
            PlayerData other = State.Find(pk.OtherUserID);
            if (other == null)
            {
                reply.Error("玩家不存在");
                return;
            }
            reply.Add(new PK_GetOtherPlayerInfo_MiteVia_CMD { OtherUserID = pk.OtherUserID, IsShow = pk.IsShow, OtherPlayerData = other });
        }

        /// <summary>
        /// Nine lists: id / 3 picks kills, fans or likes (UI_Ranking asks kind * 3 + period). The state lives only as long as the
        /// server runs, so the seven-day counts are the totals. Ids outside 0-8 (-1, -2) give list 0.
        /// </summary>
        static void Ranking_Select(PK_Ranking_Select_MiteVia_CMD pk, Reply reply)
        {
            int id = pk.RankingSelectID >= 0 && pk.RankingSelectID < 9 ? pk.RankingSelectID : 0;
            List<RankingPlayerData> rows = new List<RankingPlayerData>();
            foreach (PlayerData player in State.Players.Values)
            {
                if (player.UseMachineDefID == 0)
                    continue;
                string kills;
                int killNum = player.AchievementInfo.AchievementNum.TryGetValue("KillNum", out kills) ? int.Parse(kills) : 0;
                int fansNum = player.FriendInfo.FriendList_Fans.Count;
                int likeNum = player.FriendInfo.FriendList_Like.Values.Sum(like => like.Num);
                rows.Add(new RankingPlayerData
                {
                    _id = player._id,
                    Name = player.PlayerName,
                    Sex = player.Sex,
                    HeadPhoto = player.HeadPhoto,
                    KillNum = killNum,
                    KillNum_Day_7 = killNum,
                    FansNum = fansNum,
                    FansNum_Day_7 = fansNum,
                    LikeNum = likeNum,
                    LikeNum_Day_7 = likeNum,
                });
            }
            Func<RankingPlayerData, int> key = id / 3 == 0 ? (Func<RankingPlayerData, int>)(row => row.KillNum) : id / 3 == 1 ? row => row.FansNum : row => row.LikeNum;
            reply.Add(new PK_Ranking_Select_MiteVia_CMD { RankingSelectID = id, RankingDataList = rows.OrderByDescending(key).Take(ListSize).ToList() });
        }
    }
}
