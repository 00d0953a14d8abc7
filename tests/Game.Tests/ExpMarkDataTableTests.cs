using UnityEngine;
using Xunit;

public class ExpMarkDataTableTests
{
    [Fact]
    public void LargeNumbersShowTwoDecimalsAndTheMarkOfTheirThousandsPower()
    {
        TestWorld.Begin();
        // The table loads the shipped ScriptData/TapZombie_System/ExpMark.csv through its Init coroutine.
        ExpMarkDataTable table = TestWorld.LoadTable<ExpMarkDataTable>();

        Assert.Equal("K", table.Get(3).markString);
        Assert.Equal("B", table.Get(9).markString);
        Assert.Equal("aa", table.Get(15).markString);

        Assert.Equal("999", table.ValueToStringWithExponent(999d));
        Assert.Equal("1.00K", table.ValueToStringWithExponent(1000d));
        Assert.Equal("1.23M", table.ValueToStringWithExponent(1234567d));
        // 999999.9 would read 1000.00K, so it moves up to the next mark.
        Assert.Equal("1.00M", table.ValueToStringWithExponent(999999.9d));
        // A value with its own exponent is shown by its total: 25 × 10^13 = 250T, 1.5 × 10^15 = 1.50aa.
        Assert.Equal("250.00T", table.ValueToStringWithExponent(25d, 13));
        Assert.Equal("1.50aa", table.ValueToStringWithExponent(1.5d, 15));
        // The largest double still gets a mark from the table.
        Assert.EndsWith("dt", table.ValueToStringWithExponent(double.MaxValue));

        Assert.Equal(2500000d, table.GetValue(2.5f, 6));
        Assert.Equal(0, EngineLoop.ExceptionCount);
    }
}
