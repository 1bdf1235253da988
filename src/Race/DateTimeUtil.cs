using System;
using System.Text;

namespace Race
{
    /// <summary>
    /// Clock and date helpers. Day numbers count local calendar days since 1970-01-01, so they
    /// rise by one each day.
    /// </summary>
    public static class DateTimeUtil
    {
        private static readonly DateTime EPOCH = new DateTime(1970, 1, 1);

        /// <summary>
        /// Milliseconds since the Unix epoch (UTC).
        /// </summary>
        public static long GetTimestampMS()
        {
            return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        }

        public static int getTodayNum()
        {
            return (int)(DateTime.Now.Date - EPOCH).TotalDays;
        }

        /// <summary>
        /// Today's local date as "yyyy-MM-dd".
        /// </summary>
        public static string getTodayByString()
        {
            return DateTime.Now.ToString("yyyy-MM-dd");
        }

        /// <summary>
        /// A race time as "mm:ss.ff" (minutes, seconds, hundredths), built in the given builder,
        /// which is cleared first.
        /// </summary>
        public static string getSecondToFormatTime(float seconds, StringBuilder sb)
        {
            if (seconds < 0)
            {
                seconds = 0;
            }
            int hundredths = (int)(seconds * 100f);
            int minutes = hundredths / 6000;
            int secs = hundredths / 100 % 60;
            int frac = hundredths % 100;
            sb.Length = 0;
            sb.Append(minutes.ToString("00")).Append(':').Append(secs.ToString("00")).Append('.').Append(frac.ToString("00"));
            return sb.ToString();
        }
    }
}
