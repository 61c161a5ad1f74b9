/*
 * Serializable packet shapes for in-game actions: sign-in, item gain and loss, money changes,
 * errors, purchases, machines and quick skills, friends, rankings, profile text and photos,
 * messages, and battle results. Every collection and nested object field is created at
 * declaration, so a newly built packet has no null members. Index fields default to -1 where 0
 * would be a real position. Several packets carry exactly the arguments of a GlobalFunc rule.
 */
using Common;
using System;
using System.Collections.Generic;

namespace MiteVia
{
    #region 修改签到
    [Serializable]
    public class PK_SignWrite_MiteVia_CMD : IUserPacket
    {
        public bool IsRepair = false;
        public int DayIndex = -1;
        public int RepairSignNum = 0;
    }
    #endregion

    #region 物品获得
    [Serializable]
    public class PK_ItemGive_MiteVia_CMD : IUserPacket
    {
        /// <summary>
        /// Gains carry full ItemData objects, while ItemLose below carries only ItemArrayDef ID and
        /// count pairs.
        /// </summary>
        public List<ItemData> ItemList = new List<ItemData>();
    }
    #endregion
    #region 物品丢失
    [Serializable]
    public class PK_ItemLose_MiteVia_CMD : IUserPacket
    {
        public List<ItemArrayDef> ItemList = new List<ItemArrayDef>();
    }
    #endregion

    #region 玩家金钱修改
    [Serializable]
    public class PK_MoneyChange_MiteVia_CMD : IUserPacket
    {
        public List<int> ChangeMoney = new List<int>();
    }
    #endregion

    #region 错误提示
    [Serializable]
    public class PK_Error_MiteVia_CMD : IUserPacket
    {
        public string ErrorStr = "";
    }
    #endregion

    #region 购买物品
    [Serializable]
    public class PK_Buy_MiteVia_SYN : IUserPacket
    {
        /// <summary>
        /// The ACK below carries the same two index fields. TimeIndex defaults to -1, and StoreInfo
        /// starts as an empty transaction object.
        /// </summary>
        public int ShopIndex = 0;
        public int BuyItemIndex = 0;
        public int TimeIndex = -1;
        public string PlatformType = "";
        public StoreKitTransaction StoreInfo = new StoreKitTransaction();

    }
    [Serializable]
    public class PK_Buy_MiteVia_ACK : IUserPacket
    {
        public int ShopIndex = 0;
        public int BuyItemIndex = 0;
    }
    #endregion

    #region 玩家获得角色
    [Serializable]
    public class PK_GivePlayer_MiteVia_CMD : IUserPacket
    {
        public MachineData newMachineData = new MachineData();
    }
    #endregion

    #region 修改装备界面
    [Serializable]
    public class PK_EditMachine_MiteVia_CMD : IUserPacket
    {
        public int EditMachineDefID = 0;
    }
    #endregion

    #region 修改快捷方式
    [Serializable]
    public class PK_EditQuickSkill_MiteVia_CMD : IUserPacket
    {
        /// <summary>
        /// These three fields match the IsDelete, SkillIndex and QuickSkillIndex parameters of
        /// GlobalFunc.EditQuickSkill, whose slot range is 0 to 3. That method always rejects the -1
        /// QuickSkillIndex default, and rejects the -1 SkillIndex default only when IsDelete is
        /// false.
        /// </summary>
        public bool IsDelete = false;
        public int SkillIndex = -1;
        public int QuickSkillIndex = -1;
    }
    #endregion

    #region 机器升级
    [Serializable]
    public class PK_MachineLevelUp_MiteVia_CMD : IUserPacket
    {
        /// <summary>
        /// Matches the MachineDefID argument of GlobalFunc.MachineLevelUp, which needs the ID both
        /// in the machine table and in the player's machine list.
        /// </summary>
        public int MachineDefID = 0;
    }
    #endregion

    #region 好友添加
    [Serializable]
    public class PK_Friend_Add_MiteVia_CMD : IUserPacket
    {
        public int AddUserID = 0;
        public FriendType friendType = FriendType.Type_Good;
        public int Num = 0;
    }
    #endregion

    #region 玩家删除好友
    [Serializable]
    public class PK_Friend_Del_MiteVia_CMD : IUserPacket
    {
        public int DelUserID = 0;
    }
    #endregion

    #region 玩家设置单个属性
    [Serializable]
    public class PK_Friend_Select_MiteVia_CMD : IUserPacket
    {
        public FriendDataInfo info = new FriendDataInfo();
    }
    #endregion

    #region 获得其它玩家信息
    [Serializable]
    public class PK_GetOtherPlayerInfo_MiteVia_CMD : IUserPacket
    {
        public int OtherUserID = 0;
        public bool IsShow = false;
        /// <summary>
        /// Created at declaration, so the field is present even before any player data is filled
        /// in.
        /// </summary>
        public PlayerData OtherPlayerData = new PlayerData();
    }
    #endregion

    #region 开始新手教学
    [Serializable]
    public class PK_NewPlayerTeach_MiteVia_CMD : IUserPacket
    {
        public int NewPlayerTeachID = 0;
    }
    #endregion

    #region 战场结束
    [Serializable]
    public class PK_BattleFinish_MiteVia_CMD : IUserPacket
    {
        public int BattleID = 0;
        public int StarNum = 0;
        public BattleFinishData battleFinishData = new BattleFinishData();
    }
    #endregion

    #region RankinList
    [Serializable]
    public class PK_Ranking_Select_MiteVia_CMD : IUserPacket
    {
        public int RankingSelectID = -1;                               //-2请求PVP列表 -1请求成年优化列表
        public List<RankingPlayerData> RankingDataList = new List<RankingPlayerData>();
    }
    #endregion

    #region 好友查询
    [Serializable]
    public class PK_Friend_Serch_MiteVia_CMD : IUserPacket
    {
        /// <summary>
        /// FriendName is the query; the two fields below start as not found, with an empty
        /// FriendData.
        /// </summary>
        public string FriendName = "";
        //服务器返回
        public bool IsFind = false;
        public FriendData SerchFriend = new FriendData();
    }
    #endregion

    #region 社交中心
    [Serializable]
    public class PK_Friend_SelectCenter_MiteVia_CMD : IUserPacket
    {
        public List<SearchFriendData> ShowFriendList = new List<SearchFriendData>();
    }
    #endregion

    #region 修改签名
    [Serializable]
    public class PK_Set_SignName_MiteVia_CMD : IUserPacket
    {
        public string SignName = "";
    }
    #endregion

    #region 修改心声
    [Serializable]
    public class PK_Set_TalkStr_MiteVia_CMD : IUserPacket
    {
        public string TalkStr = "";
    }
    #endregion

    #region 修改头像
    [Serializable]
    public class PK_Set_HeadPhoto_MiteVia_CMD : IUserPacket
    {
        /// <summary>
        /// Matches GlobalFunc.Set_HeadPhoto: -1 uses DefaultPhotoStr, and any other value indexes
        /// the player's PhotoList.
        /// </summary>
        public int PhotoIndex = -1;
        public string DefaultPhotoStr = "";
    }
    #endregion

    #region 照片添加
    [Serializable]
    public class PK_Photo_Add_MiteVia_CMD : IUserPacket
    {
        public string PhotoStr = "";
    }
    #endregion

    #region 照片删除
    [Serializable]
    public class PK_Photo_Remove_MiteVia_CMD : IUserPacket
    {
        /// <summary>
        /// The -1 default is outside every photo list index.
        /// </summary>
        public int PhotoIndex = -1;
    }
    #endregion

    #region 留言
    [Serializable]
    public class PK_Message_Add_MiteVia_CMD : IUserPacket
    {
        public MessageData messageData = new MessageData();
    }
    #endregion

    #region 留言删除
    [Serializable]
    public class PK_Message_Remove_MiteVia_CMD : IUserPacket
    {
        public int RemoveIndex = -1;
    }
    #endregion

}
