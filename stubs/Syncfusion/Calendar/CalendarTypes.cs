// Stands in for the option enums, event arguments and date range of the Syncfusion WinUI calendar library
// (Syncfusion.UI.Xaml.Calendar) that 008's calendar and range picker name and no folder holds; the library needs a paid
// licence and is not served. Compiled into 008, since they and 008's classes name each other.
using System;
using System.Collections.Generic;
using Microsoft.UI.Xaml;

namespace Syncfusion.UI.Xaml.Calendar
{
    public enum CalendarDisplayMode { Month, Year, Decade, Century }
    public enum CalendarItemType { Day, Month, Year, Decade, Week, WeekNumber }
    public enum CalendarSelectionMode { None, Single, Multiple, Range }
    public enum SelectionShape { Circle, Square }
    public enum SelectionHighlightMode { Outline }
    public enum OutOfScopeVisibility { Enabled, Hidden }
    public enum FirstDayOfWeek { Auto, Sunday, Monday, Tuesday, Wednesday, Thursday, Friday, Saturday }
    public enum RangeSelectionState { None, Start, InRange, End, StartEnd }
    public enum PresetPosition { End }
}

namespace Syncfusion.UI.Xaml.Calendar
{
    /// <summary>A range of dates; either end may be unset.</summary>
    public class DateTimeOffsetRange
    {
        public DateTimeOffsetRange(DateTimeOffset? startDate, DateTimeOffset? endDate)
        {
            StartDate = startDate;
            EndDate = endDate;
        }

        public DateTimeOffset? StartDate { get; set; }
        public DateTimeOffset? EndDate { get; set; }
    }

    public class SelectedDateChangedEventArgs : EventArgs
    {
        public SelectedDateChangedEventArgs(DateTimeOffset? oldDate, DateTimeOffset? newDate)
        {
            OldDate = oldDate;
            NewDate = newDate;
        }

        public DateTimeOffset? OldDate { get; }
        public DateTimeOffset? NewDate { get; }
    }

    public class SelectedDatesChangedEventArgs : EventArgs
    {
        public SelectedDatesChangedEventArgs(IList<DateTimeOffset> datesAdded, IList<DateTimeOffset> datesRemoved)
        {
            DatesAdded = datesAdded;
            DatesRemoved = datesRemoved;
        }

        public IList<DateTimeOffset> DatesAdded { get; }
        public IList<DateTimeOffset> DatesRemoved { get; }
    }

    /// <summary>The new range's ends (the old range is not kept).</summary>
    public class SelectedDateRangeChangedEventArgs : EventArgs
    {
        public SelectedDateRangeChangedEventArgs(DateTimeOffsetRange? oldRange, DateTimeOffsetRange? newRange)
        {
            RangeStartNewValue = newRange?.StartDate;
            RangeEndNewValue = newRange?.EndDate;
        }

        public DateTimeOffset? RangeStartNewValue { get; }
        public DateTimeOffset? RangeEndNewValue { get; }
    }

    public class CalendarItemPreparedEventArgs : EventArgs
    {
        public CalendarItemPreparedEventArgs(CalendarItem itemContainer, CalendarItemInfo itemInfo)
        {
            ItemContainer = itemContainer;
            ItemInfo = itemInfo;
        }

        public CalendarItem ItemContainer { get; }
        public CalendarItemInfo ItemInfo { get; }
    }
}
