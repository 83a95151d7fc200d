// Stands in for the WinUI XAML compiler's output, which is not in the repo (see Controls/XamlComponent.cs).
using Microsoft.UI.Xaml.Controls;

namespace BellaLin.BCS.UI.Controls;

public sealed partial class BoardDetailControl
{
    ScoresheetBoardControl scoresheet;

    void InitializeComponent()
    {
        XamlComponent.Load(this, nameof(BoardDetailControl));
        scoresheet = (ScoresheetBoardControl)FindName(nameof(scoresheet));
        ((Grid)FindName("grdLeftColumn")).SizeChanged += LeftColumn_SizeChanged;
    }
}
