/*
 * Checks the static config tables that the parsers share. The first test calls
 * ConfigParser.LoadAll twice and compares row counts taken after the first call with those after
 * the second, so any duplication shows up. The second test feeds a hand-written text to one
 * table's Load and to the string table. Because these tables are process-wide statics, it calls
 * OnReset on them before loading and again at the end, so no other test sees its rows.
 */
using System.Linq;
using Common;
using MiteVia;
using Xunit;

public class ConfigTests
{
    // The Login scene loads every shipped table; a second Login replaces them, not adds to them.
    [Fact]
    public void LoadAllFillsTheTablesOnce()
    {
        ConfigParser.LoadAll();
        // These counts are taken between the two LoadAll calls and compared after the second, so a
        // load that appends instead of replacing fails the later Equal checks.
        int shopRows = ShopParser.ShopDefInfos.Values.Sum(l => l.Count);
        int names = NameRandParser.NameRandInfos_1.Count + NameRandParser.NameRandInfos_2.Count + NameRandParser.NameRandInfos_3.Count;
        int items = ItemParser.ItemDefInfos.Count;
        ConfigParser.LoadAll();

        // This depends on key order as well as presence: the first two keys must come out as 1001
        // and 1002.
        Assert.Equal(new[] { 1001, 1002 }, MachineParser.MachineDefInfos.Keys.Take(2));
        Assert.True(Enumerable.Range(1001, 8).All(MachineParser.MachineDefInfos.ContainsKey));
        Assert.True(Enumerable.Range(40001, 9).Concat(Enumerable.Range(50001, 9)).All(SkillParser.SkillDefInfos.ContainsKey));
        Assert.True(new[] { 20001, 20002, 20003, 20004 }.All(ShopParser.ShopDefInfos.ContainsKey));
        Assert.Equal(shopRows, ShopParser.ShopDefInfos.Values.Sum(l => l.Count));
        // Inside each shop list, ShopItemIndex must run 0, 1, 2 … Count-1 in order. A second load
        // that appended rows would restart the numbering partway through a list.
        Assert.True(ShopParser.ShopDefInfos.Values.All(l => l.Select(d => d.ShopItemIndex).SequenceEqual(Enumerable.Range(0, l.Count))));
        Assert.True(BattleParser.BattleDefInfos.ContainsKey(10101));
        Assert.True(Enumerable.Range(1, 28).All(SignParser.SignDefInfos.ContainsKey));
        Assert.True(items > 0);
        Assert.Equal(items, ItemParser.ItemDefInfos.Count);
        Assert.True(NameRandParser.NameRandInfos_3.Count > 0);
        Assert.Equal(names, NameRandParser.NameRandInfos_1.Count + NameRandParser.NameRandInfos_2.Count + NameRandParser.NameRandInfos_3.Count);
        // Type (int)SexType.Sex_Woman must still yield a name after the reload.
        Assert.NotEqual("", NameRandParser.GetNewName((int)SexType.Sex_Woman));
    }

    // The table rules: header line, '#' lines and empty lines skipped, tab fields in order, an
    // empty number 0, CRLF ends tolerated; the language lookup falls back to its key.
    [Fact]
    public void TableRowsAndStringLookup()
    {
        SignParser sign = new SignParser();
        sign.OnReset();
        // In this input the header line, the '#' line and the empty line are all skipped. That
        // leaves row 1, whose middle field is empty and so becomes RewardsType 0, and row 2, which
        // ends in a bare LF where the others end in CRLF. The table therefore has exactly two
        // rows.
        sign.Load("Defs/Sign.txt", "DayIndex\tRewardsType\tRewardsNum\r\n# day one\r\n\r\n1\t\t50\r\n2\t3\t300\n");
        Assert.Equal(2, SignParser.SignDefInfos.Count);
        Assert.Equal(0, SignParser.SignDefInfos[1].RewardsType);
        Assert.Equal(50, SignParser.SignDefInfos[1].RewardsNum);
        Assert.Equal(300, SignParser.SignDefInfos[2].RewardsNum);

        StringInfoParser strings = new StringInfoParser();
        strings.OnReset();
        strings.Load("Defs/StringInfo.txt", "Key\tChinese\tJapanese\n开始\t开始\tスタート\n");
        Assert.Equal("スタート", StringInfoParser.GetString("开始", StringInfoType.Japanese));
        Assert.Equal("开始", StringInfoParser.GetString("开始", StringInfoType.Chinese));
        // This key is not in the loaded table, so the lookup returns the key itself.
        Assert.Equal("商店", StringInfoParser.GetString("商店", StringInfoType.Japanese));
        strings.OnReset();
        sign.OnReset();
    }
}
