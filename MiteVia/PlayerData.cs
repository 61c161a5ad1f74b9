using System;
using System.Collections.Generic;
using Common;

#if UNITY
using UnityEngine;
#else
using UnityCore;
using Network;
#endif

namespace MiteVia
{
	public class PlayerData_Finish:IData
	{
		public int _id = 0;//6 费洗没有实现 这里的ID先默认为0
		public string PlayerName = "";//14 杀掉的玩家的名字
		public int ShowNum = 0;//8 杀掉的玩家的球大小
	}

	public class PlayerData:IData
	{
        //基础信息组
        public int _id;//6玩家的ID 这个玩家的唯一ID
        public string PlayerName = "";//7 玩家的名字 选中名进入游戏
        public int Sex = 1;//16 玩家性别
        public int[] Money = new int[2];//Money[0] 金币 Money[1] 钻石

        //经验、级别、等级 组
        public int Exp = 0;//当前经验
        public int Level = 1;//当前角色等级

        public int NewPlayerTeachID = 1;//新手教程ID

        //签名 贡献
        public string SignName = "";//18 个性签名
        public string TalkStr = "";//9 言论 与玩家头像偏移17个像素左右
        public string HeadPhoto = "";//15 头像

        //用户机器
		public int UseMachineDefID = 0;//10 玩家当前使用的机器的定义ID
        public int AddBallItemDefID = 0;//11 玩家对应加球的ID
        //vip
        public VIP_Data vipData = new VIP_Data ();//VIP

        //每日登陆数据
		public SignData signData = new SignData ();//存储签到数据

        //玩家关卡列表
        public BattleData battleData = new BattleData();//存储玩家关卡数据

        //技能背包 存储玩家可用的技能
        public BagData_Skill SkillBag = new BagData_Skill();

        //快捷技能列表 上阵的携带技能
        public List<int> QuickSkillBag = new List<int>();

        //背包 背包重量 存储玩家拥有的物品 120为背包极限容量
        public BagData_Item InventoryBag = new BagData_Item(120);
        
        //玩家机器列表 存储玩家拥有的模块信息 玩家可选择模块 穿戴模块装备
        public Dictionary<int, MachineData> MachineDataList = new Dictionary<int,MachineData>();

        //玩家活动数据 存储玩家可参见的活动列表
        public ActivityData activityData = new ActivityData();


        //成就列表
        public AchievementBaseInfo AchievementInfo = new AchievementBaseInfo();

        //邮件列表
        public List<MailData> MailList = new List<MailData>();

        public FriendDataInfo FriendInfo = new FriendDataInfo();

        //照片呢列表
        public List<PhotoData> PhotoList = new List<PhotoData>();

        //小站消息列表
        public List<MessageData> MessageList = new List<MessageData>();

       /// <summary>
	   /// 添加服装道具的背包。包含世界迷失里的道具背包，和地下城地图中的道具背包
	   /// </summary>
		public BagData_Item MapBag = new BagData_Item(200);

        public void ToLocalTime()
        {
            battleData.ToLocalTime();
            signData.ToLocalTime();
            activityData.ToLocalTime();
            vipData.ToLocalTime();
            AchievementInfo.ToLocalTime();
            foreach (ItemData data in InventoryBag.items)
                data.ToLocalTime();

            foreach (MessageData data in MessageList)
                data.ToLocalTime();

            foreach (MachineData data in MachineDataList.Values)
                data.ToLocalTime();

            foreach (ItemData data in MapBag.items)
                data.ToLocalTime();
        }

        public bool CheckNewDay()
        {
            if (!signData.HaveReset())
                return false;
            signData.ClearAll();

            return true;
        }

        public bool CheckEveryDay()
        {
            if (!AchievementInfo.TestClearEveryDay())
                return false;
            battleData.Reset();
            return true;
        }

        public bool CheckUseTimeMachineList()
        {
            List<int> removeList = new List<int>();
            foreach (int key in MachineDataList.Keys)
            {
                MachineData data = MachineDataList[key];
                if (data.IsTimeToDelete() == false)
                    continue;
                removeList.Add(key);
            }

            if (removeList.Count == 0)
                return false;

            foreach (int key in removeList)
            {
                MachineDataList.Remove(key);
            }
            return true;
        }

        public void AddExp(int AddExp)
        {
            if(AddExp==0)
                return;
            if(!PVP_ExpParser.ExpDefInfos.ContainsKey(Level))
                return;
            PVP_ExpDef expDef = (PVP_ExpDef)PVP_ExpParser.ExpDefInfos[Level];

            Exp +=  AddExp;
            while(Exp >= expDef.maxExp)
            {
                Exp -= (int)expDef.maxExp;
                Level ++;
                if(!PVP_ExpParser.ExpDefInfos.ContainsKey(Level))
                    return;
                expDef = (PVP_ExpDef)PVP_ExpParser.ExpDefInfos[Level];
            }
        }
	}


    /// <summary>
    /// 用于排行榜里面的玩家数据
    /// </summary>
    [Serializable]
    public class RankingPlayerData
    {
        public int _id = 0;//6
        public string Name = "";//14
        public int Sex = 0;//16
        public string HeadPhoto = "";//17
        public int KillNum = 0;//8
        public int KillNum_Day_7 = 0;//9
        public int FansNum = 0;//13
        public int FansNum_Day_7 = 0;//14
        public int LikeNum = 0;//11
        public int LikeNum_Day_7 = 0;//12
    }

    [Serializable]
    public class PhotoData
    {
        public string PhotoStr = "";//61
        public bool CanUse = false;//65
    }

    [Serializable]
    public class MessageSubData
    {
        public int UserID = 0;//6
        public string Name = "";//14
        public string TalkStr = "";//97
    }


    [Serializable]
    public class MessageData
    {
        public string MessageStr = "";//61
        public CanSeeType canSeeType = CanSeeType.Type_All;//70
        public List<string> PhotoDataList = new List<string>(); //71
        public Dictionary<int, FriendData> LikeList = new Dictionary<int, FriendData>();//72
        public List<MessageSubData> MessageSubList = new List<MessageSubData>();//89
        public  DateTime BornTime = DateTime.MinValue;//95

        public void ToLocalTime()
        {
            BornTime = BornTime.ToLocalTime();
        }

    }
}
