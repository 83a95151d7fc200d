// Stands in for the WinUI XAML compiler's output, which is not in the repo (see Controls/XamlComponent.cs).
using Microsoft.UI.Xaml.Controls;

namespace BellaLin.BCS.UI.Controls;

public sealed partial class HandrecordExportControl
{
    ListBox lbScoringGroups;

    void InitializeComponent()
    {
        XamlComponent.Load(this, nameof(HandrecordExportControl));
        lbScoringGroups = (ListBox)FindName(nameof(lbScoringGroups));
        lbScoringGroups.SelectionChanged += lbScoringGroups_SelectionChanged;
    }
}
