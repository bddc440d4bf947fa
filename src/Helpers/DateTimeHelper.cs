/*
 * Date helpers: truncate a date to the start of its day, week, month, quarter or year; convert to
 * and from epoch-based counts; parse day-first strings and time spans; step back to a weekday for
 * stock-day lookups; and build year, quarter and month select lists. All methods are static and
 * share no state, and those that read DateTime.Now depend on the local clock.
 */
using M.Common.Base;
using System;
using System.Collections.Generic;
using System.Globalization;

namespace M.Common.Helpers
{
    public class DateTimeHelper
    {
        /// <summary>
        /// Returns the start of the period of the given type that contains date. A type matching no
        /// case returns the current local time. The case labels require BaseEnum.DateType members
        /// to be constants.
        /// </summary>
        public static DateTime GetDateByType(int type, DateTime date)
        {
            DateTime time = DateTime.Now;
            switch (type)
            {
                case BaseEnum.DateType.Day:
                    time = new DateTime(date.Year, date.Month, date.Day, 0, 0, 0);
                    break;

                case BaseEnum.DateType.Week:
                    // Moves back to Monday of the same week, keeping the time of day; a Sunday
                    // (DayOfWeek 0) is the last day of its week and moves back six days.
                    time = date.AddDays(-(((int)date.DayOfWeek + 6) % 7));
                    break;

                case BaseEnum.DateType.Month:
                    time = new DateTime(date.Year, date.Month, 1, 0, 0, 0);
                    break;

                // Months 1-3 keep the default of 1. For example, August falls in 7-9 and yields 1
                // July at midnight.
                case BaseEnum.DateType.Quarter:
                    {
                        int firstMonth = 1;
                        if ((date.Month >= 4) && (date.Month <= 6))
                        {
                            firstMonth = 4;
                        }
                        if ((date.Month >= 7) && (date.Month <= 9))
                        {
                            firstMonth = 7;
                        }
                        if ((date.Month >= 10) && (date.Month <= 12))
                        {
                            firstMonth = 10;
                        }
                        time = new DateTime(date.Year, firstMonth, 1, 0, 0, 0);
                        break;
                    }
                case BaseEnum.DateType.Year:
                    time = new DateTime(date.Year, 1, 1, 0, 0, 0);
                    break;
            }
            return time;
        }

        public static DateTime GetDateFirstMonth(DateTime date)
        {
            return new DateTime(date.Year, date.Month, 1);
        }

        /// <summary>
        /// Goes to the first of the next month and steps back a day: 15 Feb 2024 gives 1 Mar 2024,
        /// then 29 Feb 2024 at midnight.
        /// </summary>
        public static DateTime GetDateLastMonth(DateTime date)
        {
            return GetDateFirstMonth(date.AddMonths(1)).AddDays(-1.0);
        }

        /// <summary>
        /// Returns milliseconds from 1970-01-01 00:00 to dtime as wall-clock values. Both operands
        /// are Local, ToLocalTime leaves a Local value as is, and the subtraction ignores Kind, so
        /// no UTC offset enters. The rebuild drops ticks below a millisecond.
        /// </summary>
        public static double GetTimeStamp(DateTime dtime)
        {
            DateTime localTime = new DateTime(dtime.Year, dtime.Month, dtime.Day, dtime.Hour, dtime.Minute, dtime.Second, dtime.Millisecond, DateTimeKind.Local);
            DateTime epoch = new DateTime(1970, 1, 1, 0, 0, 0, 0, DateTimeKind.Local);
            return (localTime.ToLocalTime() - epoch).TotalMilliseconds;
        }

        public static string GetDayName(DateTime date)
        {
            // Short labels indexed by DayOfWeek, so Sunday (0) comes first.
            string[] dayNames = new string[] { "CN", "Thứ 2", "Thứ 3", "Thứ 4", "Thứ 5", "Thứ 6", "Thứ 7" };
            return dayNames[(int)date.DayOfWeek];
        }
        public static DateTime GetNextDay(DateTime date, int numDay)
        {
            return date.AddDays(numDay);
        }

        /// <summary>
        /// Parses strict day-first text, dd/MM/yyyy, or with HH:mm:ss when includeTime is set;
        /// 05/03/2024 is 5 March. Null or empty input and any parse failure return false with date
        /// left null.
        /// </summary>
        public static bool GetDateTimeCommonByMask(string strDate, out DateTime? date, bool includeTime = false)
        {
            date = null;
            try
            {
                if (string.IsNullOrEmpty(strDate))
                {
                    return false;
                }
                string format = "dd/MM/yyyy";
                if (includeTime)
                {
                    format = "dd/MM/yyyy HH:mm:ss";
                }
                date = DateTime.ParseExact(strDate, format, CultureInfo.InvariantCulture);
                return true;
            }
            catch
            {
                return false;
            }
        }

        public static bool ValidTime(string time)
        {
            TimeSpan ts;
            return TimeSpan.TryParse(time, out ts);
        }

        /// <summary>
        /// A string that TryParse rejects yields TimeSpan.Zero, which callers cannot tell from a
        /// real 00:00 without first calling ValidTime.
        /// </summary>
        public static TimeSpan GetTimeByMask(string time)
        {
            TimeSpan ts;
            TimeSpan.TryParse(time, out ts);
            return ts;
        }

        /// <summary>
        /// Counts only the Hours and Minutes components of t2 - t1. 08:30 to 10:15 gives 105, whole
        /// days and seconds are dropped, and t2 earlier than t1 gives a negative count.
        /// </summary>
        public static int GetMinuteDiffTimeSpan(TimeSpan t1, TimeSpan t2)
        {
            TimeSpan ts = t2.Subtract(t1);
            return (ts.Hours * 60 + ts.Minutes);
        }

        /// <summary>
        /// Both Unix converters go through ToUniversalTime, which treats an Unspecified value as
        /// local time. This one returns whole seconds and the next returns milliseconds.
        /// </summary>
        public static long ToUnixTime(DateTime dateTime)
        {
            var dateTimeOffset = new DateTimeOffset(dateTime.ToUniversalTime());
            return dateTimeOffset.ToUnixTimeSeconds();
        }

        public static long ToUnixTimeMilliSeconds(DateTime dateTime)
        {
            var dateTimeOffset = new DateTimeOffset(dateTime.ToUniversalTime());
            return dateTimeOffset.ToUnixTimeMilliseconds();
        }

        /// <summary>
        /// Adds timestamp seconds to a Local 1970-01-01 midnight, and ToLocalTime leaves a Local
        /// value unchanged. Like GetTimeStamp it counts wall-clock time with no offset, but in
        /// seconds.
        /// </summary>
        public static DateTime ConvertTimeStampToDateTime(long timestamp)
        {
            DateTime start = new DateTime(1970, 1, 1, 0, 0, 0, 0, DateTimeKind.Local);
            start = start.AddSeconds(timestamp).ToLocalTime();
            return start;
        }

        /// <summary>
        /// Returns today's date, or an earlier one on a weekend or before 09:17 local time.
        /// Saturday, Sunday, and Monday before 09:17 step back to Friday; other weekdays before
        /// 09:17 step back one day. Seconds are ignored, so 09:17:30 does not count as before
        /// 09:17.
        /// </summary>
        public static DateTime GetValidDayStock()
        {
            DateTime d = DateTime.Now;
            Int32 days = 0;
            TimeSpan beginTime = new TimeSpan(9, 17, 0);
            TimeSpan nowTime = new TimeSpan(d.Hour, d.Minute, 0);

            if (d.DayOfWeek == DayOfWeek.Saturday || d.DayOfWeek == DayOfWeek.Sunday || d.DayOfWeek == DayOfWeek.Monday)
            {
                if (d.DayOfWeek == DayOfWeek.Monday)
                {
                    if ((nowTime.CompareTo(beginTime) < 0) && (d.DayOfWeek == DayOfWeek.Monday))
                    {
                        days = -3;
                    }
                }
                else
                {
                    if (d.DayOfWeek == DayOfWeek.Saturday)
                    {
                        days = -1;
                    }

                    if (d.DayOfWeek == DayOfWeek.Sunday)
                    {
                        days = -2;
                    }
                }
            }
            else
            {
                if (nowTime.CompareTo(beginTime) < 0)
                {
                    days = -1;
                }
            }

            return d.AddDays(days).Date;
        }

        /// <summary>
        /// Steps back to the previous weekday at midnight: Monday, Saturday and Sunday all land on
        /// Friday, and any other day on the day before.
        /// </summary>
        public static DateTime GetLastValidDayStock(DateTime date)
        {
            Int32 days = -1;

            if (date.DayOfWeek == DayOfWeek.Monday)
            {
                days = -3;
            }
            else
            {
                if (date.DayOfWeek == DayOfWeek.Saturday)
                {
                    days = -1;
                }

                if (date.DayOfWeek == DayOfWeek.Sunday)
                {
                    days = -2;
                }
            }

            return date.AddDays(days).Date;
        }

        /// <summary>
        /// Moves a weekend date back to Friday, keeps weekdays, and drops the time of day.
        /// </summary>
        public static DateTime GetValidDateXDay(DateTime date)
        {
            Int32 days = 0;

            if (date.DayOfWeek == DayOfWeek.Saturday)
            {
                days = -1;
            }

            if (date.DayOfWeek == DayOfWeek.Sunday)
            {
                days = -2;
            }

            return date.AddDays(days).Date;
        }

        public static DateTime GetLastDateOfQuarter(DateTime date)
        {
            // Quarter 1-4 from the month: August gives 7 / 3 + 1 = 3.
            int quarterNumber = (date.Month - 1) / 3 + 1;
            // The first day after the quarter, minus one day; Q4 rolls over into the next year.
            return new DateTime(date.Year, 1, 1).AddMonths(quarterNumber * 3).AddDays(-1);
        }

        public static DateTime GetFirstDateOfQuarter(DateTime date)
        {
            int quarterNumber = (date.Month - 1) / 3 + 1;
            // The quarter's first month is 3q - 2, so quarter 3 starts in July.
            return new DateTime(date.Year, quarterNumber * 3 - 2, 1);
        }

        public static int GetQuarter(DateTime date)
        {
            return (date.Month - 1) / 3 + 1;
        }

        /// <summary>
        /// Lists years from the current one down to 1990, newest first. With no selectedYear, the
        /// current year is marked selected.
        /// </summary>
        public static List<BaseSelectItemModel> GetYears(int? selectedYear = null)
        {
            List<BaseSelectItemModel> lstYear = new List<BaseSelectItemModel>();
            for (var year = DateTime.Now.Year; year >= 1990; year--)
            {
                lstYear.Add(new BaseSelectItemModel()
                {
                    Text = year.ToString() ?? "",
                    Value = year.ToString() ?? "",
                    Selected = (selectedYear ?? DateTime.Now.Year) == year
                });
            }
            return lstYear;
        }

        /// <summary>
        /// Quarters 1-4 are labelled Q1-Q4. A null selectedQuarter marks none, since comparing an
        /// int with a null int? is false.
        /// </summary>
        public static List<BaseSelectItemModel> GetQuarters(int? selectedQuarter = null)
        {
            List<BaseSelectItemModel> lstQuarter = new List<BaseSelectItemModel>();
            for (var q = 1; q <= 4; q++)
            {
                lstQuarter.Add(new BaseSelectItemModel()
                {
                    Text = "Q" + q.ToString(),
                    Value = q.ToString() ?? "",
                    Selected = q == selectedQuarter
                });
            }
            return lstQuarter;
        }

        /// <summary>
        /// Months 1-12 use the number as value. As with quarters, null selects nothing.
        /// </summary>
        public static List<BaseSelectItemModel> GetMonths(int? selectedMonth = null)
        {
            List<BaseSelectItemModel> lstData = new List<BaseSelectItemModel>();
            for (var i = 1; i <= 12; i++)
            {
                lstData.Add(new BaseSelectItemModel()
                {
                    Text = "Tháng " + i.ToString() ?? "",
                    Value = i.ToString() ?? "",
                    Selected = i == selectedMonth
                });
            }
            return lstData;
        }
    }
}
