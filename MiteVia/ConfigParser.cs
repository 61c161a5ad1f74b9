using Common;
using UnityEngine;

namespace MiteVia
{
    /// <summary>
    /// Loads the config tables from Resources/Defs/&lt;Table&gt;.txt. Each parser is reset first, so a
    /// second load replaces the tables instead of adding to them.
    /// </summary>
    public static class ConfigParser
    {
        public static void LoadAll()
        {
            Load(new StringInfoParser(), "StringInfo", false);
            Load(new MachineParser(), "Machine", false);
            Load(new NameRandParser_1(), "NameRand_1", false);
            Load(new NameRandParser_2(), "NameRand_2", false);
            Load(new NameRandParser_3(), "NameRand_3", false);
            Load(new SkillParser(), "Skill", false);
            Load(new ItemParser(), "Item", false);
            Load(new ShopParser(), "Shop", false);
            Load(new BattleParser(), "Battle", false);
            Load(new SignParser(), "Sign", false);
            Load(new MachineLevelUpParser(), "MachineLevelUp", false);
            Load(new NewPlayerTeachParser(), "NewPlayerTeach", false);
            // Tables only the shared rules read (VIP and player levels, achievements).
            Load(new VIP_ExpParser(), "VIP_Exp", true);
            Load(new PVP_ExpParser(), "PVP_Exp", true);
            Load(new AchievementParser(), "Achievement", true);
        }

        /// <summary>
        /// A missing table is an error unless it is optional.
        /// </summary>
        static void Load(ConfigParserBase parser, string table, bool optional)
        {
            parser.OnReset();
            TextAsset asset = Resources.Load("Defs/" + table) as TextAsset;
            if (asset == null)
            {
                if (!optional)
                    Debug.LogError("Config table missing: Defs/" + table + ".txt");
                return;
            }
            parser.Load("Defs/" + table + ".txt", asset.text);
        }
    }
}
