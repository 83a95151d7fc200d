// Stands in for the WinUI XAML compiler's output, which is not in the repo (see XamlComponent.cs).
using Microsoft.UI.Xaml.Media.Animation;
using Microsoft.UI.Xaml.Shapes;

namespace BellaLin.BCS.UI.Controls;

public sealed partial class StatusDot
{
    Storyboard PulseStoryboard;
    Ellipse halo, dot;

    void InitializeComponent()
    {
        XamlComponent.Load(this, nameof(StatusDot));
        PulseStoryboard = (Storyboard)Resources[nameof(PulseStoryboard)];
        halo = (Ellipse)FindName(nameof(halo));
        dot = (Ellipse)FindName(nameof(dot));
    }
}
