/*
 * Converts between DateTime and millisecond counts from the Unix epoch, and offers a millisecond
 * clock that can be pinned to a Stopwatch. It also formats times with milliseconds and maps
 * upper-case day names to the numbers 1 (Sunday) to 7 (Saturday) and back.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Text.RegularExpressions;
using Debug = UnityEngine.Debug;

namespace ru.albevex.orbix.network.Soket
{
    public static class DateTimeUtils
    {
        private static readonly DateTime Jan1st1970 = new DateTime
            (1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        /// <summary>
        /// Inserts .fff after the seconds field of the current culture's long time pattern, so
        /// HH:mm:ss becomes HH:mm:ss.fff. :ss is tried before :s, so two-digit seconds are not
        /// split.
        /// </summary>
        private static readonly string fullPattern = Regex.Replace(DateTimeFormatInfo.CurrentInfo.LongTimePattern, "(:ss|:s)", "$1.fff");

        private static long watchStartTime;
        private static Stopwatch timeWatch;

        /// <summary>
        /// 24 × 60 × 60 × 1000 milliseconds.
        /// </summary>
        public static int MILLS_IN_DAY = 86400000;

        public static void enableClientTimer()
        {
            // The wall clock is read once. After that, currentTimeMillis advances by Stopwatch
            // time only, so later system clock changes no longer affect it.
            watchStartTime = (long)(DateTime.UtcNow - Jan1st1970).TotalMilliseconds;
            timeWatch = new Stopwatch();
            timeWatch.Start();
        }

        public static void disableClientTimer()
        {
            if (timeWatch != null)
            {
                timeWatch.Stop();
                timeWatch = null;
            }
        }

        public static long currentTimeMillis()
        {
            if (timeWatch == null)
            {
                // Without enableClientTimer, each call reads the system UTC clock.
                return (long)(DateTime.UtcNow - Jan1st1970).TotalMilliseconds;
            }

            return watchStartTime + timeWatch.ElapsedMilliseconds;
        }

        public static DateTime fromMills(long mills)
        {
            // Treats mills as milliseconds since 1970 UTC; the result has Kind Utc.
            return Jan1st1970.AddMilliseconds(mills);
        }

        public static long toMills(DateTime date)
        {
            // Ticks count 100 ns from 1 January of year 1, so this gives milliseconds from that
            // origin, not from 1970 as fromMills uses.
            return date.Ticks / 10000;
        }

        public static string formatFullTime(DateTime date)
        {
            return date.ToString(fullPattern);
        }

        public static int numberOfTheDay(string dayName)
        {
            // Matching is case-sensitive and accepts full or three-letter upper-case names;
            // anything else throws ArgumentException.
            switch (dayName)
            {
                case "MONDAY":
                case "MON":
                    return 2;
                case "TUESDAY":
                case "TUE":
                    return 3;
                case "WEDNESDAY":
                case "WED":
                    return 4;
                case "THURSDAY":
                case "THU":
                    return 5;
                case "FRIDAY":
                case "FRI":
                    return 6;
                case "SATURDAY":
                case "SAT":
                    return 7;
                case "SUNDAY":
                case "SUN":
                    return 1;
                default:
                    throw new ArgumentException(dayName);
            }
        }

        public static string nameOfTheDay(int dayNumber, bool compact) 
        {
            // compact selects the three-letter form. Numbers outside 1 to 7 throw
            // ArgumentException carrying the number as text.
            switch (dayNumber) 
            {
                case 2: return compact ? "MON" : "MONDAY";
                case 3: return compact ? "TUE" : "TUESDAY";
                case 4: return compact ? "WED" : "WEDNESDAY";
                case 5: return compact ? "THU" : "THURSDAY";
                case 6: return compact ? "FRI" : "FRIDAY";
                case 7: return compact ? "SAT" : "SATURDAY";
                case 1: return compact ? "SUN" : "SUNDAY";
                default: throw new ArgumentException(string.Empty + dayNumber);
            }

        }
    }
}
