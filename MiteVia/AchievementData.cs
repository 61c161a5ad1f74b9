using System;
using System.Collections.Generic;
using Common;
#if UNITY
using UnityEngine;
#else
using UnityCore;
#endif

namespace MiteVia
{
	[Serializable]
    public class AchievementData:IData
	{
		public int _id = 0;
        public DateTime GetRewardsTime = DateTime.Now;
        public void ToLocalTime()
        {
            GetRewardsTime = GetRewardsTime.ToLocalTime();
        }
    }

    [Serializable]
    public class AchievementBaseInfo : IData
    {
        /// <summary>
        /// 存达成记录
        /// </summary>
        public Dictionary<string, string> AchievementNum = new Dictionary<string, string>();
        public Dictionary<string, string> AchievementNum_EveryDay = new Dictionary<string, string>();
        /// <summary>
        /// 存领取记录的
        /// </summary>
        public Dictionary<string, AchievementData> AchievementList = new Dictionary<string,AchievementData>();

	public Dictionary<int,int> BattleList_EveryDay = new Dictionary<int, int>();
	public Dictionary<int,int> ShopList_EveryDay = new Dictionary<int, int>();


	public DateTime LastTime = DateTime.Now;

	public Dictionary<int, int> ItemList = new Dictionary<int, int>();

	public Dictionary<string,int> EventList_ResetNum_EveryDay = new Dictionary<string, int>();


	public void AddAchievementNum(string name,string AddNum)
	{
		if (!AchievementNum.ContainsKey(name))
		{
			AchievementNum[name] = AddNum;
		}
		else
		{
			int num = int.Parse(AchievementNum[name]);
			num += int.Parse(AddNum);
			AchievementNum[name] = num.ToString();
		}

		if (!AchievementNum_EveryDay.ContainsKey(name))
		{
			AchievementNum_EveryDay[name] = AddNum;
		}
		else
		{
			int num = int.Parse(AchievementNum_EveryDay[name]);
			num += int.Parse(AddNum);
			AchievementNum_EveryDay[name] = num.ToString();
		}
	}

	public void SetAchievementNum(string name,string NewNum)
	{
		if (!AchievementNum.ContainsKey(name))
		{
			AchievementNum[name] = NewNum;
		}
		else
		{
			int num = int.Parse(AchievementNum[name]);
			if (int.Parse(NewNum) > num)
			{
				AchievementNum[name] = NewNum;
			}
		}

		if (!AchievementNum_EveryDay.ContainsKey(name))
		{
			AchievementNum_EveryDay[name] = NewNum;
		}
		else
		{
			int num = int.Parse(AchievementNum_EveryDay[name]);
			if (int.Parse(NewNum) > num)
			{
				AchievementNum_EveryDay[name] = NewNum;
			}
		}
	}

	public void AddEventNum(string EventStr)
	{

		if (!EventList_ResetNum_EveryDay.ContainsKey(EventStr))
		{
			EventList_ResetNum_EveryDay[EventStr] = 1;
		}
		else
		{
			EventList_ResetNum_EveryDay[EventStr] = EventList_ResetNum_EveryDay[EventStr]+1;
		}
	}


	public void AddBattleNum(int BattleID,int AddNum)
	{
		if (!BattleList_EveryDay.ContainsKey(BattleID))
		{
			BattleList_EveryDay[BattleID] = AddNum;
		}
		else
		{
			BattleList_EveryDay[BattleID] = BattleList_EveryDay[BattleID]+AddNum;
		}
	}

public void AddShopItemNum(int ItemDefID)
	{
		if (!ShopList_EveryDay.ContainsKey(ItemDefID))
		{
			ShopList_EveryDay[ItemDefID] = 1;
		}
		else
		{
			ShopList_EveryDay[ItemDefID] = ShopList_EveryDay[ItemDefID]+1;
		}
	}


	/// <summary>
	/// 增加召唤道具
	/// </summary>
	/// <param name="ItemDefID"></param>
	public void AddItem(int ItemDefID)
	{
		if (!ItemList.ContainsKey(ItemDefID))
		{
			ItemList[ItemDefID] = 1;
		}
		else
		{
			ItemList[ItemDefID] = ItemList[ItemDefID]+1;
		}
	}



    public void ToLocalTime()
    {
        foreach (AchievementData data in AchievementList.Values)
        {
            data.ToLocalTime();
        }
        LastTime = LastTime.ToLocalTime();
    }

    public bool TestClearEveryDay()
    {
        DateTime CurDateTime = DateTime.Now;
        if (CurDateTime.Date == LastTime.Date)
            return false;
        LastTime = CurDateTime;
        ClearEveryDay();
        return true;
    }

    public void ClearEveryDay()
    {
        AchievementNum_EveryDay.Clear();

        List<string> Keys = new List<string>();
        foreach (string key in AchievementList.Keys)
        {
            AchievementData data = AchievementList[key];
            if(!AchievementParser.AchievementInfos.ContainsKey(data._id))
                continue;
            AchievementDef def = AchievementParser.AchievementInfos[data._id];
            if(def.achievementType!=AchievementType.EveryDay)
                continue;
            Keys.Add(key);
        }

        foreach (string key in Keys)
        {
            if(!AchievementList.ContainsKey(key))
                continue;
            AchievementList.Remove(key);
        }

        BattleList_EveryDay.Clear();
        ShopList_EveryDay.Clear();
        EventList_ResetNum_EveryDay.Clear();
    }

}
}
