// The model of one chip of FilterChipBar, written from FilteringDataGrid, which builds the chips, and the bar's XAML.
namespace BellaLin.BCS.UI.Controls;

/// <summary>
/// An active column filter of a <see cref="FilteringDataGrid"/>: the column, its label and the values filtered on.
/// </summary>
public class DataGridFilterChip
{
    public string ColumnName { get; set; }

    public string HeaderText { get; set; }

    public string ValueText { get; set; }

    /// <summary>The text the chip shows: the column label and the values.</summary>
    public string Description => $"{HeaderText}: {ValueText}";
}
