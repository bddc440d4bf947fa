/*
 * Fixes NumberHelper's display figures with worked numbers. It covers rounding and scaling of
 * prices, volumes and values, chart data strings and a chart link, the 7% price band, and the
 * colour names chosen against a basic price of 23400.
 */
using M.Common.Helpers;
using Xunit;

namespace M.Common.Tests
{
    public class NumberHelperTests
    {
        [Fact]
        public void StockFigures_RoundAndScale()
        {
            // Prices and percents round to two decimals (1.234 to 1.23, -4.567 to -4.57), volume
            // is in millions (2,500,000 to 2.5) and value in billions (1,234,567,890 to 1.23); for
            // unparsable or null input GetValueObject returns 0.
            Assert.Equal(1.23, NumberHelper.GetStockPrice(1.234));
            Assert.Null(NumberHelper.GetStockPrice(null));
            Assert.Equal(2.5, NumberHelper.GetStockVolume(2500000));
            Assert.Equal(1.23, NumberHelper.GetStockValue(1234567890));
            Assert.Equal(-4.57, NumberHelper.GetStockPercent(-4.567));
            Assert.Equal(12.5, NumberHelper.GetValueObject("12.5"));
            Assert.Equal(0, NumberHelper.GetValueObject("abc"));
            Assert.Equal(0, NumberHelper.GetValueObject(null));
        }

        [Fact]
        public void ChartValues_ShareOneScale()
        {
            // Null and zero both become 0. Without a last argument the columns come out as 45, 90
            // and 135; passing 450000 as the last argument makes every column ten times smaller,
            // 4.5, 9 and 13.5.
            Assert.Equal(25, NumberHelper.GetValueGoogleApi(2500000));
            Assert.Equal(0, NumberHelper.GetValueGoogleApi(null));
            Assert.Equal("45,90,0,0,135", NumberHelper.GetValueGoogleApi_5Colum(450000, 900000, 0, null, 1350000));
            Assert.Equal("0,0,0,0,0", NumberHelper.GetValueGoogleApi_5Colum(null, 0, null, 0, null));
            Assert.Equal("45,90,0,135", NumberHelper.GetValueGoogleApi_4Colum(450000, 900000, null, 1350000));
            Assert.Equal("0,0,0,0", NumberHelper.GetValueGoogleApi_4Colum(0, null, 0, null));
            Assert.Equal("4.5,9,0,13.5", NumberHelper.GetValueGoogleApi_4Colum(450000, 900000, null, 1350000, 450000));
        }

        [Fact]
        public void ChartValues_WithSmallOrNullMin_StayAsTheyAre()
        {
            // Values as small as 25 and 50 are left unscaled, whether the last argument is null or
            // 50.
            Assert.Equal("25,50,0,0", NumberHelper.GetValueGoogleApi_4Colum(25, 50, null, 0, null));
            Assert.Equal("25,50,0,0", NumberHelper.GetValueGoogleApi_4Colum(25, 50, null, 0, 50));
        }

        [Fact]
        public void ChartLink_ScalesAndColoursBars()
        {
            // Small values stay unscaled, and the chds range is each extreme times 1.2 (-5 to -6,
            // 20 to 24); only the positive bar gets colour 3b1b70, the rest fc0002.
            Assert.Equal("https://chart.googleapis.com/chart?cht=bvg&chs=60x30&chd=t:-5|20|0|0&chco=fc0002,3b1b70,fc0002,fc0002&chds=-6,24&chbh=a&chbh=4&chf=bg,s,f9f8fa00",
                NumberHelper.GetUrlChartGoogle_4Column(-5, 20, 0, null));
            // Large values are divided by 100000 (250000 to 2.5); all-zero or null data is joined
            // with commas instead of pipes.
            Assert.Contains("chd=t:2.5|5|0|0&", NumberHelper.GetUrlChartGoogle_4Column(250000, 500000, null, null));
            Assert.Contains("chd=t:0,0,0,0&", NumberHelper.GetUrlChartGoogle_4Column(null, 0, null, 0));
        }

        [Theory]
        [InlineData(9000, 0.07, 9630, 8370)]
        [InlineData(23400, 0.07, 25000, 21800)]
        [InlineData(60000, 0.07, 64200, 55800)]
        public void FlooringCelling_RoundsTheBandToThePriceTick(double price, double ratio, double ceiling, double floor)
        {
            // 23400 × 1.07 = 25038 is expected as 25000 and 23400 × 0.93 = 21762 as 21800, both
            // multiples of 100; for 9000 the band 9630 and 8370 is already exact.
            Assert.Equal(ceiling, NumberHelper.GetFlooringCelling(price, ratio, 0), 6);
            Assert.Equal(floor, NumberHelper.GetFlooringCelling(price, ratio, 1), 6);
        }

        [Theory]
        [InlineData(25000, "HOSE", "celling", "celling-price")]
        [InlineData(25000, "HNX", "green", "green-price")]
        [InlineData(24000, "HOSE", "green", "green-price")]
        [InlineData(23400, "HOSE", "yellow", "yellow")]
        [InlineData(23000, "HOSE", "red", "red-price")]
        [InlineData(21800, "HOSE", "flooring", "flooring-price")]
        public void PriceColours_AtAndBetweenTheLimits(double price, string exCode, string color, string dayColor)
        {
            // With a basic of 23400, 25000 is the HOSE ceiling but only green on HNX, and 24000 is
            // green. The basic price itself is yellow, with no "-price" suffix in the day colour;
            // 23000 is red and 21800 the floor.
            Assert.Equal(color, NumberHelper.GetStockColor(price, 0, exCode, 23400));
            Assert.Equal(dayColor, NumberHelper.GetStockPriceDayColor(price, exCode, 23400));
        }

        [Fact]
        public void ColourByDetail_TakesDirectionFromPerChange()
        {
            // Direction comes from the per-change argument rather than the price: 25000 with 0 is
            // yellow and 24000 with -1 is red.
            Assert.Equal("yellow", NumberHelper.GetStockColorByDetail(25000, 0, "HOSE", 23400));
            Assert.Equal("celling-price", NumberHelper.GetStockColorByDetail(25000, 6.8, "HOSE", 23400));
            Assert.Equal("flooring-price", NumberHelper.GetStockColorByDetail(21800, -6.8, "HOSE", 23400));
            Assert.Equal("green-price", NumberHelper.GetStockColorByDetail(23000, 1, "HOSE", 23400));
            Assert.Equal("red-price", NumberHelper.GetStockColorByDetail(24000, -1, "HOSE", 23400));
        }
    }
}
