// Stands in for the Syncfusion WinUI editors types that no folder holds (Syncfusion.UI.Xaml.Editors); the library
// needs a paid licence and is not served.
namespace Syncfusion.UI.Xaml.Editors
{
    // Named by the main program's XAML type info (the type of a grid date column).
    public enum DateTimeEditMode
    {
    }
}
