using System;

namespace BellaLin.Framework.Net5.Logging
{
    public static class LoggingSupport
    {
        /// <summary>The current local date and time as a sortable line prefix.</summary>
        public static string DateTimeText() => $"{DateTime.Now:yyyy-MM-dd HH:mm:ss} ";
    }
}
