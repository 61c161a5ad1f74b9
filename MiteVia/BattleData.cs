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
	[Serializable]
	public class BattleFinishData:IData
	{
		//一星二星三星
		public int[] FinishData = new int[3];

		public int GetStarNum()
		{
			int Num = 0;
			for (int i = 0; i < FinishData.Length; i++)
			{
				if (FinishData [i] == 0)
					continue;
				Num += FinishData [i];
			}
			return Num;
		}

	}

    [Serializable]
    public class BattleSaveData : IData
    {
        public DateTime SaveTime = DateTime.Now;
        public int RankNum = 0;
        public int TheBigestBodySize = 0;
        public int KillNum = 0;
        //活了多久
        public int LiveTime = 0;
        //获得的金币
        public int AddMoney = 0;


        public void ToLocalTime()
        {
            SaveTime = SaveTime.ToLocalTime();
        }
    }

	[Serializable]
	public class BattleData:IData
	{
    /// <summary>
    /// 能打的章节列表
    /// </summary>
		public List<int> CanAttackBattleIDList = new List<int>();


    /// <summary>
    /// 保存以前的所有的通关的章节
    /// </summary>
    public Dictionary<int, BattleFinishData> BattleFinishList = new Dictionary<int,BattleFinishData>();

    public List<BattleSaveData> BattleSaveDataList = new List<BattleSaveData>();

    /// <summary>
    /// 能打的boss关列表
    /// </summary>
    public List<string> CanAttackBossBattle = new List<string>();


    public void AddBattleSaveData(BattleSaveData curBattleSaveData)
    {
        BattleSaveDataList.Add(curBattleSaveData);
        if (BattleSaveDataList.Count > 20)
        {
            BattleSaveDataList.RemoveAt(0);
        }
    }

    public void ToLocalTime()
    {
        foreach (BattleSaveData data in BattleSaveDataList)
        {
            data.ToLocalTime();
        }
        
    }

    public void Reset()
    {
    }
    }
}
