using Common;
using MiteVia;
using Xunit;

public class ConfigTests
{
    // The table rules: header line, '#' lines and empty lines skipped, tab fields in order, an
    // empty number 0, CRLF ends tolerated; the language lookup falls back to its key.
    [Fact]
    public void TableRowsAndStringLookup()
    {
        SignParser sign = new SignParser();
        sign.OnReset();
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
        Assert.Equal("商店", StringInfoParser.GetString("商店", StringInfoType.Japanese));
        strings.OnReset();
        sign.OnReset();
    }
}
