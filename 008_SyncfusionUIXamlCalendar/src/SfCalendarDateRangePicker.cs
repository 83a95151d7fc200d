/*
 * Provides a drop-down control for picking a date range. A read-only text box shows the formatted
 * range, and an attached DateRangeFlyout hosts a DateRangeFlyoutPresenter with a calendar and
 * optional presets. The text box is located when the template's ContentPresenter loads; at that
 * point the focus and flyout handlers are wired up and the DateTimeHandler receives its formatting
 * settings. Each time the flyout opens, the presenter is captured, given the date bounds and count
 * limits, and has its range and item events forwarded; when it loads, its calendar receives the
 * picker's display settings and visual states. SelectedRange is the shared state: the presenter's
 * changes flow into it, and its change callback raises SelectedDateRangeChanged, pushes the value
 * back to the presenter, updates the text and automation, and enforces the day-count limits.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation.Peers;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Input;
using Syncfusion.Core.WinUI;
using Syncfusion.Licensing;
using Syncfusion.UI.Xaml.Automation.Peers;
using Syncfusion.UI.Xaml.Core;
using Syncfusion.UI.Xaml.Editors;
using Windows.Globalization;

namespace Syncfusion.UI.Xaml.Calendar
{
    /// <summary>
    /// Represents a control where an user can select a date range.
    /// </summary>
    [TemplatePart(Name = HeaderPresenter, Type = typeof(ContentPresenter))]
    [TemplatePart(Name = DescriptionPresenter, Type = typeof(ContentPresenter))]
    public class SfCalendarDateRangePicker : SfDropDownBase
    {
        /// <summary>
        /// Template part name used in OnApplyTemplate to find the header ContentPresenter; it must
        /// match the name in the control template, or headerPresenter stays null.
        /// </summary>
        private const string HeaderPresenter = "HeaderContentPresenter";
        /// <summary>
        /// Template part name for the description presenter; OnApplyTemplate looks it up but does
        /// not keep the result.
        /// </summary>
        private const string DescriptionPresenter = "DescriptionPresenter";

        /// <summary>
        /// Set in OnApplyTemplate and passed, together with Header and HeaderTemplate, to
        /// DateTimePickerBase.UpdateHeaderPresenterState whenever the header changes.
        /// </summary>
        private ContentPresenter? headerPresenter;
        /// <summary>
        /// The DropDownFlyout attached in AttachFlyout and read back in OnApplyTemplate; HookEvents
        /// subscribes to its Opening and Closed events.
        /// </summary>
        private DropDownFlyout? flyout;
        /// <summary>
        /// Captured from the flyout's child on every Opening and kept after Closed, so the pointer
        /// and focus handlers can test IsLoaded to tell whether the drop-down is showing. It is
        /// null until the flyout first opens, so every property-change callback checks it before
        /// use.
        /// </summary>
        private DateRangeFlyoutPresenter? flyoutPresenter;
        /// <summary>
        /// The TextBox inside the template that shows the formatted range. It is found when the
        /// ContentPresenter loads and made read-only, so its text changes only through
        /// UpdateDisplayValue or by being cleared.
        /// </summary>
        private TextBox? maskTextBox;
        /// <summary>
        /// Receives the formatting settings copied in UpdateValues and parses the range's dates in
        /// UpdateDisplayValue. Dispose sets it to null, and the uses outside UpdateValues go
        /// through null-conditional access.
        /// </summary>
        private DateTimeHandler? dateTimeHandlerValue;
        /// <summary>
        /// Message of the InvalidOperationException thrown from OnSelectedRangeChanged when a new
        /// range's day span falls outside MinDatesCountInRange and MaxDatesCountInRange.
        /// </summary>
        private string minMaxDayCountException = "Date Range should be within MinDatesCountInRange and MaxDatesCountInRange";

        /// <summary>
        /// Initializes a new instance of the <see cref="SfCalendarDateRangePicker"/> class.
        /// </summary>
        public SfCalendarDateRangePicker()
        {
            // Selects the default style keyed by this type, which supplies the template whose
            // parts OnApplyTemplate reads.
            this.DefaultStyleKey = typeof(SfCalendarDateRangePicker);
            // Created before any template exists, so UpdateValues and UpdateDisplayValue can use
            // it as soon as the text box is found.
            this.dateTimeHandlerValue = new DateTimeHandler();
            // The flyout is attached here, before OnApplyTemplate runs, because OnApplyTemplate
            // reads it back with FlyoutBase.GetAttachedFlyout.
            this.AttachFlyout();
            // Loaded validates the license and runs InitializeValues again; Unloaded removes the
            // event subscriptions.
            this.Loaded += this.OnLoaded;
            this.Unloaded += this.OnUnloaded;
        }

        #region change events

        /// <summary>
        /// Occurs when the item is prepared by the Calendar.
        /// </summary>
        public event EventHandler<CalendarItemPreparedEventArgs>? ItemPrepared;

        /// <summary>
        /// Occurs whenever a new selected range is set for the <see cref="SfCalendarDateRangePicker"/>.
        /// </summary>
        public event EventHandler<SelectedDateRangeChangedEventArgs>? SelectedDateRangeChanged;

        #endregion change events

        #region dependency properties

        /// <summary>
        /// Identifies the <see cref="SelectedRange"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SelectedRangeProperty = DependencyProperty.Register(nameof(SelectedRange), typeof(DateTimeOffsetRange), typeof(SfCalendarDateRangePicker), new PropertyMetadata(null, OnSelectedRangeChanged));

        /// <summary>
        /// Identifies the <see cref="MinDatesCountInRange"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MinDatesCountInRangeProperty = DependencyProperty.Register(nameof(MinDatesCountInRange), typeof(ulong), typeof(SfCalendarDateRangePicker), new PropertyMetadata((ulong)0, OnMinDateCountChanged));

        /// <summary>
        /// Identifies the <see cref="MaxDatesCountInRange"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MaxDatesCountInRangeProperty = DependencyProperty.Register(nameof(MaxDatesCountInRange), typeof(object), typeof(SfCalendarDateRangePicker), new PropertyMetadata(null, OnMaxDateCountChanged));

        /// <summary>
        /// Identifies the <see cref=" ShowCalendar"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ShowCalendarProperty = DependencyProperty.Register(nameof(ShowCalendar), typeof(bool), typeof(SfCalendarDateRangePicker), new PropertyMetadata(true, OnShowCalendarChanged));

        /// <summary>
        /// Identifies the <see cref="Preset"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty PresetProperty = DependencyProperty.Register(nameof(Preset), typeof(object), typeof(SfCalendarDateRangePicker), new PropertyMetadata(null, OnPresetChanged));

        /// <summary>
        /// Identifies the <see cref="PresetTemplate"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty PresetTemplateProperty = DependencyProperty.Register(nameof(PresetTemplate), typeof(DataTemplate), typeof(SfCalendarDateRangePicker), new PropertyMetadata(null));

        /// <summary>
        /// Identifies the <see cref="PresetPosition"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty PresetPositionProperty = DependencyProperty.Register(nameof(PresetPosition), typeof(PresetPosition), typeof(SfCalendarDateRangePicker), new PropertyMetadata(PresetPosition.End, OnPresetPositionChanged));

        /// <summary>
        /// Identifies the <see cref="MinDate"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MinDateProperty = DependencyProperty.Register(nameof(MinDate), typeof(DateTimeOffset), typeof(SfCalendarDateRangePicker), new PropertyMetadata(new DateTimeOffset(1920, 1, 1, 0, 0, 0, TimeSpan.Zero)));

        /// <summary>
        /// Identifies the <see cref="MaxDate"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MaxDateProperty = DependencyProperty.Register(nameof(MaxDate), typeof(DateTimeOffset), typeof(SfCalendarDateRangePicker), new PropertyMetadata(new DateTimeOffset(2120, 12, 31, 23, 59, 59, TimeSpan.Zero)));

        /// <summary>
        /// Identifies the <see cref="CalendarIdentifier"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty CalendarIdentifierProperty = DependencyProperty.Register(nameof(CalendarIdentifier), typeof(string), typeof(SfCalendarDateRangePicker), new PropertyMetadata("GregorianCalendar"));

        /// <summary>
        /// Identifies the <see cref="MaxDisplayMode"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MaxDisplayModeProperty = DependencyProperty.Register(nameof(MaxDisplayMode), typeof(CalendarDisplayMode), typeof(SfCalendarDateRangePicker), new PropertyMetadata(CalendarDisplayMode.Century));

        /// <summary>
        /// Identifies the <see cref="MinDisplayMode"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MinDisplayModeProperty = DependencyProperty.Register(nameof(MinDisplayMode), typeof(CalendarDisplayMode), typeof(SfCalendarDateRangePicker), new PropertyMetadata(CalendarDisplayMode.Month));

        /// <summary>
        /// Identifies the <see cref="FirstDayOfWeek"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty FirstDayOfWeekProperty = DependencyProperty.Register(nameof(FirstDayOfWeek), typeof(FirstDayOfWeek), typeof(SfCalendarDateRangePicker), new PropertyMetadata(FirstDayOfWeek.Auto));

        /// <summary>
        /// Identifies the <see cref="MonthHeaderFormat"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MonthHeaderFormatProperty = DependencyProperty.Register(nameof(MonthHeaderFormat), typeof(string), typeof(SfCalendarDateRangePicker), new PropertyMetadata("month year"));

        /// <summary>
        /// Identifies the <see cref="DayOfWeekFormat"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DayOfWeekFormatProperty = DependencyProperty.Register(nameof(DayOfWeekFormat), typeof(string), typeof(SfCalendarDateRangePicker), new PropertyMetadata("{dayofweek.abbreviated(2)}"));

        /// <summary>
        /// Identifies the <see cref="MonthFormat"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MonthFormatProperty = DependencyProperty.Register(nameof(MonthFormat), typeof(string), typeof(SfCalendarDateRangePicker), new PropertyMetadata("{month.abbreviated}"));

        /// <summary>
        /// Identifies the <see cref="DayFormat"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DayFormatProperty = DependencyProperty.Register(nameof(DayFormat), typeof(string), typeof(SfCalendarDateRangePicker), new PropertyMetadata("{day.integer}"));

        /// <summary>
        /// Identifies the <see cref="BlackoutDates"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty BlackoutDatesProperty = DependencyProperty.Register(nameof(BlackoutDates), typeof(DateTimeOffsetCollection), typeof(SfCalendarDateRangePicker), new PropertyMetadata(null));

        /// <summary>
        /// Identifies the <see cref="DisplayDateFormat"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DisplayDateFormatProperty = DependencyProperty.Register(nameof(DisplayDateFormat), typeof(string), typeof(SfCalendarDateRangePicker), new PropertyMetadata("{0:d} - {1:d}", OnFormatStringChanged));

        /// <summary>
        /// Identifies the <see cref="PlaceholderText"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty PlaceholderTextProperty = DependencyProperty.Register(nameof(PlaceholderText), typeof(string), typeof(SfCalendarDateRangePicker), new PropertyMetadata("Select a date range", OnPlaceHolderTextChanged));

        /// <summary>
        /// Identifies the <see cref="ShowWeekNumbers"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ShowWeekNumbersProperty = DependencyProperty.Register(nameof(ShowWeekNumbers), typeof(bool), typeof(SfCalendarDateRangePicker), new PropertyMetadata(false));

        /// <summary>
        /// Identifies the <see cref="WeekNumberRule"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty WeekNumberRuleProperty = DependencyProperty.Register(nameof(WeekNumberRule), typeof(CalendarWeekRule), typeof(SfCalendarDateRangePicker), new PropertyMetadata(CalendarWeekRule.FirstDay));

        /// <summary>
        /// Identifies the <see cref="WeekNumberFormat"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty WeekNumberFormatProperty = DependencyProperty.Register(nameof(WeekNumberFormat), typeof(string), typeof(SfCalendarDateRangePicker), new PropertyMetadata("#"));

        /// <summary>
        /// Identifies the <see cref="Header"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty HeaderProperty = DependencyProperty.Register(nameof(Header), typeof(object), typeof(SfCalendarDateRangePicker), new PropertyMetadata(null, OnHeaderChanged));

        /// <summary>
        /// Identifies the <see cref="HeaderTemplate"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty HeaderTemplateProperty = DependencyProperty.Register(nameof(HeaderTemplate), typeof(DataTemplate), typeof(SfCalendarDateRangePicker), new PropertyMetadata(null));

        /// <summary>
        /// Identifies the <see cref="Description"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DescriptionProperty = DependencyProperty.Register(nameof(Description), typeof(object), typeof(SfCalendarDateRangePicker), new PropertyMetadata(null));

        #endregion dependency properties

        #region public properties

        /// <summary>
        /// Gets or sets a start date and end date of the selected calendar date range.
        /// </summary>
        public DateTimeOffsetRange? SelectedRange
        {
            get => (DateTimeOffsetRange?)GetValue(SelectedRangeProperty);
            set => SetValue(SelectedRangeProperty, value);
        }

        /// <summary>
        /// Gets or sets the minimum number of dates that can be selected by the user.
        /// </summary>
        public ulong MinDatesCountInRange
        {
            get => (ulong)GetValue(MinDatesCountInRangeProperty);
            set => SetValue(MinDatesCountInRangeProperty, value);
        }

        /// <summary>
        /// Gets or sets the maximum number of dates that can be selected by the user.
        /// </summary>
        public ulong? MaxDatesCountInRange
        {
            // The dependency property is registered as object with a null default, so this cast
            // yields null when no maximum is set. A null maximum skips the max-count checks in
            // OnMaxDateCountChanged and the whole count validation in OnSelectedRangeChanged.
            get => (ulong?)GetValue(MaxDatesCountInRangeProperty);
            set => SetValue(MaxDatesCountInRangeProperty, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether to show calendar in flyout.
        /// </summary>
        public bool ShowCalendar
        {
            get => (bool)GetValue(ShowCalendarProperty);
            set => SetValue(ShowCalendarProperty, value);
        }

        /// <summary>
        /// Gets or sets the preset value which is shown along with the calendar. Use this property to set custom presets.
        /// </summary>
        public object? Preset
        {
            get => GetValue(PresetProperty);
            set => SetValue(PresetProperty, value);
        }

        /// <summary>
        /// Gets or sets the preset template which is shown along with the calendar.
        /// </summary>
        public DataTemplate? PresetTemplate
        {
            get => (DataTemplate?)GetValue(PresetTemplateProperty);
            set => SetValue(PresetTemplateProperty, value);
        }

        /// <summary>
        /// Gets or sets the position of the preset.
        /// </summary>
        public PresetPosition PresetPosition
        {
            get => (PresetPosition)GetValue(PresetPositionProperty);
            set => SetValue(PresetPositionProperty, value);
        }

        /// <summary>
        /// Gets or sets the first day of the week for calendar.
        /// </summary>
        public FirstDayOfWeek FirstDayOfWeek
        {
            get => (FirstDayOfWeek)GetValue(FirstDayOfWeekProperty);
            set => SetValue(FirstDayOfWeekProperty, value);
        }

        /// <summary>
        /// Gets or sets the minimum display mode of the calendar.
        /// </summary>
        public CalendarDisplayMode MinDisplayMode
        {
            get => (CalendarDisplayMode)GetValue(MinDisplayModeProperty);
            set => SetValue(MinDisplayModeProperty, value);
        }

        /// <summary>
        /// Gets or sets the maximum display mode of the calendar.
        /// </summary>
        public CalendarDisplayMode MaxDisplayMode
        {
            get => (CalendarDisplayMode)GetValue(MaxDisplayModeProperty);
            set => SetValue(MaxDisplayModeProperty, value);
        }

        /// <summary>
        /// Gets or sets the calendar identifier (CalendarIdentifiers) used in the DateTimeFormatter to format and display dates.
        /// </summary>
        public string? CalendarIdentifier
        {
            get => (string?)GetValue(CalendarIdentifierProperty);
            set => SetValue(CalendarIdentifierProperty, value);
        }

        /// <summary>
        /// Gets or sets the minimum selectable date that can be selected on the calendar.
        /// </summary>
        public DateTimeOffset MinDate
        {
            get => (DateTimeOffset)GetValue(MinDateProperty);
            set => SetValue(MinDateProperty, value);
        }

        /// <summary>
        /// Gets or sets the maximum selectable date that can be selected on the calendar.
        /// </summary>
        public DateTimeOffset MaxDate
        {
            get => (DateTimeOffset)GetValue(MaxDateProperty);
            set => SetValue(MaxDateProperty, value);
        }

        /// <summary>
        /// Gets or sets the display format for every day that is being shown on the calendar.
        /// </summary>
        public string DayFormat
        {
            get => (string)GetValue(DayFormatProperty);
            set => SetValue(DayFormatProperty, value);
        }

        /// <summary>
        /// Gets or sets the display format for every month that is being shown on the calendar.
        /// </summary>
        public string MonthFormat
        {
            get => (string)GetValue(MonthFormatProperty);
            set => SetValue(MonthFormatProperty, value);
        }

        /// <summary>
        /// Gets or sets the display format for every day of week that is being shown on the calendar.
        /// </summary>
        public string DayOfWeekFormat
        {
            get => (string)GetValue(DayOfWeekFormatProperty);
            set => SetValue(DayOfWeekFormatProperty, value);
        }

        /// <summary>
        /// Gets or sets the header format for month.
        /// </summary>
        public string MonthHeaderFormat
        {
            get => (string)GetValue(MonthHeaderFormatProperty);
            set => SetValue(MonthHeaderFormatProperty, value);
        }

        /// <summary>
        /// Gets or sets a collection of dates that cannot be selected.
        /// </summary>
        public DateTimeOffsetCollection? BlackoutDates
        {
            get => (DateTimeOffsetCollection?)GetValue(BlackoutDatesProperty);
            set => SetValue(BlackoutDatesProperty, value);
        }

        /// <summary>
        /// Gets or sets the display date format of the calendar date range picker.
        /// </summary>
        public string DisplayDateFormat
        {
            get => (string)GetValue(DisplayDateFormatProperty);
            set => SetValue(DisplayDateFormatProperty, value);
        }

        /// <summary>
        /// Gets or sets the text to display when nothing is selected.
        /// </summary>
        public string PlaceholderText
        {
            get => (string)GetValue(PlaceholderTextProperty);
            set => SetValue(PlaceholderTextProperty, value);
        }

        /// <summary>
        /// Gets or sets the value indicating whether the week number has to display on calendar.
        /// </summary>
        public bool ShowWeekNumbers
        {
            get => (bool)GetValue(ShowWeekNumbersProperty);
            set => SetValue(ShowWeekNumbersProperty, value);
        }

        /// <summary>
        /// Gets or sets a set of rules that determine the first calendar week of a year.
        /// </summary>
        public CalendarWeekRule WeekNumberRule
        {
            get => (CalendarWeekRule)GetValue(WeekNumberRuleProperty);
            set => SetValue(WeekNumberRuleProperty, value);
        }

        /// <summary>
        /// Gets or sets a custom format for the week number.
        /// </summary>
        public string WeekNumberFormat
        {
            get => (string)GetValue(WeekNumberFormatProperty);
            set => SetValue(WeekNumberFormatProperty, value);
        }

        /// <summary>
        /// Gets or sets the content for the header.
        /// </summary>
        [DisallowNull]
        public object? Header
        {
            get => GetValue(HeaderProperty);
            set => SetValue(HeaderProperty, value);
        }

        /// <summary>
        /// Gets or sets the data template used to display the content of the header.
        /// </summary>
        [DisallowNull]
        public DataTemplate? HeaderTemplate
        {
            get => (DataTemplate?)GetValue(HeaderTemplateProperty);
            set => SetValue(HeaderTemplateProperty, value);
        }

        /// <summary>
        /// Gets or sets the content for the description of the SfCalendarDateRangePicker.
        /// </summary>
        [DisallowNull]
        public object? Description
        {
            get => GetValue(DescriptionProperty);
            set => SetValue(DescriptionProperty, value);
        }

        #endregion public properties

        /// <inheritdoc/>
        protected override void OnApplyTemplate()
        {
            // The flyout reference is taken before the ContentPresenter handler is attached, so
            // HookEvents, which runs from that handler, can subscribe to the flyout's events.
            this.flyout = FlyoutBase.GetAttachedFlyout(this) as DropDownFlyout;
            // InitializeValues also runs from OnLoaded. It removes the handler before adding it,
            // so the two calls together leave a single subscription.
            this.InitializeValues();
            this.headerPresenter = this.GetTemplateChild(HeaderPresenter) as ContentPresenter;
            // Applies any Header and HeaderTemplate set before the template existed; later header
            // changes go through OnHeaderChanged.
            DateTimePickerBase.UpdateHeaderPresenterState(this.headerPresenter, this.HeaderTemplate, this.Header);
            _ = this.GetTemplateChild(DescriptionPresenter) as ContentPresenter;
            base.OnApplyTemplate();
        }

        /// <inheritdoc/>
        protected override void Dispose(bool disposing)
        {
            // Base disposal runs first; the picker's own references are released only when
            // disposing is true.
            base.Dispose(disposing);
            if (disposing)
            {
                // The presenter is captured only after the flyout has opened. If it never opened,
                // the flyout's child is disposed directly when it is a DateRangeFlyoutPresenter,
                // so the presenter is released in both cases.
                if (this.flyoutPresenter != null)
                {
                    this.flyoutPresenter.Dispose();
                    this.flyoutPresenter = null;
                }
                else if (this.flyout?.GetChild() is DateRangeFlyoutPresenter dateRangeFlyoutPresenter)
                {
                    dateRangeFlyoutPresenter.Dispose();
                }

                // Clearing these references drops the picker's hold on the header presenter, the
                // flyout and the date handler after disposal.
                if (this.headerPresenter != null)
                {
                    this.headerPresenter = null;
                }

                if (this.flyout != null)
                {
                    this.flyout = null;
                }

                if (this.dateTimeHandlerValue != null)
                {
                    this.dateTimeHandlerValue = null;
                }
            }
        }

        #region events

        /// <inheritdoc/>
        protected override void OnAcceptButtonClicked()
        {
            // The presenter's range is committed only when it is non-null and differs from
            // SelectedRange. Accepting with nothing picked, or without a change, therefore leaves
            // SelectedRange alone and raises no change event.
            if (this.flyoutPresenter != null && this.flyoutPresenter.SelectedRange != null && !this.flyoutPresenter.SelectedRange.IsEqual(this.SelectedRange))
            {
                this.SelectedRange = this.flyoutPresenter.SelectedRange;
            }

            base.OnAcceptButtonClicked();
        }

        /// <inheritdoc/>
        protected override void OnPointerEntered(PointerRoutedEventArgs e)
        {
            base.OnPointerEntered(e);

            // While the flyout presenter is loaded, the drop-down is open and hover does not
            // change the visual state, which keeps the Normal state set in
            // OnFlyoutPresenterLoaded.
            if (this.flyoutPresenter != null && this.flyoutPresenter.IsLoaded)
            {
                return;
            }

            // PointerOver is applied only while the text box has no focus, so it does not replace
            // the Focused state set by TextBoxOnGotFocus.
            if (this.maskTextBox != null && this.maskTextBox.FocusState == FocusState.Unfocused)
            {
                VisualStateManager.GoToState(this, "PointerOver", true);
            }
        }

        /// <inheritdoc/>
        protected override void OnPointerPressed(PointerRoutedEventArgs e)
        {
            base.OnPointerPressed(e);

            // Uses the same guard as OnPointerEntered: no pressed state while the drop-down is
            // open.
            if (this.flyoutPresenter != null && this.flyoutPresenter.IsLoaded)
            {
                return;
            }

            // Pressed is applied only while the text box is unfocused, for the same reason as
            // PointerOver.
            if (this.maskTextBox != null && this.maskTextBox.FocusState == FocusState.Unfocused)
            {
                VisualStateManager.GoToState(this, "Pressed", true);
            }
        }

        /// <inheritdoc/>
        protected override void OnPointerExited(PointerRoutedEventArgs e)
        {
            base.OnPointerEntered(e);
            // GoToNormalState applies the open-drop-down and focus guards before returning to
            // Normal.
            this.GoToNormalState();
        }

        #endregion events

        #region private

        /// <summary>
        /// Visual states are changed here only when a presenter exists. Before the first opening
        /// there is none, and OnFlyoutPresenterLoaded applies the same states from the current
        /// Preset.
        /// </summary>
        private static void OnPresetChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is SfCalendarDateRangePicker dateRangePicker)
            {
                if (dateRangePicker.flyoutPresenter is DateRangeFlyoutPresenter flyout)
                {
                    // The presets area is shown whenever Preset is non-null, whatever its type.
                    VisualStateManager.GoToState(flyout, dateRangePicker.Preset != null ? "ShowPresets" : "Normal", false);
                    // The separator needs both parts visible: ShowCalendar true with a Preset
                    // gives ShowSeparator, while ShowCalendar false or a null Preset gives
                    // HideSeparator.
                    VisualStateManager.GoToState(flyout, dateRangePicker.ShowCalendar && dateRangePicker.Preset != null ? "ShowSeparator" : "HideSeparator", false);
                }
            }
        }

        /// <summary>
        /// Maps PresetPosition.End to the EndAlignment state and every other value to
        /// StartAlignment; with no presenter yet, OnFlyoutPresenterLoaded applies it later.
        /// </summary>
        private static void OnPresetPositionChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var dateRangePicker = d as SfCalendarDateRangePicker;

            if (dateRangePicker?.flyoutPresenter is DateRangeFlyoutPresenter flyout)
            {
                VisualStateManager.GoToState(flyout, dateRangePicker?.PresetPosition == PresetPosition.End ? "EndAlignment" : "StartAlignment", false);
            }
        }

        /// <summary>
        /// Keeps the maximum at least as large as the minimum by raising it. Comparing with a null
        /// maximum is false, so an unset maximum stays null. Setting the maximum re-enters
        /// OnMaxDateCountChanged, where Min &gt; Max is then false, so the two callbacks do not
        /// loop.
        /// </summary>
        private static void OnMinDateCountChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is SfCalendarDateRangePicker dateRangePicker)
            {
                if (dateRangePicker.MaxDatesCountInRange < dateRangePicker.MinDatesCountInRange)
                {
                    dateRangePicker.MaxDatesCountInRange = dateRangePicker.MinDatesCountInRange;
                }

                // A complete range is cleared when its span is below the new minimum. The span is
                // end minus start in whole days, so a range from the 1st to the 5th has a span of
                // 4: a minimum of 5 clears it and a minimum of 4 keeps it. A null difference
                // counts as zero.
                if (dateRangePicker.SelectedRange?.HasRange() == true && Convert.ToInt64(dateRangePicker.MinDatesCountInRange) > ((dateRangePicker.SelectedRange.EndDate - dateRangePicker.SelectedRange.StartDate) ?? TimeSpan.Zero).Days)
                {
                    dateRangePicker.SelectedRange = null;
                }
            }
        }

        /// <summary>
        /// Switches between ShowCalendar and HideCalendar, then recomputes the separator state,
        /// which depends on both ShowCalendar and Preset.
        /// </summary>
        private static void OnShowCalendarChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if ((d as SfCalendarDateRangePicker)?.flyoutPresenter != null)
            {
                VisualStateManager.GoToState((d as SfCalendarDateRangePicker)?.flyoutPresenter, (d as SfCalendarDateRangePicker)!.ShowCalendar ? "ShowCalendar" : "HideCalendar", false);
                VisualStateManager.GoToState(((d as SfCalendarDateRangePicker)?.flyoutPresenter)!, ((d as SfCalendarDateRangePicker)!.ShowCalendar && (d as SfCalendarDateRangePicker)!.Preset != null) ? "ShowSeparator" : "HideSeparator", false);
            }
        }

        /// <summary>
        /// Lowers the minimum to the maximum when it exceeds it. With a null maximum the lifted
        /// comparison is false, so the Value access is reached only when a maximum exists. The
        /// resulting minimum change re-enters OnMinDateCountChanged, where Max &lt; Min is then
        /// false.
        /// </summary>
        private static void OnMaxDateCountChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is SfCalendarDateRangePicker dateRangePicker)
            {
                if (dateRangePicker.MinDatesCountInRange > dateRangePicker.MaxDatesCountInRange)
                {
                    dateRangePicker.MinDatesCountInRange = dateRangePicker.MaxDatesCountInRange!.Value;
                }

                // A complete range is cleared when its whole-day span exceeds the new maximum.
                // From the 1st to the 11th spans 10 days, so a maximum of 9 clears it and a
                // maximum of 10 keeps it.
                if (dateRangePicker.SelectedRange?.HasRange() == true && dateRangePicker.MaxDatesCountInRange != null && Convert.ToInt64(dateRangePicker.MaxDatesCountInRange.Value) < ((dateRangePicker.SelectedRange.EndDate - dateRangePicker.SelectedRange.StartDate) ?? TimeSpan.Zero).Days)
                {
                    dateRangePicker.SelectedRange = null;
                }
            }
        }

        private static void OnSelectedRangeChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            if (sender is SfCalendarDateRangePicker dateRangePicker)
            {
                // Either value can be null, for example when a range is cleared by
                // OnMinDateCountChanged or by the calendar.
                var oldArgs = args.OldValue as DateTimeOffsetRange;
                var newArgs = args.NewValue as DateTimeOffsetRange;

                // The public event is raised first, with both old and new ranges, before the
                // presenter, automation and text are updated.
                if (dateRangePicker.SelectedDateRangeChanged != null)
                {
                    SelectedDateRangeChangedEventArgs selectedDateRangeChangedEventArgs = new SelectedDateRangeChangedEventArgs(oldArgs, newArgs);
                    dateRangePicker.SelectedDateRangeChanged.Invoke(dateRangePicker, selectedDateRangeChangedEventArgs);
                }

                // Keeps a captured presenter in step with ranges set from code or cleared by the
                // count callbacks.
                if (dateRangePicker.flyoutPresenter != null)
                {
                    dateRangePicker.flyoutPresenter.SelectedRange = newArgs;
                }

                // May receive null; RaiseAutomationSelectedRangeChangedEvent raises nothing for a
                // null range.
                dateRangePicker.RaiseAutomationSelectedRangeChangedEvent(newArgs!);

                if (newArgs != null && newArgs.HasRange())
                {
                    // The text box is updated before the count validation below, so the new range
                    // is shown even when that validation throws.
                    dateRangePicker.UpdateDisplayValue(newArgs);

                    // Validation runs only when a maximum is set and the minimum is above zero.
                    // With Min 2, Max 7 and a range from the 1st to the 2nd, the span is 1 day, so
                    // the exception is thrown. It occurs after the new value has been stored and
                    // the change event raised.
                    if (dateRangePicker.MaxDatesCountInRange != null && dateRangePicker.MinDatesCountInRange > 0)
                    {
                        TimeSpan numberOfDaysInRange = (newArgs.EndDate - newArgs.StartDate) ?? TimeSpan.Zero;
                        if (numberOfDaysInRange.Days < Convert.ToInt64(dateRangePicker.MinDatesCountInRange) || numberOfDaysInRange.Days > Convert.ToInt64(dateRangePicker.MaxDatesCountInRange.Value))
                        {
                            throw new InvalidOperationException(dateRangePicker.minMaxDayCountException);
                        }
                    }
                }
                else if (dateRangePicker.maskTextBox != null)
                {
                    dateRangePicker.maskTextBox.Text = string.Empty;
                }

                // Once a complete range is set, the handler refreshes its display text. When there
                // are no submit buttons, no accept click is expected, so the drop-down closes at
                // once.
                if (newArgs != null && newArgs.HasRange())
                {
                    dateRangePicker?.dateTimeHandlerValue?.UpdateDisplayText();
                    if (dateRangePicker?.ShowSubmitButtons == false)
                    {
                        dateRangePicker?.CloseDropDown();
                    }
                }
            }
        }

        /// <summary>
        /// A format change re-renders only when a range is selected. UpdateValues then passes the
        /// new DisplayDateFormat to the date handler before it rebuilds its display text.
        /// </summary>
        private static void OnFormatStringChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            if (obj is SfCalendarDateRangePicker dateRangePicker && dateRangePicker.SelectedRange != null)
            {
                dateRangePicker.UpdateDisplayValue(dateRangePicker.SelectedRange);
                dateRangePicker.UpdateValues(); dateRangePicker?.dateTimeHandlerValue?.UpdateDisplayText();
            }
        }

        /// <summary>
        /// If the text box has not been found yet, OnContentPresenterLoaded copies PlaceholderText
        /// when it is.
        /// </summary>
        private static void OnPlaceHolderTextChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            if (obj is SfCalendarDateRangePicker dateRangePicker)
            {
                if (dateRangePicker.maskTextBox != null)
                {
                    dateRangePicker.maskTextBox.PlaceholderText = dateRangePicker.PlaceholderText;
                }
            }
        }

        /// <summary>
        /// Before OnApplyTemplate, headerPresenter is still null; OnApplyTemplate applies the
        /// current header itself.
        /// </summary>
        private static void OnHeaderChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            if (obj is not SfCalendarDateRangePicker picker)
            {
                return;
            }

            DateTimePickerBase.UpdateHeaderPresenterState(picker.headerPresenter, picker.HeaderTemplate, picker.Header);
        }

        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            // The handler removes its own subscription, so a later unload of the same instance
            // does not run it again.
            this.UnHookEvents();
            this.Unloaded -= this.OnUnloaded;

            // Detaches the ContentPresenter handler; InitializeValues attaches it again when the
            // picker loads.
            var contentPresenter = this.FindDescendant<ContentPresenter>();
            if (contentPresenter != null)
            {
                contentPresenter.Loaded -= this.OnContentPresenterLoaded;
            }
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // The license is checked against this element's XamlRoot on every load, before the
            // ContentPresenter handler is set up.
            LicenseHelper.ValidateLicense(this.XamlRoot, false, Platform.WinUI);
            this.InitializeValues();
        }

        private void InitializeValues()
        {
            // The ContentPresenter returned by FindDescendant is the one whose load triggers the
            // text box lookup. Removing the handler before adding it prevents duplicate
            // subscriptions.
            var contentPresenter = this.FindDescendant<ContentPresenter>();
            if (contentPresenter != null)
            {
                contentPresenter.Loaded -= this.OnContentPresenterLoaded;
                contentPresenter.Loaded += this.OnContentPresenterLoaded;
            }
        }

        private void HookEvents()
        {
            // Unsubscribes first, so repeated calls, such as the two in OnContentPresenterLoaded,
            // never stack duplicate handlers.
            this.UnHookEvents();

            if (this.flyout != null)
            {
                this.flyout.Opening += this.OnFlyoutOpening;
                this.flyout.Closed += this.OnFlyoutClosed;
            }

            if (this.maskTextBox != null)
            {
                this.maskTextBox.GotFocus += this.TextBoxOnGotFocus;
                this.maskTextBox.LostFocus += this.TextBoxOnLostFocus;
            }
        }

        private void UnHookEvents()
        {
            if (this.flyout != null)
            {
                this.flyout.Opening -= this.OnFlyoutOpening;
                this.flyout.Closed -= this.OnFlyoutClosed;
            }

            if (this.maskTextBox != null)
            {
                this.maskTextBox.GotFocus -= this.TextBoxOnGotFocus;
                this.maskTextBox.LostFocus -= this.TextBoxOnLostFocus;
            }
        }

        private void OnContentPresenterLoaded(object sender, RoutedEventArgs e)
        {
            // The text box is looked up once and then reused across reloads.
            this.maskTextBox = this.maskTextBox ?? this.FindDescendant<TextBox>();
            if (this.maskTextBox != null)
            {
                // The steps run in order: placeholder, read-only, event hookup, formatting
                // settings, then the handler's display text. UpdateValues reads IsReadOnly, so it
                // must run after read-only is set.
                this.maskTextBox.PlaceholderText = this.PlaceholderText;
                this.maskTextBox.IsReadOnly = true;
                this.HookEvents();
                this.UpdateValues();
                this.dateTimeHandlerValue?.UpdateDisplayText();
            }

            // Shows a range that was set before the text box existed, overwriting the text
            // produced by the handler.
            if (this.SelectedRange != null)
            {
                this.UpdateDisplayValue(this.SelectedRange);
            }

            // Subscribes to the flyout's events even when no text box was found; when one was
            // found, this second call replaces the earlier subscriptions.
            this.HookEvents();
        }

        private void OnFlyoutClosed(object? sender, object e)
        {
            // The range and item handlers are removed on close and added again by OnFlyoutOpening,
            // so each opening has exactly one subscription. The presenter reference itself is
            // kept.
            if (this.flyoutPresenter != null)
            {
                this.flyoutPresenter.SelectedDateRangeChanged -= this.OnRangeSelectorSelectedDateRangeChanged;
                this.flyoutPresenter.ItemPrepared -= this.OnRangeSelectorItemPrepared;
            }

            // Returns to Normal only when the text box is unfocused, leaving a Focused state in
            // place.
            if (this.maskTextBox != null && this.maskTextBox.FocusState == FocusState.Unfocused)
            {
                VisualStateManager.GoToState(this, "Normal", true);
            }
        }

        private void OnFlyoutOpening(object? sender, object e)
        {
            // The presenter is read from the flyout on every opening instead of being cached from
            // an earlier one.
            this.flyoutPresenter = this.flyout?.GetChild() as DateRangeFlyoutPresenter;

            if (this.flyoutPresenter != null)
            {
                // The Loaded handler applies calendar settings and visual states once the
                // presenter is in the visual tree.
                this.flyoutPresenter.Loaded += this.OnFlyoutPresenterLoaded;
                // The count limits and date bounds are copied on every opening, so changes made
                // while the drop-down was closed take effect.
                this.flyoutPresenter.MaxDatesCountInRange = this.MaxDatesCountInRange;
                this.flyoutPresenter.MinDatesCountInRange = this.MinDatesCountInRange;
                this.flyoutPresenter.MinDate = this.MinDate;
                this.flyoutPresenter.MaxDate = this.MaxDate;
                // A null SelectedRange leaves the presenter's own range in place instead of
                // clearing it.
                this.flyoutPresenter.SelectedRange = this.SelectedRange ?? this.flyoutPresenter.SelectedRange;
                this.flyoutPresenter.SelectedDateRangeChanged += this.OnRangeSelectorSelectedDateRangeChanged;
                this.flyoutPresenter.ItemPrepared += this.OnRangeSelectorItemPrepared;
            }
        }

        private void TextBoxOnGotFocus(object sender, RoutedEventArgs e)
        {
            // Focused is shown only for keyboard focus; focus from a pointer or from code shows
            // Normal.
            VisualStateManager.GoToState(this, this.maskTextBox?.FocusState == FocusState.Keyboard ? "Focused" : "Normal", true);
        }

        private void TextBoxOnLostFocus(object sender, RoutedEventArgs e)
        {
            this.GoToNormalState();
        }

        /// <summary>
        /// Shared by pointer exit and lost focus. It does nothing while the drop-down is open or
        /// while the text box still has focus.
        /// </summary>
        private void GoToNormalState()
        {
            if (this.flyoutPresenter != null && this.flyoutPresenter.IsLoaded)
            {
                return;
            }

            if (this.maskTextBox != null && this.maskTextBox.FocusState == FocusState.Unfocused)
            {
                VisualStateManager.GoToState(this, "Normal", true);
            }
        }

        private void OnRangeSelectorItemPrepared(object? sender, CalendarItemPreparedEventArgs e)
        {
            // Forwards the presenter's ItemPrepared with the picker as sender, so subscribers see
            // the picker rather than the presenter.
            if (this.ItemPrepared != null)
            {
                this.ItemPrepared.Invoke(this, e);
            }
        }

        /// <summary>
        /// Called from OnFlyoutPresenterLoaded, so the calendar picks up the picker's current
        /// settings on every opening. Out-of-scope visibility, selection shape and highlight mode
        /// are fixed here rather than taken from properties.
        /// </summary>
        private void UpdateCalendarProperties(SfCalendar sfCalendar)
        {
            sfCalendar.Language = this.Language;
            sfCalendar.CalendarIdentifier = this.CalendarIdentifier;
            sfCalendar.FirstDayOfWeek = this.FirstDayOfWeek;
            sfCalendar.BlackoutDates = this.BlackoutDates;
            sfCalendar.MinDate = this.MinDate;
            sfCalendar.MaxDate = this.MaxDate;
            sfCalendar.DayFormat = this.DayFormat;
            sfCalendar.MonthFormat = this.MonthFormat;
            sfCalendar.DayOfWeekFormat = this.DayOfWeekFormat;
            sfCalendar.MonthHeaderFormat = this.MonthHeaderFormat;
            sfCalendar.MinDisplayMode = this.MinDisplayMode;
            sfCalendar.MaxDisplayMode = this.MaxDisplayMode;
            sfCalendar.OutOfScopeVisibility = OutOfScopeVisibility.Hidden;
            sfCalendar.SelectionShape = SelectionShape.Circle;
            sfCalendar.SelectionHighlightMode = SelectionHighlightMode.Outline;
            sfCalendar.ShowWeekNumbers = this.ShowWeekNumbers;
            sfCalendar.WeekNumberFormat = this.WeekNumberFormat;
            sfCalendar.WeekNumberRule = this.WeekNumberRule;
            // Moves the calendar to the start of its selected range; a null start gives the
            // default DateTimeOffset.
            if (sfCalendar?.SelectedRange != null)
            {
                sfCalendar?.SetDisplayDate((sfCalendar?.SelectedRange?.StartDate).GetValueOrDefault());
            }
        }

        private void OnRangeSelectorSelectedDateRangeChanged(object? sender, SelectedDateRangeChangedEventArgs e)
        {
            if (this.flyoutPresenter != null)
            {
                // The limits are pushed to the presenter again on every range change from the
                // calendar.
                this.flyoutPresenter.MaxDatesCountInRange = this.MaxDatesCountInRange;
                this.flyoutPresenter.MinDatesCountInRange = this.MinDatesCountInRange;
            }

            // Builds the candidate range from the start and end reported by the presenter.
            var newvalue = new DateTimeOffsetRange(e.RangeStartNewValue, e.RangeEndNewValue);
            // With submit buttons shown, the range waits for OnAcceptButtonClicked; otherwise it
            // is committed at once, unless it equals the current SelectedRange.
            if (!this.ShowSubmitButtons && !this.SelectedRange.IsEqual(newvalue))
            {
                // When both ends are null the picker's range becomes null, so clearing in the
                // calendar clears SelectedRange instead of storing an empty range.
                this.SelectedRange = newvalue.StartDate == null && newvalue.EndDate == null ? null : newvalue;
            }
        }

        private void OnFlyoutPresenterLoaded(object? sender, RoutedEventArgs e)
        {
#pragma warning disable CS0618 // Type or member is obsolete
            // Puts the picker in Normal when the drop-down appears. The pointer handlers then
            // leave that state alone for as long as the presenter stays loaded.
            VisualStateManager.GoToState(this, "Normal", true);

            // Only when Month is the minimum display mode and the left calendar is showing months
            // is its navigator's MinSize set to zero.
            if (this.flyoutPresenter?.LeftCalendar?.GetActiveNavigator()?.NavigatorState != null && this.MinDisplayMode == CalendarDisplayMode.Month)
            {
                if (this.flyoutPresenter?.LeftCalendar?.DisplayMode == CalendarDisplayMode.Month)
                {
                    this.flyoutPresenter.LeftCalendar.GetActiveNavigator()!.NavigatorState!.MinSize = new Windows.Foundation.Size(0, 0);
                }
            }

            // FlowDirection is copied only when it was set locally on the picker. Otherwise
            // ReadLocalValue returns UnsetValue and the calendar keeps its own value.
            if (this.ReadLocalValue(FlowDirectionProperty) != DependencyProperty.UnsetValue)
            {
                if (this.flyoutPresenter?.LeftCalendar != null)
                {
                    this.flyoutPresenter.LeftCalendar.FlowDirection = this.FlowDirection;
                }
            }

            // Preset content and calendar settings are applied only when both the presets
            // presenter and the left calendar exist.
            if (this.flyoutPresenter?.PresetsContentPresenter != null)
            {
                if (this.flyoutPresenter?.LeftCalendar != null)
                {
                    flyoutPresenter.PresetsContentPresenter.Content = this.Preset;
                    flyoutPresenter.PresetsContentPresenter.ContentTemplate = this.PresetTemplate;
                    this.UpdateCalendarProperties(flyoutPresenter.LeftCalendar);
                }
            }

            // Applies the same four state groups as the property callbacks, covering any changes
            // made before this presenter existed.
            VisualStateManager.GoToState(flyoutPresenter, this.Preset != null ? "ShowPresets" : "Normal", false);
            VisualStateManager.GoToState(flyoutPresenter, this.ShowCalendar ? "ShowCalendar" : "HideCalendar", false);
            VisualStateManager.GoToState(flyoutPresenter, this.ShowCalendar && this.Preset != null ? "ShowSeparator" : "HideSeparator", false);
            VisualStateManager.GoToState(flyoutPresenter, this.PresetPosition == PresetPosition.End ? "EndAlignment" : "StartAlignment", false);
#pragma warning restore CS0618 // Type or member is obsolete
        }

        private void UpdateDisplayValue(DateTimeOffsetRange range)
        {
            // Without a text box nothing is shown; OnContentPresenterLoaded calls this again once
            // the text box is found.
            if (this.maskTextBox == null)
            {
                return;
            }

            // An incomplete range shows as empty text.
            if (!range.HasRange())
            {
                this.maskTextBox.Text = string.Empty;
                return;
            }

#pragma warning disable CS0618 // Type or member is obsolete        
            // A null nullable DateTimeOffset converts to an empty string, so a missing end yields
            // null here. Otherwise each end is turned into text using the current UI culture's
            // date format and passed to IsValidDate.
            var dateTime = !string.IsNullOrEmpty(range.StartDate.ToString()) ? this.dateTimeHandlerValue?.IsValidDate(range.StartDate!.Value.ToString(CultureInfo.CurrentUICulture.DateTimeFormat) ?? "") : null;
            var dateTimeToo = !string.IsNullOrEmpty(range.EndDate.ToString()) ? this.dateTimeHandlerValue?.IsValidDate(range.EndDate!.Value.ToString(CultureInfo.CurrentUICulture.DateTimeFormat) ?? "") : null;
            // The second element of IsValidDate's result is used when it is a DateTimeOffset; in
            // any other case the end is shown as DateTimeOffset.MinValue.
            var startDate = dateTime != null && dateTime.Length > 1 && dateTime[1] is DateTimeOffset ? ((DateTimeOffset)dateTime[1]) : DateTimeOffset.MinValue;
            var endDate = dateTimeToo != null && dateTimeToo.Length > 1 && dateTimeToo[1] is DateTimeOffset ? ((DateTimeOffset)dateTimeToo[1]) : DateTimeOffset.MinValue;
#pragma warning restore CS0618 // Type or member is obsolete
            // Start fills {0} and end fills {1}. With the default "{0:d} - {1:d}", both appear in
            // the current UI culture's short date pattern, joined by " - ".
            this.maskTextBox.Text = string.Format(CultureInfo.CurrentUICulture, this.DisplayDateFormat, startDate, endDate);
        }

        private void UpdateValues()
        {
            // Requires both the text box and the handler. Before the template loads, or after
            // Dispose, nothing is copied.
            if (this.maskTextBox == null || this.dateTimeHandlerValue == null)
            {
                return;
            }

            this.dateTimeHandlerValue.Language = this.Language;

            this.dateTimeHandlerValue.CalendarIdentifier = this.CalendarIdentifier;
            // The clock is fixed at twelve-hour, and null values are always allowed, whatever the
            // picker's settings.
            this.dateTimeHandlerValue.ClockIdentifier = ClockIdentifiers.TwelveHour;
            this.dateTimeHandlerValue.FormatString = this.DisplayDateFormat;
            this.dateTimeHandlerValue.AllowNullValue = true;
            this.dateTimeHandlerValue.MaxDate = this.MaxDate;
            this.dateTimeHandlerValue.MinDate = this.MinDate;
            // Selection position, selected text and read-only state are copied from the text box
            // as it is at the time of the call.
            this.dateTimeHandlerValue.SelectionStart = this.maskTextBox.SelectionStart;
            this.dateTimeHandlerValue.SelectedText = this.maskTextBox.SelectedText;
            this.dateTimeHandlerValue.IsReadOnly = this.maskTextBox.IsReadOnly;
            // MaskText is produced by CreateDisplayText for the picker's Language after all other
            // settings have been assigned.
            this.dateTimeHandlerValue.MaskText = this.dateTimeHandlerValue.CreateDisplayText(this.Language);
        }

        private void AttachFlyout()
        {
            // Each picker gets its own DateRangeFlyout. The base flyout and presenter are read
            // back from it in OnApplyTemplate and OnFlyoutOpening.
            DateRangeFlyout dateRangeFlyout = new DateRangeFlyout();
            FlyoutBase.SetAttachedFlyout(this, dateRangeFlyout);
        }

        private void RaiseAutomationSelectedRangeChangedEvent(DateTimeOffsetRange newValue)
        {
            // The peer is looked up only when some automation client listens for property changes.
            if (AutomationPeer.ListenerExists(AutomationEvents.PropertyChanged))
            {
                var peer = FrameworkElementAutomationPeer.FromElement(this);
                if (peer != null)
                {
                    // The event is raised only when the peer is a
                    // CalendarDateRangePickerAutomationPeer and the new range is non-null; a
                    // cleared range raises nothing.
                    var dateRangePicker = peer as CalendarDateRangePickerAutomationPeer;
                    if (dateRangePicker != null && newValue != null)
                    {
                        dateRangePicker.RaiseSelectedRangeChangedEvent(newValue);
                    }
                }
            }
        }

        #endregion private
    }
}
