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
    public class FriendData
    {
        public int UserID = 0;//6
        public string HeadPhoto = "";//7
        public string Name = "";//14
        public int Sex = 1;//16
        public FriendType friendType = FriendType.Type_Good;//17
        public int Num = 0;//用这个值排序
	}

    [Serializable]
    public class SearchFriendData : FriendData
    {
        public int FriendList_Good_Num = 0;//8
        public int FriendList_Fans_Num = 0;//9
    }

    [Serializable]
    public class SearchFriendData_SameCity : SearchFriendData
    {
        public float distance = 0;//20
    }

    [Serializable]
    public class FriendDataInfo
    {
        //好友列表
        public Dictionary<int, FriendData> FriendList_Good = new Dictionary<int, FriendData>();
        //粉丝列表
        public Dictionary<int, FriendData> FriendList_Fans = new Dictionary<int, FriendData>();
        //仇人列表
        public Dictionary<int, FriendData> FriendList_Attack = new Dictionary<int, FriendData>();
        //黑名单列表
        public Dictionary<int, FriendData> FriendList_Bad = new Dictionary<int, FriendData>();
        //点赞列表
        public Dictionary<int, FriendData> FriendList_Like = new Dictionary<int, FriendData>();
    }
}
