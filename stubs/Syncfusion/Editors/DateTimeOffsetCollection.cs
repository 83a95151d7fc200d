// Stands in for the date collection of the Syncfusion WinUI editors library (Syncfusion.UI.Xaml.Editors
// DateTimeOffsetCollection) that 008's calendar and range picker name for selected and blacked-out dates; the library
// needs a paid licence and is not served. Compiled into 019 (see EditorsTypes.cs).
using System.Collections.ObjectModel;

namespace Syncfusion.UI.Xaml.Editors
{
    /// <summary>A list of dates that reports its changes.</summary>
    public class DateTimeOffsetCollection : ObservableCollection<DateTimeOffset>
    {
    }
}
