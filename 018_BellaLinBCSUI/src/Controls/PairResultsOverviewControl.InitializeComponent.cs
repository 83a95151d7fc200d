// Stands in for the WinUI XAML compiler's output, which is not in the repo (see XamlComponent.cs).
using Microsoft.UI.Xaml.Controls;

namespace BellaLin.BCS.UI.Controls;

public sealed partial class PairResultsOverviewControl
{
    Button printButton;
    ItemsControl roundsList;

    void InitializeComponent()
    {
        XamlComponent.Load(this, nameof(PairResultsOverviewControl));
        printButton = (Button)FindName(nameof(printButton));
        roundsList = (ItemsControl)FindName(nameof(roundsList));
        printButton.Click += PrintButton_Click;
    }
}
