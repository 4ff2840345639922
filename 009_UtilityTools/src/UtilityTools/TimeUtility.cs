using System;
using System.Diagnostics;

namespace UtilityTools
{
    /// <summary>
    /// Unix time stamps in seconds, and a stopwatch for timing code.
    /// </summary>
    public static class TimeUtility
    {
        private static readonly Stopwatch _stopwatch = new Stopwatch();

        public static long GetCurrentTimeStamp()
        {
            return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        }

        public static long DateTimeToTimeStamp(DateTime dateTime)
        {
            return new DateTimeOffset(dateTime.ToUniversalTime()).ToUnixTimeSeconds();
        }

        /// <summary>
        /// True when today (local time) is a later day than the day of timeStamp.
        /// </summary>
        public static bool IsNewDay(long timeStamp)
        {
            return DateTimeOffset.FromUnixTimeSeconds(timeStamp).LocalDateTime.Date < DateTime.Now.Date;
        }

        /// <summary>
        /// Whole minutes from timeStamp until now.
        /// </summary>
        public static long GetTimeDifferenceToMinute(long timeStamp)
        {
            return (GetCurrentTimeStamp() - timeStamp) / 60;
        }

        public static void Start()
        {
            _stopwatch.Restart();
        }

        public static void Stop(string message)
        {
            _stopwatch.Stop();
            DebugBuild.Log(message + _stopwatch.ElapsedMilliseconds + "ms");
        }
    }
}
