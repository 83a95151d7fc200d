using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Globalization;
using Syncfusion.UI.Xaml.Editors;
using Syncfusion.UI.Xaml.Core;
using Syncfusion.UI.Xaml.Automation.Peers;
using Windows.Foundation;
using Windows.System;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation.Peers;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Input;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Imaging;
namespace Syncfusion.UI.Xaml.Calendar
{
    /// <summary>
    /// Represents a control that enables the selection of dates or date ranges, presenting the available dates using a monthly view, a decade view, and a century view. This control also supports the blacking out of dates that should not be selectable.
    /// </summary>
    /// <example>
    /// <code><![CDATA[
    /// <Window x:Class="CalendarSample.MainWindow"
    ///        xmlns="http://schemas.microsoft.com/winfx/2006/xaml/presentation"
    ///        xmlns:x="http://schemas.microsoft.com/winfx/2006/xaml"
    ///        xmlns:Calendar="using:Syncfusion.UI.Xaml.Calendar">
    ///    <Grid>
    ///        <Calendar:SfCalendar Name="calendar"/>
    ///    </Grid>
    /// </Window>
    /// ]]></code>
    /// </example>
    public class SfCalendar : Control, IDisposable
    {
        #region Fields

        private NavigatorState navigatorState;

        private Grid weekDayNamesGrid;

        private Grid outterGrid;

        private Grid monthOutterGrid;

        private CalendarHeader header;

        private long languageToken;

        private long flowDirectionToken;

        private ItemsRepeater monthViewRepeater;

        private ItemsRepeater yearViewRepeater;

        private ItemsRepeater decadeViewRepeater;

        private ItemsRepeater centuryViewRepeater;

        private bool isDisposed = false;

        private string minDisplayModeException = "MinDisplayMode should not be greater than MaxDisplayMode.";

        private string minDateException = "MinDate should be less than or equal to MaxDate.";
        #endregion

        #region Dependency properties

        /// <summary>
        /// Identifies the <see cref="MinDate"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MinDateProperty = DependencyProperty.Register(nameof(MinDate), typeof(DateTimeOffset), typeof(SfCalendar), new PropertyMetadata(new DateTimeOffset(1920, 1, 1, 0, 0, 0, TimeSpan.Zero), OnMinDateChanged));

        /// <summary>
        /// Identifies the <see cref="MaxDate"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MaxDateProperty = DependencyProperty.Register(nameof(MaxDate), typeof(DateTimeOffset), typeof(SfCalendar), new PropertyMetadata(new DateTimeOffset(2120, 12, 31, 23, 59, 59, TimeSpan.Zero), OnMaxDateChanged));

        /// <summary>
        /// Identifies the <see cref="CalendarIdentifier"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty CalendarIdentifierProperty = DependencyProperty.Register(nameof(CalendarIdentifier), typeof(string), typeof(SfCalendar), new PropertyMetadata("GregorianCalendar", OnCalendarIdentifierChanged));

        /// <summary>
        /// Identifies the <see cref="DisplayMode"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DisplayModeProperty = DependencyProperty.Register(nameof(DisplayMode), typeof(CalendarDisplayMode), typeof(SfCalendar), new PropertyMetadata(CalendarDisplayMode.Month, OnDisplayModeChanged));

        /// <summary>
        /// Identifies the <see cref="MaxDisplayMode"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MaxDisplayModeProperty = DependencyProperty.Register(nameof(MaxDisplayMode), typeof(CalendarDisplayMode), typeof(SfCalendar), new PropertyMetadata(CalendarDisplayMode.Century, OnMinMaxDisplayModeChanged));

        /// <summary>
        /// Identifies the <see cref="MinDisplayMode"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MinDisplayModeProperty = DependencyProperty.Register(nameof(MinDisplayMode), typeof(CalendarDisplayMode), typeof(SfCalendar), new PropertyMetadata(CalendarDisplayMode.Month, OnMinMaxDisplayModeChanged));

        /// <summary>
        /// Identifies the <see cref="FirstDayOfWeek"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty FirstDayOfWeekProperty = DependencyProperty.Register(nameof(FirstDayOfWeek), typeof(FirstDayOfWeek), typeof(SfCalendar), new PropertyMetadata(FirstDayOfWeek.Auto, OnFirstDayOfWeekChanged));

        /// <summary>
        /// Identifies the <see cref="NumberOfWeeksInView"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty NumberOfWeeksInViewProperty = DependencyProperty.Register(nameof(NumberOfWeeksInView), typeof(int), typeof(SfCalendar), new PropertyMetadata(6, OnNumberOfWeeksInViewChanged));

        /// <summary>
        /// Identifies the <see cref="MonthHeaderFormat"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MonthHeaderFormatProperty = DependencyProperty.Register(nameof(MonthHeaderFormat), typeof(string), typeof(SfCalendar), new PropertyMetadata("month year", OnMonthHeaderFormatChanged));

        /// <summary>
        /// Identifies the <see cref="DayOfWeekFormat"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DayOfWeekFormatProperty = DependencyProperty.Register(nameof(DayOfWeekFormat), typeof(string), typeof(SfCalendar), new PropertyMetadata("{dayofweek.abbreviated(2)}", OnDayOfWeekFormatChanged));

        /// <summary>
        /// Identifies the <see cref="MonthFormat"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MonthFormatProperty = DependencyProperty.Register(nameof(MonthFormat), typeof(string), typeof(SfCalendar), new PropertyMetadata("{month.abbreviated}", OnMonthFormatChanged));

        /// <summary>
        /// Identifies the <see cref="DayFormat"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DayFormatProperty = DependencyProperty.Register(nameof(DayFormat), typeof(string), typeof(SfCalendar), new PropertyMetadata("{day.integer}", OnDateFormatChanged));

        /// <summary>
        /// Identifies the <see cref="SelectedDate"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SelectedDateProperty = DependencyProperty.Register(nameof(SelectedDate), typeof(object), typeof(SfCalendar), new PropertyMetadata(null, OnSelectedDateChanged));

        /// <summary>
        /// Identifies the <see cref="SelectedRange"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SelectedRangeProperty = DependencyProperty.Register(nameof(SelectedRange), typeof(DateTimeOffsetRange), typeof(SfCalendar), new PropertyMetadata(null, OnSelectedRangeChanged));

        /// <summary>
        /// Identifies the <see cref="SelectedDates"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SelectedDatesProperty = DependencyProperty.Register(nameof(SelectedDates), typeof(DateTimeOffsetCollection), typeof(SfCalendar), new PropertyMetadata(null, OnSelectedDatesChanged));

        /// <summary>
        /// Identifies the <see cref="SelectionMode"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SelectionModeProperty = DependencyProperty.Register(nameof(SelectionMode), typeof(CalendarSelectionMode), typeof(SfCalendar), new PropertyMetadata(CalendarSelectionMode.Single, OnSelectionModeChanged));

        /// <summary>
        /// Identifies the <see cref="HeaderInfo"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty HeaderInfoProperty = DependencyProperty.Register(nameof(HeaderInfo), typeof(CalendarHeaderInfo), typeof(SfCalendar), new PropertyMetadata(null));

        /// <summary>
        /// Identifies the <see cref="OutOfScopeVisibility"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty OutOfScopeVisibilityProperty = DependencyProperty.Register(nameof(OutOfScopeVisibility), typeof(OutOfScopeVisibility), typeof(SfCalendar), new PropertyMetadata(OutOfScopeVisibility.Enabled, OnOutOfScopeVisibilityChanged));

        /// <summary>
        /// Identifies the <see cref="SelectionHighlightMode"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SelectionHighlightModeProperty = DependencyProperty.Register(nameof(SelectionHighlightMode), typeof(SelectionHighlightMode), typeof(SfCalendar), new PropertyMetadata(SelectionHighlightMode.Outline, OnSelectionHighlightModeChanged));

        /// <summary>
        /// Identifies the <see cref="SelectionShape"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SelectionShapeProperty = DependencyProperty.Register(nameof(SelectionShape), typeof(SelectionShape), typeof(SfCalendar), new PropertyMetadata(SelectionShape.Circle, OnSelectionShapeChanged));

        /// <summary>
        /// Identifies the <see cref="BlackoutDates"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty BlackoutDatesProperty = DependencyProperty.Register(nameof(BlackoutDates), typeof(DateTimeOffsetCollection), typeof(SfCalendar), new PropertyMetadata(null, OnBlackoutDatesChanged));

        /// <summary>
        /// Identifies the <see cref="NavigationDirection"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty NavigationDirectionProperty = DependencyProperty.Register(nameof(NavigationDirection), typeof(Microsoft.UI.Xaml.Controls.Orientation), typeof(SfCalendar), new PropertyMetadata(Microsoft.UI.Xaml.Controls.Orientation.Vertical, OnNavigationDirectionChanged));

        /// <summary>
        /// Identifies the <see cref="ShowWeekNumbers"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ShowWeekNumbersProperty = DependencyProperty.Register(nameof(ShowWeekNumbers), typeof(bool), typeof(SfCalendar), new PropertyMetadata(false, OnShowWeekNumbersChanged));

        /// <summary>
        /// Identifies the <see cref="WeekNumberRule"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty WeekNumberRuleProperty = DependencyProperty.Register(nameof(WeekNumberRule), typeof(CalendarWeekRule), typeof(SfCalendar), new PropertyMetadata(CalendarWeekRule.FirstDay, OnWeekNumberPropertyChanged));

        /// <summary>
        /// Identifies the <see cref="WeekNumberFormat"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty WeekNumberFormatProperty = DependencyProperty.Register(nameof(WeekNumberFormat), typeof(string), typeof(SfCalendar), new PropertyMetadata("#", OnWeekNumberPropertyChanged));
        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of SfCalendar.
        /// </summary>
        public SfCalendar()
        {
            // Navigators are created before CalendarIdentifier is applied, because applying it
            // sets the calendar system on the navigator state.
            this.InitializeNavigators();
            this.OnCalendarIdentifierChanged();
            this.DefaultStyleKey = typeof(SfCalendar);
            // Setting SelectedDates here fires OnSelectedDatesChanged, which subscribes to the
            // collection.
            this.SelectedDates = new DateTimeOffsetCollection();
            this.ManipulationMode = ManipulationModes.TranslateX | ManipulationModes.TranslateY | ManipulationModes.TranslateInertia;
            this.HeaderInfo = new CalendarHeaderInfo() { Date = DateTimeOffset.Now };
            this.Loaded += OnLoaded;
            this.Unloaded += OnUnloaded;
        }
        #endregion

        #region Events

        /// <summary>
        /// Occurs when SelectedDate value has been changed.
        /// </summary>
        public event EventHandler<SelectedDateChangedEventArgs>? SelectedDateChanged;

        /// <summary>
        ///  Occurs when SelectedDates value has been changed.
        /// </summary>
        public event EventHandler<SelectedDatesChangedEventArgs>? SelectedDatesChanged;

        /// <summary>
        ///  Occurs when SelectedRange value has been changed.
        /// </summary>
        public event EventHandler<SelectedDateRangeChangedEventArgs>? SelectedDateRangeChanged;

        /// <summary>
        ///  Occurs when a calendar item is prepared.
        /// </summary>
        public event EventHandler<CalendarItemPreparedEventArgs>? ItemPrepared;

        internal event EventHandler<System.ComponentModel.CancelEventArgs>? ViewScrolled;
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the number of weeks indicativ to the row that the month view can occupy.
        /// </summary>
        /// <value>
        /// It Accepts int value and its default value is 6.
        /// </value>
        /// <example>
        /// # [XAML](#tab/tabid-1)
        /// <code><![CDATA[
        ///<calendar:SfCalendar Name="calendar"
        ///                                 NumberOfWeeksInView="5"/>
        /// ]]></code>
        /// # [C#](#tab/tabid-2)
        /// <code><![CDATA[
        /// this.calendar.NumberOfWeeksInView = 5;
        /// ]]></code>
        /// # [MainPage.xaml.cs](#tab/tabid-3)
        /// <code><![CDATA[
        /// // Add the following code snippet to the MainPage() method in the MainPage.xaml.cs file.
        /// public MainPage()
        /// {
        ///     InitializeComponent();
        ///     this.calendar.NumberOfWeeksInView = 5;
        /// }
        /// ]]></code>
        /// ***
        /// </example>
        public int NumberOfWeeksInView
        {
            get { return (int)GetValue(NumberOfWeeksInViewProperty); }
            set { SetValue(NumberOfWeeksInViewProperty, value); }
        }

        /// <summary>
        /// Gets or sets the first day of the week.
        /// </summary>
        /// <value>
        /// It accepts Auto, Monday, Tuesday, Wednesday, Thursday, Friday, Saturday, Sunday value and its default is Auto.
        /// </value>
        /// <example>
        /// # [XAML](#tab/tabid-4)
        /// <code><![CDATA[
        ///<calendar:SfCalendar x:Name="calendar"
        ///                                 FirstDayOfWeek="Monday"/>
        /// ]]></code>
        /// # [C#](#tab/tabid-5)
        /// <code><![CDATA[
        /// this.calendar.FirstDayOfWeek = FirstDayOfWeek.Monday;
        /// ]]></code>
        /// # [MainPage.xaml.cs](#tab/tabid-6)
        /// <code><![CDATA[
        /// // Add the following code snippet to the MainPage() method in the MainPage.xaml.cs file.
        /// public MainPage()
        /// {
        ///     InitializeComponent();
        ///     this.calendar.FirstDayOfWeek = FirstDayOfWeek.Monday;
        /// }
        /// ]]></code>
        /// ***
        /// </example>
        public FirstDayOfWeek FirstDayOfWeek
        {
            get { return (FirstDayOfWeek)GetValue(FirstDayOfWeekProperty); }
            set { SetValue(FirstDayOfWeekProperty, value); }
        }

        /// <summary>
        /// Gets or sets the display mode of the calendar.
        /// </summary>
        /// <value>
        /// It accepts Month, Year, Decade and Century and its default is Month.
        /// </value>
        /// <example>
        /// # [XAML](#tab/tabid-12)
        /// <code><![CDATA[
        ///<calendar:SfCalendar x:Name="calendar"
        ///                                 DisplayMode="Month"/>
        /// ]]></code>
        /// # [C#](#tab/tabid-8)
        /// <code><![CDATA[
        /// this.calendar.DisplayMode = CalendarDisplayMode.Month;
        /// ]]></code>
        /// # [MainPage.xaml.cs](#tab/tabid-9)
        /// <code><![CDATA[
        /// // Add the following code snippet to the MainPage() method in the MainPage.xaml.cs file.
        /// public MainPage()
        /// {
        ///     InitializeComponent();
        ///     this.calendar.DisplayMode = CalendarDisplayMode.Month;
        /// }
        /// ]]></code>
        /// ***
        /// </example>
        public CalendarDisplayMode DisplayMode
        {
            get { return (CalendarDisplayMode)GetValue(DisplayModeProperty); }
            set { SetValue(DisplayModeProperty, value); }
        }

        /// <summary>
        /// Gets or sets the minimum display mode of the calendar.
        /// </summary>
        /// <value>
        /// It accepts Month, Year, Decade and Century and its default is Month.
        /// </value>
        /// <example>
        /// # [XAML](#tab/tabid-13)
        /// <code><![CDATA[
        ///<calendar:SfCalendar x:Name="calendar"
        ///                                 DisplayMode="Year"
        ///                                 MinDisplayMode="Year"/>
        /// ]]></code>
        /// # [C#](#tab/tabid-11)
        /// <code><![CDATA[
        /// this.calendar.MinDisplayMode = CalendarDisplayMode.Year;
        /// ]]></code>
        /// # [MainPage.xaml.cs](#tab/tabid-12)
        /// <code><![CDATA[
        /// // Add the following code snippet to the MainPage() method in the MainPage.xaml.cs file.
        /// public MainPage()
        /// {
        ///     InitializeComponent();
        ///     this.calendar.MinDisplayMode = CalendarDisplayMode.Year;
        /// }
        /// ]]></code>
        /// ***
        /// </example>
        public CalendarDisplayMode MinDisplayMode
        {
            get { return (CalendarDisplayMode)GetValue(MinDisplayModeProperty); }
            set { SetValue(MinDisplayModeProperty, value); }
        }

        /// <summary>
        /// Gets or sets the maximum display mode of the calendar.
        /// </summary>
        /// <value>
        /// It accepts Month, Year, Decade and Century and its default is Century.
        /// </value>
        /// <example>
        /// # [XAML](#tab/tabid-16)
        /// <code><![CDATA[
        ///<calendar:SfCalendar x:Name="calendar"
        ///                                 DisplayMode="Month"
        ///                                 MaxDisplayMode="Month"/>
        /// ]]></code>
        /// # [C#](#tab/tabid-14)
        /// <code><![CDATA[
        /// this.calendar.MaxDisplayMode = CalendarDisplayMode.Month;
        /// ]]></code>
        /// # [MainPage.xaml.cs](#tab/tabid-15)
        /// <code><![CDATA[
        /// // Add the following code snippet to the MainPage() method in the MainPage.xaml.cs file.
        /// public MainPage()
        /// {
        ///     InitializeComponent();
        ///     this.calendar.MaxDisplayMode = CalendarDisplayMode.Month;
        /// }
        /// ]]></code>
        /// ***
        /// </example>
        public CalendarDisplayMode MaxDisplayMode
        {
            get { return (CalendarDisplayMode)GetValue(MaxDisplayModeProperty); }
            set { SetValue(MaxDisplayModeProperty, value); }
        }

        /// <summary>
        /// Gets or sets the identifier of the calendar to be used.
        /// </summary>
        /// <remarks>
        /// The calendar identifier strings can't be localized because they are used by the .NET Framework to identify the calendars.
        /// </remarks>
        /// <value>
        /// The default value of this property is "GregorianCalendar".
        /// </value>
        /// <example>
        /// # [XAML](#tab/tabid-40)
        /// <code><![CDATA[
        ///<calendar:SfCalendar x:Name="calendar"
        ///                                 CalendarIdentifier="HijriCalendar"/>
        /// ]]></code>
        /// # [C#](#tab/tabid-41)
        /// <code><![CDATA[
        /// this.calendar.CalendarIdentifier = "HijriCalendar";
        /// ]]></code>
        /// # [MainPage.xaml.cs](#tab/tabid-42)
        /// <code><![CDATA[
        /// // Add the following code snippet to the MainPage() method in the MainPage.xaml.cs file.
        /// public MainPage()
        /// {
        ///     InitializeComponent();
        ///     this.calendar.CalendarIdentifier = "HijriCalendar";
        /// }
        /// ]]></code>
        /// ***
        /// </example>
        public string CalendarIdentifier
        {
            get { return (string)GetValue(CalendarIdentifierProperty); }
            set { SetValue(CalendarIdentifierProperty, value); }
        }

        /// <summary>
        /// Gets or sets the minimum date.
        /// </summary>
        /// <value>
        /// It accepts DateTimeOffset value and its default value is 1/1/1920 00:00:00 +00:00.
        /// </value>
        /// <example>
        /// # [XAML](#tab/tabid-43)
        /// <code><![CDATA[
        ///<calendar:SfCalendar x:Name="calendar"
        ///                                 CalendarIdentifier="HijriCalendar"
        ///                                 MinDate="12/12/1422 12:00:00 AM +00:00"/>
        /// ]]></code>
        /// # [C#](#tab/tabid-44)
        /// <code><![CDATA[
        /// this.calendar.CalendarIdentifier = "HijriCalendar";
        /// this.calendar.MinDate = new DateTimeOffset(1422, 12, 12, 0, 0, 0, TimeSpan.FromSeconds(0));
        /// ]]></code>
        /// # [MainPage.xaml.cs](#tab/tabid-45)
        /// <code><![CDATA[
        /// // Add the following code snippet to the MainPage() method in the MainPage.xaml.cs file.
        /// public MainPage()
        /// {
        ///     InitializeComponent();
        ///     this.calendar.CalendarIdentifier = "HijriCalendar";
        ///     this.calendar.MinDate = new DateTimeOffset(1422, 12, 12, 0, 0, 0, TimeSpan.FromSeconds(0));
        /// }
        /// ]]></code>
        /// ***
        /// </example>
        public DateTimeOffset MinDate
        {
            get { return (DateTimeOffset)GetValue(MinDateProperty); }
            set { SetValue(MinDateProperty, value); }
        }

        /// <summary>
        /// Gets or sets the maximum date.
        /// </summary>
        /// <value>
        /// It accepts DateTimeOffset value and its default value is 31/12/2120 23:59:59.
        /// </value>
        /// <example>
        /// # [XAML](#tab/tabid-46)
        /// <code><![CDATA[
        ///<calendar:SfCalendar x:Name="calendar"
        ///                                 CalendarIdentifier="HijriCalendar"
        ///                                 MaxDate="12/12/1422 12:00:00 AM +00:00"/>
        /// ]]></code>
        /// # [C#](#tab/tabid-47)
        /// <code><![CDATA[
        /// this.calendar.CalendarIdentifier = "HijriCalendar";
        /// this.calendar.MaxDate = new DateTimeOffset(1422, 12, 12, 0, 0, 0, TimeSpan.FromSeconds(0));
        /// ]]></code>
        /// # [MainPage.xaml.cs](#tab/tabid-48)
        /// <code><![CDATA[
        /// // Add the following code snippet to the MainPage() method in the MainPage.xaml.cs file.
        /// public MainPage()
        /// {
        ///     InitializeComponent();
        ///     this.calendar.CalendarIdentifier = "HijriCalendar";
        ///     this.calendar.MaxDate = new DateTimeOffset(1422, 12, 12, 0, 0, 0, TimeSpan.FromSeconds(0));
        /// }
        /// ]]></code>
        /// ***
        /// </example>
        public DateTimeOffset MaxDate
        {
            get { return (DateTimeOffset)GetValue(MaxDateProperty); }
            set { SetValue(MaxDateProperty, value); }
        }

        /// <summary>
        /// Gets or sets the date format of calendar.
        /// </summary>
        /// <remarks>
        /// Ii accepts only .NET DateTooFormatting pattern.
        /// </remarks>
        /// <value>
        /// It accepts string value and its default value is {day.integer}.
        /// </value>
        /// <example>
        /// # [XAML](#tab/tabid-49)
        /// <code><![CDATA[
        ///<calendar:SfCalendar x:Name="calendar"
        ///                                 DayFormat="day dd"/>
        /// ]]></code>
        /// # [C#](#tab/tabid-50)
        /// <code><![CDATA[
        /// this.calendar.DayFormat = "day dd";
        /// ]]></code>
        /// # [MainPage.xaml.cs](#tab/tabid-51)
        /// <code><![CDATA[
        /// // Add the following code snippet to the MainPage() method in the MainPage.xaml.cs file.
        /// public MainPage()
        /// {
        ///     InitializeComponent();
        ///     this.calendar.DayFormat = "day dd";
        /// }
        /// ]]></code>
        /// ***
        /// </example>
        /// <remarks>
        /// For more information about the formats which are supported in  SfCalendar, refer to <see href="http://msdn.microsoft.com/en-us/library/8kb3ddd4(v=vs.90).aspx"/>
        /// </remarks>
        public string DayFormat
        {
            get { return (string)GetValue(DayFormatProperty); }
            set { SetValue(DayFormatProperty, value); }
        }

        /// <summary>
        /// Gets or sets the month format of SfCalendar.
        /// </summary>
        /// <remarks>
        /// Ii accepts only .NET DateTooFormatting pattern.
        /// </remarks>
        /// <value>
        /// It accepts string value and its default value is {month.abbreviated}.
        /// </value>
        /// <remarks>
        /// For more information about the formats which are supported in SfCalendar, refer to <see href="http://msdn.microsoft.com/en-us/library/8kb3ddd4(v=vs.90).aspx"/>.
        /// </remarks>
        /// <example>
        /// # [XAML](#tab/tabid-52)
        /// <code><![CDATA[
        ///<calendar:SfCalendar x:Name="calendar"
        ///                                 MonthFormat="mm yy"/>
        /// ]]></code>
        /// # [C#](#tab/tabid-53)
        /// <code><![CDATA[
        /// this.calendar.MonthFormat = "mm yy";
        /// ]]></code>
        /// # [MainPage.xaml.cs](#tab/tabid-54)
        /// <code><![CDATA[
        /// // Add the following code snippet to the MainPage() method in the MainPage.xaml.cs file.
        /// public MainPage()
        /// {
        ///     InitializeComponent();
        ///     this.calendar.MonthFormat = "mm yy";
        /// }
        /// ]]></code>
        /// ***
        /// </example>
        public string MonthFormat
        {
            get { return (string)GetValue(MonthFormatProperty); }
            set { SetValue(MonthFormatProperty, value); }
        }

        /// <summary>
        /// Gets or sets the format of week day name.
        /// </summary>
        /// <value>
        /// It accepts string value and its default value is {dayofweek.abbreviated(2)}
        /// </value>
        /// <example>
        /// # [XAML](#tab/tabid-55)
        /// <code><![CDATA[
        ///<calendar:SfCalendar x:Name="calendar"
        ///                                 DayOfWeekFormat="d dd"/>
        /// ]]></code>
        /// # [C#](#tab/tabid-56)
        /// <code><![CDATA[
        /// this.calendar.DayOfWeekFormat = "d dd";
        /// ]]></code>
        /// # [MainPage.xaml.cs](#tab/tabid-57)
        /// <code><![CDATA[
        /// // Add the following code snippet to the MainPage() method in the MainPage.xaml.cs file.
        /// public MainPage()
        /// {
        ///     InitializeComponent();
        ///     this.calendar.DayOfWeekFormat = "d dd";
        /// }
        /// ]]></code>
        /// ***
        /// </example>
        /// <remarks>
        /// For more information about the formats which are supported in SfCalendar, refer to <see href="https://learn.microsoft.com/en-us/dotnet/standard/base-types/custom-date-and-time-format-strings#the-r-r-format-specifier"/>.
        /// </remarks>
        public string DayOfWeekFormat
        {
            get { return (string)GetValue(DayOfWeekFormatProperty); }
            set { SetValue(DayOfWeekFormatProperty, value); }
        }

        /// <summary>
        /// Gets or sets the month text format of SfCalendar.
        /// </summary>
        /// <value>
        /// It accepts string value and its default value is "month year".
        /// </value>
        /// <example>
        /// # [XAML](#tab/tabid-58)
        /// <code><![CDATA[
        ///<calendar:SfCalendar x:Name="calendar"
        ///                                 MonthHeaderFormat="YYYY-MM"/>
        /// ]]></code>
        /// # [C#](#tab/tabid-59)
        /// <code><![CDATA[
        /// this.calendar.MonthHeaderFormat = "YYYY-MM";
        /// ]]></code>
        /// # [MainPage.xaml.cs](#tab/tabid-60)
        /// <code><![CDATA[
        /// // Add the following code snippet to the MainPage() method in the MainPage.xaml.cs file.
        /// public MainPage()
        /// {
        ///     InitializeComponent();
        ///     this.calendar.MonthHeaderFormat = "YYYY-MM";
        /// }
        /// ]]></code>
        /// ***
        /// </example>
        public string MonthHeaderFormat
        {
            get { return (string)GetValue(MonthHeaderFormatProperty); }
            set { SetValue(MonthHeaderFormatProperty, value); }
        }

        /// <summary>
        /// Gets or sets the selected date in SfCalendar.
        /// </summary>
        /// <value>
        /// It accepts DateTimeOffset value and its default value is null.
        /// </value>
        /// <remarks>
        /// This property is used, when the SelectionMode is set to Single.
        /// </remarks>
        /// <example>
        /// # [XAML](#tab/tabid-61)
        /// <code><![CDATA[
        ///<calendar:SfCalendar x:Name="calendar"
        ///                                 SelectionMode="Single"
        ///                                 SelectedDate="8/22/2021 02:01:59 AM +00:00"/>
        /// ]]></code>
        /// # [C#](#tab/tabid-62)
        /// <code><![CDATA[
        /// this.calendar.SelectionMode = CalendarSelectionMode.Single;
        /// this.calendar.SelectedDate = new DateTimeOffset(2021, 8, 22, 2, 1, 59, TimeSpan.FromSeconds(0));
        /// ]]></code>
        /// # [MainPage.xaml.cs](#tab/tabid-63)
        /// <code><![CDATA[
        /// // Add the following code snippet to the MainPage() method in the MainPage.xaml.cs file.
        /// public MainPage()
        /// {
        ///     InitializeComponent();
        ///     this.calendar.SelectionMode = CalendarSelectionMode.Single;
        ///     this.calendar.SelectedDate = new DateTimeOffset(2021, 8, 22, 2, 1, 59, TimeSpan.FromSeconds(0));
        /// }
        /// ]]></code>
        /// ***
        /// </example>
        public DateTimeOffset? SelectedDate
        {
            get { return (DateTimeOffset?)GetValue(SelectedDateProperty); }
            set { SetValue(SelectedDateProperty, value); }
        }

        /// <summary>
        /// Gets or sets the selected date range in SfCalendar.
        /// </summary>
        /// <value>
        /// It accepts DateTimeOffsetRange value and its default value is null.
        /// </value>
        /// <remarks>
        /// This property is used, when the SelectionMode is set to Range.
        /// </remarks>
        /// <example>
        /// # [XAML](#tab/tabid-64)
        /// <code><![CDATA[
        ///<calendar:SfCalendar Name="calendar"
        ///                                SelectionMode="Range"
        ///                                SelectedRange="8/24/2021 05:00:00 AM +00:00,8/28/2021 05:00:00 AM +00:00"/>
        /// ]]></code>
        /// # [C#](#tab/tabid-65)
        /// <code><![CDATA[
        /// this.calendar.SelectionMode = CalendarSelectionMode.Range;
        /// this.calendar.SelectedRange = new DateTimeOffsetRange(new DateTimeOffset(2021, 8, 24, 5, 0, 0, 0, TimeSpan.FromSeconds(0)), new DateTimeOffset(2021, 8, 28, 5, 0, 0, TimeSpan.FromSeconds(0))); 
        /// ]]></code>
        /// # [MainPage.xaml.cs](#tab/tabid-66)
        /// <code><![CDATA[
        /// // Add the following code snippet to the MainPage() method in the MainPage.xaml.cs file.
        /// public MainPage()
        /// {
        ///     InitializeComponent();
        ///     this.calendar.SelectionMode = CalendarSelectionMode.Range;
        ///     this.calendar.SelectedRange = new DateTimeOffsetRange(new DateTimeOffset(2021, 8, 24, 5, 0, 0, 0, TimeSpan.FromSeconds(0)), new DateTimeOffset(2021, 8, 28, 5, 0, 0, TimeSpan.FromSeconds(0))); 
        /// }
        /// ]]></code>
        /// ***
        /// </example>
        public DateTimeOffsetRange SelectedRange
        {
            get { return (DateTimeOffsetRange)GetValue(SelectedRangeProperty); }
            set { SetValue(SelectedRangeProperty, value); }
        }

        /// <summary>
        /// Gets or sets the selected dates collection in SfCalendar.
        /// </summary>
        /// <value>
        /// It accepts DateTimeOffsetCollection value and its default value is an empty collection.
        /// </value>
        /// <remarks>
        /// This property is used, when the SelectionMode is set to Multiple.
        /// </remarks>
        /// <example>
        /// # [XAML](#tab/tabid-67)
        /// <code><![CDATA[
        ///<calendar:SfCalendar Name="calendar"
        ///                                SelectionMode="Multiple">
        ///    <calendar:SfCalendar.SelectedDates>
        ///        <editors:DateTimeOffset>8/24/2021 05:00:00 AM +00:00</editors:DateTimeOffset>
        ///        <editors:DateTimeOffset>8/25/2021 05:00:00 AM +00:00</editors:DateTimeOffset>
        ///    </calendar:SfCalendar.SelectedDates>
        ///</calendar:SfCalendar>
        /// ]]></code>
        /// # [C#](#tab/tabid-68)
        /// <code><![CDATA[
        /// this.calendar.SelectionMode = CalendarSelectionMode.Multiple;
        /// DateTimeOffsetCollection SelectedDates = new DateTimeOffsetCollection() { new DateTimeOffset(2021, 8, 24, 5, 0, 0, TimeSpan.FromSeconds(0)), new DateTimeOffset(2021, 8, 26, 5, 0, 0, TimeSpan.FromSeconds(0))};
        /// this.calendar.SelectedDates = SelectedDates;
        /// ]]></code>
        /// # [MainPage.xaml.cs](#tab/tabid-69)
        /// <code><![CDATA[
        /// // Add the following code snippet to the MainPage() method in the MainPage.xaml.cs file.
        /// public MainPage()
        /// {
        ///     InitializeComponent();
        ///     this.calendar.SelectionMode = CalendarSelectionMode.Multiple;
        ///     DateTimeOffsetCollection SelectedDates = new DateTimeOffsetCollection() { new DateTimeOffset(2021, 8, 24, 5, 0, 0, TimeSpan.FromSeconds(0)), new DateTimeOffset(2021, 8, 26, 5, 0, 0, TimeSpan.FromSeconds(0))};
        ///     this.calendar.SelectedDates = SelectedDates;
        /// }
        /// ]]></code>
        /// ***
        /// </example>
        public DateTimeOffsetCollection SelectedDates
        {
            get { return (DateTimeOffsetCollection)GetValue(SelectedDatesProperty); }
            set { SetValue(SelectedDatesProperty, value); }
        }

        /// <summary>
        /// Gets or sets the selection mode.
        /// </summary>
        /// <value>
        /// It accepts None, Single, Multiple and Range values and its default value is Single.
        /// </value>
        /// <example>
        /// # [XAML](#tab/tabid-73)
        /// <code><![CDATA[
        ///<calendar:SfCalendar Name="calendar"
        ///                                SelectionMode="Single"/>
        /// ]]></code>
        /// # [C#](#tab/tabid-74)
        /// <code><![CDATA[
        /// this.calendar.SelectionMode = CalendarSelectionMode.Single;
        /// ]]></code>
        /// # [MainPage.xaml.cs](#tab/tabid-75)
        /// <code><![CDATA[
        /// // Add the following code snippet to the MainPage() method in the MainPage.xaml.cs file.
        /// public MainPage()
        /// {
        ///     InitializeComponent();
        ///     this.calendar.SelectionMode = CalendarSelectionMode.Single;
        /// }
        /// ]]></code>
        /// ***
        /// </example>
        /// <remarks>
        /// None is used to disable selection in SfCalendar.
        /// </remarks>
        public CalendarSelectionMode SelectionMode
        {
            get { return (CalendarSelectionMode)GetValue(SelectionModeProperty); }
            set { SetValue(SelectionModeProperty, value); }
        }

        /// <summary>
        /// Gets the CalendarHeaderInfo instance from HeaderInfo dependency property.
        /// </summary>
        /// <remarks>
        /// This property is used to change the arrow button path and style and also to retrieve the header text for the sfCalendar.
        /// </remarks>
        /// <value>
        /// It accepts CalendarHeaderInfo value and its default value is null.
        /// </value>
        /// <example>
        /// <code><![CDATA[
        ///<calendar:SfCalendar.ControlTemplate>
        ///    <ControlTemplate TargetType="calendar:SfCalendar">
        ///        <Grid>
        ///            <Grid.RowDefinitions>
        ///                <RowDefinition Height="48"/>
        ///                <RowDefinition Height=""/>
        ///            </Grid.RowDefinitions>
        ///            <calendar:CalendarHeader x:Name="PART_CalendarHeader"
        ///                                     DataContext="{TemplateBinding HeaderInfo}"/>
        ///        </Grid>
        ///    </ControlTemplate>
        ///</calendar:SfCalendar.ControlTemplate>
        /// ]]></code>
        /// </example>
        public CalendarHeaderInfo HeaderInfo
        {
            get { return (CalendarHeaderInfo)GetValue(HeaderInfoProperty); }
            private set { SetValue(HeaderInfoProperty, value); }
        }

        /// <summary>
        /// Gets or sets the out of scope visibility for SfCalendar.
        /// </summary>
        /// <value>
        /// It accepts OutOfScopeVisibility values and its default is Enabled.
        /// </value>
        /// <example>
        /// # [XAML](#tab/tabid-10)
        /// <code><![CDATA[
        ///<calendar:SfCalendar x:Name="calendar"
        ///                                 OutOfScopeVisibility="Enabled"/>
        /// ]]></code>
        /// # [C#](#tab/tabid-124)
        /// <code><![CDATA[
        /// this.calendar.OutOfScopeVisibility = OutOfScopeVisibility.Enabled;
        /// ]]></code>
        /// # [MainPage.xaml.cs](#tab/tabid-12)
        /// <code><![CDATA[
        /// // Add the following code snippet to the MainPage() method in the MainPage.xaml.cs file.
        /// public MainPage()
        /// {
        ///     InitializeComponent();
        ///     this.calendar.OutOfScopeVisibility = OutOfScopeVisibility.Enabled;
        /// }
        /// ]]></code>
        /// ***
        /// </example>
        public OutOfScopeVisibility OutOfScopeVisibility
        {
            get { return (OutOfScopeVisibility)GetValue(OutOfScopeVisibilityProperty); }
            set { SetValue(OutOfScopeVisibilityProperty, value); }
        }

        /// <summary>
        /// Gets or sets the value which decides how the item will be highlighted when there is a selected value.
        /// </summary>
        /// <value>
        /// It accepts ItemBackground, Outline, OutlineAndBackground and its default value Outline.
        /// </value>
        /// <example>
        /// # [XAML](#tab/tabid-76)
        /// <code><![CDATA[
        ///<calendar:SfCalendar x:Name="calendar"
        ///                                 SelectionHighlightMode="Outline"/>
        /// ]]></code>
        /// # [C#](#tab/tabid-77)
        /// <code><![CDATA[
        /// this.calendar.SelectionHighlightMode = SelectionHighlightMode.Outline;
        /// ]]></code>
        /// # [MainPage.xaml.cs](#tab/tabid-78)
        /// <code><![CDATA[
        /// // Add the following code snippet to the MainPage() method in the MainPage.xaml.cs file.
        /// public MainPage()
        /// {
        ///     InitializeComponent();
        ///     this.calendar.SelectionHighlightMode = SelectionHighlightMode.Outline;
        /// }
        /// ]]></code>
        /// ***
        /// </example>
        public SelectionHighlightMode SelectionHighlightMode
        {
            get { return (SelectionHighlightMode)GetValue(SelectionHighlightModeProperty); }
            set { SetValue(SelectionHighlightModeProperty, value); }
        }

        /// <summary>
        /// Gets or sets the value which decides shape of selection highlighter when there is a selected value.
        /// </summary>
        /// <value>
        /// It accepts Circle, Square and its default value Circle.
        /// </value>
        /// <example>
        /// # [XAML](#tab/tabid-79)
        /// <code><![CDATA[
        ///<calendar:SfCalendar x:Name="calendar"
        ///                                 SelectionShape="Square"/>
        /// ]]></code>
        /// # [C#](#tab/tabid-80)
        /// <code><![CDATA[
        /// this.calendar.SelectionShape = SelectionShape.Square;
        /// ]]></code>
        /// # [MainPage.xaml.cs](#tab/tabid-81)
        /// <code><![CDATA[
        /// // Add the following code snippet to the MainPage() method in the MainPage.xaml.cs file.
        /// public MainPage()
        /// {
        ///     InitializeComponent();
        ///     this.calendar.SelectionShape= SelectionShape.Square;
        /// }
        /// ]]></code>
        /// ***
        /// </example>
        public SelectionShape SelectionShape
        {
            get { return (SelectionShape)GetValue(SelectionShapeProperty); }
            set { SetValue(SelectionShapeProperty, value); }
        }

        /// <summary>
        /// Gets or sets the navigation direction of the sfCalendar.
        /// </summary>
        /// <value>
        /// It accepts Vertical and Horizontal and its default value is Vertical.
        /// </value>
        /// <example>
        /// # [XAML](#tab/tabid-19)
        /// <code><![CDATA[
        ///<calendar:SfCalendar x:Name="calendar"
        ///                                 NavigationDirection="Vertical"/>
        /// ]]></code>
        /// # [C#](#tab/tabid-20)
        /// <code><![CDATA[
        /// this.calendar.NavigationDirection = Orientation.Vertical;
        /// ]]></code>
        /// # [MainPage.xaml.cs](#tab/tabid-21)
        /// <code><![CDATA[
        /// // Add the following code snippet to the MainPage() method in the MainPage.xaml.cs file.
        /// public MainPage()
        /// {
        ///     InitializeComponent();
        ///     this.calendar.NavigationDirection = Orientation.Vertical;
        /// }
        /// ]]></code>
        /// ***
        /// </example>
        public Microsoft.UI.Xaml.Controls.Orientation NavigationDirection
        {
            get { return (Microsoft.UI.Xaml.Controls.Orientation)GetValue(NavigationDirectionProperty); }
            set { SetValue(NavigationDirectionProperty, value); }
        }

        /// <summary>
        /// Gets or sets the collection of blackout dates.
        /// </summary>
        /// <value>
        /// It Accepts DatTimeOffsetCollection value and Default value is null.
        /// </value>
        /// <example>
        /// # [XAML](#tab/tabid-25)
        /// <code><![CDATA[
        ///<calendar:SfCalendar x:Name="sfCalendar" 
        ///                                 Style="{StaticResource CalendarStyle}">
        ///    <calendar:SfCalendar.BlackoutDates>
        ///        <editors:DateTimeOffset>25/10/2018 00:00:00 +00:00</editors:DateTimeOffset>
        ///    </calendar:SfCalendar.BlackoutDates>
        ///</calendar:SfCalendar>   
        /// ]]></code>
        /// # [C#](#tab/tabid-26)
        /// <code><![CDATA[
        /// //Adding Blackout dates
        /// this.sfCalendar.BlackoutDates = new DateTimeOffsetCollection();
        /// this.sfCalendar.BlackoutDates.Add(new DateTimeOffset(new DateTime(2022, 09, 19)));
        ///  this.sfCalendar.BlackoutDates.Add(new DateTimeOffset(new DateTime(2022, 09, 20)));
        /// ]]></code>
        /// # [MainPage.xaml.cs](#tab/tabid-27)
        /// <code><![CDATA[
        /// // Add the following code snippet to the MainPage() method in the MainPage.xaml.cs file.
        /// public MainPage()
        /// {
        ///     InitializeComponent();
        ///     //Adding Blackout dates
        ///     this.sfCalendar.BlackoutDates = new DateTimeOffsetCollection();
        ///     this.sfCalendar.BlackoutDates.Add(new DateTimeOffset(new DateTime(2022, 09, 19)));
        ///     this.sfCalendar.BlackoutDates.Add(new DateTimeOffset(new DateTime(2022, 09, 20)));
        /// }
        /// ]]></code>
        /// ***
        /// </example>
        public Syncfusion.UI.Xaml.Editors.DateTimeOffsetCollection BlackoutDates
        {
            get { return (Syncfusion.UI.Xaml.Editors.DateTimeOffsetCollection)GetValue(BlackoutDatesProperty); }
            set { SetValue(BlackoutDatesProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the week numbers should be displayed.
        /// </summary>
        /// <value>
        /// Returns <c>true</c> if week numbers should be shown; otherwise, <c>false</c>. Default value is <c>false</c>.
        /// </value>
        /// <example>
        /// # [XAML](#tab/tabid-22)
        /// <code><![CDATA[
        ///<calendar:SfCalendar x:Name="calendar" 
        ///                                 ShowWeekNumbers="True" />
        /// ]]></code>
        /// # [C#](#tab/tabid-23)
        /// <code><![CDATA[
        /// this.calendar.ShowWeekNumbers = true;
        /// ]]></code>
        /// # [MainPage.xaml.cs](#tab/tabid-24)
        /// <code><![CDATA[
        /// this.calendar.ShowWeekNumbers = true;
        /// ]]></code>
        /// ***
        /// </example>
        public bool ShowWeekNumbers
        {
            get { return (bool)GetValue(ShowWeekNumbersProperty); }
            set { SetValue(ShowWeekNumbersProperty, value); }
        }
        /// <summary>
        /// Gets or sets the week number rule used to calculate week numbers.
        /// </summary>
        /// <remarks>
        /// This property determines how week numbers are calculated, using the "System.Globalization.CalendarWeekRule".
        /// Possible values include:
        /// - "CalendarWeekRule.FirstDay": Week 1 is the first day of the calendar year.
        /// - "CalendarWeekRule.FirstFullWeek": Week 1 is the first full week of the calendar year.
        /// - "CalendarWeekRule.FirstFourDayWeek": Week 1 starts with the first day of the calendar year if it falls on Monday, Tuesday, Wednesday, or Thursday. Otherwise, Week 1 is the following week.
        /// </remarks>
        /// <example>
        /// # [XAML](#tab/tabid-105)
        /// <code><![CDATA[
        ///<calendar:SfCalendar x:Name="calendar" 
        ///                                 WeekNumberRule="FirstDay"/>
        /// ]]></code>
        /// # [C#](#tab/tabid-106)
        /// <code><![CDATA[
        /// this.calendar.WeekNumberRule = System.Globalization.CalendarWeekRule.FirstDay;
        /// ]]></code>
        /// # [MainPage.xaml.cs](#tab/tabid-107)
        /// <code><![CDATA[
        /// // Add the following code snippet to the MainPage() method in the MainPage.xaml.cs file.
        /// public MainPage()
        /// {
        ///     InitializeComponent();
        ///     this.calendar.WeekNumberRule = System.Globalization.CalendarWeekRule.FirstDay;
        /// }
        /// ]]></code>
        /// ***
        /// </example>
        public CalendarWeekRule WeekNumberRule
        {
            get { return (CalendarWeekRule)GetValue(WeekNumberRuleProperty); }
            set { SetValue(WeekNumberRuleProperty, value); }
        }
        /// <summary>
        ///   Gets or sets the display format for the week numbers. The default value is "#".
        /// </summary>
        /// <example>
        /// # [XAML](#tab/tabid-104)
        /// <code><![CDATA[
        ///<calendar:SfCalendar x:Name="calendar" WeekNumberFormat="#"/>
        /// ]]></code>
        /// # [C#](#tab/tabid-102)
        /// <code><![CDATA[
        /// this.calendar.WeekNumberFormat = "#";
        /// ]]></code>
        /// # [MainPage.xaml.cs](#tab/tabid-103)
        /// <code><![CDATA[
        /// // Add the following code snippet to the MainPage() method in the MainPage.xaml.cs file.
        /// public MainPage()
        /// {
        ///     InitializeComponent();
        ///     this.calendar.WeekNumberFormat = "#";
        /// }
        /// ]]></code>
        /// ***
        /// </example>
        public string WeekNumberFormat
        {
            get { return (string)GetValue(WeekNumberFormatProperty); }
            set { SetValue(WeekNumberFormatProperty, value); }
        }
        #endregion

        #region Public methods

        /// <summary>
        /// Changes the current view of the Calendar.
        /// </summary>
        /// <param name="scrollTo">
        /// Specifies the date to be displayed.
        /// </param>
        /// <example>
        /// # [XAML](#tab/tabid-82)
        /// <code><![CDATA[
        ///<calendar:SfCalendar x:Name="calendar"/>
        /// ]]></code>
        /// # [C#](#tab/tabid-83)
        /// <code><![CDATA[
        /// this.calendar.SetDisplayDate(new DateTimeOffset(new DateTime(2021, 7, 22)));
        /// ]]></code>
        /// # [MainPage.xaml.cs](#tab/tabid-84)
        /// <code><![CDATA[
        /// // Add the following code snippet to the MainPage() method in the MainPage.xaml.cs file.
        /// public MainPage()
        /// {
        ///     InitializeComponent();
        ///     this.calendar.SetDisplayDate(new DateTimeOffset(new DateTime(2021, 7, 22)));
        /// }
        /// ]]></code>
        /// ***
        /// </example>
        public void SetDisplayDate(DateTimeOffset scrollTo)
        {
            // HeaderInfo is assumed non-null here; it is null only after Dispose.
            this.navigatorState?.SetDisplayDate(scrollTo, this.HeaderInfo!);
        }
        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion

        #region Internal methods
        internal bool IsBlackOutDate(DateTimeOffset? selectedDate)
        {
            if (this.GetActiveNavigator() == null)
            {
                return false;
            }
            return this.GetActiveNavigator().IsBlackOutDate(selectedDate);
        }

        internal NavigatorBase? GetActiveNavigator()
        {
            return this.navigatorState?.ActiveNavigator;
        }
        #endregion

        #region Internal methods
        internal void OnCalendarItemClicked(CalendarItem container)
        {
            if (this.header != null)
            {
                this.navigatorState?.OnCalendarItemClicked(container, this.header);
            }
        }
        internal void RaiseItemPreparedEvent(CalendarItem container)
        {
            if (!(container.DataContext is CalendarItemInfo item))
            {
                return;
            }

            if (this.ItemPrepared != null)
            {
                var args = new CalendarItemPreparedEventArgs(container, item);
                this.ItemPrepared(this, args);
            }

            // ItemPrepared runs before the blackout and min/max flags are applied, so a handler
            // sees the item before these states are added.
            if (GetActiveNavigator()?.IsBlackout(item) ?? false)
            {
                item.IsBlackout = true;
            }

            if (GetActiveNavigator()?.IsBeyondMinMaxDate(item) ?? false)
            {
                item.Add(CalendarDateInfo.Disabled);
            }
        }
        #endregion

        #region Protected methods

        /// <summary>
        /// Dispose all the managed and unmanaged resource used by this instance
        /// </summary>
        /// <param name="disposing">Indicates whether the managed resources should be released.</param>
        protected virtual void Dispose(bool disposing)
        {
            // This flag gates OnItemViewRepeaterElementClearing, so it must be set before the
            // repeaters are cleared below, or their cleared elements would not be disposed.
            this.isDisposed = disposing;
            if (disposing)
            {
                this.UnHookEvents();
                this.Loaded -= OnLoaded;
                this.Unloaded -= OnUnloaded;
                this.ClearSelectedRange();
                if (this.HeaderInfo != null)
                {
                    this.HeaderInfo = null;
                }
                if (this.weekDayNamesGrid != null)
                {
                    foreach (CalendarItem child in this.weekDayNamesGrid.Children)
                    {
                        child.Dispose();

                    }
                    this.weekDayNamesGrid.Children.Clear();
                    this.weekDayNamesGrid = null;
                }
                if (this.header != null)
                {
                    this.header.Dispose();
                    this.header = null;
                }
                if (this.SelectedDates != null)
                {
                    this.SelectedDates.Clear();
                    this.SelectedDates = null;
                }
                if (this.navigatorState != null)
                {
                    this.navigatorState.Dispose();
                    this.navigatorState = null;
                }
                if (this.BlackoutDates != null)
                {
                    this.BlackoutDates.Clear();
                    this.BlackoutDates = null;
                }
                if (this.monthViewRepeater != null)
                {
                    monthViewRepeater.ElementClearing -= OnItemViewRepeaterElementClearing;
                    monthViewRepeater.DataContext = null;
                    monthViewRepeater.ItemsSource = null;
                    monthViewRepeater = null;
                }
                if (this.yearViewRepeater != null)
                {
                    yearViewRepeater.ElementClearing -= OnItemViewRepeaterElementClearing;
                    yearViewRepeater.DataContext = null;
                    yearViewRepeater.ItemsSource = null;
                    yearViewRepeater = null;
                }
                if (this.decadeViewRepeater != null)
                {
                    decadeViewRepeater.ElementClearing -= OnItemViewRepeaterElementClearing;
                    decadeViewRepeater.DataContext = null;
                    decadeViewRepeater.ItemsSource = null;
                    decadeViewRepeater = null;
                }
                if (this.centuryViewRepeater != null)
                {
                    centuryViewRepeater.ElementClearing -= OnItemViewRepeaterElementClearing;
                    centuryViewRepeater.DataContext = null;
                    centuryViewRepeater.ItemsSource = null;
                    centuryViewRepeater = null;
                }
                if (this.monthOutterGrid != null)
                {
                    this.monthOutterGrid.Children.Clear();
                    this.monthOutterGrid = null;
                }
                if (this.outterGrid != null)
                {
                    this.outterGrid.Children.Clear();
                    this.outterGrid = null;
                }
                // Dropping the template and data context releases the visual tree references after
                // all parts are torn down.
                this.Template = null;
                this.DataContext = null;
                GC.SuppressFinalize(this);
            }
        }

        /// <inheritdoc/>
        protected override void OnPointerWheelChanged(PointerRoutedEventArgs e)
        {
            if (e == null)
            {
                throw new ArgumentNullException(nameof(e));
            }

            base.OnPointerWheelChanged(e);
            if (this.NavigationDirection == Microsoft.UI.Xaml.Controls.Orientation.Vertical)
            {
                // Wheel deltas come in steps of 120 per notch, so this turns one notch into 120
                // divided by the item height; with 40 px items a notch of 120 gives 3, and a notch
                // of -240 gives -6. If no navigator is active the divisor falls back to 0, and any
                // non-zero delta then divides to infinity.
                var itemHeight = 120d / this.GetActiveNavigator()?.GetView().ItemHeight ?? 0;
                // The delta is divided by the item height again, so the value passed to
                // ScrollDelta is the wheel delta scaled by item height squared over 120, not a
                // plain item count.
                double count = e.GetCurrentPoint(this).Properties.MouseWheelDelta / itemHeight;
                this.navigatorState?.ScrollDelta(count, this.HeaderInfo!);
                this.navigatorState?.UpdateHeaderButtonsVisibility();
            }
            e.Handled = true;
        }

        /// <inheritdoc/>
        protected override Microsoft.UI.Xaml.Automation.Peers.AutomationPeer OnCreateAutomationPeer()
        {
            return new CalendarAutomationPeer(this);
        }

        /// <inheritdoc/>
        protected override void OnManipulationDelta(ManipulationDeltaRoutedEventArgs e)
        {
            if (e == null)
            {
                throw new ArgumentNullException(nameof(e));
            }

            base.OnManipulationDelta(e);
            // Mouse drags are ignored so that only touch and pen move the view; mouse users scroll
            // with the wheel handler instead.
            if (this.navigatorState != null && e.PointerDeviceType != Microsoft.UI.Input.PointerDeviceType.Mouse)
            {
                if (this.NavigationDirection == Microsoft.UI.Xaml.Controls.Orientation.Vertical)
                {
                    this.navigatorState.ScrollDelta(e.Delta.Translation.Y, this.HeaderInfo!);
                }
                else
                {
                    // A horizontal swipe turns the page only once the cumulative drag passes 50 px
                    // either way. Complete ends the manipulation so one swipe moves exactly one
                    // page instead of repeating on every later delta.
                    if (e.Cumulative.Translation.X > 50)
                    {
                        if (this.navigatorState.PreviousScrollButtonEnabled)
                        {
                            ScrollPrevious(null);
                            e.Complete();
                        }
                    }
                    else if (e.Cumulative.Translation.X < -50)
                    {
                        if (this.navigatorState.NextScrollButtonEnabled)
                        {
                            ScrollNext(null);
                            e.Complete();
                        }
                    }
                }

                this.navigatorState.UpdateHeaderButtonsVisibility();
            }
        }

        /// <inheritdoc />
        protected override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            CalendarItemsLayout? monthViewLayout = null;
            CalendarItemsLayout? yearViewLayout = null;
            CalendarItemsLayout? decadeView = null;
            CalendarItemsLayout? centuryViewlayout = null;
            var monthView = GetTemplateChild("MonthView") as ItemsRepeater;
            if (monthView != null)
            {
                monthView.DataContext = this;
                monthViewLayout = monthView.Layout as CalendarItemsLayout;
                monthView.ItemsSource = this.navigatorState?.MonthNavigator?.Dates;
                this.monthViewRepeater = monthView;
                this.monthViewRepeater.ElementClearing += OnItemViewRepeaterElementClearing;
            }

            monthView = GetTemplateChild("YearView") as ItemsRepeater;
            if (monthView != null)
            {
                monthView.DataContext = this;
                yearViewLayout = monthView.Layout as CalendarItemsLayout;
                monthView.ItemsSource = this?.navigatorState?.YearNavigator?.Months;
                this.yearViewRepeater = monthView;
                this.yearViewRepeater.ElementClearing += OnItemViewRepeaterElementClearing;
            }

            monthView = GetTemplateChild("DecadeView") as ItemsRepeater;
            if (monthView != null)
            {
                monthView.DataContext = this;
                decadeView = monthView.Layout as CalendarItemsLayout;
                monthView.ItemsSource = this?.navigatorState?.DecadeNavigator?.Years;
                this.decadeViewRepeater = monthView;
                this.decadeViewRepeater.ElementClearing += OnItemViewRepeaterElementClearing;
            }

            monthView = GetTemplateChild("CenturyView") as ItemsRepeater;
            if (monthView != null)
            {
                monthView.DataContext = this;
                centuryViewlayout = monthView.Layout as CalendarItemsLayout;
                monthView.ItemsSource = this?.navigatorState?.CenturyNavigator?.Decades;
                this.centuryViewRepeater = monthView;
                this.centuryViewRepeater.ElementClearing += OnItemViewRepeaterElementClearing;
            }


            // Layouts are handed to the navigators first. Weeks, the current view and the scroll
            // position depend on them, in that order.
            if (this.navigatorState != null)
            {
                this.navigatorState.InitViews(monthViewLayout, yearViewLayout, decadeView, centuryViewlayout);
                this.GetActiveNavigator()?.GetView().SetNumberOfWeeksInView();
                this.navigatorState.UpdateCurrentView(this.DisplayMode);
                this.navigatorState.ScrollToDate();
            }

            // The handler is detached from the old template part before the field is replaced, so
            // the old grid does not keep the calendar alive.
            if (this.weekDayNamesGrid != null)
            {
                this.weekDayNamesGrid.SizeChanged -= OnWeekDaySizeChanged;
            }

            this.weekDayNamesGrid = GetTemplateChild("WeekDayNames") as Grid;
            if (this.weekDayNamesGrid != null)
            {
                this.weekDayNamesGrid.SizeChanged += OnWeekDaySizeChanged;
            }

            if (this.outterGrid != null)
            {
                this.outterGrid.SizeChanged -= OnOuterGridSizeChanged;
            }

            this.outterGrid = GetTemplateChild("OutterGrid") as Grid;
            if (this.outterGrid != null)
            {
                this.outterGrid.SizeChanged += OnOuterGridSizeChanged;
            }

            if (this.monthOutterGrid != null)
            {
                this.monthOutterGrid.SizeChanged -= OnOuterGridSizeChanged;
            }
            this.monthOutterGrid = GetTemplateChild("MonthOutterGrid") as Grid;
            if (this.monthOutterGrid != null)
            {
                this.monthOutterGrid.SizeChanged += OnOuterGridSizeChanged;
            }

            this.header = GetTemplateChild("CalendarHeader") as CalendarHeader;
            if (this.weekDayNamesGrid != null)
            {
                this.navigatorState?.UpdateWeekItems(this.weekDayNamesGrid);
            }

            this.navigatorState?.UpdateWeekNumbers();

            if (this.navigatorState != null)
            {
                this.navigatorState.OnOutOfScopeVisibilityChanged(this.OutOfScopeVisibility);
                this.navigatorState.OnSelectionHighlightModeChanged(this.SelectionHighlightMode);
                this.navigatorState.OnSelectionShapeChanged(this.SelectionShape);
            }
            // The same unhook-then-hook pattern applies after template parts are replaced, so the
            // new grids get handlers and the commands are rebuilt.
            this.UnHookEvents();
            this.HookEvents();
            this.OnLanguageChanged();
        }

        /// <inheritdoc/>
        protected override Size MeasureOverride(Size availableSize)
        {
            // An explicit Width or Height caps measuring; otherwise the calendar measures
            // unconstrained and sizes to its content.
            availableSize.Width = double.IsNaN(this.Width) ? double.PositiveInfinity : this.Width;
            availableSize.Height = double.IsNaN(this.Height) ? double.PositiveInfinity : this.Height;
            this.navigatorState?.UpdateHeaderText(HeaderInfo!);
            return base.MeasureOverride(availableSize);
        }

        /// <inheritdoc/>
        protected override void OnKeyDown(KeyRoutedEventArgs e)
        {
            if (e == default(KeyRoutedEventArgs))
            {
                throw new ArgumentNullException(nameof(e));
            }

            var container = e.OriginalSource as CalendarItem;
            if (container != null)
            {
                var info = container.DataContext as CalendarItemInfo;
                var date = (DateTimeOffset?)info?.Date;
                var item = info as CalendarYearRangeItemInfo;
                if (item != null)
                {
                    // Decade and century items cover a span of years, so their start date is used
                    // as the reference for key navigation.
                    date = item.StartDate;
                }

                VirtualKey keyCode = VirtualKey.Control;
                if (CalendarExtentions.IsKeyPressed(keyCode) && e.Key == VirtualKey.Up)
                {
                    e.Handled = true;
                    if (this.navigatorState != null)
                    {
                        // The focused date is restored from the previous keystroke before
                        // navigating or clicking, so the focus that the view change produces
                        // starts from the item the user was on.
                        this.navigatorState.KeyboardFocusedDate = this.navigatorState.OldKeyboardFocusedDate;
                    }

                    this.HeaderInfo?.NavigateToParentView.Execute((object?)null);
                }
                else if ((CalendarExtentions.IsKeyPressed(keyCode) && e.Key == VirtualKey.Down) || (e.Key == VirtualKey.Enter || e.Key == VirtualKey.Space))
                {
                    var isMinDisplayMode = this.DisplayMode == this.MinDisplayMode;

                    if (this.navigatorState != null)
                    {
                        this.navigatorState.KeyboardFocusedDate = this.navigatorState.OldKeyboardFocusedDate;
                    }

                    this.OnCalendarItemClicked(container);

                    // Enter, Space or Ctrl+Down is marked handled only while the view can still
                    // drill down. At the lowest display mode the key is left unhandled so it can
                    // bubble, except in Range mode, where it stays handled until the range has
                    // both ends.
                    e.Handled = this.SelectionMode == CalendarSelectionMode.Range ? !isMinDisplayMode || !this.SelectedRange.HasRange() : !isMinDisplayMode;
                }
                else
                {
                    // For arrow and other keys, the active navigator maps the key to a target
                    // date. Only when it yields one is the key consumed and focus moved.
                    var previousDate = GetActiveNavigator()?.GetNavigationDate(date!.Value, e.Key);
                    if (previousDate != null)
                    {
                        e.Handled = true;
                        this.navigatorState?.UpdateKeyboardFocusedDate(previousDate, this.HeaderInfo!);
                    }
                }
            }
            else if (e.Key == VirtualKey.Up || e.Key == VirtualKey.Down || e.Key == VirtualKey.Left || e.Key == VirtualKey.Right)
            {
                e.Handled = true;
                this.navigatorState?.UpdateKeyboardFocusedDate(this.navigatorState.FocusedOrigin, this.HeaderInfo!);
            }
            else if (!CalendarExtentions.IsKeyPressed(VirtualKey.Shift) && !CalendarExtentions.IsKeyPressed(VirtualKey.Control) && e.Key == VirtualKey.Tab)
            {
                var buttonElement = e.OriginalSource as Microsoft.UI.Xaml.Controls.Button;
                // A plain Tab from the next-scroll button moves focus into the item grid at the
                // last focused date, or at the origin if there is none.
                if (buttonElement != null && buttonElement.Name == "ScrollNext")
                {
                    e.Handled = true;
                    var mDate = this.navigatorState?.OldKeyboardFocusedDate ?? this.navigatorState?.FocusedOrigin;
                    this.navigatorState?.UpdateKeyboardFocusedDate(mDate, this.HeaderInfo!);
                }
            }

            // The focused date is remembered after every key so the next key press can restore it.
            if (this.navigatorState?.KeyboardFocusedDate != null)
            {
                this.navigatorState.OldKeyboardFocusedDate = this.navigatorState.KeyboardFocusedDate;
            }

            base.OnKeyDown(e);
        }

        /// <inheritdoc/>
        protected override void OnGotFocus(RoutedEventArgs e)
        {
            base.OnGotFocus(e);
            if (e == default(RoutedEventArgs))
            {
                throw new ArgumentNullException(nameof(e));
            }

            var isShiftKeyPressed = CalendarExtentions.IsKeyPressed(VirtualKey.Shift);
            var isTabKeyPressed = CalendarExtentions.IsKeyPressed(VirtualKey.Tab);
            // Shift+Tab landing on an item puts focus back on the remembered date, not on
            // whichever item received focus.
            if ((e.OriginalSource is CalendarItem) && isShiftKeyPressed && isTabKeyPressed)
            {
                var date = this.navigatorState?.OldKeyboardFocusedDate ?? this.navigatorState?.FocusedOrigin;
                this.navigatorState?.UpdateKeyboardFocusedDate(date, this.HeaderInfo!);
            }
        }
        #endregion

        #region Dependency properties handling methods
        /// <summary>
        /// Called whenever the BlackoutDates are changed.
        /// </summary>
        /// <param name="sender">SfCalendar.</param>
        /// <param name="args">DependencyPropertyChangedEventArgs.</param>
        private static void OnBlackoutDatesChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            var calendar = sender as SfCalendar;
            var oldValue = (Syncfusion.UI.Xaml.Editors.DateTimeOffsetCollection)args.OldValue;
            var newValue = (Syncfusion.UI.Xaml.Editors.DateTimeOffsetCollection)args.NewValue;

            if (calendar == null)
            {
                return;
            }

            calendar.navigatorState?.OnBlackoutDatesChanged(oldValue, newValue);
        }

        /// <summary>
        /// Called whenever the NavigationDirection are changed.
        /// </summary>
        /// <param name="sender">SfCalendar.</param>
        /// <param name="args">DependencyPropertyChangedEventArgs.</param>
        private static void OnNavigationDirectionChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            var calendar = sender as SfCalendar;
            calendar?.OnNavigationDirectionChanged();
        }

        /// <summary>
        /// Called whenever the CalendarIdentifier are changed.
        /// </summary>
        /// <param name="d">SfCalendar.</param>
        /// <param name="e">DependencyPropertyChangedEventArgs.</param>
        private static void OnCalendarIdentifierChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var calendar = d as SfCalendar;
            calendar?.OnCalendarIdentifierChanged();
        }

        /// <summary>
        /// Called whenever the SelectionHighlightMode are changed.
        /// </summary>
        /// <param name="d">SfCalendar.</param>
        /// <param name="e">DependencyPropertyChangedEventArgs.</param>
        private static void OnSelectionHighlightModeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var calendar = d as SfCalendar;
            if (calendar != null)
            {
                calendar.navigatorState?.OnSelectionHighlightModeChanged(calendar.SelectionHighlightMode);
            }
        }

        /// <summary>
        /// Called whenever the SelectionShape are changed.
        /// </summary>
        /// <param name="d">SfCalendar.</param>
        /// <param name="e">DependencyPropertyChangedEventArgs.</param>
        private static void OnSelectionShapeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var calendar = d as SfCalendar;
            if (calendar != null)
            {
                calendar.navigatorState?.OnSelectionShapeChanged(calendar.SelectionShape);
            }
        }

        /// <summary>
        /// Called whenever the DisplayMode are changed.
        /// </summary>
        /// <param name="d">SfCalendar.</param>
        /// <param name="e">DependencyPropertyChangedEventArgs.</param>
        private static void OnDisplayModeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var calendar = d as SfCalendar;
            if (calendar == null)
            {
                return;
            }

            calendar.OnDisplayModeChanged();
            calendar.navigatorState?.UpdateCurrentView(calendar.DisplayMode);
            calendar.GetActiveNavigator()?.ScrollToView(calendar.navigatorState?.FocusedOrigin ?? default(DateTimeOffset));
            calendar.navigatorState?.UpdateHeaderText(calendar.HeaderInfo!);
            calendar.GetActiveNavigator()?.UpdateItemDisplayText();
        }

        /// <summary>
        /// Called whenever the NumberOfWeeksInView are changed.
        /// </summary>
        /// <param name="d">SfCalendar.</param>
        /// <param name="e">DependencyPropertyChangedEventArgs.</param>
        private static void OnNumberOfWeeksInViewChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var sender = d as SfCalendar;
            var calendar = d as SfCalendar;
            if (!(d is SfCalendar))
            {
                return;
            }

            calendar.navigatorState?.SetNumberOfWeeksInView((int)e.NewValue, (int)e.OldValue);
            sender?.GetActiveNavigator()?.UpdateInfo();

            if (sender == null)
            {
                return;
            }

            sender.InvalidateMeasure();
        }

        /// <summary>
        /// Called whenever the MinDisplayMode and MaxDisplayMode are changed.
        /// </summary>
        /// <param name="d">SfCalendar.</param>
        /// <param name="e">DependencyPropertyChangedEventArgs.</param>
        private static void OnMinMaxDisplayModeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var calendar = d as SfCalendar;
            calendar?.ValidateDisplayMode();
        }

        /// <summary>
        /// Called whenever SelectedRange is changed.
        /// </summary>
        /// <param name="d">SfCalendar.</param>
        /// <param name="e">DependencyPropertyChangedEventArgs.</param>
        private static void OnSelectedRangeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var calendar = d as SfCalendar;
            if (calendar == null)
            {
                return;
            }

            var oldValue = e.OldValue as DateTimeOffsetRange;
            var newValue = e.NewValue as DateTimeOffsetRange;
            if (calendar.SelectedDateRangeChanged != null)
            {
                var args = new SelectedDateRangeChangedEventArgs(oldValue, newValue);
                calendar.SelectedDateRangeChanged(calendar, args);
            }

            // A range that has no start date is reset to fully empty and the view is not
            // refreshed. SelectedDateRangeChanged has already been raised above, before this
            // check.
            if (calendar.SelectedRange != null && calendar.SelectedRange.StartDate == null)
            {
                calendar.SelectedRange.EndDate = null;
                return;
            }

            // Blackout validation runs before the range highlight is updated, so the highlight
            // reflects the range after blocked dates are handled.
            calendar?.GetActiveNavigator()?.ValidateBlackOutDate();
            calendar?.GetActiveNavigator()?.UpdateRangeSelection();
        }

        /// <summary>
        /// Called whenever SelectedDate is changed.
        /// </summary>
        /// <param name="d">SfCalendar.</param>
        /// <param name="e">DependencyPropertyChangedEventArgs.</param>
        private static void OnSelectedDateChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var calendar = d as SfCalendar;
            var oldValue = e.OldValue as DateTimeOffset?;
            var newValue = e.NewValue as DateTimeOffset?;
            if (calendar != null)
            {
                calendar.navigatorState?.OnSelectedDateChanged(newValue, calendar.HeaderInfo!);
            }

            if (calendar != null && calendar.SelectedDateChanged != null)
            {
                var args = new SelectedDateChangedEventArgs(oldValue, newValue);
                calendar.SelectedDateChanged(calendar, args);
            }

            calendar?.RaiseSelectedDateChangedEvent(newValue);
        }

        /// <summary>
        /// Called whenever SelectedDates is changed.
        /// </summary>
        /// <param name="d">SfCalendar.</param>
        /// <param name="e">DependencyPropertyChangedEventArgs.</param>
        private static void OnSelectedDatesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var calendar = d as SfCalendar;
            if (calendar == null)
            {
                return;
            }

            // Collection handlers move from the old collection to the new one so edits to a
            // replaced collection no longer reach the calendar.
            var oldValue = e.OldValue as DateTimeOffsetCollection;
            if (oldValue != null)
            {
                oldValue.CollectionChanged -= calendar.OnSelectedDatesCollectionChanged;
            }

            var newValue = e.NewValue as DateTimeOffsetCollection;
            if (newValue != null)
            {
                newValue.CollectionChanged += calendar.OnSelectedDatesCollectionChanged;
            }

            calendar.navigatorState?.OnSelectedDatesChanged();
        }

        /// <summary>
        /// Called whenever the SelectionMode are changed.
        /// </summary>
        /// <param name="d">SfCalendar.</param>
        /// <param name="e">DependencyPropertyChangedEventArgs.</param>
        private static void OnSelectionModeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var calendar = d as SfCalendar;
            var selectionMode = calendar?.SelectionMode;

            // Each selection mode clears the selection properties of the other modes, so only the
            // active mode's value survives a change. None clears all three.
            switch (selectionMode)
            {
                case CalendarSelectionMode.None:
                    calendar.SelectedDate = null;
                    calendar.SelectedDates?.Clear();
                    calendar.ClearSelectedRange();
                    break;
                case CalendarSelectionMode.Single:
                    calendar.SelectedDates?.Clear();
                    calendar.ClearSelectedRange();
                    break;
                case CalendarSelectionMode.Multiple:
                    calendar.SelectedDate = null;
                    calendar.ClearSelectedRange();
                    break;
                case CalendarSelectionMode.Range:
                    calendar.SelectedDate = null;
                    calendar.SelectedDates?.Clear();
                    break;
            }
        }

        /// <summary>
        /// Called whenever the OutOfScopeVisibility are changed.
        /// </summary>
        /// <param name="d">SfCalendar.</param>
        /// <param name="e">DependencyPropertyChangedEventArgs.</param>
        private static void OnOutOfScopeVisibilityChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var calendar = d as SfCalendar;
            if (calendar != null)
            {
                calendar.navigatorState?.OnOutOfScopeVisibilityChanged(calendar.OutOfScopeVisibility);
            }
        }

        /// <summary>
        /// Called whenever the MinDate are changed.
        /// </summary>
        /// <param name="d">SfCalendar.</param>
        /// <param name="e">DependencyPropertyChangedEventArgs.</param>
        private static void OnMinDateChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var calendar = d as SfCalendar;
            calendar?.OnMinMaxDateChanged();
        }

        /// <summary>
        /// Called whenever the MaxDate are changed.
        /// </summary>
        /// <param name="d">SfCalendar.</param>
        /// <param name="e">DependencyPropertyChangedEventArgs.</param>
        private static void OnMaxDateChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var calendar = d as SfCalendar;
            calendar?.OnMinMaxDateChanged();
        }

        /// <summary>
        /// Called whenever the FirstDayOfWeek are changed.
        /// </summary>
        /// <param name="d">SfCalendar.</param>
        /// <param name="e">DependencyPropertyChangedEventArgs.</param>
        private static void OnFirstDayOfWeekChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var calendar = d as SfCalendar;
            if (calendar == null)
            {
                return;
            }

            if (calendar.weekDayNamesGrid != null && calendar != null)
            {
                calendar.navigatorState?.UpdateWeekItems(calendar.weekDayNamesGrid);
            }

            // A new first day shifts every week row, so the display date is reapplied to rebuild
            // the month grid.
            calendar?.SetDisplayDate(calendar?.navigatorState?.FocusedOrigin ?? default(DateTimeOffset));
            calendar?.GetActiveNavigator()?.UpdateInfo();
            calendar?.InvalidateMeasure();
        }

        /// <summary>
        /// Called whenever the MonthHeaderFormat are changed.
        /// </summary>
        /// <param name="d">SfCalendar.</param>
        /// <param name="e">DependencyPropertyChangedEventArgs.</param>
        private static void OnMonthHeaderFormatChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var sender = d as SfCalendar;
            if (sender != null)
            {
                sender.navigatorState?.ResetFormatter(null, false);
            }

            if (sender != null)
            {
                sender.navigatorState?.UpdateHeaderText(sender.HeaderInfo!);
            }

            sender?.InvalidateMeasure();
        }

        /// <summary>
        /// Called whenever the DayOfWeekFormat are changed.
        /// </summary>
        /// <param name="d">SfCalendar.</param>
        /// <param name="e">DependencyPropertyChangedEventArgs.</param>
        private static void OnDayOfWeekFormatChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var sender = d as SfCalendar;
            if (sender != null)
            {
                sender.navigatorState?.ResetFormatter(CalendarItemType.Week, false);
            }

            if (sender?.weekDayNamesGrid != null && sender != null)
            {
                sender.navigatorState?.UpdateWeekItems(sender.weekDayNamesGrid);
            }

            sender?.GetActiveNavigator()?.UpdateInfo();
            sender?.InvalidateMeasure();
        }

        /// <summary>
        /// Called whenever the MonthFormat are changed.
        /// </summary>
        /// <param name="d">SfCalendar.</param>
        /// <param name="e">DependencyPropertyChangedEventArgs.</param>
        private static void OnMonthFormatChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var sender = d as SfCalendar;
            var calendar = d as SfCalendar;
            if (!(d is SfCalendar))
            {
                return;
            }

            calendar.navigatorState?.ResetFormatter(CalendarItemType.Month, false);
            sender?.navigatorState?.YearNavigator?.UpdateItemDisplayText();
            sender?.navigatorState?.YearNavigator?.UpdateInfo();
            if (sender == null)
            {
                return;
            }

            sender.InvalidateMeasure();
        }

        /// <summary>
        /// Called whenever the DayFormat are changed.
        /// </summary>
        /// <param name="d">SfCalendar.</param>
        /// <param name="e">DependencyPropertyChangedEventArgs.</param>
        private static void OnDateFormatChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var sender = d as SfCalendar;
            var calendar = d as SfCalendar;
            if (!(d is SfCalendar))
            {
                return;
            }

            calendar.navigatorState?.ResetFormatter(CalendarItemType.Day, false);
            sender?.GetActiveNavigator()?.UpdateItemDisplayText();
            sender?.GetActiveNavigator()?.UpdateInfo();
            if (sender == null)
            {
                return;
            }

            sender.InvalidateMeasure();
        }

        /// <summary>
        /// Triggers when <see cref="ShowWeekNumbers"/> property changes.
        /// </summary>
        /// <param name="d"><see cref="DependencyObject"/>.</param>
        /// <param name="e">Event.</param>
        private static void OnShowWeekNumbersChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var sender = d as SfCalendar;
            if (sender != null)
            {
                sender.navigatorState?.UpdateWeekNumbersCollection();
            }

            if (sender?.weekDayNamesGrid != null && sender != null)
            {
                sender.navigatorState?.UpdateWeekItems(sender.weekDayNamesGrid);
            }
        }

        /// <summary>
        /// Triggers when WeekNumberRule and WeekNumberFormat change.
        /// </summary>
        /// <param name="d"><see cref="DependencyObject"/>.</param>
        /// <param name="e">Event.</param>
        private static void OnWeekNumberPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as SfCalendar)?.navigatorState?.UpdateWeekNumbers();
        }
        #endregion

        #region Private methods

        /// <summary>
        /// Creates the navigator state and sets its initial view.
        /// </summary>
        private void InitializeNavigators()
        {
            this.navigatorState = new NavigatorState(this) { MaxDate = this.MaxDate, MinDate = this.MinDate };
            this.navigatorState.UpdateCurrentView(this.DisplayMode);
        }

        /// <summary>
        /// Validates the date limits and refreshes the current view.
        /// </summary>
        private void OnMinMaxDateChanged()
        {
            this.ValidateMinMaxDate(this.MinDate, this.MaxDate);
            this.GetActiveNavigator()?.ScrollToView(this.navigatorState?.FocusedOrigin ?? default(DateTimeOffset));
            this.navigatorState?.UpdateHeaderButtonsVisibility();
            this.GetActiveNavigator()?.UpdateInfo();
            this.InvalidateMeasure();
        }

        /// <summary>
        /// The range's own dates are cleared before the property is nulled, so holders of the old
        /// range object also see it emptied.
        /// </summary>
        private void ClearSelectedRange()
        {
            if (this.SelectedRange != null)
            {
                this.SelectedRange.StartDate = null;
                this.SelectedRange.EndDate = null;
                this.SelectedRange = null;
            }
        }

        private void UpdateCalendarFlowDirection()
        {
            // Culture-based flow direction applies only when FlowDirection has no local value, so
            // an explicit setting always takes precedence.
            if (this.outterGrid != null && this.ReadLocalValue(FrameworkElement.FlowDirectionProperty) == DependencyProperty.UnsetValue)
            {
                this.navigatorState?.UpdateCalendarFlowDirection(this.outterGrid);
            }
        }

        /// <summary>
        /// An inverted pair of display-mode limits throws. Otherwise DisplayMode is clamped into
        /// [MinDisplayMode, MaxDisplayMode]; setting it re-enters OnDisplayModeChanged.
        /// </summary>
        private void ValidateDisplayMode()
        {
            if (this.MinDisplayMode > this.MaxDisplayMode)
            {
                throw new InvalidOperationException(this.minDisplayModeException);
            }

            if (this.DisplayMode < this.MinDisplayMode)
            {
                this.DisplayMode = this.MinDisplayMode;
            }

            if (this.DisplayMode > this.MaxDisplayMode)
            {
                this.DisplayMode = this.MaxDisplayMode;
            }

            if (this.navigatorState != null)
            {
                this.navigatorState.UpdateHeaderButtonsVisibility();
            }
        }

        private void ValidateMinMaxDate(DateTimeOffset minDate, DateTimeOffset maxDate)
        {
            // The reverse check is redundant for an ordinary ordering but keeps the rule
            // symmetric. If the limits are inverted, this throws before any state changes.
            if (CalendarExtentions.IsGreaterThan(minDate, maxDate) || CalendarExtentions.IsLesserThan(maxDate, minDate))
            {
                throw new InvalidOperationException(this.minDateException);
            }

            if (this.navigatorState != null)
            {
                this.navigatorState.MinDate = minDate;
                this.navigatorState.MaxDate = maxDate;
                // When the new minimum lies after the view origin, the view jumps to the minimum,
                // and when the maximum lies before it, to the maximum. This keeps the visible page
                // inside the limits.
                if (CalendarExtentions.IsGreaterThan(minDate, this.navigatorState.Origin))
                {
                    this.GetActiveNavigator()?.ScrollToView(minDate);
                    // Writing the limits back re-enters OnMinDateChanged and OnMaxDateChanged;
                    // when the values are unchanged, the dependency property system raises no
                    // callback, which ends the recursion.
                    this.MinDate = minDate;
                    this.MaxDate = maxDate;
                    return;
                }

                if (CalendarExtentions.IsLesserThan(maxDate, this.navigatorState.Origin))
                {
                    this.GetActiveNavigator()?.ScrollToView(maxDate);
                    this.MaxDate = maxDate;
                    this.MinDate = minDate;
                    return;
                }

                this.MinDate = minDate;
                this.MaxDate = maxDate;
            }
        }

        private void OnSelectedDatesCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            var oldItems = new List<DateTimeOffset>();
            var newItems = new List<DateTimeOffset>();
            if (e.OldItems != null)
            {
                oldItems = e.OldItems.OfType<DateTimeOffset>().ToList();
            }

            if (e.NewItems != null)
            {
                newItems = e.NewItems.OfType<DateTimeOffset>().ToList();
            }

            this.navigatorState?.OnSelectedDatesCollectionChanged(newItems);
            // Change notifications fire only when items were actually added or removed; a Reset
            // with no item lists raises nothing. Accessibility is told only about additions.
            if (this.SelectedDatesChanged != null && (newItems.Count != 0 || oldItems.Count != 0))
            {
                var args = new SelectedDatesChangedEventArgs(newItems, oldItems);
                this.SelectedDatesChanged(this, args);
            }

            if (newItems.Count != 0)
            {
                this.RaiseSelectedDatesChangedEvent(newItems);
            }
        }

        private void OnItemViewRepeaterElementClearing(ItemsRepeater sender, ItemsRepeaterElementClearingEventArgs args)
        {
            // Repeater elements are disposed only after the calendar itself is disposed; while it
            // is live the repeater recycles containers, and disposing them here would break reused
            // items.
            if (!this.isDisposed)
            {
                return;
            }

            var item = (CalendarItem)args.Element;
            if (item != null)
            {
                item.Dispose();
            }
        }

        private void NavigateToParentView(object obj)
        {
            if (this.header == null)
            {
                return;
            }

            this.GetActiveNavigator()?.NavigateToParentView(this.header);
        }

        private void ScrollNext(object obj)
        {
            // In horizontal mode a right-to-left layout swaps directions, so "next" scrolls
            // backward when the outer grid is RightToLeft. Vertical mode always moves forward.
            var next = this.NavigationDirection == Microsoft.UI.Xaml.Controls.Orientation.Horizontal
                ? !(this.outterGrid?.FlowDirection == FlowDirection.RightToLeft)
                : true;
            this.ScrollNavigation(this.NavigationDirection, next);
        }

        private void ScrollPrevious(object obj)
        {
            // The mirror of ScrollNext: previous becomes forward only for horizontal right-to-left
            // layouts; otherwise it is always backward.
            var next = this.NavigationDirection == Microsoft.UI.Xaml.Controls.Orientation.Horizontal
                && this.outterGrid?.FlowDirection == FlowDirection.RightToLeft;
            this.ScrollNavigation(this.NavigationDirection, next);
        }

        /// <summary>
        /// Renders the current view into an image, animates it out and moves the view forward or backward.
        /// </summary>
        private async void ScrollNavigation(Microsoft.UI.Xaml.Controls.Orientation direction, bool next = true)
        {
            var navigationImage = this.GetTemplateChild("NavigationImage") as Image;
            var viewGrid = this.GetTemplateChild(this.DisplayMode.ToString() + "Grid") as Grid;
            var parent = viewGrid?.Parent as FrameworkElement;
            if (parent != null)
            {
                // The clip bounds the parent to its current size so the sliding image does not
                // draw outside the calendar while it animates.
                parent.Clip = new RectangleGeometry() { Rect = new Rect(0, 0, parent.ActualWidth, parent.ActualHeight) };
            }

            // Month view has its own snapshot image, and the year, decade and century views share
            // one.
            var imageName = this.DisplayMode == CalendarDisplayMode.Month ? "MonthNavigationImage" : "YearNavigationImage";
            if (navigationImage == null || navigationImage.Name != imageName)
            {
                navigationImage = this.GetTemplateChild(imageName) as Image;
            }

            // The current view is captured as a bitmap before the navigator moves. The image then
            // animates out over the new content, which gives the slide effect.
            var bitmap = new RenderTargetBitmap();
            var renderAction = bitmap.RenderAsync(viewGrid);
            // Because this method is async void, the view move below runs only after rendering
            // finishes, and any exception escapes to the dispatcher rather than to the caller.
            await renderAction;
            if (viewGrid != null && navigationImage != null && this.outterGrid != null && renderAction.AsTask().IsCompleted)
            {
                navigationImage.Source = bitmap;
                navigationImage.Height = viewGrid.DesiredSize.Height;
                navigationImage.Width = viewGrid.DesiredSize.Width;
                navigationImage.Visibility = Visibility.Visible;
                NavigatorState.AnimateNavigation(next, direction, viewGrid, navigationImage, this.outterGrid.FlowDirection);
            }

            // The navigator scrolls even if the render produced no image, so navigation still
            // happens without the animation.
            this.GetActiveNavigator()?.ScrollNext(next);
            this.navigatorState?.UpdateHeaderText(this.HeaderInfo!);
            this.navigatorState?.UpdateHeaderButtonsVisibility();
        }

        private bool CanExecutePrevious(object obj)
        {
            return this.navigatorState != null && this.navigatorState.PreviousScrollButtonEnabled;
        }

        private bool CanExecuteNext(object obj)
        {
            // This reads navigatorState without a null check, unlike CanExecutePrevious.
            return this.navigatorState.NextScrollButtonEnabled;
        }

        private bool CanExecuteParentView(object obj)
        {
            return this.MaxDisplayMode != this.DisplayMode;
        }

        private void OnDisplayModeChanged()
        {
            this.ValidateDisplayMode();
            VisualStateManager.GoToState(this, this.DisplayMode.ToString(), true);
        }

        private void OnLanguageChanged(DependencyObject? sender = null, DependencyProperty? dp = null)
        {
            this.navigatorState?.ResetFormatter(null, true);
            this.OnCultureChanged();
        }

        private void OnFlowDirectionChanged(DependencyObject sender, DependencyProperty dp)
        {
            if (this.outterGrid != null)
            {
                this.outterGrid.FlowDirection = this.FlowDirection;
            }
        }

        private void OnNavigationDirectionChanged()
        {
            if (this.header != null)
            {
                VisualStateManager.GoToState(this.header, this.NavigationDirection.ToString(), false);
            }
        }

        /// <summary>
        /// Applies the calendar system and keeps the date limits within its supported range.
        /// </summary>
        private void OnCalendarIdentifierChanged()
        {
            var minDate = this.MinDate;
            var maxDate = this.MaxDate;
            if (this.navigatorState != null)
            {
                this.navigatorState.ResetFormatter(null, true);
                this.navigatorState.SysCalendar = NavigatorState.GetCalendar(this.CalendarIdentifier);
                var sysCalendar = this.navigatorState.SysCalendar;
                // Limits outside the range the chosen calendar system supports are narrowed to
                // that range. For example, a calendar whose supported dates begin after 1920 lifts
                // the default MinDate to its own first supported date.
                if (sysCalendar != null && CalendarExtentions.IsGreaterThan(CalendarExtentions.GetMinSupportedDateTime(sysCalendar), minDate.Date))
                {
                    minDate = CalendarExtentions.GetMinSupportedDateTime(sysCalendar);
                }

                if (sysCalendar != null && CalendarExtentions.IsLesserThan(CalendarExtentions.GetMaxSupportedDateTime(sysCalendar), maxDate.Date))
                {
                    maxDate = CalendarExtentions.GetMaxSupportedDateTime(sysCalendar);
                }
            }

            // This runs even before the navigator exists, which happens during construction, and
            // then it only validates the ordering.
            this.ValidateMinMaxDate(minDate, maxDate);
            this.OnCultureChanged();
            this.navigatorState?.UpdateWeekNumbers();
        }

        private void OnCultureChanged()
        {
            this.UpdateCalendarFlowDirection();
            if (this.weekDayNamesGrid != null)
            {
                this.navigatorState?.UpdateWeekItems(this.weekDayNamesGrid);
            }

            this.GetActiveNavigator()?.UpdateItemDisplayText();
            this.navigatorState?.UpdateHeaderText(this.HeaderInfo!);
            this.InvalidateMeasure();
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // License validation happens on every load, before events are hooked.
            Syncfusion.Core.WinUI.LicenseHelper.ValidateLicense(this.XamlRoot, false, Syncfusion.Licensing.Platform.WinUI);
            // Unhooking first keeps handlers from being attached twice, because both OnLoaded and
            // OnApplyTemplate call HookEvents.
            this.UnHookEvents();
            this.HookEvents();
            this.OnNavigationDirectionChanged();
            this.OnDisplayModeChanged();
            this.navigatorState?.UpdateHeaderButtonsVisibility();
            this.UpdateCalendarFlowDirection();
            if (this.monthOutterGrid != null)
            {
                NavigatorState.ClipCalendarGrid(this.monthOutterGrid, this.monthOutterGrid.ActualWidth, this.monthOutterGrid.ActualHeight);
            }

            if (this.outterGrid != null)
            {
                NavigatorState.ClipCalendarGrid(this.outterGrid, this.outterGrid.ActualWidth, this.outterGrid.ActualHeight);
            }
        }

        private void OnNavigationViewScrolled(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (this.ViewScrolled != null)
            {
                var args = new System.ComponentModel.CancelEventArgs();
                this.ViewScrolled(this.navigatorState, args);
            }
        }

        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            this.UnHookEvents();
        }

        private void HookEvents()
        {
            this.languageToken = this.RegisterPropertyChangedCallback(FrameworkElement.LanguageProperty, OnLanguageChanged);
            this.flowDirectionToken = this.RegisterPropertyChangedCallback(FrameworkElement.FlowDirectionProperty, OnFlowDirectionChanged);
            if (this.SelectedDates != null)
            {
                this.SelectedDates.CollectionChanged += OnSelectedDatesCollectionChanged;
            }

            if (this.navigatorState != null)
            {
                this.navigatorState.ViewScrolled += OnNavigationViewScrolled;
            }

            if (this.BlackoutDates != null && this.navigatorState != null)
            {
                this.BlackoutDates.CollectionChanged += this.navigatorState.OnBlackOutItemCollectionChanged;
            }

            if (this.weekDayNamesGrid != null)
            {
                this.weekDayNamesGrid.SizeChanged += OnWeekDaySizeChanged;
            }

            if (this.outterGrid != null)
            {
                this.outterGrid.SizeChanged += OnOuterGridSizeChanged;
            }

            if (this.monthOutterGrid != null)
            {
                this.monthOutterGrid.SizeChanged += OnOuterGridSizeChanged;
            }

            if (this.HeaderInfo != null)
            {
                // Header commands are recreated on each hook so they capture this instance's
                // handlers; UnHookEvents nulls them.
                this.HeaderInfo.NavigateToParentView = new DelegateCommand(NavigateToParentView, CanExecuteParentView);
                this.HeaderInfo.ScrollPrevious = new DelegateCommand(ScrollPrevious, CanExecutePrevious);
                this.HeaderInfo.ScrollNext = new DelegateCommand(ScrollNext, CanExecuteNext);
            }
        }

        private void UnHookEvents()
        {
            this.UnregisterPropertyChangedCallback(FrameworkElement.LanguageProperty, this.languageToken);
            this.UnregisterPropertyChangedCallback(FrameworkElement.FlowDirectionProperty, this.flowDirectionToken);
            if (this.SelectedDates != null)
            {
                this.SelectedDates.CollectionChanged -= OnSelectedDatesCollectionChanged;
            }

            if (this.BlackoutDates != null && this.navigatorState != null)
            {
                this.BlackoutDates.CollectionChanged -= this.navigatorState.OnBlackOutItemCollectionChanged;
            }

            if (this.weekDayNamesGrid != null)
            {
                this.weekDayNamesGrid.SizeChanged -= OnWeekDaySizeChanged;
            }

            if (this.outterGrid != null)
            {
                this.outterGrid.SizeChanged -= OnOuterGridSizeChanged;
            }

            if (this.monthOutterGrid != null)
            {
                this.monthOutterGrid.SizeChanged -= OnOuterGridSizeChanged;
            }

            if (this.navigatorState != null)
            {
                this.navigatorState.ViewScrolled -= OnNavigationViewScrolled;
            }

            if (this.HeaderInfo != null)
            {
                this.HeaderInfo.NavigateToParentView = null;
                this.HeaderInfo.ScrollPrevious = null;
                this.HeaderInfo.ScrollNext = null;
            }
        }

        private void OnOuterGridSizeChanged(object sender, SizeChangedEventArgs e)
        {
            NavigatorState.ClipCalendarGrid((Grid)sender, e.NewSize.Width, e.NewSize.Height);
        }

        private void OnWeekDaySizeChanged(object sender, SizeChangedEventArgs e)
        {
            // A zero height is ignored so a collapsed week-day row does not zero the stored row
            // height used for layout.
            if (this.navigatorState != null && e.NewSize.Height != 0)
            {
                this.navigatorState.WeekNamesRowHeight = e.NewSize.Height;
            }
        }

        private void RaiseSelectedDateChangedEvent(DateTimeOffset? newValue)
        {
            // The automation peer is looked up only when a client listens for property changes,
            // which avoids creating peers needlessly.
            if (AutomationPeer.ListenerExists(AutomationEvents.PropertyChanged))
            {
                var peer = FrameworkElementAutomationPeer.FromElement(this);
                if (peer != null)
                {
                    var calendarPeer = peer as CalendarAutomationPeer;
                    if (calendarPeer != null)
                    {
                        calendarPeer.RaiseSelectedDateChangedEvent(newValue);
                    }
                }
            }
        }

        private void RaiseSelectedDatesChangedEvent(List<DateTimeOffset> newValue)
        {
            if (AutomationPeer.ListenerExists(AutomationEvents.PropertyChanged))
            {
                var peer = FrameworkElementAutomationPeer.FromElement(this);
                if (peer != null)
                {
                    var calendarPeer = peer as CalendarAutomationPeer;
                    if (calendarPeer != null)
                    {
                        calendarPeer.RaiseSelectedDatesChangedEvent(newValue);
                    }
                }
            }
        }
        #endregion
    }
}
