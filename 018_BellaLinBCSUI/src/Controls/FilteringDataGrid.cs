using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Syncfusion.UI.Xaml.DataGrid;

namespace BellaLin.BCS.UI.Controls;

/// <summary>
/// A Syncfusion SfDataGrid subclass that keeps track of its active column filters.
///
/// This control exposes:
///  - HasActiveFilters   - dependency property mirroring whether any column
///                         currently has non-empty filter predicates, suitable
///                         for binding a FilterChipBar visibility.
///  - ActiveFilters      - live collection of DataGridFilterChip models, one per
///                         active column filter, suitable for binding an
///                         ItemsControl that renders removable chips.
///  - FilterLabel        - optional attached property that overrides the chip
///                         display label per-column (e.g. friendly name like
///                         "Pair" instead of the mapping field "OwnNumber").
///  - RemoveFilter()     - removes one column's filter and rebuilds chips.
///  - ClearAllActiveFilters() - convenience wrapper around ClearFilters().
/// </summary>
public class FilteringDataGrid : SfDataGrid
{
	public static readonly DependencyProperty HasActiveFiltersProperty =
		DependencyProperty.Register(nameof(HasActiveFilters), typeof(bool), typeof(FilteringDataGrid),
			new PropertyMetadata(false));

	public static readonly DependencyProperty FilterLabelProperty =
		DependencyProperty.RegisterAttached(
			"FilterLabel",
			typeof(string),
			typeof(FilteringDataGrid),
			new PropertyMetadata(null));

	private readonly ObservableCollection<DataGridFilterChip> _activeFilters = new();

	public FilteringDataGrid()
	{
		// Attach the Syncfusion stylesheet so SfDataGrid row, header, and cell
		// styles render correctly.
		this.Resources.MergedDictionaries.Add(new ResourceDictionary
		{
			Source = new System.Uri("ms-appx:///Themes/SfDataGridStyles.xaml")
		});

		// A missing style key leaves the SfDataGrid default in place, because ResolveStyle returns
		// null.
		var headerStyle = ResolveStyle("BcsSfDataGridHeaderStyle");
		if (headerStyle != null)
		{
			this.HeaderStyle = headerStyle;
		}

		this.RowHeight = 28;
		this.AlternationCount = 2;

		var cellStyle = ResolveStyle("BcsSfDataGridCellStyle");
		if (cellStyle != null)
		{
			this.CellStyle = cellStyle;
		}

		var altRowStyle = ResolveStyle("BcsDataGridAltRowStyle");
		if (altRowStyle != null)
		{
			this.AlternatingRowStyle = altRowStyle;
		}

		this.FilterChanged += OnFilterChanged;
	}

	/// <summary>Tries to find a Style with the given key in the application resources.</summary>
	private static Style? ResolveStyle(string key)
	{
		// Any lookup failure, including a missing key, is turned into null so the constructor
		// never throws over styling.
		try
		{
			// Look the style up via the global application resource dictionary so the
			// grid picks up the same instances used elsewhere in the app.
			return Microsoft.UI.Xaml.Application.Current.Resources[key] as Style;
		}
		catch
		{
			return null;
		}
	}

	/// <summary>Live, observable collection of active filter chips.</summary>
	public ObservableCollection<DataGridFilterChip> ActiveFilters => _activeFilters;

	/// <summary>True when any column currently has a non-empty filter predicate.</summary>
	public bool HasActiveFilters
	{
		get => (bool)GetValue(HasActiveFiltersProperty);
		private set => SetValue(HasActiveFiltersProperty, value);
	}

	/// <summary>
	/// Optional per-column override for the displayed filter chip label.
	/// Example: bind "Pair" instead of the mapping field "OwnNumber" without
	/// touching the model property naming convention.
	/// </summary>
	public static void SetFilterLabel(DependencyObject obj, string value)
	{
		obj.SetValue(FilterLabelProperty, value);
	}

	public static string? GetFilterLabel(DependencyObject obj)
	{
		// Returns null when no label was set, which makes RebuildActiveFilters fall back to the
		// header text.
		return (string)obj.GetValue(FilterLabelProperty);
	}

	/// <summary>Removes the filter for the named column (no-op if none is active).</summary>
	public void RemoveFilter(string mappingName)
	{
		var column = this.Columns.FirstOrDefault(c => c.MappingName == mappingName);
		// An unknown mapping name or a column without predicates returns early, leaving chips
		// unchanged.
		if (column?.FilterPredicates == null) return;
		column.FilterPredicates.Clear();
		// The view is refreshed after clearing, so the rows match the cleared predicates; chips
		// are then rebuilt directly.
		this.View?.RefreshFilter(false);
		RebuildActiveFilters();
	}

	/// <summary>Clears every active filter and removes all chips.</summary>
	public void ClearAllActiveFilters()
	{
		// Chips are rebuilt right away here as well as through any deferred FilterChanged rebuild;
		// rebuilding twice gives the same result.
		this.ClearFilters();
		RebuildActiveFilters();
	}

	private void OnFilterChanged(object? sender, GridFilterEventArgs e)
	{
		// Defer rebuild one tick so SfDataGrid's internal state has settled.
		this.DispatcherQueue.TryEnqueue(RebuildActiveFilters);
	}

	private void RebuildActiveFilters()
	{
		var newChips = new List<DataGridFilterChip>();
		foreach (var column in this.Columns)
		{
			// Columns with a null or empty predicate list produce no chip, so HasActiveFilters
			// stays false when every column is unfiltered.
			if (column.FilterPredicates == null || column.FilterPredicates.Count == 0) continue;

			// Null and blank values are dropped and duplicates merged, so predicates "N", "N", ""
			// on one column become the single text "N".
			var values = column.FilterPredicates
				.Select(p => p.FilterValue?.ToString())
				.Where(v => !string.IsNullOrWhiteSpace(v))
				.Distinct()
				.ToList();

			var label = FilteringDataGrid.GetFilterLabel(column);
			// Label precedence: attached FilterLabel, then HeaderText, then MappingName as the
			// last resort.
			if (string.IsNullOrEmpty(label))
			{
				label = string.IsNullOrEmpty(column.HeaderText) ? column.MappingName : column.HeaderText;
			}

			newChips.Add(new DataGridFilterChip
			{
				ColumnName  = column.MappingName,
				HeaderText  = label,
				ValueText   = string.Join(", ", values)
			});
		}

		// The collection is cleared and refilled rather than reassigned, so bindings to
		// ActiveFilters keep the same instance and see the change.
		_activeFilters.Clear();
		foreach (var c in newChips) _activeFilters.Add(c);
		// Set last so the bar's visibility matches the chip list just built.
		this.HasActiveFilters = newChips.Count > 0;
	}
}
