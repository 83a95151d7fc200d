// Stands in for the WinUI XAML compiler's output, which is not in the repo (see XamlComponent.cs).
using Microsoft.UI.Xaml.Controls;

namespace BellaLin.BCS.UI.Controls;

public sealed partial class ScoresheetBoardControl
{
    ListView lvResults;

    void InitializeComponent()
    {
        XamlComponent.Load(this, nameof(ScoresheetBoardControl));
        lvResults = (ListView)FindName(nameof(lvResults));
        lvResults.Loaded += ResultsList_Loaded;
    }
}
