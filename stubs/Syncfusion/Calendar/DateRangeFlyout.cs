// Stands in for the range picker's drop-down of the Syncfusion WinUI calendar library (Syncfusion.UI.Xaml.Calendar
// DateRangeFlyout, DateRangeFlyoutPresenter) that 008's SfCalendarDateRangePicker names and no folder holds; the library
// needs a paid licence and is not served. The presenter shows one calendar in range mode beside the picker's presets and
// passes on its range and item events. Compiled into 008.
using System;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Syncfusion.UI.Xaml.Editors;

namespace Syncfusion.UI.Xaml.Calendar
{
    /// <summary>The range picker's flyout: its presenter is a <see cref="DateRangeFlyoutPresenter"/>.</summary>
    public class DateRangeFlyout : DropDownFlyout
    {
        protected override DropDownFlyoutPresenter NewPresenter() => new DateRangeFlyoutPresenter();
    }

    public class DateRangeFlyoutPresenter : DropDownFlyoutPresenter, IDisposable
    {
        public DateRangeFlyoutPresenter()
        {
            this.LeftCalendar = new SfCalendar { SelectionMode = CalendarSelectionMode.Range };
            this.PresetsContentPresenter = new ContentPresenter();
            Grid.SetColumn(this.LeftCalendar, 1);
            this.LeftCalendar.SelectedDateRangeChanged += this.OnCalendarSelectedDateRangeChanged;
            this.LeftCalendar.ItemPrepared += this.OnCalendarItemPrepared;
            this.Content = new Grid
            {
                ColumnDefinitions = { new ColumnDefinition { Width = GridLength.Auto }, new ColumnDefinition() },
                Children = { this.PresetsContentPresenter, this.LeftCalendar },
            };
        }

        public event EventHandler<SelectedDateRangeChangedEventArgs>? SelectedDateRangeChanged;

        public event EventHandler<CalendarItemPreparedEventArgs>? ItemPrepared;

        public SfCalendar? LeftCalendar { get; private set; }

        public ContentPresenter? PresetsContentPresenter { get; private set; }

        public ulong MinDatesCountInRange { get; set; }

        public ulong? MaxDatesCountInRange { get; set; }

        public DateTimeOffset MinDate
        {
            get => this.LeftCalendar?.MinDate ?? default;
            set { if (this.LeftCalendar != null) this.LeftCalendar.MinDate = value; }
        }

        public DateTimeOffset MaxDate
        {
            get => this.LeftCalendar?.MaxDate ?? default;
            set { if (this.LeftCalendar != null) this.LeftCalendar.MaxDate = value; }
        }

        public DateTimeOffsetRange? SelectedRange
        {
            get => this.LeftCalendar?.SelectedRange;
            set { if (this.LeftCalendar != null) this.LeftCalendar.SelectedRange = value; }
        }

        public void Dispose()
        {
            if (this.LeftCalendar != null)
            {
                this.LeftCalendar.SelectedDateRangeChanged -= this.OnCalendarSelectedDateRangeChanged;
                this.LeftCalendar.ItemPrepared -= this.OnCalendarItemPrepared;
                this.LeftCalendar.Dispose();
                this.LeftCalendar = null;
            }

            this.PresetsContentPresenter = null;
        }

        private void OnCalendarSelectedDateRangeChanged(object? sender, SelectedDateRangeChangedEventArgs e) => this.SelectedDateRangeChanged?.Invoke(this, e);

        private void OnCalendarItemPrepared(object? sender, CalendarItemPreparedEventArgs e) => this.ItemPrepared?.Invoke(this, e);
    }
}
