// Stands in for the date helpers of the Syncfusion WinUI calendar library (Syncfusion.UI.Xaml.Calendar
// CalendarExtentions) that 008's calendar and range picker name and no folder holds; the library needs a paid licence and
// is not served. Dates are compared by day. Compiled into 008.
using System;
using Microsoft.UI.Input;
using Windows.System;
using Windows.UI.Core;

namespace Syncfusion.UI.Xaml.Calendar
{
    internal static class CalendarExtentions
    {
        internal static bool IsEqualTo(this DateTimeOffset date, DateTimeOffset other) => date.Date == other.Date;

        internal static bool IsLesserThan(DateTimeOffset date, DateTimeOffset other) => date.Date < other.Date;

        internal static bool IsGreaterThan(DateTimeOffset date, DateTimeOffset other) => date.Date > other.Date;

        internal static bool IsGreaterThanOrEqualTo(DateTimeOffset date, DateTimeOffset other) => date.Date >= other.Date;

        /// <summary>Whether the date lies between the range's start and end, the ends counted when <paramref name="includeEnds"/>.</summary>
        internal static bool IsInRange(this DateTimeOffset date, DateTimeOffsetRange range, bool includeEnds)
        {
            if (range?.StartDate == null || range.EndDate == null)
            {
                return false;
            }

            var start = range.StartDate.Value.Date;
            var end = range.EndDate.Value.Date;
            return includeEnds ? date.Date >= start && date.Date <= end : date.Date > start && date.Date < end;
        }

        /// <summary>Whether both ends of the range are set.</summary>
        internal static bool HasRange(this DateTimeOffsetRange range) => range != null && range.StartDate != null && range.EndDate != null;

        internal static bool IsEqual(this DateTimeOffsetRange range, DateTimeOffsetRange other) =>
            range == other || (range != null && other != null && range.StartDate == other.StartDate && range.EndDate == other.EndDate);

        internal static DateTimeOffset GetMinSupportedDateTime(System.Globalization.Calendar calendar) => new DateTimeOffset(calendar.MinSupportedDateTime.Date, TimeSpan.Zero);

        internal static DateTimeOffset GetMaxSupportedDateTime(System.Globalization.Calendar calendar) => new DateTimeOffset(calendar.MaxSupportedDateTime.Date, TimeSpan.Zero);

        internal static bool IsKeyPressed(VirtualKey key) => InputKeyboardSource.GetKeyStateForCurrentThread(key).HasFlag(CoreVirtualKeyStates.Down);

        internal static bool Contains(this CalendarDateInfo info, CalendarDateInfo flag) => (info & flag) == flag;

        internal static CalendarDateInfo Add(this CalendarDateInfo info, CalendarDateInfo flag) => info | flag;

        internal static CalendarDateInfo Remove(this CalendarDateInfo info, CalendarDateInfo flag) => info & ~flag;
    }
}
