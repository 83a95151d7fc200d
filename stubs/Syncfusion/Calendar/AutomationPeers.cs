// Stands in for the automation peers of the Syncfusion WinUI calendar library (Syncfusion.UI.Xaml.Automation.Peers
// CalendarAutomationPeer, CalendarDateRangePickerAutomationPeer) that 008's calendar and range picker name and no folder
// holds; the library needs a paid licence and is not served. They report the new selection as the control's value.
// Compiled into 008.
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Automation.Peers;
using Syncfusion.UI.Xaml.Calendar;

namespace Syncfusion.UI.Xaml.Automation.Peers
{
    public class CalendarAutomationPeer : FrameworkElementAutomationPeer
    {
        public CalendarAutomationPeer(SfCalendar owner) : base(owner)
        {
        }

        public void RaiseSelectedDateChangedEvent(DateTimeOffset? newValue) =>
            this.RaisePropertyChangedEvent(ValuePatternIdentifiers.ValueProperty, string.Empty, newValue?.ToString() ?? string.Empty);

        public void RaiseSelectedDatesChangedEvent(List<DateTimeOffset> newValue) =>
            this.RaisePropertyChangedEvent(ValuePatternIdentifiers.ValueProperty, string.Empty, string.Join(", ", newValue.Select(date => date.ToString())));
    }

    public class CalendarDateRangePickerAutomationPeer : FrameworkElementAutomationPeer
    {
        public CalendarDateRangePickerAutomationPeer(SfCalendarDateRangePicker owner) : base(owner)
        {
        }

        public void RaiseSelectedRangeChangedEvent(DateTimeOffsetRange newValue) =>
            this.RaisePropertyChangedEvent(ValuePatternIdentifiers.ValueProperty, string.Empty, newValue.StartDate + " - " + newValue.EndDate);
    }
}
