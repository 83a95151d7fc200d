// Stands in for the WinUI XAML compiler's output, which is not in the repo (see XamlComponent.cs).
using Microsoft.UI.Xaml.Controls;

namespace BellaLin.BCS.UI.Controls;

public sealed partial class SystemBadge
{
    Border badge;
    TextBlock label;

    void InitializeComponent()
    {
        XamlComponent.Load(this, nameof(SystemBadge));
        badge = (Border)FindName(nameof(badge));
        label = (TextBlock)FindName(nameof(label));
    }
}
