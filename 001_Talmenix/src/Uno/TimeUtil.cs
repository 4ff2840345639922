using System;

namespace Talmenix.Uno
{
    /// <summary>
    /// Unix timestamps in seconds. A local or unspecified DateTime is taken as local time.
    /// </summary>
    public static class TimeUtil
    {
        public static uint ToTimeStamp(DateTime dt)
        {
            return (uint)new DateTimeOffset(dt.ToUniversalTime()).ToUnixTimeSeconds();
        }

        /// <summary>
        /// The local time of the timestamp.
        /// </summary>
        public static DateTime FromTimeStamp(uint timeStamp)
        {
            return DateTimeOffset.FromUnixTimeSeconds(timeStamp).LocalDateTime;
        }

        public static string TimeStampToString(DateTime dt)
        {
            return ToTimeStamp(dt).ToString();
        }
    }
}
