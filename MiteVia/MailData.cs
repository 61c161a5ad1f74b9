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
    public class MailData:IData
	{
		public int _id = 0;
		public MailType mailType = MailType.NullType;//25 邮件类型
		public string SendPlayerName = "";//19 发送邮件的人的名称
        public string MailName = "";//22 邮件名称
        public string MailStringInfo = "";//23 邮件正文
        public bool IsRead = false;//24 邮件标识是否阅读
        public DateTime BornTime = DateTime.MinValue;//21 邮件创建时间
        public List<ItemData> MailItems = new List<ItemData>();//26 邮件附件
        public int[] Money = new int[10];//34 钱

        public void ToLocalTime()
        {
            BornTime = BornTime.ToLocalTime();
        }

		
	}
}
