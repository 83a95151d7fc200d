// Stands in for the cells, header and cell layout of the Syncfusion WinUI calendar library (Syncfusion.UI.Xaml.Calendar
// CalendarItemInfo, CalendarYearRangeItemInfo, CalendarDateInfo, CalendarHeaderInfo, CalendarItem, CalendarHeader,
// CalendarItemsLayout) that 008's calendar names and no folder holds; the library needs a paid licence and is not served.
// The infos hold what the calendar sets and reads and report their changes; a cell shows its text and reports its
// clicks to its calendar; the layout puts the cells of its items repeater in rows and columns. Compiled into 008.
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Syncfusion.UI.Xaml.Core;
using Windows.Foundation;

namespace Syncfusion.UI.Xaml.Calendar
{
    /// <summary>The states of a cell's date.</summary>
    [Flags]
    public enum CalendarDateInfo
    {
        None = 0,
        Selected = 1,
        Disabled = 2,
    }

    /// <summary>One cell of a view: its date, text and states.</summary>
    public class CalendarItemInfo : INotifyPropertyChanged
    {
        private DateTimeOffset date;
        private string displayText;
        private CalendarDateInfo dateInfo;
        private bool isBlackout;
        private RangeSelectionState rangeSelectionState;
        private SelectionShape selectionShape;
        private SelectionHighlightMode selectionHighlightMode;
        private OutOfScopeVisibility outOfScopeVisibility;

        public event PropertyChangedEventHandler PropertyChanged;

        public CalendarItemType ItemType { get; set; }

        public DateTimeOffset Date { get => this.date; set => this.Set(ref this.date, value); }

        public string DisplayText { get => this.displayText; set => this.Set(ref this.displayText, value); }

        public CalendarDateInfo DateInfo { get => this.dateInfo; set => this.Set(ref this.dateInfo, value); }

        public bool IsBlackout { get => this.isBlackout; set => this.Set(ref this.isBlackout, value); }

        public RangeSelectionState RangeSelectionState { get => this.rangeSelectionState; set => this.Set(ref this.rangeSelectionState, value); }

        public SelectionShape SelectionShape { get => this.selectionShape; set => this.Set(ref this.selectionShape, value); }

        public SelectionHighlightMode SelectionHighlightMode { get => this.selectionHighlightMode; set => this.Set(ref this.selectionHighlightMode, value); }

        public OutOfScopeVisibility OutOfScopeVisibility { get => this.outOfScopeVisibility; set => this.Set(ref this.outOfScopeVisibility, value); }

        /// <summary>Adds a state to the cell's date.</summary>
        public void Add(CalendarDateInfo info) => this.DateInfo = this.DateInfo.Add(info);

        private void Set<T>(ref T field, T value, [CallerMemberName] string name = null)
        {
            if (!Equals(field, value))
            {
                field = value;
                this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
            }
        }
    }

    /// <summary>A cell that covers years (a year of the decade view, a decade of the century view); it starts at its date.</summary>
    public class CalendarYearRangeItemInfo : CalendarItemInfo
    {
        public DateTimeOffset StartDate => this.Date;
    }

    /// <summary>What the header shows and the commands of its buttons.</summary>
    public class CalendarHeaderInfo : INotifyPropertyChanged
    {
        private DateTimeOffset date;
        private string displayText;

        public event PropertyChangedEventHandler PropertyChanged;

        public DateTimeOffset Date
        {
            get => this.date;
            set { this.date = value; this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(this.Date))); }
        }

        public string DisplayText
        {
            get => this.displayText;
            set { this.displayText = value; this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(this.DisplayText))); }
        }

        public ICommand NavigateToParentView { get; set; }

        public ICommand ScrollNext { get; set; }

        public ICommand ScrollPrevious { get; set; }
    }

    /// <summary>A cell: shows its info's text, tells its calendar when it is prepared and when it is tapped.</summary>
    public class CalendarItem : ContentControl, IDisposable
    {
        public CalendarItem()
        {
            this.DataContextChanged += this.OnDataContextChanged;
            this.Tapped += this.OnTapped;
        }

        public void Dispose()
        {
            if (this.DataContext is CalendarItemInfo info)
            {
                info.PropertyChanged -= this.OnInfoPropertyChanged;
            }

            this.DataContextChanged -= this.OnDataContextChanged;
            this.Tapped -= this.OnTapped;
        }

        private void OnDataContextChanged(FrameworkElement sender, DataContextChangedEventArgs args)
        {
            if (args.NewValue is CalendarItemInfo info)
            {
                info.PropertyChanged -= this.OnInfoPropertyChanged;
                info.PropertyChanged += this.OnInfoPropertyChanged;
                this.Content = info.DisplayText;
                this.FindAscendant<SfCalendar>()?.RaiseItemPreparedEvent(this);
            }
        }

        private void OnInfoPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (sender == this.DataContext && e.PropertyName == nameof(CalendarItemInfo.DisplayText))
            {
                this.Content = ((CalendarItemInfo)sender).DisplayText;
            }
        }

        private void OnTapped(object sender, Microsoft.UI.Xaml.Input.TappedRoutedEventArgs e)
        {
            this.FindAscendant<SfCalendar>()?.OnCalendarItemClicked(this);
        }
    }

    /// <summary>The header control of the calendar template.</summary>
    public class CalendarHeader : Control, IDisposable
    {
        public void Dispose()
        {
        }
    }

    /// <summary>Puts the cells of a view in rows and columns: RowCount rows of ColumnCount cells are shown (one week-number column more in a month view that shows them).</summary>
    public class CalendarItemsLayout : NonVirtualizingLayout, IDisposable
    {
        public static readonly DependencyProperty ColumnCountProperty = DependencyProperty.Register(nameof(ColumnCount), typeof(int), typeof(CalendarItemsLayout), new PropertyMetadata(7, OnCountChanged));

        public static readonly DependencyProperty RowCountProperty = DependencyProperty.Register(nameof(RowCount), typeof(int), typeof(CalendarItemsLayout), new PropertyMetadata(6, OnCountChanged));

        private NavigatorBase navigator;
        private CalendarDisplayMode view;

        public int ColumnCount
        {
            get => (int)this.GetValue(ColumnCountProperty);
            set => this.SetValue(ColumnCountProperty, value);
        }

        public int RowCount
        {
            get => (int)this.GetValue(RowCountProperty);
            set => this.SetValue(RowCountProperty, value);
        }

        /// <summary>The height of a cell at the last layout pass.</summary>
        public double ItemHeight { get; private set; } = 40;

        internal bool IsNumberOfWeeksInViewChanged { get; set; }

        public void Dispose()
        {
            this.navigator = null;
        }

        internal void SetNavigator(NavigatorBase navigator) => this.navigator = navigator;

        /// <summary>Takes the view's grid: 7 columns and the calendar's weeks for a month view, 4 by 3 for the others.</summary>
        internal void SetView(CalendarDisplayMode view)
        {
            this.view = view;
            this.ColumnCount = view == CalendarDisplayMode.Month ? 7 : 4;
            if (view != CalendarDisplayMode.Month)
            {
                this.RowCount = 3;
            }

            this.SetNumberOfWeeksInView();
        }

        internal void SetNumberOfWeeksInView()
        {
            var calendar = this.navigator?.NavigatorState?.Calendar;
            if (this.view == CalendarDisplayMode.Month && calendar != null)
            {
                this.RowCount = calendar.NumberOfWeeksInView;
            }
        }

        internal void InvalidateLayout()
        {
            this.IsNumberOfWeeksInViewChanged = false;
            this.InvalidateMeasure();
        }

        protected override Size MeasureOverride(NonVirtualizingLayoutContext context, Size availableSize)
        {
            var cell = this.CellSize(availableSize);
            foreach (var child in context.Children)
            {
                child.Measure(cell);
            }

            int columns = this.Columns();
            return new Size(cell.Width * columns, cell.Height * Math.Max(1, this.RowCount));
        }

        protected override Size ArrangeOverride(NonVirtualizingLayoutContext context, Size finalSize)
        {
            var cell = this.CellSize(finalSize);
            int columns = this.Columns();
            int shown = columns * Math.Max(1, this.RowCount);
            for (int i = 0; i < context.Children.Count; i++)
            {
                var rect = i < shown ? new Rect((i % columns) * cell.Width, (i / columns) * cell.Height, cell.Width, cell.Height) : new Rect(0, 0, 0, 0);
                context.Children[i].Arrange(rect);
            }

            return finalSize;
        }

        private int Columns() => Math.Max(1, this.ColumnCount + (this.view == CalendarDisplayMode.Month && this.navigator?.NavigatorState?.Calendar?.ShowWeekNumbers == true ? 1 : 0));

        private Size CellSize(Size size)
        {
            double width = double.IsInfinity(size.Width) ? 40 : size.Width / this.Columns();
            double height = double.IsInfinity(size.Height) ? 40 : size.Height / Math.Max(1, this.RowCount);
            this.ItemHeight = height;
            return new Size(width, height);
        }

        private static void OnCountChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) => ((CalendarItemsLayout)d).InvalidateMeasure();
    }
}
