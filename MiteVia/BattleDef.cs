/*
 * Serializable definition of one battle. It holds identity and successor, scene and prefab names,
 * a stage flag, limits on eating, splitting and skill use, a money reward, an item reward list and
 * a time value. BattleParser builds one per table row.
 */
using System;
using System.Collections.Generic;
using Common;

namespace MiteVia
{
    [Serializable]//战场定义表
    public class BattleDef : IData
    {
        public int BattleDefID = 0;                                           //战场ID
        public int NextBattleDefID = 0;                                  //战场后继ID
        public string MapName = "";                                              //场景Prefab
        public string BattleName = "";                                    //战场名称
        public string Desc = "";                                          //战场描述
        public string CreatePrefabName = "";                                  //"Monster"  怪物
        /// <summary>
        /// BattleParser sets this to true only when the column holds 1.
        /// </summary>
        public bool IsItem = false;                                        //是否关卡
        //基本要求
        public int LimitEatItemNum = 0;                                       //限制吃块数
        public int LimitEatPlayerNum = 0;                                        //限制吃玩家数
        public int LimitEatBallsNum = 0;                                     //是否吃球
        public int LimitUseSplitNum = 0;                                         //是否能分裂
        public int LimitUseSkillDefID = 0;                                         //是否能用技能
        public int LimitUseSkillNum = 0;                                          //同时使用技能的最大数量
        public int AddMoney_1 = 0;                                       //金钱获得
        /// <summary>
        /// Starts empty. BattleParser always appends exactly two entries, so a parsed battle has
        /// two items even when the row leaves them at zero.
        /// </summary>
        public List<ItemArrayDef> GiveItemList = new List<ItemArrayDef>(); //奖励物品表
        public int CostTime = 0;     //花掉的时间
    }
}
