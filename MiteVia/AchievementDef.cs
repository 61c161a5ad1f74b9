/*
 * Serializable data holders for one achievement row. AchievementDef carries identity, grouping and
 * display text, a visibility flag, the completion condition in a nested AchievementLimitArrayDef,
 * and the rewards. AchievementParser builds one per table row and fills every field from it, so a
 * default here only survives on an object built some other way.
 */
using System;
using Common;

namespace MiteVia
{
    [Serializable]//成就限制参数
    public class AchievementLimitArrayDef:IData
    {
        /// <summary>
        /// AchievementParser reads these condition parameters in the order LimitType, LimitNum,
        /// MaxNum, LimitNum_3.
        /// </summary>
        public AchievementLimitType LimitType = AchievementLimitType.NullType;           //限制类型
        public int LimitNum = 0 ;                              //限制值
        public int MaxNum = 0;                              //最大值
        public int LimitNum_3 = 0;                          //限制3
    }
    [Serializable]//成就定义表
    public class AchievementDef : IData
    {
        public int DefID = 0;                                           //成就ID
        public int NextAchievementDefID = 0;                            //后继成就ID
        public string  TeamName = "";                                   //分组名
        public string name = "";                                        //成就名称
        public string Desc_1 = "";                                      //成就描述
        public string Desc_2 = "";                                      //进度描述
        public string ImageName = "";
        public Common.AchievementType achievementType = AchievementType.None;           //成就分类
        public AchievementPictureType achievementPictureType = AchievementPictureType.NullType;       //成就图片类别 小图标或经验相关
        /// <summary>
        /// Defaults to true, but AchievementParser overwrites it: only a column value of 1 keeps it
        /// true.
        /// </summary>
        public bool IsShow = true;


        //输出参数
        public AchievementLimitArrayDef LimitDef = new AchievementLimitArrayDef();                                    //限制类型
        public string FinishNPC = "";                                 //NPC ID，成就完成能找到npc
        //奖励
        public int AddExp = 0;                                        //经验
        public int Rewards_Money1 = 0;                                 //给定金钱 int    _money1
        public int Rewards_Money2 = 0;                                 //给定金钱 int    _money2
        public int Rewards_Money3 = 0;                                 //给定金钱 int    _money3
        public int Rewards_Money4 = 0;                                 //给定金钱 int    _money4
        /// <summary>
        /// All three slots start null; AchievementParser replaces each one with a new ItemArrayDef
        /// holding an item ID and a count.
        /// </summary>
        public ItemArrayDef[] RewardsItemArray = new ItemArrayDef[3];            //奖励的物品
        public int RewardsMachineID = 0;                                     //获得角色
        public string OpenStrUI = "";   //打开界面
    }
}
