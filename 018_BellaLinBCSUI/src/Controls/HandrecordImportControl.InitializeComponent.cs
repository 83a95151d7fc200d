// Stands in for the WinUI XAML compiler's output, which is not in the repo (see XamlComponent.cs).
using Microsoft.UI.Xaml.Controls;

namespace BellaLin.BCS.UI.Controls;

public sealed partial class HandrecordImportControl
{
    ListBox lbScoringGroups;

    void InitializeComponent()
    {
        XamlComponent.Load(this, nameof(HandrecordImportControl));
        lbScoringGroups = (ListBox)FindName(nameof(lbScoringGroups));
        lbScoringGroups.SelectionChanged += lbScoringGroups_SelectionChanged;
        ((RadioButton)FindName("rbSpecificSections")).Checked += rbSpecificSections_Checked;
    }
}
