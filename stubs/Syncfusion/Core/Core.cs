// Stands in for the Syncfusion WinUI core types that the main program's XAML type info names and no folder holds
// (Syncfusion.UI.Xaml.Core); the library needs a paid licence and is not served. Only the types are named there.
using System.ComponentModel;

namespace Syncfusion.UI.Xaml.Core
{
    public class NotificationObject : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler? PropertyChanged;
    }

    public class DoubleToObjectConverter
    {
    }

    public class DoubleToVisibilityConverter
    {
    }
}
