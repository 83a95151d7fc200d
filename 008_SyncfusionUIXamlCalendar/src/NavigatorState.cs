using Syncfusion.UI.Xaml.Editors;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using Windows.Foundation;
using Windows.Globalization.DateTimeFormatting;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Animation;
using System.Collections.Specialized;
using Windows.Globalization;
using Microsoft.UI.Xaml.Input;
using DayOfWeek = System.DayOfWeek;

namespace Syncfusion.UI.Xaml.Calendar
{
    /// <summary>
    /// Represents the class that describes the calendar navigator state.
    /// </summary>
    internal class NavigatorState : IDisposable
    {
        /// <summary>
        /// Maintains the calendar instances for the calendar identifiers.
        /// </summary>
        private static readonly Dictionary<string, System.Globalization.Calendar> Calendars = new Dictionary<string, System.Globalization.Calendar>();

        /// <summary>
        /// Holds the weeknumber container
        /// </summary>
        private List<CalendarItemInfo> weeks;

        /// <summary>
        /// Holds the month view navigator.
        /// </summary>
        private MonthViewNavigator monthViewNavigator;

        /// <summary>
        /// Holds the year view navigator.
        /// </summary>
        private YearViewNavigator yearViewNavigator;

        /// <summary>
        /// Holds the decade view navigator.
        /// </summary>
        private DecadeViewNavigator decadeViewNavigator;

        /// <summary>
        /// Holds the century view navigator.
        /// </summary>
        private CenturyViewNavigator centuryViewNavigator;

        /// <summary>
        /// Holds the day formatter
        /// </summary>
        private DateTimeFormatter dayFormater;

        /// <summary>
        /// Holds the day of week formatter
        /// </summary>
        private DateTimeFormatter weekFormater;

        /// <summary>
        /// Holds the month formatter
        /// </summary>
        private DateTimeFormatter monthFormater;

        /// <summary>
        /// Holds the year formatter
        /// </summary>
        private DateTimeFormatter yearFormater;

        /// <summary>
        /// Holds the custom formatter
        /// </summary>
        private DateTimeFormatter customFormater;

        /// <summary>
        /// Holds the currently selected calendar item.
        /// </summary>
        private CalendarItemInfo currentlySelectedItem;

        /// <summary>
        /// Holds the MonthView column count changed event token.
        /// </summary>
        private long monthViewColumnCountToken;

        /// <summary>
        /// Holds the MonthView row count changed event token.
        /// </summary>
        private long monthViewRowCountToken;

        /// <summary>
        /// Holds the YearView column count changed event token.
        /// </summary>
        private long yearViewColumnCountToken;

        /// <summary>
        /// Holds the YearView row count changed event token.
        /// </summary>
        private long yearViewRowCountToken;

        /// <summary>
        /// Holds the decadeView column count changed event token.
        /// </summary>
        private long decadeViewColumnCountToken;

        /// <summary>
        /// Holds the decade row column count changed event token.
        /// </summary>
        private long decadeViewRowCountToken;

        /// <summary>
        /// Holds the centuryView column count changed event token.
        /// </summary>
        private long centuryViewColumnCountToken;

        /// <summary>
        /// Holds the century row column count changed event token.
        /// </summary>
        private long centuryViewRowCountToken;

        /// <summary>
        /// Defines the message string for throwing the selected date should null exception.
        /// </summary>
        private string selectedDateNullException = "Selected date should be null when selection is disabled.";

        /// <summary>
        /// Defines the message string for throwing the exception when selected dates are not empty when select is disabled.
        /// </summary>
        private string selectedDatesEmptyException = "Selected dates should be empty when selection is disabled.";

        /// <summary>
        /// Defines the message string for throwing the blackout exception.
        /// </summary>
        private string blackoutDateExceptionForSelectedDates = "SelectedDates value is not valid";

        /// <summary>
        /// Defines the message string for throwing the exception when selected dates are changed when select is disabled.
        /// </summary>
        private string selectedDatesException = "SelectedDates should not be changed when selection is disabled.";

        /// <summary>
        /// Defines the message string for throwing the exception when selected date is changed when select is disabled.
        /// </summary>
        private string selectedDateException = "SelectedDate should not be changed when selection is disabled.";

        /// <summary>
        /// Gets or sets the start date for the calendar.
        /// </summary>
        public DateTimeOffset Origin { get; protected internal set; } = new DateTimeOffset(1601, 1, 1, 6, 0, 0, TimeSpan.Zero);

        /// <summary>
        /// Gets or sets the start date for the visible part of the calendar.
        /// </summary>
        public DateTimeOffset FocusedOrigin { get; protected internal set; } = new DateTimeOffset(1601, 1, 1, 6, 0, 0, TimeSpan.Zero);

        /// <summary>
        /// Event triggered to invoke when a view scrolled.
        /// </summary>
        internal event EventHandler<CancelEventArgs> ViewScrolled;

        /// <summary>
        /// Gets or sets the origin offset to the origin date.
        /// </summary>
        public double Delta { get; protected internal set; }

        /// <summary>
        /// Gets or sets the number of empty cells at the beginning of the calendar.
        /// </summary>
        public int InitialBlankCount { get; protected internal set; }

        /// <summary>
        /// Gets or sets the number of empty cells at the end of the calendar.
        /// </summary>
        public int LastBlankCount { get; protected internal set; }

        /// <summary>
        /// Gets or sets the value of the focus date.
        /// </summary>
        public DateTimeOffset? KeyboardFocusedDate { get; protected internal set; }

        /// <summary>
        /// Gets or sets the value of the old focus date
        /// </summary>
        public DateTimeOffset? OldKeyboardFocusedDate { get; protected internal set; }

        /// <summary>
        /// Gets or sets the value of the focus date.
        /// </summary>
        public DateTimeOffset? ProgrammaticFocusedDate { get; protected internal set; }

        /// <summary>
        ///  Gets or sets the value of the minimum date.
        /// </summary>
        public DateTimeOffset? MinDate { get; set; }

        /// <summary>
        /// Gets or sets the value of maximum date.
        /// </summary>
        public DateTimeOffset? MaxDate { get; set; }

        /// <summary>
        /// Gets or sets the system calendar currently used by the calendar.
        /// </summary>
        public System.Globalization.Calendar SysCalendar { get; set; }

        /// <summary>
        /// Gets or sets the minimum size of the calendar.
        /// </summary>
        public Size MinSize { get; set; }

        /// <summary>
        /// Holds the week days header height in the current calendar.
        /// </summary>
        public double WeekNamesRowHeight { get; set; }

        /// <summary>
        /// Represents the calendar for which the state is displayed.
        /// </summary>
        internal SfCalendar Calendar { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the previous scroll button is enabled or not.
        /// </summary>
        internal bool PreviousScrollButtonEnabled { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the next scroll button is enabled or not.
        /// </summary>
        internal bool NextScrollButtonEnabled { get; set; }

        /// <summary>
        /// Gets or sets the currently active navigator.
        /// </summary>
        internal NavigatorBase ActiveNavigator { get; set; }

        /// <summary>
        /// Gets or sets the month view navigator.
        /// </summary>
        internal MonthViewNavigator MonthNavigator { get => monthViewNavigator; set => monthViewNavigator = value; }

        /// <summary>
        /// Gets or sets the year view navigator.
        /// </summary>
        internal YearViewNavigator YearNavigator { get => yearViewNavigator; set => yearViewNavigator = value; }

        /// <summary>
        /// Gets or sets the decade view navigator.
        /// </summary>
        internal DecadeViewNavigator DecadeNavigator { get => decadeViewNavigator; set => decadeViewNavigator = value; }

        /// <summary>
        /// Gets or sets the century view navigator.
        /// </summary>
        internal CenturyViewNavigator CenturyNavigator { get => centuryViewNavigator; set => centuryViewNavigator = value; }

        /// <summary>
        /// Initializes a new instance of the <see cref="NavigatorState"/> class. 
        /// </summary>
        /// <param name="calendar">Represents the calendar for which the state is created.</param>
        public NavigatorState(SfCalendar calendar)
        {
            this.SysCalendar = CultureInfo.CurrentUICulture.Calendar;
            this.Calendar = calendar;
            this.monthViewNavigator = new MonthViewNavigator() { NavigatorState = this };
            this.yearViewNavigator = new YearViewNavigator() { NavigatorState = this };
            this.decadeViewNavigator = new DecadeViewNavigator() { NavigatorState = this };
            this.centuryViewNavigator = new CenturyViewNavigator() { NavigatorState = this };
            this.weeks = new List<CalendarItemInfo>();
            // Seven reusable items for the day-of-week header, one per weekday.
            for (int i = 0; i < 7; i++)
            {
                var item = new CalendarItemInfo();
                item.ItemType = CalendarItemType.Week;
                this.weeks.Add(item);
            }
        }

        /// <summary>
        /// Method is to release the navigators and the resources held by the state.
        /// </summary>
        public void Dispose()
        {
            // Unregistering must happen before the navigators are disposed and set to null,
            // because it reaches the views through them.
            this.UnRegisterRowColumnCountChanges();

            if (this.YearNavigator != null)
            {
                this.YearNavigator.Dispose();
                this.YearNavigator = null;
            }

            if (this.MonthNavigator != null)
            {
                this.MonthNavigator.Dispose();
                this.MonthNavigator = null;
            }

            if (this.CenturyNavigator != null)
            {
                this.CenturyNavigator.Dispose();
                this.CenturyNavigator = null;
            }

            if (this.DecadeNavigator != null)
            {
                this.DecadeNavigator.Dispose();
                this.DecadeNavigator = null;
            }

            if (this.weeks != null)
            {
                this.weeks.Clear();
                this.weeks = null;
            }

            if (this.ActiveNavigator != null)
            {
                // Detaches the active navigator from this state. It is one of the four navigators
                // handled above, which are already cleared by this point.
                this.ActiveNavigator.NavigatorState = null;
                this.ActiveNavigator = null;
            }

            // Calendars is static, so this clears the cache for every calendar control, not only
            // this one.
            if (Calendars != null)
            {
                Calendars.Clear();
            }

            if (this.Calendar != null)
            {
                this.Calendar = null;
            }

            if (this.currentlySelectedItem != null)
            {
                this.currentlySelectedItem = null;
            }

            this.dayFormater = null;
            this.weekFormater = null;
            this.monthFormater = null;
            this.yearFormater = null;
            this.customFormater = null;
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Method is to raise ViewScroll event. 
        /// </summary>
        /// <param name="offset">Navigator state of new scrolling view.</param>
        internal void RaiseViewScrolled(NavigatorState offset)
        {
            this.UpdateWeekNumbers();

            if (ViewScrolled != null)
            {
                var args = new CancelEventArgs();
                ViewScrolled(offset, args);
            }
        }

        /// <summary>
        /// Method is load the initial views.
        /// </summary>
        /// <param name="month">Holds the month view item layout panel.</param>
        /// <param name="year">Holds the year view item layout panel.</param>
        /// <param name="decade">Holds the decade view item layout panel.</param> 
        /// <param name="century">Holds the century view item layout panel.</param> 
        internal void InitViews(CalendarItemsLayout month, CalendarItemsLayout year, CalendarItemsLayout decade, CalendarItemsLayout century)
        {
            this.MonthNavigator?.SetView(month);
            this.YearNavigator?.SetView(year);
            this.DecadeNavigator?.SetView(decade);
            this.CenturyNavigator?.SetView(century);

            // Sizes each item collection once for the views' current row and column counts,
            // because the callbacks registered below only fire on later changes.
            this.OnColumnRowCountChanged(month, null);
            this.OnColumnRowCountChanged(year, null);
            this.OnColumnRowCountChanged(decade, null);
            this.OnColumnRowCountChanged(century, null);

            // Registering after the initial sizing avoids a duplicate resize. The tokens stored
            // here are what UnRegisterRowColumnCountChanges needs.
            RegisterRowColumnCountChanges();
        }

        /// <summary>
        /// Method is to get the Calendar value for the provided id.
        /// </summary>
        /// <param name="identifier">Identifier for the Calendar type</param>
        /// <returns>The Calendar type with the provided identifier.</returns>
        internal static System.Globalization.Calendar GetCalendar(string identifier)
        {
            // Maps this identifier to the matching type name; other identifiers are looked up by
            // type name directly.
            if (identifier == "ThaiCalendar")
            {
                identifier = "ThaiBuddhistCalendar";
            }

            // Instances are cached in a static dictionary that every NavigatorState shares, and
            // Dispose clears it for all of them.
            if (!Calendars.TryGetValue(identifier, out System.Globalization.Calendar value))
            {
                // Resolves the identifier as a type name in System.Globalization. Unknown names
                // return null, and nothing is cached for them.
                var type = Type.GetType("System.Globalization." + identifier);
                // The instance is created twice: once for the type check and once more for the
                // instance that is cached.
                if ((type != null) && (Activator.CreateInstance(type) is System.Globalization.Calendar))
                {
                    value = (System.Globalization.Calendar)Activator.CreateInstance(type);
                    Calendars.Add(identifier, value);
                }
            }
            return value;
        }

        /// <summary>
        /// Animates the navigation between views for the provided element in the given orientation.
        /// </summary>
        /// <param name="direction">Holds the direction for the view navigation.</param>
        /// <param name="orientation">Holds the orientation for view navigation.</param>
        /// <param name="grid">Holds the change date part which is needed to animated.</param>
        /// <param name="image">Holds the change date part image instance.</param>
        /// <param name="flowDirection">Holds the flow direction.</param>
        internal static void AnimateNavigation(bool direction, Orientation orientation, Microsoft.UI.Xaml.Controls.Grid grid, Image image, FlowDirection flowDirection)
        {
            TranslateTransform translate = new TranslateTransform();
            grid.RenderTransform = translate;
            TranslateTransform translate1 = new TranslateTransform();
            image.RenderTransform = translate1;
            double size;
            double initial;
            if (direction)
            {
                size = orientation == Orientation.Vertical ? grid.ActualWidth : grid.ActualHeight;
                initial = 0;
            }
            else
            {
                size = -(orientation == Orientation.Vertical ? grid.ActualWidth : grid.ActualHeight);
                initial = 0;
            }

            if (orientation == Orientation.Vertical)
            {
                translate1.X = initial;
                translate.X = size;
            }
            else
            {
                translate1.Y = initial;
                translate.Y = size;
            }

            // The image slides out of view while the grid slides from the opposite edge back to 0.
            // A right-to-left vertical layout flips the image's direction.
            DoubleAnimation move = new DoubleAnimation()
            {
                To = (orientation == Orientation.Vertical && flowDirection == FlowDirection.RightToLeft) ? size : -size,
                From = initial,
                EasingFunction = new ExponentialEase() { Exponent = 10 }
            };

            DoubleAnimation hide = new DoubleAnimation()
            {
                To = initial,
                From = size,
                EasingFunction = new ExponentialEase() { Exponent = 10 }
            };
            ObjectAnimationUsingKeyFrames visibilityAnimation = new ObjectAnimationUsingKeyFrames();
            // The image collapses after 500 ms, once the slide is under way.
            visibilityAnimation.BeginTime = TimeSpan.FromMilliseconds(500);
            DiscreteObjectKeyFrame keyFrames = new DiscreteObjectKeyFrame()
            {
                Value = "Collapsed"
            };
            visibilityAnimation.KeyFrames.Add(keyFrames);
            Storyboard.SetTarget(hide, grid);
            Storyboard.SetTarget(move, image);
            Storyboard.SetTarget(visibilityAnimation, image);
            var translation = orientation == Orientation.Vertical ? "X" : "Y";
            Storyboard.SetTargetProperty(hide, "(UIElement.RenderTransform).(TranslateTransform." + translation + ")");
            Storyboard.SetTargetProperty(move, "(UIElement.RenderTransform).(TranslateTransform." + translation + ")");
            Storyboard.SetTargetProperty(visibilityAnimation, "Visibility");

            Storyboard transform = new Storyboard();
            transform.BeginTime = TimeSpan.FromMilliseconds(0);
            transform.Children.Add(hide);
            transform.Children.Add(move);
            transform.Children.Add(visibilityAnimation);
            transform.Begin();
        }

        /// <summary>
        /// Method is to clip the element.
        /// </summary>
        /// <param name="grid">The element need to be clipped.</param>
        /// <param name="width">The width for the clip geometry.</param>
        /// <param name="height">The height for the clip geometry.</param>
        internal static void ClipCalendarGrid(Microsoft.UI.Xaml.Controls.Grid grid, double width, double height)
        {
            var rectangle = new RectangleGeometry();
            rectangle.Rect = new Rect(0, 0, width, height);
            grid.Clip = rectangle;
        }

        /// <summary>
        /// Method is to update current active calendar view.
        /// </summary>
        /// <param name="view">The current view of the calendar.</param>
        internal void UpdateCurrentView(CalendarDisplayMode view)
        {
            switch (view)
            {
                case CalendarDisplayMode.Month:
                    this.ActiveNavigator = this.MonthNavigator;
                    break;
                case CalendarDisplayMode.Year:
                    this.ActiveNavigator = this.YearNavigator;
                    break;
                case CalendarDisplayMode.Decade:
                    this.ActiveNavigator = this.DecadeNavigator;
                    break;
                case CalendarDisplayMode.Century:
                    this.ActiveNavigator = this.CenturyNavigator;
                    break;
            }

            this.ActiveNavigator?.GetView()?.InvalidateLayout();
        }

        /// <summary>
        /// Method is to Initialize the displayed date in calendar.
        /// </summary>
        /// <param name="scrollTo">The date have to be displayed in the calendar.</param>
        /// <param name="headerInfo">Header info instance of calendar.</param>
        internal void SetDisplayDate(DateTimeOffset scrollTo, CalendarHeaderInfo headerInfo)
        {
            if (this.ActiveNavigator != null)
            {
                var minDate = ActiveNavigator.GetMinDate(true);
                var maxDate = ActiveNavigator.GetMaxDate(true);
                // Clamps the target to the active navigator's range before scrolling, so scrolling
                // never goes outside the allowed dates.
                if (CalendarExtentions.IsLesserThan(scrollTo, minDate))
                {
                    scrollTo = minDate;
                }

                if (CalendarExtentions.IsGreaterThan(scrollTo, maxDate))
                {
                    scrollTo = maxDate;
                }

                this.ActiveNavigator.ScrollToView(scrollTo);

                this.UpdateHeaderText(headerInfo);
            }
        }

        /// <summary>
        /// Method is to update the header display text in the calendar.
        /// </summary>
        /// <param name="headerInfo">Represents the header info instance of the calendar.</param>
        internal void UpdateHeaderText(CalendarHeaderInfo headerInfo)
        {
            // The header is only written when the navigator has display text. Otherwise it keeps
            // its previous date and text.
            if (headerInfo != null && ActiveNavigator != null && this.ActiveNavigator.GetHeaderDisplayText() != null)
            {
                headerInfo.Date = FocusedOrigin;
                headerInfo.DisplayText = this.ActiveNavigator.GetHeaderDisplayText();
                this.ActiveNavigator?.UpdateInfo();

            }
        }

        /// <summary>
        /// Method is to scroll to the specified delta.
        /// </summary>
        /// <param name="delta">The offset value to scroll the calendar.</param>
        /// <param name="headerInfo">Represents the header info instance of the calendar.</param>
        internal void ScrollDelta(double delta, CalendarHeaderInfo headerInfo)
        {
            // Scrolls relative to Origin, the start of the whole calendar, not relative to the
            // current view.
            this.ActiveNavigator?.ScrollToRow(Origin, delta);
            this.UpdateHeaderText(headerInfo);
        }

        /// <summary>
        /// Method is to scroll to the specified date.
        /// </summary>
        internal void ScrollToDate()
        {
            // Priority for the initial scroll: the single selected date, then the first of the
            // multiple selections, then MinDate when it lies in the future, then MaxDate when it
            // lies in the past, and otherwise today.
            if (this.Calendar?.SelectionMode == CalendarSelectionMode.Single && this.Calendar.SelectedDate.HasValue)
            {
                this.ActiveNavigator?.ScrollToView(this.Calendar.SelectedDate.Value);
            }
            else if (this.Calendar?.SelectionMode == CalendarSelectionMode.Multiple && this.Calendar.SelectedDates is not null && this.Calendar.SelectedDates.Any())
            {
                this.ActiveNavigator?.ScrollToView(this.Calendar.SelectedDates[0]);
            }
            else if (this.MinDate.HasValue && CalendarExtentions.IsGreaterThan(this.MinDate.Value, DateTimeOffset.Now))
            {
                this.ActiveNavigator?.ScrollToView(this.MinDate.Value);
            }
            else if (this.MaxDate.HasValue && CalendarExtentions.IsLesserThan(this.MaxDate.Value, DateTimeOffset.Now))
            {
                this.ActiveNavigator?.ScrollToView(this.MaxDate.Value);
            }
            else
            {
                this.ActiveNavigator?.ScrollToView(DateTimeOffset.Now);
            }
        }

        /// <summary>
        /// Method is to refresh calendar when Number Of Week is Changed.
        /// </summary>
        /// <param name="rowcount">Number of weeks in view.</param>
        /// <param name="oldValue">Old number of weeks in view.</param> 
        internal void SetNumberOfWeeksInView(int rowcount, int oldValue)
        {
            // All three parent navigators must exist, because their views' row counts are set
            // below.
            if (this.YearNavigator != null && this.DecadeNavigator != null && this.CenturyNavigator != null)
            {
                this.UpdateWeekNumbersCollection(rowcount, oldValue);

                //NOTE: To prevent the member null exception when changs used to number of week with out added any views in calendar.
                if (this.MonthNavigator?.GetView() == null || this.ActiveNavigator?.NavigatorState?.Calendar?.DisplayMode != CalendarDisplayMode.Month)
                {
                    return;
                }

                this.MonthNavigator.GetView().RowCount = rowcount;

                // Three or four week rows give the parent views one row fewer. One or two rows
                // give the same count. Zero, negative or more than four rows fall back to 4.
                if (rowcount > 2 && rowcount <= 4)
                {
                    this.YearNavigator.GetView().RowCount = rowcount - 1;
                    this.DecadeNavigator.GetView().RowCount = rowcount - 1;
                    this.CenturyNavigator.GetView().RowCount = rowcount - 1;
                }
                else if (rowcount > 0 && rowcount <= 2)
                {
                    this.YearNavigator.GetView().RowCount = rowcount;
                    this.DecadeNavigator.GetView().RowCount = rowcount;
                    this.CenturyNavigator.GetView().RowCount = rowcount;
                }
                else
                {
                    this.YearNavigator.GetView().RowCount = 4;
                    this.DecadeNavigator.GetView().RowCount = 4;
                    this.CenturyNavigator.GetView().RowCount = 4;
                }

                // Marks the change so the layout can treat this pass as a week-count change, then
                // forces a relayout.
                this.ActiveNavigator.GetView().IsNumberOfWeeksInViewChanged = true;
                this.ActiveNavigator.GetView().InvalidateLayout();
            }
        }

        /// <summary>
        /// Method is to get the FirstDay Of Week Value for calendar day headers.
        /// </summary>
        internal DayOfWeek GetFirstDayOfWeek()
        {
            switch (this.Calendar?.FirstDayOfWeek)
            {
                case FirstDayOfWeek.Sunday:
                    return DayOfWeek.Sunday;
                case FirstDayOfWeek.Monday:
                    return DayOfWeek.Monday;
                case FirstDayOfWeek.Tuesday:
                    return DayOfWeek.Tuesday;
                case FirstDayOfWeek.Wednesday:
                    return DayOfWeek.Wednesday;
                case FirstDayOfWeek.Thursday:
                    return DayOfWeek.Thursday;
                case FirstDayOfWeek.Friday:
                    return DayOfWeek.Friday;
                case FirstDayOfWeek.Saturday:
                    return DayOfWeek.Saturday;
                default:
                    // Any other value falls back to the current culture's first day of the week.
                    return CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek;
            }
        }

        /// <summary>
        /// Method is to update the day of weeks in day view view.
        /// </summary>
        /// <param name="grid">Grid panel of the day view.</param>
        internal void UpdateWeekItems(Microsoft.UI.Xaml.Controls.Grid grid)
        {
            // Any date works here, because only its weekday matters. It is rewound to the
            // configured first day of the week, so the seven header items run from that weekday
            // onward.
            var startDate = DateTimeOffset.Now.AddDays(10);
            // Can be negative when the first day of the week comes after today's weekday. Example:
            // today Sunday (0) and first day Monday (1) gives -1, so the start moves forward a
            // day, still on a Monday.
            var firstWeekDay = (int)startDate.DayOfWeek - (int)this.GetFirstDayOfWeek();
            startDate = startDate.AddDays(-firstWeekDay);

            if (this.Calendar != null && this.weeks != null && grid != null)
            {
                var countOfItem = 0;
                var i = 0;
                foreach (CalendarItem child in grid.Children)
                {
                    // The first child is the week-number header cell. Only its visibility changes
                    // and it takes no date.
                    if (countOfItem == 0)
                    {
                        child.Visibility = this.Calendar.ShowWeekNumbers ? Visibility.Visible : Visibility.Collapsed;
                        countOfItem++;
                    }
                    else
                    {
                        var model = child.DataContext as CalendarItemInfo;
                        if (model == null)
                        {
                            // The header cells reuse the seven preallocated Week items created in
                            // the constructor, so the grid must have no more than eight children.
                            child.DataContext = model = (CalendarItemInfo)this.weeks[i];
                        }

                        model.Date = startDate.AddDays(i++);
                        this.ActiveNavigator?.UpdateItemDisplayText(model);
                    }
                }
            }
        }

        /// <summary>
        /// Method is to update week number in month view.
        /// </summary>
        internal void UpdateWeekNumbers()
        {
            if (this.Calendar != null && this.MonthNavigator != null && this.MonthNavigator.Dates != null && this.ActiveNavigator != null && this.Calendar.ShowWeekNumbers)
            {
                // Covers one week-number item per row. Items are read from the start of Dates, so
                // week-number items must sit at indexes 0 to NumberOfWeeksInView.
                int count = this.Calendar.NumberOfWeeksInView + 1;
                // Index of the week row that holds FocusedOrigin, counted in whole weeks from
                // Origin.
                var currentWeekIndex = (this.FocusedOrigin - this.Origin).Days / 7;
                for (int i = 0; i < count; i++)
                {
                    // Relies on the week-number items having been inserted at the front of Dates.
                    // If there are fewer than count items, the indexer throws.
                    var model = this.MonthNavigator.Dates[i];
                    var adjustedDate = this.ActiveNavigator.AddDays(this.Origin, i * 7, out var adjustedCount, false, true).Date;
                    // With out-of-scope dates hidden, the focused week's row starts at
                    // FocusedOrigin itself rather than at the week-aligned date, so the number
                    // matches a visible day.
                    if (this.Calendar.OutOfScopeVisibility == OutOfScopeVisibility.Hidden && i == currentWeekIndex)
                    {
                        adjustedDate = this.FocusedOrigin.Date;
                    }

                    // Counts how many of the seven days starting at adjustedDate fall in a
                    // different calendar year than the first day.
                    var count1 = Enumerable.Range(0, 7).Count(d => this.SysCalendar.GetYear(adjustedDate.AddDays(d)) != this.SysCalendar.GetYear(adjustedDate));

                    // If the week crosses into the next year by enough days for the rule, the date
                    // moves forward into that year, so the week number is taken from the new year.
                    // FirstFourDayWeek moves when four or more days are in the new year; FirstDay
                    // moves when any day is.
                    if ((this.Calendar.WeekNumberRule == CalendarWeekRule.FirstFourDayWeek && count1 >= 4) ||
                        (this.Calendar.WeekNumberRule == CalendarWeekRule.FirstDay && count1 > 0))
                    {
                        // Example: three days in the old year and four in the new gives count1 =
                        // 4, so the date moves forward 3 days onto the first day of the new year.
                        adjustedDate = adjustedDate.AddDays(7 - count1);
                    }

                    model.Date = adjustedDate;
                    this.ActiveNavigator.UpdateItemDisplayText(model);
                }
            }
        }

        /// <summary>
        /// Method is to update the week numbers collection in month view.
        /// </summary>
        internal void UpdateWeekNumbersCollection()
        {
            if (this.Calendar != null)
            {
                var count = this.Calendar.NumberOfWeeksInView + 1;

                if (this.Calendar.ShowWeekNumbers)
                {
                    // Inserts NumberOfWeeksInView + 1 week-number items at the front. Calling this
                    // twice in a row with the same setting would insert or remove twice as many.
                    for (; count != 0; count--)
                    {
                        var model = new CalendarItemInfo();
                        model.ItemType = CalendarItemType.WeekNumber;
                        this.MonthNavigator?.Dates?.Insert(0, model);
                    }
                }
                else
                {
                    // Removes the same number of items from the front. This assumes they are the
                    // week-number items added earlier.
                    while (count != 0)
                    {
                        this.MonthNavigator?.Dates?.RemoveAt(0);
                        count--;
                    }
                }

                this.UpdateWeekNumbers();
            }
        }

        /// <summary>
        /// Method is called when row count or column count is changed.
        /// </summary>
        /// <param name="sender">The dependency object that raises the changed event.</param>
        /// <param name="dp">The propert that is updated.</param>
        internal void OnColumnRowCountChanged(DependencyObject sender, DependencyProperty dp)
        {
            if (this.MonthNavigator?.Dates != null && this.YearNavigator?.Months != null && this.DecadeNavigator?.Years != null && this.CenturyNavigator?.Decades != null && this.Calendar != null)
            {
                if (sender == this.MonthNavigator.GetView())
                {
                    UpdateCalendarItems(this.MonthNavigator.Dates, CalendarItemType.Day, this.MonthNavigator.GetView().RowCount, this.MonthNavigator.GetView().ColumnCount, this.Calendar.ShowWeekNumbers);
                }
                else if (sender == this.YearNavigator.GetView())
                {
                    UpdateCalendarItems(this.YearNavigator.Months, CalendarItemType.Month, this.YearNavigator.GetView().RowCount, this.YearNavigator.GetView().ColumnCount);
                }
                else if (sender == this.DecadeNavigator.GetView())
                {
                    UpdateCalendarItems(this.DecadeNavigator.Years, CalendarItemType.Year, this.DecadeNavigator.GetView().RowCount, this.DecadeNavigator.GetView().ColumnCount);
                }
                else if (sender == this.CenturyNavigator.GetView())
                {
                    UpdateCalendarItems(this.CenturyNavigator.Decades, CalendarItemType.Decade, this.CenturyNavigator.GetView().RowCount, this.CenturyNavigator.GetView().ColumnCount);
                }
            }
        }

        /// <summary>
        /// Method is invoked when the outofscopevisibility property value is changed.
        /// </summary>
        /// <param name="outOfScopeVisibility">OutOfScopeVisibility instance value.</param>
        internal void OnOutOfScopeVisibilityChanged(OutOfScopeVisibility outOfScopeVisibility)
        {
            if (this.MonthNavigator?.Dates != null && this.YearNavigator?.Months != null && this.DecadeNavigator?.Years != null && this.CenturyNavigator?.Decades != null)
            {
                foreach (var item in this.MonthNavigator.Dates)
                {
                    item.OutOfScopeVisibility = outOfScopeVisibility;
                }

                foreach (var item in this.YearNavigator.Months)
                {
                    item.OutOfScopeVisibility = outOfScopeVisibility;
                }

                foreach (var item in this.DecadeNavigator.Years)
                {
                    item.OutOfScopeVisibility = outOfScopeVisibility;
                }

                foreach (var item in this.CenturyNavigator.Decades)
                {
                    item.OutOfScopeVisibility = outOfScopeVisibility;
                }
            }
        }

        /// <summary>
        /// Invokes when the <see cref="SelectionHighlightMode"/> property value is changed.
        /// </summary>
        /// <param name="selectionHighlightMode">SelectionHighlightMode instance value.</param>
        internal void OnSelectionHighlightModeChanged(SelectionHighlightMode selectionHighlightMode)
        {
            if (this.MonthNavigator?.Dates != null)
            {
                foreach (var item in this.MonthNavigator.Dates)
                {
                    item.SelectionHighlightMode = selectionHighlightMode;
                }
            }

            if (this.YearNavigator?.Months != null)
            {
                foreach (var item in this.YearNavigator.Months)
                {
                    item.SelectionHighlightMode = selectionHighlightMode;
                }
            }

            if (this.DecadeNavigator?.Years != null)
            {
                foreach (var item in this.DecadeNavigator.Years)
                {
                    item.SelectionHighlightMode = selectionHighlightMode;
                }
            }

            if (this.CenturyNavigator?.Decades != null)
            {
                foreach (var item in this.CenturyNavigator.Decades)
                {
                    item.SelectionHighlightMode = selectionHighlightMode;
                }
            }
        }

        /// <summary>
        /// Invokes when the <see cref="SelectionShape"/> property value is changed.
        /// </summary>
        /// <param name="selectionShape">SelectionShape instance value.</param>
        internal void OnSelectionShapeChanged(SelectionShape selectionShape)
        {
            if (this.MonthNavigator?.Dates != null)
            {
                foreach (var item in this.MonthNavigator.Dates)
                {
                    item.SelectionShape = selectionShape;
                }
            }

            if (this.YearNavigator?.Months != null)
            {
                foreach (var item in this.YearNavigator.Months)
                {
                    item.SelectionShape = selectionShape;
                }
            }

            if (this.DecadeNavigator?.Years != null)
            {
                foreach (var item in this.DecadeNavigator.Years)
                {
                    item.SelectionShape = selectionShape;
                }
            }

            if (this.CenturyNavigator?.Decades != null)
            {
                foreach (var item in this.CenturyNavigator.Decades)
                {
                    item.SelectionShape = selectionShape;
                }
            }
        }

        /// <summary>
        /// Method is to update the calendar flow direction as per calendar type.
        /// </summary>
        /// <param name="grid">Grid panel of the calendar.</param>
        internal void UpdateCalendarFlowDirection(Microsoft.UI.Xaml.Controls.Grid grid)
        {
            if (grid != null && this.Calendar != null)
            {
                // These four calendar systems always use right-to-left flow, as does any language
                // whose text runs right to left. Otherwise the control's own FlowDirection is
                // used.
                var needRightToLeft = this.SysCalendar is HebrewCalendar || this.SysCalendar is HijriCalendar || this.SysCalendar is UmAlQuraCalendar || this.SysCalendar is PersianCalendar || CultureInfo.GetCultureInfo(this.Calendar.Language).TextInfo.IsRightToLeft;
                grid.FlowDirection = needRightToLeft ? FlowDirection.RightToLeft : this.Calendar.FlowDirection;
            }
        }

        /// <summary>
        /// Invoke when the focus date is changed.
        /// </summary>
        /// <param name="date">Date which have to be focus.</param>
        /// <param name="headerInfo">Header info instance of calendar.</param>
        internal void UpdateKeyboardFocusedDate(DateTimeOffset? date, CalendarHeaderInfo headerInfo)
        {
            if (date.HasValue)
            {
                this.KeyboardFocusedDate = date.Value;
                this.ActiveNavigator?.ScrollToView(date.Value);
                this.UpdateHeaderText(headerInfo);
            }
        }

        /// <summary>
        /// Method is invoked when the BlackoutDates collection changed.
        /// </summary>
        /// <param name="oldCollection">The collection before the property change.</param>
        /// <param name="newCollection">The collection after the property change.</param>
        internal void OnBlackoutDatesChanged(DateTimeOffsetCollection oldCollection, DateTimeOffsetCollection newCollection)
        {
            if (oldCollection != null)
            {
                oldCollection.CollectionChanged -= this.OnBlackOutItemCollectionChanged;
            }

            if (newCollection != null)
            {
                newCollection.CollectionChanged += this.OnBlackOutItemCollectionChanged;
                //// Validate initial calendar blackout dates.
                if (newCollection.Any())
                {
                    this.ActiveNavigator?.ValidateBlackOutDate();
                }
            }

            // Recomputes the blackout flag of every month item against the new collection,
            // clearing flags when the collection is null.
            this.UpdateBlackOutDates();
        }

        /// <summary>
        /// Method is invoked when the blackout dates are altered in the calendar.
        /// </summary>
        /// <param name="sender">The sender source of the collection changed event.</param>
        /// <param name="e">The collection changed argument for the collection changed event.</param>
        internal void OnBlackOutItemCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            this.ActiveNavigator?.ValidateBlackOutDate();
            // Blackout flags are refreshed for month items only in month mode. Other modes rely on
            // validation alone.
            if (Calendar?.DisplayMode == CalendarDisplayMode.Month)
            {
                UpdateBlackOutDates();
            }
        }

        /// <summary>
        /// Method is invoked when the calendar item is clicked.
        /// </summary>
        /// <param name="container">The calendar item that is clicked.</param>
        /// <param name="header">The calendar header elemnt of Calendar.</param>
        internal void OnCalendarItemClicked(CalendarItem container, Microsoft.UI.Xaml.Controls.Control header)
        {
            var model = container.DataContext as CalendarItemInfo;
            var minView = this.Calendar?.MinDisplayMode;

            // Return if the calendar is in lower extent
            if (((model?.ItemType == CalendarItemType.Decade) && (minView == CalendarDisplayMode.Century)) ||
                ((model?.ItemType == CalendarItemType.Year) && (minView == CalendarDisplayMode.Decade)) ||
                ((model?.ItemType == CalendarItemType.Month) && (minView == CalendarDisplayMode.Year)) ||
                (model is not null && model.ItemType == CalendarItemType.Day))
            {
                CalendarItemClicked(model);
                return;
            }

            // A click on a higher-level item opens the next view down, scrolled to that item's
            // date.
            switch (model?.ItemType)
            {
                case CalendarItemType.Decade:
                    this.NavigateTo(model.Date, CalendarDisplayMode.Decade, header);
                    break;
                case CalendarItemType.Year:
                    this.NavigateTo(model.Date, CalendarDisplayMode.Year, header);
                    break;
                case CalendarItemType.Month:
                    this.NavigateTo(model.Date, CalendarDisplayMode.Month, header);
                    break;
            }
        }

        /// <summary>
        /// Method is invoked to navigate to specified point of the calendar display view.
        /// </summary>
        /// <param name="scrollTo">Holds the date to scroll.</param>
        /// <param name="view">Holds the navigation view need to be set.</param>
        /// <param name="header">Holds the element of calendar.</param>
        internal void NavigateTo(DateTimeOffset? scrollTo, CalendarDisplayMode? view, Microsoft.UI.Xaml.Controls.Control header)
        {
            if (this.Calendar != null)
            {
                if (view != null)
                {
                    // Setting DisplayMode is expected to change ActiveNavigator before the scroll
                    // below runs, so the scroll uses the new view.
                    this.Calendar.DisplayMode = (CalendarDisplayMode)view;
                }

                if (scrollTo != null)
                {
                    this.ActiveNavigator?.ScrollToView(scrollTo.Value);
                }

                this.UpdateHeaderText(this.Calendar.HeaderInfo);
                AnimateHeaderDate(header);
                this.UpdateHeaderButtonsVisibility();
            }
        }

        /// <summary>
        /// Method is to update the header button visibility of calendar.
        /// </summary>
        internal void UpdateHeaderButtonsVisibility()
        {
            var headerInfo = this.Calendar?.HeaderInfo;
            // CanExecute is called only for its side effect of refreshing the header buttons'
            // state; the result is not used.
            headerInfo?.NavigateToParentView?.CanExecute(null);
            headerInfo?.ScrollNext?.CanExecute(null);
            headerInfo?.ScrollPrevious?.CanExecute(null);
        }

        /// <summary>
        /// Method is invoked when the SfCalendar SelectedDates collection changed.
        /// </summary>
        /// <param name="newItems">New items to added to the selected dates collection.</param>
        internal void OnSelectedDatesCollectionChanged(List<DateTimeOffset> newItems)
        {
            if (this.ActiveNavigator != null && this.Calendar != null)
            {
                var selectedList = this.Calendar.SelectedDates;
                var selectedDate = this.Calendar.SelectedDate;
                CalendarSelectionMode mode = this.Calendar.SelectionMode;
                if (selectedList != null && selectedList.Count > 0)
                {
                    // In single mode the first date of the list becomes SelectedDate, keeping the
                    // two properties in step.
                    if (mode == CalendarSelectionMode.Single)
                    {
                        this.Calendar.SelectedDate = selectedList[0];
                    }
                    else if (mode == CalendarSelectionMode.None)
                    {
                        // Changing SelectedDates while selection is None is an error.
                        throw new InvalidOperationException(this.selectedDatesException);
                    }
                    else if (newItems != null && this.ActiveNavigator.IsBlackOutDate(newItems))
                    {
                        throw new ArgumentOutOfRangeException(this.blackoutDateExceptionForSelectedDates);
                    }
                }
                else if (selectedDate != null)
                {
                    this.Calendar.SelectedDate = null;
                }
                else
                {
                    this.ActiveNavigator.UpdateInfo();
                }

                if (selectedList?.Count > 0 && mode == CalendarSelectionMode.Multiple)
                {
                    this.ActiveNavigator.UpdateInfo();
                }
            }
        }

        /// <summary>
        /// Method is invoked when the SfCalendar SelectedDates property changed.
        /// </summary>
        internal void OnSelectedDatesChanged()
        {
            if (this.ActiveNavigator != null && this.Calendar != null)
            {
                var selectedList = this.Calendar.SelectedDates;
                CalendarSelectionMode mode = this.Calendar.SelectionMode;
                if (selectedList != null && selectedList.Count > 0)
                {
                    if (mode == CalendarSelectionMode.Single)
                    {
                        this.Calendar.SelectedDate = selectedList[0];
                    }
                    else if (mode == CalendarSelectionMode.None)
                    {
                        throw new InvalidOperationException(this.selectedDatesException);
                    }
                    else
                    {
                        this.ActiveNavigator.ValidateBlackOutDate();
                    }
                }

                if (mode == CalendarSelectionMode.Multiple)
                {
                    this.ActiveNavigator.UpdateInfo();
                }
            }
        }
        /// <summary>
        /// Method is invoked when the SfCalendar SelectedDate property changed.
        /// </summary>
        /// <param name="newValue">The new value what set to the selected date property.</param>
        /// <param name="headerInfo">Header info instance of the calendar.</param>
        internal void OnSelectedDateChanged(DateTimeOffset? newValue, CalendarHeaderInfo headerInfo)
        {
            if (this.ActiveNavigator != null && this.Calendar != null)
            {
                var selectedList = this.Calendar.SelectedDates;
                var selectedDate = this.Calendar.SelectedDate;
                CalendarSelectionMode mode = this.Calendar.SelectionMode;

                if (selectedDate != null)
                {
                    if (mode == CalendarSelectionMode.Multiple)
                    {
                        if (selectedList == null)
                        {
                            // Multiple mode creates the collection on demand, so the selected date
                            // always has a list to go into.
                            this.Calendar.SelectedDates = selectedList = new DateTimeOffsetCollection();
                        }

                        // Adds the date only when it is not already present, so changes between
                        // the two properties cannot add duplicates.
                        if (!selectedList.Any(date => CalendarExtentions.IsEqualTo(date, selectedDate.Value)))
                        {
                            selectedList.Add(selectedDate.Value);
                        }
                    }
                    else if (mode == CalendarSelectionMode.None)
                    {
                        throw new InvalidOperationException(this.selectedDateException);
                    }
                    else
                    {
                        if ((selectedList != null) && (selectedList.Count > 0))
                        {
                            // Only the first entry is replaced, and only when the day differs, so
                            // a change in time alone does not rewrite the list.
                            if (selectedList[0].Date != selectedDate.Value.Date)
                            {
                                selectedList[0] = selectedDate.Value;
                            }
                        }

                        this.ActiveNavigator.ValidateBlackOutDate();
                    }
                }

                if (mode == CalendarSelectionMode.Single)
                {
                    this.ActiveNavigator.UpdateInfo();
                    // Scrolls to the new date only when one is set; clearing the selection leaves
                    // the view where it is.
                    if (newValue.HasValue && headerInfo != null)
                    {
                        this.ActiveNavigator.SetDisplayDate(newValue, headerInfo);
                    }
                }
            }
        }

        /// <summary>
        /// Method is to get the localized text for the specified item.
        /// </summary>
        /// <param name="date">Holds the date of the item.</param>
        /// <param name="type">Holds the type of the item.</param>
        /// <param name="custom">Holds the custom format to display.</param>
        /// <returns>Display text for the specified item.</returns>
        internal string GetLocalizedText(DateTimeOffset date, CalendarItemType? type, string custom = null)
        {
            DateTimeFormatter formatter = null;
            var format = string.Empty;
            if (type != null)
            {
                switch (type)
                {
                    case CalendarItemType.Day:
                        // Each formatter is built once and cached until ResetFormatter clears it.
                        formatter = this.dayFormater ?? this.GetDateTimeFormatter(type);
                        break;
                    case CalendarItemType.Week:
                        formatter = this.weekFormater ?? this.GetDateTimeFormatter(type);
                        break;
                    case CalendarItemType.WeekNumber:
                        // Week numbers come from the system calendar under the configured rule and
                        // first day, not from a formatter.
                        if (this.Calendar is null) return string.Empty;
                        return this.SysCalendar.GetWeekOfYear(date.Date, this.Calendar.WeekNumberRule, this.GetFirstDayOfWeek()).ToString(this.Calendar.WeekNumberFormat, CultureInfo.CurrentCulture);
                    case CalendarItemType.Month:
                        formatter = this.monthFormater ?? this.GetDateTimeFormatter(type);
                        break;
                    case CalendarItemType.Year:
                    case CalendarItemType.Decade:
                        formatter = this.yearFormater ?? this.GetDateTimeFormatter(type);
                        break;
                }
            }
            else
            {
                // The custom formatter is cached no matter which format string built it, so a
                // different custom string reuses the old formatter until it is reset.
                formatter = this.customFormater ?? this.GetDateTimeFormatter(null, custom);
            }

            try
            {
                // Dates outside the system calendar's supported range, or dates that fail to
                // format, show "X" instead of throwing.
                if (CalendarExtentions.IsLesserThan(date.Date, CalendarExtentions.GetMinSupportedDateTime(this.SysCalendar)) || CalendarExtentions.IsGreaterThan(date.Date, CalendarExtentions.GetMaxSupportedDateTime(this.SysCalendar)))
                {
                    format = "X";
                }
                else if (formatter != null)
                {
                    format = formatter.Format(date);
                }
            }
            catch (FormatException)
            {
                format = "X";
            }

            return format;
        }

        /// <summary>
        /// Method is to reset the date time formatter of calendar.
        /// </summary>
        /// <param name="type">Holds the calendar item type need to be reset.</param>
        /// <param name="resetAllFormatter">Holds Boolean property to indicate whether set all item as null or not.</param>
        internal void ResetFormatter(CalendarItemType? type = null, bool resetAllFormatter = false)
        {
            if (resetAllFormatter)
            {
                this.dayFormater = null;
                this.weekFormater = null;
                this.monthFormater = null;
                this.yearFormater = null;
                this.customFormater = null;
            }
            else
            {
                if (type != null)
                {
                    switch (type)
                    {
                        case CalendarItemType.Day:
                            this.dayFormater = null;
                            break;
                        case CalendarItemType.Week:
                            this.weekFormater = null;
                            break;
                        case CalendarItemType.Month:
                            this.monthFormater = null;
                            break;
                        case CalendarItemType.Year:
                        // Year and Decade match a case but leave yearFormater in place; only a
                        // full reset clears it.
                        case CalendarItemType.Decade:
                            break;
                    }
                }
                else
                {
                    this.customFormater = null;
                }
            }
        }

        /// <summary>
        /// Method is to invoke the animation for calendar header.
        /// </summary>
        /// <param name="header">Holds the header instance.</param>
        private static void AnimateHeaderDate(Microsoft.UI.Xaml.Controls.Control header)
        {
            if (header != null)
            {
                // Going to Normal first without transitions makes sure the ValueChanging
                // transition replays even if the header is already in that state.
                VisualStateManager.GoToState(header, "Normal", false);
                VisualStateManager.GoToState(header, "ValueChanging", true);
            }
        }

        /// <summary>
        /// Method is to update the calendar items collection.
        /// </summary>
        /// <param name="dates">The calendar items collection.</param>
        /// <param name="type">Represents the calendar item type.</param>
        /// <param name="rowCount">Represents the row count of the view.</param>
        /// <param name="columnCount">Represents the column count of the view.</param>
        /// <param name="showWeekNumbers">Represents the Boolean value to indicate week numbers are visible or not.</param>
        private static void UpdateCalendarItems(ObservableCollection<CalendarItemInfo> dates, CalendarItemType type, int rowCount, int columnCount, bool showWeekNumbers = false)
        {
            // The week-number column is counted as an extra column, so the day collection also
            // holds one week-number item per row.
            columnCount += showWeekNumbers ? 1 : 0;
            // One more row than the view's RowCount is allocated. Example: RowCount 6 and
            // ColumnCount 7 with week numbers shown give (6 + 1) * 8 = 56 items.
            var count = (rowCount + 1) * columnCount;
            // Trims from the end or appends at the end, so items already at the front keep their
            // index and any week-number items inserted at the front stay in place.
            if (dates.Count > count)
            {
                while (dates.Count != count)
                {
                    dates.RemoveAt(dates.Count - 1);
                }
            }
            else if (dates.Count < count)
            {
                while (dates.Count != count)
                {
                    dates.Add(new CalendarItemInfo() { ItemType = type });
                }
            }
        }

        /// <summary>
        /// Method is to update the calendar items collection.
        /// </summary>
        /// <param name="dates">The calendar year range items collection.</param>
        /// <param name="type">Represents the calendar item type.</param>
        /// <param name="rowCount">Represents the row count of the view.</param>
        /// <param name="columnCount">Represents the column count of the view.</param>
        private static void UpdateCalendarItems(ObservableCollection<CalendarYearRangeItemInfo> dates, CalendarItemType type, int rowCount, int columnCount)
        {
            // Same sizing as the day collection but with no week-number column. Example: RowCount
            // 3 and ColumnCount 4 give 16 items.
            var count = (rowCount + 1) * columnCount;
            if (dates.Count > count)
            {
                while (dates.Count != count)
                {
                    dates.RemoveAt(dates.Count - 1);
                }
            }
            else if (dates.Count < count)
            {
                while (dates.Count != count)
                {
                    dates.Add(new CalendarYearRangeItemInfo() { ItemType = type });
                }
            }
        }

        /// <summary>
        /// Method is to register for calendar item layout column and row count changes.
        /// </summary>
        private void RegisterRowColumnCountChanges()
        {
            var monthView = this.MonthNavigator?.GetView();
            if (monthView != null)
            {
                this.monthViewColumnCountToken = monthView.RegisterPropertyChangedCallback(CalendarItemsLayout.ColumnCountProperty, OnColumnRowCountChanged);
                this.monthViewRowCountToken = monthView.RegisterPropertyChangedCallback(CalendarItemsLayout.RowCountProperty, OnColumnRowCountChanged);
            }

            var yearView = this.YearNavigator?.GetView();
            if (yearView != null)
            {
                this.yearViewColumnCountToken = yearView.RegisterPropertyChangedCallback(CalendarItemsLayout.ColumnCountProperty, OnColumnRowCountChanged);
                this.yearViewRowCountToken = yearView.RegisterPropertyChangedCallback(CalendarItemsLayout.RowCountProperty, OnColumnRowCountChanged);
            }

            var decadeView = this.DecadeNavigator?.GetView();
            if (decadeView != null)
            {
                this.decadeViewColumnCountToken = decadeView.RegisterPropertyChangedCallback(CalendarItemsLayout.ColumnCountProperty, OnColumnRowCountChanged);
                this.decadeViewRowCountToken = decadeView.RegisterPropertyChangedCallback(CalendarItemsLayout.RowCountProperty, OnColumnRowCountChanged);
            }

            var centuryView = this.CenturyNavigator?.GetView();
            if (centuryView != null)
            {
                this.centuryViewColumnCountToken = centuryView.RegisterPropertyChangedCallback(CalendarItemsLayout.ColumnCountProperty, OnColumnRowCountChanged);
                this.centuryViewRowCountToken = centuryView.RegisterPropertyChangedCallback(CalendarItemsLayout.RowCountProperty, OnColumnRowCountChanged);
            }
        }

        /// <summary>
        /// Method is to un-register the calendar item layout column and row count changes.
        /// </summary>
        private void UnRegisterRowColumnCountChanges()
        {
            var monthView = this.MonthNavigator?.GetView();
            if (monthView != null)
            {
                monthView.UnregisterPropertyChangedCallback(CalendarItemsLayout.ColumnCountProperty, this.monthViewColumnCountToken);
                monthView.UnregisterPropertyChangedCallback(CalendarItemsLayout.RowCountProperty, this.monthViewRowCountToken);
            }

            var yearView = this.YearNavigator?.GetView();
            if (yearView != null)
            {
                yearView.UnregisterPropertyChangedCallback(CalendarItemsLayout.ColumnCountProperty, this.yearViewColumnCountToken);
                yearView.UnregisterPropertyChangedCallback(CalendarItemsLayout.RowCountProperty, this.yearViewRowCountToken);
            }

            var decadeView = this.DecadeNavigator?.GetView();
            if (decadeView != null)
            {
                decadeView.UnregisterPropertyChangedCallback(CalendarItemsLayout.ColumnCountProperty, this.decadeViewColumnCountToken);
                decadeView.UnregisterPropertyChangedCallback(CalendarItemsLayout.RowCountProperty, this.decadeViewRowCountToken);
            }

            var centuryView = this.CenturyNavigator?.GetView();
            if (centuryView != null)
            {
                centuryView.UnregisterPropertyChangedCallback(CalendarItemsLayout.ColumnCountProperty, this.centuryViewColumnCountToken);
                centuryView.UnregisterPropertyChangedCallback(CalendarItemsLayout.RowCountProperty, this.centuryViewRowCountToken);
            }
        }

        #region Click Methods

        /// <summary>
        /// Method is invoked when the calendar item is clicked.
        /// </summary>
        /// <param name="model">The calendar item model which is clicked.</param>
        private void CalendarItemClicked(CalendarItemInfo model)
        {
            if (this.Calendar != null)
            {
                CalendarSelectionMode mode = this.Calendar.SelectionMode;
                if (mode == CalendarSelectionMode.None)
                {
                    this.CalendarItemClicked();
                }
                else if (mode == CalendarSelectionMode.Single)
                {
                    this.CalendarItemClicked(model, this.Calendar.SelectedDate);
                }
                else if (mode == CalendarSelectionMode.Multiple)
                {
                    this.CalendarItemClicked(model, this.Calendar.SelectedDates);
                }
                else if (mode == CalendarSelectionMode.Range)
                {
                    this.CalendarItemClicked(model, this.Calendar.SelectedRange);
                }
            }
        }

        /// <summary>
        /// Method is invoked when the calendar item is clicked when the selection is none.
        /// </summary>
        private void CalendarItemClicked()
        {
            if (this.Calendar?.SelectedDate != null)
            {
                throw new InvalidOperationException(this.selectedDateNullException);
            }

            if (this.Calendar?.SelectedDates?.Count > 0)
            {
                throw new InvalidOperationException(this.selectedDatesEmptyException);
            }
        }

        /// <summary>
        /// Method is invoked when the calendar item is clicked when the selection mode is single.
        /// </summary>
        /// <param name="model">The calendar item model which is clicked.</param>
        /// <param name="selectedDate">The selection date of the Calendar.</param>
        private void CalendarItemClicked(CalendarItemInfo model, DateTimeOffset? selectedDate)
        {
            // Finds the item for the current SelectedDate once, when none is tracked yet, so its
            // highlight can be removed.
            if (this.MonthNavigator?.Dates != null && this.currentlySelectedItem is null && selectedDate.HasValue)
            {
                foreach (var item in this.MonthNavigator.Dates)
                {
                    if (CalendarExtentions.IsEqualTo(item.Date, selectedDate.Value))
                    {
                        this.currentlySelectedItem = item;
                    }
                }
            }

            // DateInfo is replaced with the result of Remove, so Remove returns the new value
            // rather than changing the item in place.
            if (this.currentlySelectedItem != null && this.currentlySelectedItem.DateInfo.Contains(CalendarDateInfo.Selected))
            {
                this.currentlySelectedItem.DateInfo = this.currentlySelectedItem.DateInfo.Remove(CalendarDateInfo.Selected);
            }

            // Clicking the date that is already selected clears the selection, a toggle.
            if (model != null && selectedDate != null && CalendarExtentions.IsEqualTo(model.Date, selectedDate.Value))
            {
                selectedDate = null;
                this.currentlySelectedItem = null;
                // The result of Remove is discarded here, unlike the other calls to it.
                model.DateInfo.Remove(CalendarDateInfo.Selected);
            }
            else if (model != null)
            {
                model.DateInfo = model.DateInfo.Add(CalendarDateInfo.Selected);
                selectedDate = model.Date;
                this.currentlySelectedItem = model;
            }

            if (this.Calendar != null)
            {
                this.Calendar.SelectedDate = selectedDate;
            }
        }

        /// <summary>
        /// Method is invoked when the calendar item is clicked when the selection is multiple.
        /// </summary>
        /// <param name="model">The calendar item model which is clicked.</param>
        /// <param name="selectedDates">The selected dates collection of the Calendar.</param>
        private void CalendarItemClicked(CalendarItemInfo model, DateTimeOffsetCollection selectedDates)
        {
            // Clicking toggles the date: a selected date is removed from the list and any other
            // date is added.
            if (model.DateInfo.Contains(CalendarDateInfo.Selected))
            {
                model.DateInfo = model.DateInfo.Remove(CalendarDateInfo.Selected);
                this.RemoveSelectedDates(model);
            }
            else
            {
                model.DateInfo = model.DateInfo.Add(CalendarDateInfo.Selected);
                selectedDates?.Add(model.Date);
            }
        }

        /// <summary>
        /// Method is invoked when the calendar item is clicked when the selection is range.
        /// </summary>
        /// <param name="model">The calendar item model which is clicked.</param>
        /// <param name="selectedRange">The selected range of the Calendar.</param>
        private void CalendarItemClicked(CalendarItemInfo model, DateTimeOffsetRange selectedRange)
        {
            // Clicking inside the current range, end dates included, clears the range.
            if (selectedRange != null && CalendarExtentions.IsInRange(model.Date, selectedRange, true))
            {
                this.Calendar.SelectedRange = null;
                return;
            }
            else if (selectedRange == null || CalendarExtentions.HasRange(selectedRange))
            {
                selectedRange = new DateTimeOffsetRange(model.Date, default);
            }
            else
            {
                if (model.DateInfo.Contains(CalendarDateInfo.Selected))
                {
                    model.DateInfo = model.DateInfo.Remove(CalendarDateInfo.Selected);
                }

                // Clicking on or after the start completes the range up to the end of the clicked
                // period. Clicking earlier makes the clicked date the start and extends the end to
                // the end of the old start's period.
                if (CalendarExtentions.IsGreaterThanOrEqualTo(model.Date, selectedRange.StartDate.Value))
                {
                    // This also moves the clicked item's own date to the end of its period.
                    var firstDate = model.Date = this.GetLastDateOfCurrentView(model.Date);
                    selectedRange = new DateTimeOffsetRange(selectedRange.StartDate, firstDate);
                }
                else
                {
                    var lastDate = this.GetLastDateOfCurrentView(selectedRange.StartDate.Value);
                    selectedRange = new DateTimeOffsetRange(model.Date, lastDate);
                }
            }

            this.currentlySelectedItem = model;
            this.Calendar.SelectedRange = selectedRange;
        }
        #endregion

        /// <summary>
        /// Method is to get the date time formatter based on the specifeid type.
        /// </summary>
        /// <param name="type">Holds the calendar item type.</param>
        /// <param name="custom">Holds the custom format.</param>
        /// <returns>The date time formatter.</returns>
        private DateTimeFormatter GetDateTimeFormatter(CalendarItemType? type, string custom = null)
        {
            if (this.Calendar != null)
            {
                // The region used for every formatter is the device's current geographic region.
                var dclareCountry = new GeographicRegion().CodeTwoLetter;
                if (type != null)
                {
                    switch (type)
                    {
                        case CalendarItemType.Day:
                            return this.dayFormater = new DateTimeFormatter(this.Calendar.DayFormat, new[] { this.Calendar.Language }, dclareCountry, this.Calendar.CalendarIdentifier, ClockIdentifiers.TwelveHour);
                        case CalendarItemType.Week:
                            return this.weekFormater = new DateTimeFormatter(this.Calendar.DayOfWeekFormat, new[] { this.Calendar.Language }, dclareCountry, this.Calendar.CalendarIdentifier, ClockIdentifiers.TwelveHour);
                        case CalendarItemType.Month:
                            return this.monthFormater = new DateTimeFormatter(this.Calendar.MonthFormat, new[] { this.Calendar.Language }, dclareCountry, this.Calendar.CalendarIdentifier, ClockIdentifiers.TwelveHour);
                        case CalendarItemType.Year:
                        case CalendarItemType.Decade:
                            // Year and decade items share a full-year formatter, so a decade item
                            // shows the year of its date.
                            return this.yearFormater = new DateTimeFormatter("{year.full}", new[] { this.Calendar.Language }, dclareCountry, this.Calendar.CalendarIdentifier, ClockIdentifiers.TwelveHour);
                    }
                }
                else
                {
                    return this.customFormater = new DateTimeFormatter(custom, new[] { this.Calendar.Language }, dclareCountry, this.Calendar.CalendarIdentifier, ClockIdentifiers.TwelveHour);
                }
            }

            return null;
        }

        /// <summary>
        /// Method is to update the week numbers collection in month view.
        /// </summary>
        /// <param name="newValue">New row count of the view.</param>
        /// <param name="oldValue">Old row count of the view.</param>
        private void UpdateWeekNumbersCollection(int newValue, int oldValue)
        {
            if (this.Calendar != null && this.Calendar.ShowWeekNumbers)
            {
                // Only the difference in row count is added or removed at the front. Example:
                // going from 4 to 6 rows inserts 2 week-number items, and going from 6 to 4
                // removes 2.
                var value = newValue - oldValue;
                if (value > 0)
                {
                    for (; value != 0; value--)
                    {
                        var model = new CalendarItemInfo();
                        model.ItemType = CalendarItemType.WeekNumber;
                        this.MonthNavigator?.Dates?.Insert(0, model);
                    }
                }
                else if (value < 0)
                {
                    for (; value != 0; value++)
                    {
                        this.MonthNavigator?.Dates?.RemoveAt(0);
                    }
                }
                this.UpdateWeekNumbers();
            }
        }

        /// <summary>
        /// Method is to remove the specifeid dates from the selected dates collection.
        /// </summary>
        /// <param name="model">The calendar item model which is clicked.</param>
        private void RemoveSelectedDates(CalendarItemInfo model)
        {
            var selectedDates = this.Calendar?.SelectedDates;

            // In month mode the exact date is removed. In the parent views every selected date
            // that the navigator's Compare matches to the item is removed.
            if (this.Calendar?.DisplayMode == CalendarDisplayMode.Month)
            {
                selectedDates?.Remove(model.Date);
                return;
            }

            for (int i = 0; i < selectedDates?.Count; i++)
            {
                var date = selectedDates[i];
                if (this.ActiveNavigator != null && this.ActiveNavigator.Compare(model, date))
                {
                    selectedDates.Remove(date);
                    // Steps the index back after a removal so the item that slides into this slot
                    // is not skipped.
                    i--;
                }
            }
        }

        /// <summary>
        /// Method is to get the calendar last date of the current view.
        /// </summary>
        /// <param name="date">The starting datetime of the view.</param>
        /// <returns>Last displayed date instance of the calendar.</returns>
        private DateTimeOffset GetLastDateOfCurrentView(DateTimeOffset date)
        {
            // Month mode keeps the date as it is, because a day item is already its own end.
            switch (this.Calendar?.DisplayMode)
            {
                case CalendarDisplayMode.Year:
                    date = this.GetLastDateOfMonth(date);
                    break;
                case CalendarDisplayMode.Decade:
                    date = this.GetLastDateOfYear(date);
                    break;
                case CalendarDisplayMode.Century:
                    date = this.GetLastDateOfDecade(date);
                    break;
            }

            return date;
        }

        /// <summary>
        /// Method is to get the last day of the month from the specifeid date.
        /// </summary>
        /// <param name="date">The starting datetime of the view.</param>
        /// <returns>Last displayed date instance of month view.</returns>
        private DateTimeOffset GetLastDateOfMonth(DateTimeOffset date)
        {
            if (this.ActiveNavigator != null)
            {
                var days = this.SysCalendar.GetDayOfMonth(date.Date);
                var currentMonth = this.SysCalendar.GetMonth(date.Date);
                var currentYear = this.SysCalendar.GetYear(date.Date);

                // Counts the days left in the month. Example: the 10th of a 31-day month gives 21,
                // which lands on the 31st.
                days = this.SysCalendar.GetDaysInMonth(currentYear, currentMonth) - days;
                date = this.ActiveNavigator.AddDays(date, days, out var count, false, true);
            }

            return date;
        }

        /// <summary>
        /// Method is to get the last day of the year from the specifeid date.
        /// </summary>
        /// <param name="date">The starting datetime of the view.</param>
        /// <returns>Last displayed date instance of year view.</returns>
        private DateTimeOffset GetLastDateOfYear(DateTimeOffset date)
        {
            if (this.ActiveNavigator != null)
            {
                var month = this.SysCalendar.GetMonth(date.Date);
                // Counts the months after the current one, assuming twelve months a year. Example:
                // month 3 gives 9, which lands on month 12.
                var months = 12 - month;
                date = this.ActiveNavigator.AddMonths(date, months, out var count, false, true);
                date = this.GetLastDateOfMonth(date);
            }

            return date;
        }

        /// <summary>
        /// Method is to get the last day of the decade from the specifeid date.
        /// </summary>
        /// <param name="date">The starting datetime of the view.</param>
        /// <returns>Last displayed date instance of decade view.</returns>
        private DateTimeOffset GetLastDateOfDecade(DateTimeOffset date)
        {
            if (this.ActiveNavigator != null)
            {
                var year = this.SysCalendar.GetYear(date.Date);
                // Rounds the year down to its decade and counts the years left in it. Example:
                // year 2023 gives (2023 / 10) * 10 + 9 - 2023 = 6, which lands on 2029.
                var years = ((year / 10) * 10) + 9 - year;
                date = this.ActiveNavigator.AddYears(date, years, out var count, false, true);
                date = this.GetLastDateOfYear(date);
            }

            return date;
        }

        /// <summary>
        /// Method is to update the blackout state of the month view items.
        /// </summary>
        private void UpdateBlackOutDates()
        {
            var items = this.MonthNavigator?.Dates;
            var blackoutDates = this.Calendar?.BlackoutDates;
            if (items != null)
            {
                foreach (var info in items)
                {
                    // A month item is flagged only when its date matches one in the blackout
                    // collection; a null collection clears every flag.
                    var isBlocked = blackoutDates != null && blackoutDates.Any(date => CalendarExtentions.IsEqualTo(date, info.Date));
                    info.IsBlackout = isBlocked;
                }
            }
        }
    }
}
