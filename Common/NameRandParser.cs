/*
 * Builds a random name from a random entry of NameRandInfos_1 followed by one from a second list
 * chosen by sex, using the shared GlobalDefine.rand. NameRandParser_1 and NameRandParser_2 fill
 * the first two lists.
 */
using System;
using System.Collections.Generic;

namespace Common
{
    public class NameRandParser
    {
        public static List<string> NameRandInfos_1 = new List<string>();
        public static List<string> NameRandInfos_2 = new List<string>();
        public static List<string> NameRandInfos_3 = new List<string>();

        static public string GetNewName(int sex)
        {
            string szName = "";

            int iIndex_1 = GlobalDefine.rand.Next(0, NameRandInfos_1.Count);
            szName += NameRandInfos_1[iIndex_1];

            // Men get a part from NameRandInfos_2 and women one from NameRandInfos_3; any other
            // value returns only the first part. With lists {"A","B"} and {"x"}, a man gets "Ax"
            // or "Bx". Each list read must be non-empty.
            switch (sex)
            {
                case (int)SexType.Sex_Man:
                    {
                        int iIndex_2 = GlobalDefine.rand.Next(0, NameRandInfos_2.Count);
                        szName += NameRandInfos_2[iIndex_2];
                        break;
                    }
                case (int)SexType.Sex_Woman:
                    {
                        int iIndex_3 = GlobalDefine.rand.Next(0, NameRandInfos_3.Count);
                        szName += NameRandInfos_3[iIndex_3];
                        break;
                    }
            }
            return szName;
        }
    }
}
