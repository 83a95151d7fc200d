using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;

namespace BellaLin.BCS.UI.Controls;

/// <summary>
/// A single-row chip strip that sits above a FilteringDataGrid and surfaces every
/// column filter as a dismissable pill, giving players one-glance visibility into
/// what is currently filtered.
/// </summary>
public sealed partial class FilterChipBar : UserControl
{
	/// <summary>
	/// Source defaults to null, so both click handlers tolerate a bar placed before a grid is
	/// bound.
	/// </summary>
	public static readonly DependencyProperty SourceProperty =
		DependencyProperty.Register(nameof(Source), typeof(FilteringDataGrid), typeof(FilterChipBar), new PropertyMetadata(null));

	public FilterChipBar()
	{
		this.InitializeComponent();
	}

	public FilteringDataGrid Source
	{
		get => (FilteringDataGrid)GetValue(SourceProperty);
		set => SetValue(SourceProperty, value);
	}

	/// <summary>Removes the targeted filter chip.</summary>
	private void RemoveChip_Click(object sender, RoutedEventArgs e)
	{
		if (Source == null) return;
		// The chip button's Tag carries the column MappingName, which is the key RemoveFilter
		// matches on; a non-string Tag is ignored.
		if (sender is FrameworkElement fe && fe.Tag is string columnName)
		{
			Source.RemoveFilter(columnName);
		}
	}

	/// <summary>Clears every active filter.</summary>
	private void ClearAll_Click(object sender, RoutedEventArgs e)
	{
		// With no bound grid this does nothing.
		Source?.ClearAllActiveFilters();
	}
}
