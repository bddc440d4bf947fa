/*
 * Formats numbers for stock displays by rounding prices and percentages, scaling volumes and
 * values into millions and billions, and shrinking groups of columns by a shared power of ten into
 * comma-separated strings or Google Charts image URLs. The column methods turn nulls into 0 and
 * pick a divisor from the smallest nonzero magnitude. They divide every column by that divisor and
 * round each result through GetStockPrice. GetFlooringCelling computes a band around a reference
 * price, and the color methods compare a price against that band to pick a label string. All
 * members are static and keep no state.
 */
using System;
using System.Linq;
using System.Collections.Generic;

namespace M.Common.Helpers
{
    public class NumberHelper
    {
        public static double? GetStockPrice(double? number)
        {
            // A null input comes back as null. Otherwise Math.Round uses its default
            // midpoint-to-even rule, so 2.125 gives 2.12 and 3.14159 gives 3.14.
            if (number == null) return number;
            return Math.Round(number.Value, 2);
        }

        public static double? GetStockVolume(double? number)
        {
            if (number == null) return number;
            // Converts to millions before rounding, so 12345678 gives 12.35.
            return Math.Round(number.Value / 1000000, 2);
        }

        public static double? GetStockValue(double? number)
        {
            if (number == null) return number;
            // Converts to billions before rounding, so 3456000000 gives 3.46.
            return Math.Round(number.Value / 1000000000, 2);
        }

        public static double? GetStockPercent(double? number)
        {
            if (number == null) return number;
            // Same rounding as GetStockPrice with no scaling, so 1.234 gives 1.23.
            return Math.Round(number.Value, 2);
        }

        public static double GetValueObject(object number)
        {
            if (number == null) return 0;
            double output = 0;
            // The input goes through ToString and double.TryParse with the current culture, so a
            // boxed number or a numeric string both end up as a double. On failure TryParse leaves
            // output at 0, so "abc" gives 0.
            double.TryParse(number.ToString(), out output);
            return output;
        }

        public static double GetValueGoogleApi(double? number)
        {
            // Null becomes 0, and negative values pass through unchanged because none of the tests
            // below match them.
            var s = number.GetValueOrDefault();
            // These are separate ifs, not else-if, so each division feeds the next test. For
            // example, 1500000 drops to 15 and stops there, while 100000000000 drops to 1000 here
            // and then to 10 at the 1000 test.
            if (s >= 1000000000) s /= 100000000;
            if (s >= 100000000) s /= 10000000;
            if (s >= 10000000) s /= 1000000;
            if (s >= 1000000) s /= 100000;
            if (s >= 100000) s /= 10000;
            if (s >= 10000) s /= 1000;
            if (s >= 1000) s /= 100;
            if (s >= 100) s /= 10;
            return s;
        }

        public static string GetValueGoogleApi_5Colum(double? number1, double? number2, double? number3, double? number4, double? number5)
        {
            // Nulls become 0 up front, so they print as 0 and the .Value reads below always have a
            // value.
            number1 = number1.GetValueOrDefault();
            number2 = number2.GetValueOrDefault();
            number3 = number3.GetValueOrDefault();
            number4 = number4.GetValueOrDefault();
            number5 = number5.GetValueOrDefault();
            // Tìm giá trị khỏi 0
            var list = new List<double>();
            // Only nonzero columns feed the minimum, so a zero column does not force the divisor
            // down to 1.
            if (number1 != 0) list.Add(number1.Value);
            if (number2 != 0) list.Add(number2.Value);
            if (number3 != 0) list.Add(number3.Value);
            if (number4 != 0) list.Add(number4.Value);
            if (number5 != 0) list.Add(number5.Value);
            if (!list.Any()) return "0,0,0,0,0";
            // This is the smallest nonzero value, which may be negative. A negative minimum fails
            // every threshold and keeps divisor 1.
            var min = list.Min();
            if (min == 0) return "0,0,0,0,0";
            // The divisor puts the smallest column between 10 and 100 for minimums from 100 up to
            // below 10000000000. For example, min 250000 gives divisor 10000, and 250000 becomes
            // 25.
            var divisor = 1;
            if (min >= 1000000000) divisor = 100000000;
            else if (min >= 100000000) divisor = 10000000;
            else if (min >= 10000000) divisor = 1000000;
            else if (min >= 1000000) divisor = 100000;
            else if (min >= 100000) divisor = 10000;
            else if (min >= 10000) divisor = 1000;
            else if (min >= 1000) divisor = 100;
            else if (min >= 100) divisor = 10;
            // Each quotient is rounded to 2 decimals and written in the current culture's number
            // format. Columns 250000, 1200000, 0, null and 300000 give "25,120,0,0,30".
            return string.Format("{0},{1},{2},{3},{4}", GetStockPrice(number1 / divisor), GetStockPrice(number2 / divisor), GetStockPrice(number3 / divisor), GetStockPrice(number4 / divisor), GetStockPrice(number5 / divisor));
        }

        /// <summary>
        /// Four-column form of the method above, with the same null handling, zero filtering and
        /// divisor steps.
        /// </summary>
        public static string GetValueGoogleApi_4Colum(double? number1, double? number2, double? number3, double? number4)
        {
            number1 = number1.GetValueOrDefault();
            number2 = number2.GetValueOrDefault();
            number3 = number3.GetValueOrDefault();
            number4 = number4.GetValueOrDefault();
            // Tìm giá trị khỏi 0
            var list = new List<double>();
            if (number1 != 0) list.Add(number1.Value);
            if (number2 != 0) list.Add(number2.Value);
            if (number3 != 0) list.Add(number3.Value);
            if (number4 != 0) list.Add(number4.Value);
            if (!list.Any()) return "0,0,0,0";
            var min = list.Min();
            if (min == 0) return "0,0,0,0";
            var divisor = 1;
            if (min >= 1000000000) divisor = 100000000;
            else if (min >= 100000000) divisor = 10000000;
            else if (min >= 10000000) divisor = 1000000;
            else if (min >= 1000000) divisor = 100000;
            else if (min >= 100000) divisor = 10000;
            else if (min >= 10000) divisor = 1000;
            else if (min >= 1000) divisor = 100;
            else if (min >= 100) divisor = 10;
            // Example: 15000, 42000, 0 and 9000 give min 9000 and divisor 100, which produces
            // "150,420,0,90".
            return string.Format("{0},{1},{2},{3}", GetStockPrice(number1 / divisor), GetStockPrice(number2 / divisor), GetStockPrice(number3 / divisor), GetStockPrice(number4 / divisor));
        }


        /// <summary>
        /// This overload takes the scale from the min argument, so the zero filtering below serves
        /// only to detect the all-zero case.
        /// </summary>
        public static string GetValueGoogleApi_4Colum(double? number1, double? number2, double? number3, double? number4, double? min)
        {
            number1 = number1.GetValueOrDefault();
            number2 = number2.GetValueOrDefault();
            number3 = number3.GetValueOrDefault();
            number4 = number4.GetValueOrDefault();
            // Tìm giá trị khỏi 0
            var list = new List<double>();
            if (number1 != 0) list.Add(number1.Value);
            if (number2 != 0) list.Add(number2.Value);
            if (number3 != 0) list.Add(number3.Value);
            if (number4 != 0) list.Add(number4.Value);
            // The all-zero result is returned even when a min is supplied.
            if (!list.Any()) return "0,0,0,0";
            // Here the scale comes from the min argument rather than from the columns. A null min
            // counts as 1, and a min below 100 leaves the columns as they are.
            var minValue = min.GetValueOrDefault(1);
            double divisor = 1;
            // The divisor is one step larger than in the overloads above. Example: min 450000
            // gives 100000, so 450000 becomes 4.5.
            if (minValue >= 1000000000) divisor = 1000000000;
            else if (minValue >= 100000000) divisor = 100000000;
            else if (minValue >= 10000000) divisor = 10000000;
            else if (minValue >= 1000000) divisor = 1000000;
            else if (minValue >= 100000) divisor = 100000;
            else if (minValue >= 10000) divisor = 10000;
            else if (minValue >= 1000) divisor = 1000;
            else if (minValue >= 100) divisor = 100;
            // Example: columns 450000, 900000, 0 and 1350000 with min 450000 give "4.5,9,0,13.5".
            return string.Format("{0},{1},{2},{3}", GetStockPrice(number1 / divisor), GetStockPrice(number2 / divisor), GetStockPrice(number3 / divisor), GetStockPrice(number4 / divisor));
        }


        /// <summary>
        /// Tính giá sàn trần
        /// </summary>
        /// <param name="price">Giá thực</param>
        /// <param name="ratio">0.07 hoac 0.1 hoac 0.15</param>
        /// <param name="type">0 hoặc 1</param>
        /// <returns></returns>
        public static double GetFlooringCelling(double price, double ratio, byte type)
        {
            var band = price * ratio;
            // Stays 0 when no price tier matches, as with a NaN price, so both limits then equal
            // the price.
            double roundedBand = 0;
            // The band is price times ratio, rounded down to a multiple of 10 below 10000, of 50
            // from 10000 to 50000 inclusive, and of 100 above 50000. For example, price 9500 at
            // 0.07 gives 665, cut to 660, and price 25000 at 0.07 gives 1750, which is already a
            // multiple of 50.
            if (price < 10000) roundedBand = band - (band % 10);
            if (price >= 10000 && price <= 50000) roundedBand = band - (band % 50);
            if (price > 50000) roundedBand = band - (band % 100);
            // Type 0 adds the band to give the upper limit, and any other type subtracts it for
            // the lower limit. With price 25000 at 0.07 that gives 26750 or 23250.
            if (type == 0) return price + roundedBand;
            return price - roundedBand;
        }

        public static string GetUrlChartGoogle_4Column(double? number1, double? number2, double? number3, double? number4)
        {
            // Nulls become 0, so such a column prints as 0 and gets the non-positive bar color.
            number1 = number1.GetValueOrDefault();
            number2 = number2.GetValueOrDefault();
            number3 = number3.GetValueOrDefault();
            number4 = number4.GetValueOrDefault();
            // Tìm giá trị khỏi 0
            var list = new List<(double, double)>();
            // Each entry keeps the magnitude for choosing the divisor and the signed value for the
            // axis range.
            if (number1 != 0) list.Add((Math.Abs(number1.Value), number1.Value));
            if (number2 != 0) list.Add((Math.Abs(number2.Value), number2.Value));
            if (number3 != 0) list.Add((Math.Abs(number3.Value), number3.Value));
            if (number4 != 0) list.Add((Math.Abs(number4.Value), number4.Value));
            // With no nonzero column, a fixed URL with all-zero data is returned. It uses a
            // different chart type and bar width from the main URL.
            if (!list.Any()) return "https://chart.googleapis.com/chart?cht=bvs&chs=60x30&chd=t:0,0,0,0&chco=3b1b70&chds=0,5&chbh=a&chbh=6&chf=bg,s,f9f8fa00";
            var min = list.Select(x => x.Item1).Min();
            var lowest = list.Select(x => x.Item2).Min();
            var highest = list.Select(x => x.Item2).Max();
            // The divisor comes from the smallest magnitude and is one step larger than in
            // GetValueGoogleApi_5Colum. For example, values 2500000 and -800000 give min 800000
            // and divisor 100000, which makes bars of 25 and -8.
            var divisor = 1;
            if (min >= 1000000000) divisor = 1000000000;
            else if (min >= 100000000) divisor = 100000000;
            else if (min >= 10000000) divisor = 10000000;
            else if (min >= 1000000) divisor = 1000000;
            else if (min >= 100000) divisor = 100000;
            else if (min >= 10000) divisor = 10000;
            else if (min >= 1000) divisor = 1000;
            else if (min >= 100) divisor = 100;
            // The chds range leaves 20% headroom past the most negative and most positive scaled
            // values, and it pins the unused side at 0. Example: values -3 and 8 with divisor 1
            // give chds=-3.6,9.6.
            return string.Format("https://chart.googleapis.com/chart?cht=bvg&chs=60x30&chd=t:{0}|{1}|{2}|{3}&chco={4},{5},{6},{7}&chds={8},{9}&chbh=a&chbh=4&chf=bg,s,f9f8fa00"
                 , GetStockPrice(number1 / divisor), GetStockPrice(number2 / divisor), GetStockPrice(number3 / divisor), GetStockPrice(number4 / divisor), GetStockColorChart(number1), GetStockColorChart(number2), GetStockColorChart(number3), GetStockColorChart(number4), (lowest < 0 ? lowest / divisor * 1.2 : 0), highest > 0 ? highest / divisor * 1.2 : 0);
        }

        /// <summary>
        /// exCode "HNX" uses a 0.1 band, "UPCoM" uses 0.15, and any other code, including null,
        /// uses 0.07. The matching is an exact, case-sensitive string comparison.
        /// </summary>
        public static string GetStockColor(double price, double perChange, string exCode, double basicPrice)
        {
            var ratioStock = .07;
            if (exCode == "HNX") ratioStock = .1;
            if (exCode == "UPCoM") ratioStock = .15;
            var celingPrice = GetFlooringCelling(basicPrice, ratioStock, 0);
            var flooringPrice = GetFlooringCelling(basicPrice, ratioStock, 1);
            // The limit checks come first, so a price at or past a limit gets the limit label even
            // if it also equals the reference. With basicPrice 0 both limits are 0, and a price of
            // 0 returns "celling".
            if (price >= celingPrice) return "celling";
            if (price <= flooringPrice) return "flooring";
            if (price == basicPrice) return "yellow";
            if (price > basicPrice) return "green";
            if (price < basicPrice) return "red";
            // Reached only when every comparison is false, as with a NaN price.
            return "black";
        }

        public static string GetStockColorByDetail(double price, double perChange, string exCode, double basicPrice)
        {
            var ratioStock = .07;
            if (exCode == "HNX") ratioStock = .1;
            if (exCode == "UPCoM") ratioStock = .15;
            var celingPrice = GetFlooringCelling(basicPrice, ratioStock, 0);
            var flooringPrice = GetFlooringCelling(basicPrice, ratioStock, 1);
            // Here the sign of perChange, not price against basicPrice, picks the direction. Zero
            // change returns "yellow" before the limit checks, so even a price at a limit gets
            // "yellow" when perChange is 0.
            if (perChange == 0) return "yellow";
            if (price >= celingPrice) return "celling-price";
            if (price <= flooringPrice) return "flooring-price";
            if (perChange > 0) return "green-price";
            if (perChange < 0) return "red-price";
            // Reached only when perChange is NaN and neither limit check matches.
            return "black";
        }

        public static string GetStockPriceDayColor(double price, string exCode, double basicPrice)
        {
            var ratioStock = .07;
            if (exCode == "HNX") ratioStock = .1;
            if (exCode == "UPCoM") ratioStock = .15;
            var celingPrice = GetFlooringCelling(basicPrice, ratioStock, 0);
            var flooringPrice = GetFlooringCelling(basicPrice, ratioStock, 1);
            if (price >= celingPrice) return "celling-price";
            if (price <= flooringPrice) return "flooring-price";
            if (price < celingPrice && price > basicPrice) return "green-price";
            if (price < basicPrice && price > flooringPrice) return "red-price";
            // The equality test comes after the direction checks, but those checks exclude
            // equality, so a price equal to basicPrice that is not at a limit still gets "yellow".
            if (price == basicPrice) return "yellow";
            return "black";
        }

        private static string GetStockColorChart(double? value)
        {
            value = value.GetValueOrDefault();
            // Positive values get one bar color, and zero, negative or null values get the other.
            // The chart URL calls this once for each of its four series.
            if (value > 0) return "3b1b70";
            return "fc0002";
        }
    }
}
