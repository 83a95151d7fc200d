// Stands in for the view navigators of the Syncfusion WinUI calendar library (Syncfusion.UI.Xaml.Calendar NavigatorBase,
// MonthViewNavigator, DecadeViewNavigator, CenturyViewNavigator) that 008's NavigatorState and YearViewNavigator name and
// no folder holds; the library needs a paid licence and is not served. Each navigator holds the cells of its view and
// steps dates with the system calendar of the navigator state: the first cell is the state's Origin, cell i is Origin
// plus i cells. No calendar engine. Compiled into 008.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Microsoft.UI.Xaml.Controls;
using Syncfusion.UI.Xaml.Editors;
using Windows.System;

namespace Syncfusion.UI.Xaml.Calendar
{
    /// <summary>What the views share: date steps, the cells' dates and states, and scrolling.</summary>
    internal abstract class NavigatorBase
    {
        internal NavigatorState NavigatorState { get; set; }

        /// <summary>The cells of this navigator's view (the year view's are its months).</summary>
        protected virtual IEnumerable<CalendarItemInfo> Items => (this as YearViewNavigator)?.Months ?? Enumerable.Empty<CalendarItemInfo>();

        protected internal abstract CalendarItemsLayout GetView();

        protected internal abstract void SetDisplayDate(DateTimeOffset? displayDate, CalendarHeaderInfo headerInfo);

        protected internal abstract DateTimeOffset? GetNavigationDate(DateTimeOffset current, VirtualKey key);

        /// <summary>Sets origin to the date of cell <paramref name="count"/> and position to its column in its period.</summary>
        protected internal abstract void CalculateDateAndPosition(ref DateTimeOffset origin, ref int position, int count);

        protected internal virtual void ToggleOutOfScope(ref int segment)
        {
        }

        protected internal abstract string GetHeaderDisplayText();

        protected internal abstract void ScrollNext(bool down);

        protected internal abstract bool Compare(CalendarItemInfo info, DateTimeOffset? date);

        protected internal abstract bool Compare(CalendarItemInfo info, DateTimeOffsetCollection dates);

        protected internal abstract bool IsBeyondMinMaxDate(CalendarItemInfo info);

        protected internal abstract RangeSelectionState GetRangeSelectionState(CalendarItemInfo info);

        protected internal abstract void NavigateToParentView(Control header);

        protected abstract DateTimeOffset AddCell(DateTimeOffset offset, int cellDelta, out int failedCount, bool systemLimit = true);

        /// <summary>Sets the blank cells before the first and after the last date allowed.</summary>
        protected virtual void FixOriginForMinMaxRange()
        {
        }

        /// <summary>Fills the cells from the state's Origin and refreshes their states; the state's Origin and FocusedOrigin are set by the view.</summary>
        protected internal virtual void ScrollToView(DateTimeOffset offset)
        {
            if (this.NavigatorState == null)
            {
                return;
            }

            this.FixOriginForMinMaxRange();
            int count = 0;
            foreach (var item in this.Items.Where(item => item.ItemType != CalendarItemType.WeekNumber))
            {
                var date = this.NavigatorState.Origin;
                int position = 0;
                this.CalculateDateAndPosition(ref date, ref position, count++);
                item.Date = date;
                this.UpdateItemDisplayText(item);
            }

            this.UpdateInfo();
            this.NavigatorState.RaiseViewScrolled(this.NavigatorState);
        }

        /// <summary>Moves the first row to the row of <paramref name="date"/> plus <paramref name="delta"/> rows.</summary>
        internal void ScrollToRow(DateTimeOffset date, double delta)
        {
            if (this.NavigatorState == null)
            {
                return;
            }

            int columns = Math.Max(1, this.GetView().ColumnCount);
            this.NavigatorState.Origin = this.AddCell(date, (int)Math.Round(delta) * columns, out _, true);
            this.ScrollToView(this.NavigatorState.Origin);
        }

        /// <summary>Starts the view at the row that holds <paramref name="date"/>, counting rows from the view's first cell.</summary>
        protected void UpdateOrigin(DateTimeOffset date, int columnCount)
        {
            if (this.NavigatorState == null || columnCount <= 0)
            {
                return;
            }

            int cells = 0;
            var origin = this.NavigatorState.Origin;
            while (!this.Compare(new CalendarItemInfo { Date = origin }, date) && cells < 1000)
            {
                origin = this.AddCell(origin, 1, out int failed, true);
                if (failed > 0)
                {
                    return;
                }

                cells++;
            }

            this.NavigatorState.Origin = this.AddCell(this.NavigatorState.Origin, cells - (cells % columnCount), out _, true);
        }

        internal virtual void UpdateInfo()
        {
            var calendar = this.NavigatorState?.Calendar;
            if (calendar == null)
            {
                return;
            }

            foreach (var item in this.Items.Where(item => item.ItemType != CalendarItemType.WeekNumber))
            {
                bool selected = calendar.SelectionMode switch
                {
                    CalendarSelectionMode.Single => this.Compare(item, calendar.SelectedDate),
                    CalendarSelectionMode.Multiple => this.Compare(item, calendar.SelectedDates),
                    _ => false,
                };
                item.DateInfo = selected ? item.DateInfo.Add(CalendarDateInfo.Selected) : item.DateInfo.Remove(CalendarDateInfo.Selected);
                item.DateInfo = this.IsBeyondMinMaxDate(item) ? item.DateInfo.Add(CalendarDateInfo.Disabled) : item.DateInfo.Remove(CalendarDateInfo.Disabled);
                item.IsBlackout = this.IsBlackout(item);
                this.UpdateRangeSelection(item);
            }
        }

        protected internal virtual void UpdateRangeSelection()
        {
            foreach (var item in this.Items)
            {
                this.UpdateRangeSelection(item);
            }
        }

        protected void UpdateRangeSelection(CalendarItemInfo info)
        {
            info.RangeSelectionState = this.NavigatorState?.Calendar?.SelectionMode == CalendarSelectionMode.Range ? this.GetRangeSelectionState(info) : RangeSelectionState.None;
        }

        protected internal virtual void UpdateItemDisplayText()
        {
            foreach (var item in this.Items)
            {
                this.UpdateItemDisplayText(item);
            }
        }

        internal void UpdateItemDisplayText(CalendarItemInfo info)
        {
            if (this.NavigatorState != null)
            {
                info.DisplayText = this.NavigatorState.GetLocalizedText(info.Date, info.ItemType);
            }
        }

        /// <summary>A day cell is blacked out when its date is one of the calendar's blackout dates.</summary>
        internal bool IsBlackout(CalendarItemInfo info)
        {
            var blackoutDates = this.NavigatorState?.Calendar?.BlackoutDates;
            return info.ItemType == CalendarItemType.Day && blackoutDates != null && blackoutDates.Any(date => date.Date == info.Date.Date);
        }

        internal bool IsBlackOutDate(DateTimeOffset? date)
        {
            var blackoutDates = this.NavigatorState?.Calendar?.BlackoutDates;
            return date != null && blackoutDates != null && blackoutDates.Any(item => item.Date == date.Value.Date);
        }

        internal bool IsBlackOutDate(IEnumerable<DateTimeOffset> dates)
        {
            return dates.Any(date => this.IsBlackOutDate(date));
        }

        /// <summary>Marks the shown cells that are blackout dates.</summary>
        internal void ValidateBlackOutDate()
        {
            foreach (var item in this.Items)
            {
                item.IsBlackout = this.IsBlackout(item);
            }
        }

        /// <summary>The cell count a key moves by: one cell across, one row up or down, one period a page.</summary>
        protected int GetCellCount(VirtualKey key)
        {
            int columns = Math.Max(1, this.GetView().ColumnCount);
            return key switch
            {
                VirtualKey.Left or VirtualKey.PageUp => -1,
                VirtualKey.Right or VirtualKey.PageDown => 1,
                VirtualKey.Up => -columns,
                VirtualKey.Down => columns,
                _ => 0,
            };
        }

        /// <summary>The earliest date shown: the state's MinDate, else (with <paramref name="systemLimit"/>) the earliest the calendar supports.</summary>
        internal DateTimeOffset GetMinDate(bool systemLimit)
        {
            var min = this.NavigatorState?.MinDate ?? DateTimeOffset.MinValue;
            var supported = this.NavigatorState == null ? DateTimeOffset.MinValue : CalendarExtentions.GetMinSupportedDateTime(this.NavigatorState.SysCalendar);
            return systemLimit && min < supported ? supported : min;
        }

        internal DateTimeOffset GetMaxDate(bool systemLimit)
        {
            var max = this.NavigatorState?.MaxDate ?? DateTimeOffset.MaxValue;
            var supported = this.NavigatorState == null ? DateTimeOffset.MaxValue : CalendarExtentions.GetMaxSupportedDateTime(this.NavigatorState.SysCalendar);
            return systemLimit && max > supported ? supported : max;
        }

        protected int GetYear(DateTimeOffset date) => this.NavigatorState?.SysCalendar.GetYear(date.DateTime) ?? date.Year;

        protected int GetMonth(DateTimeOffset date) => this.NavigatorState?.SysCalendar.GetMonth(date.DateTime) ?? date.Month;

        internal DateTimeOffset AddDays(DateTimeOffset date, int days, out int failedCount, bool minMaxLimit, bool systemLimit) =>
            this.Step(date, days, (calendar, day, step) => calendar.AddDays(day, step), out failedCount, minMaxLimit, systemLimit);

        internal DateTimeOffset AddMonths(DateTimeOffset date, int months, out int failedCount, bool minMaxLimit, bool systemLimit) =>
            this.Step(date, months, (calendar, day, step) => calendar.AddMonths(day, step), out failedCount, minMaxLimit, systemLimit);

        internal DateTimeOffset AddYears(DateTimeOffset date, int years, out int failedCount, bool minMaxLimit, bool systemLimit) =>
            this.Step(date, years, (calendar, day, step) => calendar.AddYears(day, step), out failedCount, minMaxLimit, systemLimit);

        /// <summary>
        /// Adds <paramref name="count"/> units one at a time; failedCount is the number of units left when a step would pass
        /// the min or max date (with <paramref name="minMaxLimit"/>) or the range the calendar supports (with <paramref name="systemLimit"/>).
        /// </summary>
        private DateTimeOffset Step(DateTimeOffset date, int count, Func<System.Globalization.Calendar, DateTime, int, DateTime> add, out int failedCount, bool minMaxLimit, bool systemLimit)
        {
            var calendar = this.NavigatorState?.SysCalendar ?? System.Globalization.CultureInfo.CurrentCulture.Calendar;
            var min = minMaxLimit ? this.GetMinDate(systemLimit).Date : systemLimit ? calendar.MinSupportedDateTime : DateTime.MinValue;
            var max = minMaxLimit ? this.GetMaxDate(systemLimit).Date : systemLimit ? calendar.MaxSupportedDateTime : DateTime.MaxValue;
            int step = Math.Sign(count);
            failedCount = 0;
            for (int done = 0; done != count; done += step)
            {
                DateTime next;
                try
                {
                    next = add(calendar, date.DateTime, step);
                }
                catch (ArgumentOutOfRangeException)
                {
                    failedCount = Math.Abs(count - done);
                    break;
                }

                if (next.Date < min.Date || next.Date > max.Date)
                {
                    failedCount = Math.Abs(count - done);
                    break;
                }

                date = new DateTimeOffset(next, date.Offset);
            }

            return date;
        }
    }

    /// <summary>The month view: its cells are the days of the weeks that hold the focused month.</summary>
    internal class MonthViewNavigator : NavigatorBase, IDisposable
    {
        private CalendarItemsLayout monthView;

        internal ObservableCollection<CalendarItemInfo> Dates { get; set; } = new ObservableCollection<CalendarItemInfo>();

        protected override IEnumerable<CalendarItemInfo> Items => this.Dates ?? Enumerable.Empty<CalendarItemInfo>();

        public void Dispose()
        {
            this.Dates?.Clear();
            this.Dates = null;
            this.NavigatorState = null;
            this.monthView?.Dispose();
            this.monthView = null;
        }

        internal void SetView(CalendarItemsLayout month)
        {
            this.monthView = month;
            this.monthView.SetNavigator(this);
            this.monthView.SetView(CalendarDisplayMode.Month);
        }

        protected internal override CalendarItemsLayout GetView() => this.monthView ?? new CalendarItemsLayout();

        protected internal override void SetDisplayDate(DateTimeOffset? displayDate, CalendarHeaderInfo headerInfo)
        {
            if (displayDate != null && this.NavigatorState != null && (displayDate.Value.Month != this.NavigatorState.FocusedOrigin.Month || displayDate.Value.Year != this.NavigatorState.FocusedOrigin.Year))
            {
                this.NavigatorState.SetDisplayDate(displayDate.Value, headerInfo);
            }
        }

        protected internal override DateTimeOffset? GetNavigationDate(DateTimeOffset current, VirtualKey key)
        {
            switch (key)
            {
                case VirtualKey.Left:
                case VirtualKey.Right:
                case VirtualKey.Up:
                case VirtualKey.Down:
                    return this.AddDays(current, this.GetCellCount(key), out _, false, true);
                case VirtualKey.PageUp:
                case VirtualKey.PageDown:
                    return this.AddMonths(current, this.GetCellCount(key), out _, false, true);
                case VirtualKey.Home:
                    return this.AddDays(current, 1 - current.Day, out _, false, true);
                case VirtualKey.End:
                    return this.AddDays(current, DateTime.DaysInMonth(current.Year, current.Month) - current.Day, out _, false, true);
                default:
                    return null;
            }
        }

        protected internal override void CalculateDateAndPosition(ref DateTimeOffset origin, ref int position, int count)
        {
            if (this.NavigatorState != null)
            {
                origin = this.AddDays(this.NavigatorState.Origin, count, out _, false, true);
                position = count % 7;
            }
        }

        protected internal override string GetHeaderDisplayText()
        {
            var calendar = this.NavigatorState?.Calendar;
            return calendar == null ? null : this.NavigatorState.GetLocalizedText(this.NavigatorState.FocusedOrigin, null, calendar.MonthHeaderFormat);
        }

        protected internal override void ScrollNext(bool down)
        {
            if (this.NavigatorState != null)
            {
                this.ScrollToView(this.AddMonths(this.NavigatorState.FocusedOrigin, down ? 1 : -1, out _, false, true));
            }
        }

        /// <summary>Focuses the first day of the month of <paramref name="offset"/>; the first cell is the first day of its week.</summary>
        protected internal override void ScrollToView(DateTimeOffset offset)
        {
            if (this.NavigatorState == null)
            {
                return;
            }

            this.NavigatorState.FocusedOrigin = this.AddDays(offset, 1 - offset.Day, out _, false, true);
            int blank = ((int)this.NavigatorState.FocusedOrigin.DayOfWeek - (int)this.NavigatorState.GetFirstDayOfWeek() + 7) % 7;
            this.NavigatorState.Origin = this.AddDays(this.NavigatorState.FocusedOrigin, -blank, out _, false, true);
            base.ScrollToView(offset);
        }

        protected internal override bool Compare(CalendarItemInfo info, DateTimeOffset? date) => date != null && date.Value.Date == info.Date.Date;

        protected internal override bool Compare(CalendarItemInfo info, DateTimeOffsetCollection dates) => dates != null && dates.Any(date => date.Date == info.Date.Date);

        protected internal override bool IsBeyondMinMaxDate(CalendarItemInfo info) => info.Date.Date < this.GetMinDate(false).Date || info.Date.Date > this.GetMaxDate(false).Date;

        protected internal override RangeSelectionState GetRangeSelectionState(CalendarItemInfo info)
        {
            var range = this.NavigatorState?.Calendar?.SelectedRange;
            if (range == null)
            {
                return RangeSelectionState.None;
            }

            bool start = range.StartDate != null && range.StartDate.Value.Date == info.Date.Date;
            bool end = range.EndDate != null && range.EndDate.Value.Date == info.Date.Date;
            return start && end ? RangeSelectionState.StartEnd : start ? RangeSelectionState.Start : end ? RangeSelectionState.End
                : info.Date.IsInRange(range, false) ? RangeSelectionState.InRange : RangeSelectionState.None;
        }

        protected internal override void NavigateToParentView(Control header)
        {
            this.NavigatorState?.NavigateTo(this.NavigatorState.FocusedOrigin, CalendarDisplayMode.Year, header);
        }

        protected override DateTimeOffset AddCell(DateTimeOffset offset, int cellDelta, out int failedCount, bool systemLimit = true) =>
            this.AddDays(offset, cellDelta, out failedCount, false, systemLimit);
    }

    /// <summary>The views whose cells are years (a decade) or decades (a century).</summary>
    internal abstract class YearRangeNavigator : NavigatorBase, IDisposable
    {
        private CalendarItemsLayout view;

        /// <summary>The years one cell holds: 1 in the decade view, 10 in the century view.</summary>
        protected abstract int CellYears { get; }

        protected abstract CalendarDisplayMode DisplayMode { get; }

        protected ObservableCollection<CalendarYearRangeItemInfo> Cells { get; set; } = new ObservableCollection<CalendarYearRangeItemInfo>();

        protected override IEnumerable<CalendarItemInfo> Items => this.Cells ?? Enumerable.Empty<CalendarItemInfo>();

        public void Dispose()
        {
            this.Cells?.Clear();
            this.Cells = null;
            this.NavigatorState = null;
            this.view?.Dispose();
            this.view = null;
        }

        internal void SetView(CalendarItemsLayout layout)
        {
            this.view = layout;
            this.view.SetNavigator(this);
            this.view.SetView(this.DisplayMode);
        }

        protected internal override CalendarItemsLayout GetView() => this.view ?? new CalendarItemsLayout();

        protected internal override void SetDisplayDate(DateTimeOffset? displayDate, CalendarHeaderInfo headerInfo)
        {
            if (displayDate != null && this.NavigatorState != null && !this.Compare(new CalendarItemInfo { Date = this.NavigatorState.FocusedOrigin }, displayDate))
            {
                this.NavigatorState.SetDisplayDate(displayDate.Value, headerInfo);
            }
        }

        protected internal override DateTimeOffset? GetNavigationDate(DateTimeOffset current, VirtualKey key)
        {
            switch (key)
            {
                case VirtualKey.Left:
                case VirtualKey.Right:
                case VirtualKey.Up:
                case VirtualKey.Down:
                    return this.AddCell(current, this.GetCellCount(key), out _, false);
                case VirtualKey.PageUp:
                case VirtualKey.PageDown:
                    return this.AddCell(current, this.GetCellCount(key) * 10, out _, false);
                default:
                    return null;
            }
        }

        protected internal override void CalculateDateAndPosition(ref DateTimeOffset origin, ref int position, int count)
        {
            if (this.NavigatorState != null)
            {
                origin = this.AddCell(this.NavigatorState.Origin, count, out _, true);
                position = count % 10;
            }
        }

        /// <summary>The first and last year of the focused period, e.g. "2020 - 2029".</summary>
        protected internal override string GetHeaderDisplayText()
        {
            if (this.NavigatorState == null)
            {
                return null;
            }

            var first = this.NavigatorState.FocusedOrigin;
            var last = this.AddYears(first, this.CellYears * 10 - 1, out _, false, true);
            return this.NavigatorState.GetLocalizedText(first, CalendarItemType.Year) + " - " + this.NavigatorState.GetLocalizedText(last, CalendarItemType.Year);
        }

        protected internal override void ScrollNext(bool down)
        {
            if (this.NavigatorState != null)
            {
                this.ScrollToView(this.AddCell(this.NavigatorState.FocusedOrigin, down ? 10 : -10, out _, true));
            }
        }

        /// <summary>Focuses the first day of the period (ten cells) that holds <paramref name="offset"/>; the first cell is that period's first.</summary>
        protected internal override void ScrollToView(DateTimeOffset offset)
        {
            if (this.NavigatorState == null)
            {
                return;
            }

            int years = this.GetYear(offset) % (this.CellYears * 10);
            var first = this.AddDays(offset, 1 - this.NavigatorState.SysCalendar.GetDayOfYear(offset.DateTime), out _, false, true);
            this.NavigatorState.FocusedOrigin = this.AddYears(first, -years, out _, false, true);
            this.NavigatorState.Origin = this.NavigatorState.FocusedOrigin;
            base.ScrollToView(offset);
        }

        /// <summary>A cell holds a date when the date's year is one of the cell's years.</summary>
        protected internal override bool Compare(CalendarItemInfo info, DateTimeOffset? date) =>
            date != null && this.GetYear(date.Value) / this.CellYears == this.GetYear(info.Date) / this.CellYears;

        protected internal override bool Compare(CalendarItemInfo info, DateTimeOffsetCollection dates) => dates != null && dates.Any(date => this.Compare(info, date));

        protected internal override bool IsBeyondMinMaxDate(CalendarItemInfo info) =>
            this.GetYear(info.Date) / this.CellYears < this.GetYear(this.GetMinDate(false)) / this.CellYears
            || this.GetYear(info.Date) / this.CellYears > this.GetYear(this.GetMaxDate(false)) / this.CellYears;

        protected internal override RangeSelectionState GetRangeSelectionState(CalendarItemInfo info)
        {
            var range = this.NavigatorState?.Calendar?.SelectedRange;
            if (range == null)
            {
                return RangeSelectionState.None;
            }

            bool start = this.Compare(info, range.StartDate);
            bool end = this.Compare(info, range.EndDate);
            return start && end ? RangeSelectionState.StartEnd : start ? RangeSelectionState.Start : end ? RangeSelectionState.End
                : info.Date.IsInRange(range, false) ? RangeSelectionState.InRange : RangeSelectionState.None;
        }

        protected override DateTimeOffset AddCell(DateTimeOffset offset, int cellDelta, out int failedCount, bool systemLimit = true)
        {
            var date = this.AddYears(offset, cellDelta * this.CellYears, out failedCount, false, systemLimit);
            failedCount /= this.CellYears;
            return date;
        }
    }

    /// <summary>The decade view: its cells are the years of the focused decade.</summary>
    internal class DecadeViewNavigator : YearRangeNavigator
    {
        internal ObservableCollection<CalendarYearRangeItemInfo> Years { get => this.Cells; set => this.Cells = value; }

        protected override int CellYears => 1;

        protected override CalendarDisplayMode DisplayMode => CalendarDisplayMode.Decade;

        protected internal override void NavigateToParentView(Control header)
        {
            this.NavigatorState?.NavigateTo(this.NavigatorState.FocusedOrigin, CalendarDisplayMode.Century, header);
        }
    }

    /// <summary>The century view: its cells are the decades of the focused century; it has no parent view.</summary>
    internal class CenturyViewNavigator : YearRangeNavigator
    {
        internal ObservableCollection<CalendarYearRangeItemInfo> Decades { get => this.Cells; set => this.Cells = value; }

        protected override int CellYears => 10;

        protected override CalendarDisplayMode DisplayMode => CalendarDisplayMode.Century;

        protected internal override void NavigateToParentView(Control header)
        {
        }
    }
}
