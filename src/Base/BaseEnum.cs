namespace M.Common.Base
{
    public class BaseEnum
    {
        /// <summary>
        /// Period types for DateTimeHelper.GetDateByType; const so they can be case labels.
        /// </summary>
        public class DateType
        {
            public const int Day = 1;
            public const int Week = 2;
            public const int Month = 3;
            public const int Quarter = 4;
            public const int Year = 5;
        }
    }
}
