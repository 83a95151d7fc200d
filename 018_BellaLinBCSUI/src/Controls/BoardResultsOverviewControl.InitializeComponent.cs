// Stands in for the WinUI XAML compiler's output, which is not in the repo (see XamlComponent.cs).
using Microsoft.UI.Xaml.Controls;

namespace BellaLin.BCS.UI.Controls;

public sealed partial class BoardResultsOverviewControl
{
    ProgressBar pbBoardResultsBusy;
    StackPanel bodyHost;

    void InitializeComponent()
    {
        XamlComponent.Load(this, nameof(BoardResultsOverviewControl));
        pbBoardResultsBusy = (ProgressBar)FindName(nameof(pbBoardResultsBusy));
        bodyHost = (StackPanel)FindName(nameof(bodyHost));
    }
}
