// Stands in for the WinUI XAML compiler's output, which is not in the repo (see XamlComponent.cs).
using Microsoft.UI.Xaml.Controls;

namespace BellaLin.BCS.UI.Controls;

public sealed partial class EventSelectionControl
{
    void InitializeComponent()
    {
        XamlComponent.Load(this, nameof(EventSelectionControl));
        ((Grid)FindName("grdEventSelectionFlyout")).PreviewKeyDown += grdEventSelectionFlyout_KeyDown;
    }
}
