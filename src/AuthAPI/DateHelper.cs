using System;

namespace Brimeto.AuthAPI
{
    public sealed class DateHelper
    {
        public static double DateTimeToUnixTimestamp(DateTime dateTime)
        {
            // ConvertTimeToUtc leaves Utc values unchanged and treats Unspecified as local time.
            // For example, 1970-01-02 00:00 UTC gives 86400.
            return (TimeZoneInfo.ConvertTimeToUtc(dateTime) -
                   new DateTime(1970, 1, 1, 0, 0, 0, 0, System.DateTimeKind.Utc)).TotalSeconds;//for local change 2nd DateTime value to DateTimeKind.Local but for unix timestamp always use UTC
        }
        public static double CurrentTimestamp()
        {
            return DateTimeToUnixTimestamp(DateTime.UtcNow);
        }
    }
}
