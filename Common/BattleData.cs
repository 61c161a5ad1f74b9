/*
 * Serializable battle progress record; Reset zeroes only the two testing counters, leaving
 * CanAttackBattleIDList and BattleList as they are.
 */
using System;
using System.Collections.Generic;

namespace Common
{
    [Serializable]
    public class BattleData : IData
    {
        public int BattleTestingDay = 0;
        public int BattleTestingNum = 0;
        public List<int> CanAttackBattleIDList = new List<int>();//挑战副本

        public Dictionary<int, int> BattleList = new Dictionary<int, int>();//难度，通过最大ID

        public void Reset()
        {
            BattleTestingDay = 0;
            BattleTestingNum = 0;
        }
    }
}
