// Stands in for the Syncfusion WinUI data grid (Syncfusion.UI.Xaml.DataGrid: SfDataGrid, its columns, current cell,
// event arguments and the types the main program and its XAML type info name). The library needs a paid licence and
// is not served. A plain control holding what the code sets and reads and raising the events the code handles; it
// keeps a view of its items (filtered by View.Filter) and a current cell, and does not draw a grid.
using System.Collections;
using System.Collections.ObjectModel;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using Syncfusion.UI.Xaml.Data;
using Syncfusion.UI.Xaml.Grids;
using Syncfusion.UI.Xaml.Grids.ScrollAxis;

namespace Syncfusion.UI.Xaml.DataGrid.Print
{
    public class DataGridPrintSettings
    {
    }
}

namespace Syncfusion.UI.Xaml.DataGrid.Renderers
{
    public class GridCellRendererCollection
    {
    }
}

namespace Syncfusion.UI.Xaml.DataGrid.Serialization
{
    public class SerializationController
    {
    }
}

namespace Syncfusion.UI.Xaml.DataGrid
{
    public enum AddNewRowPosition { }
    public enum FilterRowCondition { }
    public enum FilterRowPosition { }
    public enum GridCellRegion { }

    public interface IDataGridClipboardController { }
    public interface IDetailsViewNotifyListener { }

    public class AutoScroller { }
    public class CoveredCellInfoCollection : ObservableCollection<CoveredCellInfo> { }
    public class DataGridColumnDragDropController { }
    public class DataGridColumnSizer { }
    public class DataGridRowControl : ContentControl { }
    public class GridCell : ContentControl { }
    public class GridCellInfo { }
    public class GridColumnResizingController { }
    public class GridHeaderCellControl : ContentControl { }
    public class GridSummaryRow { }
    public class GridUnboundRow { }
    public class RowGenerator { }
    public class ViewDefinition { }
    public class DetailsViewDefinition : ViewDefinition { }
    public class UnboundRows : ObservableCollection<GridUnboundRow> { }

    /// <summary>A column of the data grid, with its filter predicates.</summary>
    public class GridColumn : GridColumnBase
    {
        public ObservableCollection<FilterPredicate> FilterPredicates { get; } = new();
        public bool AllowBlankFilters { get; set; } = true;
        public ColumnFilter ColumnFilter { get; set; }
        public FilterBehavior FilterBehavior { get; set; }
        public FilteredFrom FilteredFrom { get; set; }
        public Style? FilterPopupStyle { get; set; }
        public DataTemplate? FilterPopupTemplate { get; set; }
        public string? FilterRowEditorType { get; set; }
        public string? FilterRowText { get; internal set; }
        public bool IsCaseSensitiveFilterRow { get; set; }
        public DataReflectionMode GroupMode { get; set; }
        public DataReflectionMode SortMode { get; set; }
        public string? CellType { get; internal set; }
    }

    public class GridTextColumnBase : GridColumn { }
    public class GridTextColumn : GridTextColumnBase { }
    public class GridTemplateColumn : GridColumn { }
    public class GridTimeColumn : GridColumn { }

    /// <summary>The grid's columns; a column can be found by its mapping name.</summary>
    public class Columns : ObservableCollection<GridColumn>
    {
        public GridColumn? this[string mappingName] => this.FirstOrDefault(c => c.MappingName == mappingName);
    }

    /// <summary>Groups the grid by a column.</summary>
    public class GroupColumnDescription
    {
        public string? ColumnName { get; set; }
    }

    public class GroupColumnDescriptions : ObservableCollection<GroupColumnDescription> { }

    /// <summary>The cell of a column in a row.</summary>
    public class DataColumnBase
    {
        internal DataColumnBase(GridColumn? gridColumn, RowColumnIndex rowColumnIndex)
        {
            GridColumn = gridColumn;
            RowColumnIndex = rowColumnIndex;
        }

        public GridColumn? GridColumn { get; }
        public RowColumnIndex RowColumnIndex { get; }
        public bool IsEditing { get; internal set; }
    }

    /// <summary>Keeps the current cell of a grid and starts and ends its editing.</summary>
    public class GridCurrentCellManager
    {
        private readonly SfDataGrid _grid;

        internal GridCurrentCellManager(SfDataGrid grid)
        {
            _grid = grid;
        }

        // The record whose cell was edited: leaving its row reports it as validated.
        private object? _editedRecord;

        public DataColumnBase? CurrentCell { get; private set; }

        /// <summary>Starts editing the current cell unless a CurrentCellBeginEdit handler cancels it.</summary>
        public bool BeginEdit()
        {
            if (CurrentCell is null || CurrentCell.IsEditing)
                return false;
            var args = new CurrentCellBeginEditEventArgs(CurrentCell.RowColumnIndex);
            _grid.RaiseCurrentCellBeginEdit(args);
            if (args.Cancel)
                return false;
            CurrentCell.IsEditing = true;
            _editedRecord = _grid.RecordAtRow(CurrentCell.RowColumnIndex.RowIndex);
            return true;
        }

        /// <summary>Ends editing the current cell; the edit is kept (the stand-in holds no editor to cancel).</summary>
        public void EndEdit(bool canCommit = true)
        {
            if (CurrentCell is not null)
                CurrentCell.IsEditing = false;
        }

        internal void MoveTo(RowColumnIndex rowColumnIndex, GridColumn? column)
        {
            EndEdit();
            CurrentCell = new DataColumnBase(column, rowColumnIndex);
            // Leaving an edited row reports its data as validated.
            var edited = _editedRecord;
            if (edited is not null && !ReferenceEquals(edited, _grid.RecordAtRow(rowColumnIndex.RowIndex)))
            {
                _editedRecord = null;
                _grid.RaiseRowValidated(edited);
            }
        }
    }

    public interface IGridSelectionController
    {
        GridCurrentCellManager CurrentCellManager { get; }
    }

    internal sealed class GridSelectionController : IGridSelectionController
    {
        internal GridSelectionController(SfDataGrid grid)
        {
            CurrentCellManager = new GridCurrentCellManager(grid);
        }

        public GridCurrentCellManager CurrentCellManager { get; }
    }

    public class CurrentCellBeginEditEventArgs : EventArgs
    {
        internal CurrentCellBeginEditEventArgs(RowColumnIndex rowColumnIndex)
        {
            RowColumnIndex = rowColumnIndex;
        }

        public RowColumnIndex RowColumnIndex { get; }
        public bool Cancel { get; set; }
    }

    public class RowValidatedEventArgs : EventArgs
    {
        internal RowValidatedEventArgs(object? rowData)
        {
            RowData = rowData;
        }

        public object? RowData { get; }
    }

    public class GridCellDoubleTappedEventArgs : EventArgs
    {
        internal GridCellDoubleTappedEventArgs(object? record)
        {
            Record = record;
        }

        public object? Record { get; }
    }

    public class GridFilterEventArgs : EventArgs
    {
    }

    /// <summary>Turns record and column positions into the grid's row and column indexes (one header row).</summary>
    public static class GridIndexResolver
    {
        internal const int HeaderRows = 1;

        /// <summary>The row index of the record among the displayed records, or -1 when it is not shown.</summary>
        public static int ResolveToRowIndex(SfDataGrid grid, object record)
        {
            var records = grid.View?.Records;
            if (records is null)
                return -1;
            for (int i = 0; i < records.Count; i++)
            {
                if (ReferenceEquals(records[i].Data, record))
                    return i + HeaderRows;
            }
            return -1;
        }

        public static int ResolveToScrollColumnIndex(SfDataGrid grid, int gridColumnIndex) =>
            gridColumnIndex < 0 ? -1 : gridColumnIndex + (grid.ShowRowHeader ? 1 : 0);
    }

    /// <summary>
    /// The data grid: items source and its view, columns, sorting, grouping and filter descriptions, current cell and
    /// selection.
    /// </summary>
    public class SfDataGrid : SfGridBase
    {
        public static readonly DependencyProperty ItemsSourceProperty =
            DependencyProperty.Register(nameof(ItemsSource), typeof(object), typeof(SfDataGrid),
                new PropertyMetadata(null, (d, e) => ((SfDataGrid)d).OnItemsSourceChanged(e.NewValue)));

        private GridCollectionView? _view;

        public SfDataGrid()
        {
            SelectionController = new GridSelectionController(this);
        }

        public event EventHandler<GridFilterEventArgs>? FilterChanged;
        public event EventHandler<CurrentCellBeginEditEventArgs>? CurrentCellBeginEdit;
        public event EventHandler<RowValidatedEventArgs>? RowValidated;
        public event EventHandler<GridCellDoubleTappedEventArgs>? CellDoubleTapped;

        public object? ItemsSource
        {
            get => GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        /// <summary>The displayed records of the items source; null while there is none.</summary>
        public ICollectionViewAdv? View => _view;

        public IGridSelectionController SelectionController { get; }
        public Columns Columns { get; } = new();
        public SortComparers SortComparers { get; } = new();
        public SortColumnDescriptions SortColumnDescriptions { get; } = new();
        public GroupColumnDescriptions GroupColumnDescriptions { get; } = new();

        public bool AutoGenerateColumns { get; set; } = true;
        public bool AllowGrouping { get; set; }
        public bool AllowFiltering { get; set; }
        public bool ShowGroupDropArea { get; set; }
        public int AlternationCount { get; set; }
        public Style? HeaderStyle { get; set; }
        public Style? CellStyle { get; set; }
        public Style? AlternatingRowStyle { get; set; }
        public AddNewRowPosition AddNewRowPosition { get; set; }
        public bool AllowRowHoverHighlighting { get; set; }
        public bool AutoGenerateRelations { get; set; }
        public bool CanMaintainScrollPosition { get; set; }
        public GridCellInfo? CurrentCellInfo { get; set; }
        public GridColumn? CurrentColumn { get; set; }
        public object? CurrentItem { get; set; }
        public Thickness DetailsViewPadding { get; set; }
        public bool EnableDataVirtualization { get; set; }
        public double ExpanderColumnWidth { get; set; }
        public double IndentColumnWidth { get; set; }
        public MenuFlyout? GroupCaptionContextFlyout { get; set; }
        public MenuFlyout? GroupDropAreaContextFlyout { get; set; }
        public MenuFlyout? GroupDropItemContextFlyout { get; set; }
        public MenuFlyout? GroupSummaryContextFlyout { get; set; }
        public MenuFlyout? TableSummaryContextFlyout { get; set; }
        public bool HideEmptyGridViewDefinition { get; set; }
        public bool IsListenerSuspended { get; internal set; }
        public IDetailsViewNotifyListener? NotifyListener { get; internal set; }
        public Print.DataGridPrintSettings? PrintSettings { get; set; }
        public SfDataGrid? SelectedDetailsViewGrid { get; set; }
        public GridSelectionUnit SelectionUnit { get; set; }

        /// <summary>The index among the displayed records of the given row index, or -1 for a header row.</summary>
        public int ResolveToRecordIndex(int rowIndex) =>
            rowIndex < GridIndexResolver.HeaderRows ? -1 : rowIndex - GridIndexResolver.HeaderRows;

        /// <summary>Makes the given cell the current cell; its record becomes the selected item.</summary>
        public void MoveCurrentCell(RowColumnIndex rowColumnIndex, bool needToClearSelection = true)
        {
            int columnIndex = rowColumnIndex.ColumnIndex - (ShowRowHeader ? 1 : 0);
            var column = columnIndex >= 0 && columnIndex < Columns.Count ? Columns[columnIndex] : null;
            SelectionController.CurrentCellManager.MoveTo(rowColumnIndex, column);
            CurrentColumn = column;
            SelectedIndex = ResolveToRecordIndex(rowColumnIndex.RowIndex);
        }

        /// <summary>Brings the given cell into view. This control draws no rows, so there is nothing to scroll.</summary>
        public void ScrollInView(RowColumnIndex rowColumnIndex)
        {
        }

        /// <summary>Clears the filter predicates of every column and shows all records again.</summary>
        public void ClearFilters()
        {
            foreach (var column in Columns)
                column.FilterPredicates.Clear();
            _view?.RefreshFilter();
            FilterChanged?.Invoke(this, new GridFilterEventArgs());
        }

        internal void RaiseCurrentCellBeginEdit(CurrentCellBeginEditEventArgs args) => CurrentCellBeginEdit?.Invoke(this, args);

        internal void RaiseRowValidated(object rowData) => RowValidated?.Invoke(this, new RowValidatedEventArgs(rowData));

        internal object? RecordAtRow(int rowIndex) => ItemAt(ResolveToRecordIndex(rowIndex));

        protected override object? ItemAt(int index)
        {
            var records = _view?.Records;
            return records is not null && index >= 0 && index < records.Count ? records[index].Data : null;
        }

        protected override int IndexOfItem(object? item)
        {
            int rowIndex = item is null ? -1 : GridIndexResolver.ResolveToRowIndex(this, item);
            return rowIndex < 0 ? -1 : ResolveToRecordIndex(rowIndex);
        }

        /// <summary>A double tap reports the selected record as the tapped one.</summary>
        protected override void OnDoubleTapped(DoubleTappedRoutedEventArgs e)
        {
            base.OnDoubleTapped(e);
            if (SelectedItem is not null)
                CellDoubleTapped?.Invoke(this, new GridCellDoubleTappedEventArgs(SelectedItem));
        }

        private void OnItemsSourceChanged(object? itemsSource)
        {
            _view?.Dispose();
            _view = itemsSource is IEnumerable items ? new GridCollectionView(items) : null;
            SelectedItem = null;
        }
    }
}
