using System;

namespace ZaldeTix.Utility
{
    /// <summary>
    /// 时间工具
    /// </summary>
    public class TimeUtils
    {
        /// <summary>
        /// Unix时间戳（秒）转本地时间，不是数字时返回null
        /// </summary>
        public static DateTime? ConvertUnixToDataTime(string unixTime)
        {
            long seconds;
            if (!long.TryParse(unixTime, out seconds))
                return null;
            return DateTimeOffset.FromUnixTimeSeconds(seconds).LocalDateTime;
        }
    }
}
