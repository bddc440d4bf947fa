/*
 * Pins DateTimeHelper's behaviour with fixed dates: period starts and ends, quarter numbers, epoch
 * timestamps, Vietnamese day labels, strict text parsing, time-of-day arithmetic, weekend-skipping
 * trading days and the select lists it fills. Each assertion is a known example, so a change to
 * any helper fails on a single concrete value.
 */
using M.Common.Base;
using M.Common.Helpers;
using System;
using System.Linq;
using Xunit;

namespace M.Common.Tests
{
    public class DateTimeHelperTests
    {
        [Fact]
        public void GetDateByType_GivesStartOfEachPeriod()
        {
            // 13 March 2024 is a Wednesday.
            var date = new DateTime(2024, 3, 13, 10, 30, 0);
            Assert.Equal(new DateTime(2024, 3, 13), DateTimeHelper.GetDateByType(BaseEnum.DateType.Day, date));
            // Week is the only period shown that keeps the time of day: Wednesday 10:30 goes back
            // two days to Monday 11 March at 10:30, while Day, Month and Year give midnight.
            Assert.Equal(new DateTime(2024, 3, 11, 10, 30, 0), DateTimeHelper.GetDateByType(BaseEnum.DateType.Week, date));
            Assert.Equal(new DateTime(2024, 3, 1), DateTimeHelper.GetDateByType(BaseEnum.DateType.Month, date));
            // 5 November falls in October to December, so the quarter starts 1 October.
            Assert.Equal(new DateTime(2024, 10, 1), DateTimeHelper.GetDateByType(BaseEnum.DateType.Quarter, new DateTime(2024, 11, 5)));
            Assert.Equal(new DateTime(2024, 1, 1), DateTimeHelper.GetDateByType(BaseEnum.DateType.Year, date));
            // A Sunday is the last day of its week.
            Assert.Equal(new DateTime(2024, 3, 11), DateTimeHelper.GetDateByType(BaseEnum.DateType.Week, new DateTime(2024, 3, 17)));
        }

        [Fact]
        public void MonthBounds_HandleLeapYear()
        {
            Assert.Equal(new DateTime(2024, 2, 1), DateTimeHelper.GetDateFirstMonth(new DateTime(2024, 2, 15)));
            // 2024 is a leap year, so February ends on the 29th.
            Assert.Equal(new DateTime(2024, 2, 29), DateTimeHelper.GetDateLastMonth(new DateTime(2024, 2, 15)));
        }

        [Theory]
        [InlineData(2, 1, 1, 3, 31, 1)]
        [InlineData(5, 4, 1, 6, 30, 2)]
        [InlineData(9, 7, 1, 9, 30, 3)]
        [InlineData(11, 10, 1, 12, 31, 4)]
        public void QuarterBounds_AndNumber(int month, int firstMonth, int firstDay, int lastMonth, int lastDay, int quarter)
        {
            // Day 5 lies inside every month, so each row checks only the month-to-quarter mapping;
            // for month 5 the quarter is April to June, ending 30 June, number 2.
            var date = new DateTime(2024, month, 5);
            Assert.Equal(new DateTime(2024, firstMonth, firstDay), DateTimeHelper.GetFirstDateOfQuarter(date));
            Assert.Equal(new DateTime(2024, lastMonth, lastDay), DateTimeHelper.GetLastDateOfQuarter(date));
            Assert.Equal(quarter, DateTimeHelper.GetQuarter(date));
        }

        [Fact]
        public void Timestamps_CountFromEpoch()
        {
            var utc = new DateTime(1970, 1, 1, 0, 0, 10, DateTimeKind.Utc);
            // Ten seconds after the UTC epoch give 10 in seconds and 10000 in milliseconds.
            Assert.Equal(10, DateTimeHelper.ToUnixTime(utc));
            Assert.Equal(10000, DateTimeHelper.ToUnixTimeMilliSeconds(utc));
            // GetTimeStamp and ConvertTimeStampToDateTime count from local midnight, 1 Jan 1970.
            Assert.Equal(1500, DateTimeHelper.GetTimeStamp(new DateTime(1970, 1, 1, 0, 0, 1, 500)));
            // Here the argument counts seconds, so 3600 is 01:00, while GetTimeStamp above returns
            // milliseconds (1 s 500 ms gives 1500).
            Assert.Equal(new DateTime(1970, 1, 1, 1, 0, 0), DateTimeHelper.ConvertTimeStampToDateTime(3600));
        }

        [Fact]
        public void DayName_StartsAtSunday_AndNextDayMovesEitherWay()
        {
            // 17 March 2024 is a Sunday and gets "CN"; Monday is "Thứ 2" and Saturday "Thứ 7".
            Assert.Equal("CN", DateTimeHelper.GetDayName(new DateTime(2024, 3, 17)));
            Assert.Equal("Thứ 2", DateTimeHelper.GetDayName(new DateTime(2024, 3, 18)));
            Assert.Equal("Thứ 7", DateTimeHelper.GetDayName(new DateTime(2024, 3, 16)));
            // Two days after 28 February 2024 pass the leap day and land on 1 March; a negative
            // count steps backwards.
            Assert.Equal(new DateTime(2024, 3, 1), DateTimeHelper.GetNextDay(new DateTime(2024, 2, 28), 2));
            Assert.Equal(new DateTime(2024, 2, 27), DateTimeHelper.GetNextDay(new DateTime(2024, 2, 28), -1));
        }

        [Fact]
        public void GetDateTimeCommonByMask_ParsesOnlyTheExactForm()
        {
            Assert.True(DateTimeHelper.GetDateTimeCommonByMask("05/03/2024", out var date));
            Assert.Equal(new DateTime(2024, 3, 5), date);
            Assert.True(DateTimeHelper.GetDateTimeCommonByMask("05/03/2024 14:30:00", out date, true));
            Assert.Equal(new DateTime(2024, 3, 5, 14, 30, 0), date);

            // Only dd/MM/yyyy is accepted, or dd/MM/yyyy HH:mm:ss when the third argument is true;
            // an ISO date or empty text returns false and sets the out value to null.
            Assert.False(DateTimeHelper.GetDateTimeCommonByMask("2024-03-05", out date));
            Assert.Null(date);
            Assert.False(DateTimeHelper.GetDateTimeCommonByMask("", out date));
            Assert.Null(date);
        }

        [Fact]
        public void TimesOfDay_ParseAndCompare()
        {
            Assert.True(DateTimeHelper.ValidTime("09:15"));
            // Times must read as HH:mm; for invalid text GetTimeByMask returns zero rather than
            // throwing.
            Assert.False(DateTimeHelper.ValidTime("9h15"));
            Assert.Equal(new TimeSpan(9, 15, 0), DateTimeHelper.GetTimeByMask("09:15"));
            Assert.Equal(TimeSpan.Zero, DateTimeHelper.GetTimeByMask("9h15"));
            // 09:00 to 11:05:30 is 125.5 minutes; the half minute is dropped, giving 125.
            Assert.Equal(125, DateTimeHelper.GetMinuteDiffTimeSpan(new TimeSpan(9, 0, 0), new TimeSpan(11, 5, 30)));
            // Whole days are dropped.
            Assert.Equal(125, DateTimeHelper.GetMinuteDiffTimeSpan(TimeSpan.Zero, new TimeSpan(1, 2, 5, 0)));
        }

        [Fact]
        public void TradingDays_SkipWeekends()
        {
            var friday = new DateTime(2024, 3, 15);
            // In each case the result is strictly before the given day and at midnight: Monday
            // 10:00 goes to the previous Friday, Sunday to Friday, and Wednesday to Tuesday.
            Assert.Equal(friday, DateTimeHelper.GetLastValidDayStock(new DateTime(2024, 3, 18, 10, 0, 0)));
            Assert.Equal(friday, DateTimeHelper.GetLastValidDayStock(new DateTime(2024, 3, 17)));
            Assert.Equal(new DateTime(2024, 3, 12), DateTimeHelper.GetLastValidDayStock(new DateTime(2024, 3, 13)));

            // Unlike GetLastValidDayStock, a weekday maps to itself with the time dropped, and
            // only weekend days move back to Friday.
            Assert.Equal(friday, DateTimeHelper.GetValidDateXDay(new DateTime(2024, 3, 16)));
            Assert.Equal(friday, DateTimeHelper.GetValidDateXDay(new DateTime(2024, 3, 17)));
            Assert.Equal(new DateTime(2024, 3, 13), DateTimeHelper.GetValidDateXDay(new DateTime(2024, 3, 13, 8, 0, 0)));

            var valid = DateTimeHelper.GetValidDayStock();
            Assert.NotEqual(DayOfWeek.Saturday, valid.DayOfWeek);
            Assert.NotEqual(DayOfWeek.Sunday, valid.DayOfWeek);
            // The result depends on today, so only bounds are checked: a weekday at most three
            // days back, the gap from a Monday to the previous Friday.
            Assert.InRange(valid, DateTime.Today.AddDays(-3), DateTime.Today);
        }

        [Fact]
        public void SelectLists_MarkTheChosenItem()
        {
            // The list runs from the current year down to 1990, with only the passed year
            // selected.
            var years = DateTimeHelper.GetYears(2000);
            Assert.Equal(DateTime.Now.Year.ToString(), years.First().Value);
            Assert.Equal("1990", years.Last().Text);
            Assert.Equal("2000", Assert.Single(years, x => x.Selected).Value);

            var quarters = DateTimeHelper.GetQuarters(2);
            Assert.Equal(new[] { "Q1", "Q2", "Q3", "Q4" }, quarters.Select(x => x.Text));
            Assert.Equal("2", Assert.Single(quarters, x => x.Selected).Value);

            // Months come as twelve items labelled like "Tháng 12"; calling without an argument
            // selects none.
            var months = DateTimeHelper.GetMonths(12);
            Assert.Equal(12, months.Count);
            Assert.Equal("Tháng 12", Assert.Single(months, x => x.Selected).Text);
            Assert.DoesNotContain(DateTimeHelper.GetMonths(), x => x.Selected);
        }
    }
}
