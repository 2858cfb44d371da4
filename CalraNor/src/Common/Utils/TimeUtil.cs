using System;

namespace CalraNor.Common.Utils
{
    public class TimeUtil
    {
        /// <summary>
        /// Two digits for an hour or a minute, e.g. "5" gives "05".
        /// </summary>
        public static string doGetTimeForTwo(string value)
        {
            return value.PadLeft(2, '0');
        }

        /// <summary>
        /// The picked day (DateTime.ToString() text) at hour:minute, as "yyyy-MM-dd HH:mm:ss" for
        /// the query.
        /// </summary>
        public static string createQueryTimeStamp(string dateTime, string hour, string minute)
        {
            DateTime day = DateTime.Parse(dateTime).Date;
            DateTime time = day.AddHours(int.Parse(hour)).AddMinutes(int.Parse(minute));
            return time.ToString("yyyy-MM-dd HH:mm:ss");
        }
    }
}
