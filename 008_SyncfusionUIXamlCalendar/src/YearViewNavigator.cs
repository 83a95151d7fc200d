using Syncfusion.UI.Xaml.Editors;
using System;
using System.Linq;
using System.Collections.ObjectModel;
using Windows.System;
using Microsoft.UI.Xaml.Controls;

namespace Syncfusion.UI.Xaml.Calendar
{
    /// <summary>
    /// Represents a navigator class for 'Year' view.
    /// </summary>
    internal class YearViewNavigator : NavigatorBase, IDisposable
    {
        #region Fields

        private CalendarItemsLayout yearView;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets a collection of months.
        /// </summary>
        internal ObservableCollection<CalendarItemInfo> Months { get; set; }
        #endregion

        #region ctor

        /// <summary>
        /// Initializes a new instance of the <see cref="YearViewNavigator"/> class.
        /// </summary>
        public YearViewNavigator()
            : base()
        {
            this.Months = new ObservableCollection<CalendarItemInfo>();
        }
        #endregion

        #region Methods

        /// <summary>
        /// Disposes object's resources.
        /// </summary>
        public void Dispose()
        {
            // Clears and drops the month list, the state reference and the layout. Later calls
            // that guard on null then do nothing.
            if (this.Months != null)
            {
                this.Months.Clear();
                this.Months = null;
            }

            if (this.NavigatorState != null)
            {
                this.NavigatorState = null;
            }

            if (this.yearView != null)
            {
                this.yearView.Dispose();
                this.yearView = null;
            }

            System.GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Sets a view.
        /// </summary>
        /// <param name="year">View reference.</param>
        internal void SetView(CalendarItemsLayout year)
        {
            this.yearView = year;
            // The navigator must be attached before the display mode is set on the layout.
            this.yearView.SetNavigator(this);
            this.yearView.SetView(CalendarDisplayMode.Year);
        }

        /// <summary>
        /// Sets display dates for current view.
        /// </summary>
        /// <param name="displayDate">Display date reference.</param>
        /// <param name="headerInfo">Represents header info.</param>
        protected internal override void SetDisplayDate(DateTimeOffset? displayDate, CalendarHeaderInfo headerInfo)
        {
            // The navigator state is only updated when the display date's day is not already one
            // of the shown month cells.
            if (this.Months != null && displayDate != null && !this.Months.Any(date => date.Date.IsEqualTo(displayDate.Value.Date)))
            {
                this.NavigatorState?.SetDisplayDate(displayDate.Value, headerInfo);
            }
        }

        /// <summary>
        /// Gets next navigation date according to key navigation.
        /// </summary>
        /// <param name="current">Current date.</param>
        /// <param name="key">Key pressed.</param>
        /// <returns>Navigation date.</returns>
        protected internal override DateTimeOffset? GetNavigationDate(DateTimeOffset current, VirtualKey key)
        {
            int delta = this.GetCellCount(key);
            switch (key)
            {
                case VirtualKey.Left:
                case VirtualKey.Up:
                case VirtualKey.Right:
                case VirtualKey.Down:
                    // Arrow keys move by cell count in months. PageUp and PageDown move by years.
                    // Neither clamps to system limits.
                    return this.AddMonths(current, delta, out int count, false, false);
                case VirtualKey.PageDown:
                case VirtualKey.PageUp:
                    return this.AddYears(current, delta, out int failedCount, false, false);
                case VirtualKey.Home:
                case VirtualKey.End:

                    if (this.NavigatorState == null)
                    {
                        return null;
                    }

                    int cellCount = this.NavigatorState.SysCalendar.GetMonth(current.Date);
                    // Moves to January for Home or December for End of the same year. Example:
                    // from month 5, Home adds -4 and End adds 7.
                    cellCount = key == VirtualKey.Home ? (1 - cellCount) : (12 - cellCount);
                    return this.AddMonths(current, cellCount, out int fidalcount, false, false);
                default:
                    return null;
            }
        }

        /// <summary>
        /// Calculates passed date and its position.
        /// </summary>
        /// <param name="origin">Date to be placed in first cell.</param>
        /// <param name="position">Position to be calculated.</param>
        /// <param name="count">Number of cell count to calculate position.</param>
        protected internal override void CalculateDateAndPosition(ref DateTimeOffset origin, ref int position, int count)
        {
            if (this.NavigatorState?.Origin != null)
            {
                origin = this.AddMonths(this.NavigatorState.Origin, count, out int failedCount, false, true);
                // Position is the zero-based month within the year, 0 through 11.
                position = this.NavigatorState.SysCalendar.GetMonth(origin.Date) - 1;
            }
        }

        /// <summary>
        /// Changes 'isOutOfScope' and 'isBlackedOut' properties.
        /// </summary>
        /// <param name="segment">Segment index.</param>
        protected internal override void ToggleOutOfScope(ref int segment)
        {
            // The segment is only adjusted when the origin does not start in January, meaning the
            // visible cells cross a year boundary. It is 1 when the focused year is the origin's
            // year and 0 otherwise.
            if (this.NavigatorState?.SysCalendar.GetMonth(this.NavigatorState.Origin.Date) > 1)
            {
                segment = this.NavigatorState.FocusedOrigin.IsEqualTo(this.NavigatorState.Origin) ? 1 : 0;
            }
        }

        /// <summary>
        /// Gets localized text.
        /// </summary>
        /// <returns>Returns localized text.</returns>
        protected internal override string GetHeaderDisplayText()
        {
            if (this.NavigatorState != null)
            {
                string localText = this.NavigatorState.GetLocalizedText(this.NavigatorState.FocusedOrigin, CalendarItemType.Year, null);
                return localText;
            }

            return null;
        }

        /// <summary>
        /// Updates range selection.
        /// </summary>
        protected internal override void UpdateRangeSelection()
        {
            if (this.Months != null)
            {
                foreach (var months in this.Months)
                {
                    this.UpdateRangeSelection(months);
                }
            }
        }

        /// <summary>
        /// Updates item display text.
        /// </summary>
        protected internal override void UpdateItemDisplayText()
        {
            if (this.Months != null)
            {
                foreach (var months in this.Months)
                {
                    this.UpdateItemDisplayText(months);
                }
            }
        }

        /// <summary>
        /// Gets a view.
        /// </summary>
        /// <returns>Returns yearView.</returns>
        protected internal override CalendarItemsLayout GetView()
        {
            if (this.yearView != null)
            {
                return this.yearView;
            }

            // With no assigned view a new, unattached layout is returned, so callers always get a
            // non-null value.
            return new CalendarItemsLayout();
        }

        /// <summary>
        /// Invokes when scroll to next/previous.
        /// </summary>
        /// <param name="down">Indicates whether down key pressed.</param>
        protected internal override void ScrollNext(bool down)
        {
            if (this.yearView != null && this.NavigatorState != null)
            {
                int delta = down ? 1 : -1;

                // When one screen holds at least 12 cells a whole year fits, so scrolling jumps a
                // year. Otherwise it moves by one screenful of months and realigns to the top row.
                if (this.yearView.RowCount * this.yearView.ColumnCount >= 12)
                {
                    this.ScrollToView(this.AddYears(this.NavigatorState.FocusedOrigin, delta, out _, false, true));
                }
                else
                {
                    var newDate = this.AddMonths(this.NavigatorState.Origin, this.yearView.RowCount * this.yearView.ColumnCount * delta, out _, false, true);
                    this.ScrollToRow(newDate, 0);
                }
            }
        }
        /// <summary>
        /// Scrolls to the specified view.
        /// </summary>
        /// <param name="offset">View offset.</param>
        protected internal override void ScrollToView(DateTimeOffset offset)
        {
            var temp = offset;
            // GetDayOfYear is 1-based, so subtracting one gives the offset back to the first day
            // of the year.
            var daysCount = this.NavigatorState.SysCalendar.GetDayOfYear(offset.Date) - 1;

            // FocusedOrigin always lands on the first day of the year that holds the offset.
            this.NavigatorState.FocusedOrigin = this.AddDays(offset, -daysCount, out _, false, true);
            // Absolute month index of the focused origin, used below to align the first visible
            // row to a column boundary.
            var monthCount = this.GetYear(this.NavigatorState.FocusedOrigin) * 12 + (this.GetMonth(this.NavigatorState.FocusedOrigin)) - 1;

            if (this.yearView != null)
            {
                // Example: with 3 columns and an index of 24289, 24289 % 3 = 1, so Origin steps
                // back one month to start its row.
                var initialCount = (monthCount) % this.yearView.ColumnCount;

                this.NavigatorState.Origin = this.AddMonths(this.NavigatorState.FocusedOrigin, -initialCount, out _, false, true);

                // Layouts of two rows or fewer cannot show a whole year, so the origin is moved
                // again using the original offset kept in temp.
                if (this.yearView.RowCount <= 2)
                {
                    this.UpdateOrigin(temp, this.yearView.ColumnCount);
                }
            }
            base.ScrollToView(offset);
        }

        /// <summary>
        /// Check whether info has the same date.
        /// </summary>
        /// <param name="info">Calendar info.</param>
        /// <param name="date">Date reference.</param>
        /// <returns>Returns bool value.</returns>
        protected internal override bool Compare(CalendarItemInfo info, DateTimeOffset? date)
        {
            if (date != null)
            {
                if (date.Value.Month == info.Date.Month)
                {
                    if (date.Value.Year == info.Date.Year)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Gets a value indicating whether calendar info is less than minDate or greater than maxDate.
        /// </summary>
        /// <param name="info">Calendar info.</param>
        /// <returns>Returns bool value.</returns>
        protected internal override bool IsBeyondMinMaxDate(CalendarItemInfo info)
        {
            var min = this.GetMinDate(false);
            var max = this.GetMaxDate(false);

            // Only year and month are compared, so a month partly inside the min or max date still
            // counts as in range.
            if (info.Date.Year == min.Year)
            {
                if (info.Date.Month < min.Month)
                {
                    return true;
                }
            }
            else if (info.Date.Year < min.Year)
            {
                return true;
            }

            if (info.Date.Year == max.Year)
            {
                if (info.Date.Month > max.Month)
                {
                    return true;
                }
            }
            else if (info.Date.Year > max.Year)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Execute when dates are added.
        /// </summary>
        /// <param name="info">Calendar info.</param>
        /// <param name="dates">Dates reference.</param>
        /// <returns>Returns bool value.</returns>
        protected internal override bool Compare(CalendarItemInfo info, DateTimeOffsetCollection dates)
        {
            // Matches by month and year only, so any date within the cell's month counts as
            // selected.
            if (dates != null && dates.Count > 0 && dates.Any(item => item.Date.Month == info.Date.Month && item.Date.Year == info.Date.Year))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns RangeSelectionState.
        /// </summary>
        /// <param name="info">Calendar item info.</param>
        /// <returns>Range selection state.</returns>
        protected internal override RangeSelectionState GetRangeSelectionState(CalendarItemInfo info)
        {
            RangeSelectionState state = RangeSelectionState.None;
            var selectedRange = this.NavigatorState?.Calendar?.SelectedRange;
            if (selectedRange != null)
            {
                if (selectedRange.StartDate != null && info.Date.Month == selectedRange.StartDate.Value.Month && info.Date.Year == selectedRange.StartDate.Value.Year)
                {
                    state = RangeSelectionState.Start;
                }

                // A month that matches both the start and end month becomes StartEnd. The in-range
                // test runs only when the month is not the end month, and it can override Start
                // with InRange.
                if (selectedRange.EndDate != null && info.Date.Month == selectedRange.EndDate.Value.Month && info.Date.Year == selectedRange.EndDate.Value.Year)
                {
                    state = state == RangeSelectionState.None ? RangeSelectionState.End : RangeSelectionState.StartEnd;
                }
                else
                {
                    state = info.Date.IsInRange(selectedRange, false) ? RangeSelectionState.InRange : state;
                }
            }

            return state;
        }

        /// <summary>
        /// Invokes when calendar switches to parent view.
        /// </summary>
        /// <param name="header">Header element.</param>
        protected internal override void NavigateToParentView(Control header)
        {
            // The focused year's first day is passed to the decade view.
            this.NavigatorState?.NavigateTo(this.NavigatorState.FocusedOrigin, CalendarDisplayMode.Decade, header);
        }

        /// <summary>
        /// Add cell count.
        /// </summary>
        /// <param name="offset">Date to be placed in the first cell.</param>
        /// <param name="cellDelta">Number of cells to be added.</param>
        /// <param name="failedCount">Count by which date is exceeded.</param>
        /// <param name="systemLimit">Indicates whether date is adjusted according to system limits. Default value is true.</param>
        /// <returns>Returns resultant date.</returns>
        protected override DateTimeOffset AddCell(DateTimeOffset offset, int cellDelta, out int failedCount, bool systemLimit = true)
        {
            offset = this.AddMonths(offset, cellDelta, out failedCount, false, systemLimit);
            return offset;
        }

        /// <summary>
        /// Fixes an origin for min max range.
        /// </summary>
        protected override void FixOriginForMinMaxRange()
        {
            if (this.yearView != null && this.NavigatorState != null)
            {
                this.NavigatorState.InitialBlankCount = 0;
                this.NavigatorState.LastBlankCount = 0;

                // Counts months since year 0 (year * 12 + month - 1) so the first cell's column
                // follows from an absolute month index. Example: March 2024 is 24290, and with 4
                // columns 24290 % 4 = 2 blank cells lead the first row.
                int monthCount = this.GetYear(this.NavigatorState.Origin) * 12 + (this.GetMonth(this.NavigatorState.Origin)) - 1;
                this.NavigatorState.InitialBlankCount = monthCount % this.yearView.ColumnCount;

                // Takes one row more than RowCount so that months scrolled into the next row are
                // checked against the limits too. The leading blanks are subtracted because they
                // hold no month.
                int monthsToBeShown = (this.yearView.ColumnCount * (this.yearView.RowCount + 1)) - this.NavigatorState.InitialBlankCount;
                // Adding with the limit flag set reports, through delta, how many months fell past
                // the allowed range. That shortfall becomes the count of trailing blank cells.
                this.AddMonths(this.NavigatorState.Origin, monthsToBeShown, out int delta, true, true);
                this.NavigatorState.LastBlankCount = delta;
            }
        }
        #endregion
    }
}
