/*
 * Integer formatting helpers: Unix seconds to a DateTime, seconds to an hours:minutes:seconds
 * string, and dot-grouped thousands.
 */
using System;
using System.Globalization;

namespace Zaltanix.Core.Game.Utils.ExtensionMethods
{
    public static class IntExtensions
    {
        public static DateTime ToDate(this int timestamp)
        {
            // The result is in UTC; 86400 gives exactly one day after the Unix epoch.
            return DateTime.UnixEpoch.AddSeconds(timestamp);
        }

        public static string ToCronometer(this int seconds)
        {
            // Hours do not wrap: 3725 gives 01:02:05 and 90000 gives 25:00:00.
            return string.Format("{0:00}:{1:00}:{2:00}", seconds / 3600, seconds / 60 % 60, seconds % 60);
        }

        public static string ToDotSeparated(this int value)
        {
            // Digits are grouped in threes and joined by dots, so 1234567 becomes 1.234.567.
            var format = new NumberFormatInfo { NumberGroupSeparator = ".", NumberGroupSizes = new[] { 3 } };
            return value.ToString("#,0", format);
        }
    }
}
