// Stands in for the WinUI XAML compiler's output, which is not in the repo (see XamlComponent.cs).
using Microsoft.UI.Xaml.Controls;

namespace BellaLin.BCS.UI.Controls;

public sealed partial class LiveResultsOptionsControl : UserControl
{
    NumberBox portBox;

    void InitializeComponent()
    {
        XamlComponent.Load(this, nameof(LiveResultsOptionsControl));
        portBox = (NumberBox)FindName(nameof(portBox));
        portBox.ValueChanged += PortBox_ValueChanged;
    }
}
