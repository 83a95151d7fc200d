using System;

namespace BellaLin.Framework.Net5.SpecialTypes
{
    public static class UnixDateTime
    {
        /// <summary>The local time of a Unix time stamp in seconds.</summary>
        public static DateTime FromUnixTimeSeconds(long seconds) => DateTimeOffset.FromUnixTimeSeconds(seconds).LocalDateTime;
    }
}
