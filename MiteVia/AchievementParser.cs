/*
 * Turns each achievement table row into an AchievementDef and stores it in the shared static
 * AchievementInfos map, keyed by DefID. ReadOneLine reads the row's values in a fixed sequence, so
 * the call order below decides which value lands in which field. OnReset empties the map, so a
 * reload starts from nothing.
 */
using System.Collections.Generic;
using Common;

namespace MiteVia
{
    public class AchievementParser : ConfigParserBase
    {
        /// <summary>
        /// Static, so every caller sees the same map that ReadOneLine fills and OnReset clears.
        /// </summary>
        public static volatile Dictionary<int, AchievementDef> AchievementInfos = new Dictionary<int, AchievementDef>();
        public override void ReadOneLine()
        {
            AchievementDef achievementDef = new AchievementDef();
            achievementDef.DefID = ReadNumber();
            achievementDef.NextAchievementDefID = ReadNumber();
            achievementDef.TeamName = ReadString();
            achievementDef.name = ReadString();
            achievementDef.Desc_1 = ReadString();
            achievementDef.Desc_2 = ReadString();
            achievementDef.ImageName = ReadString();
            achievementDef.achievementType=(AchievementType)ReadNumber();

            achievementDef.achievementPictureType = (AchievementPictureType)ReadNumber();
            int IsShow = ReadNumber();
            // Any value other than 1, including 0 or a negative, sets IsShow to false.
            if (IsShow == 1) achievementDef.IsShow = true; else achievementDef.IsShow = false;
            achievementDef.LimitDef.LimitType = (AchievementLimitType)ReadNumber();
            achievementDef.LimitDef.LimitNum = ReadNumber();
            achievementDef.LimitDef.MaxNum = ReadNumber();
            achievementDef.LimitDef.LimitNum_3 = ReadNumber();
            achievementDef.FinishNPC = ReadString();

            achievementDef.AddExp = ReadNumber();
            achievementDef.Rewards_Money1 = ReadNumber();
            achievementDef.Rewards_Money2 = ReadNumber();
            achievementDef.Rewards_Money3 = ReadNumber();
            achievementDef.Rewards_Money4 = ReadNumber();
            // Reads one ID and count pair for each slot in RewardsItemArray, which is three with
            // the current definition.
            for (int i = 0; i < achievementDef.RewardsItemArray.Length; i++)
            {
                achievementDef.RewardsItemArray[i] = new ItemArrayDef();
                achievementDef.RewardsItemArray[i].ItemID = ReadNumber();
                achievementDef.RewardsItemArray[i].ItemNum = ReadNumber();
            }
            achievementDef.RewardsMachineID = ReadNumber();
            achievementDef.OpenStrUI = ReadString();
            // When a DefID repeats, the first row's definition stays, and the later row is thrown
            // away after being read in full.
            if (AchievementInfos.ContainsKey(achievementDef.DefID))
                return;
            AchievementInfos[achievementDef.DefID] = achievementDef;
        }

        public override void OnReset()
        {
            AchievementInfos.Clear();
        }
    }
}
