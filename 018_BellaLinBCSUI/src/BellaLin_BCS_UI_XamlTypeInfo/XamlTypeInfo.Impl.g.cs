#pragma warning disable 1591

namespace BellaLin.BCS.UI.BellaLin_BCS_UI_XamlTypeInfo
{
    internal partial class XamlTypeInfoProvider
    {
        private void set_748_SfDataGrid_CanMaintainScrollPosition(object instance, object Value)
        {
            Syncfusion.UI.Xaml.DataGrid.SfDataGrid that = (Syncfusion.UI.Xaml.DataGrid.SfDataGrid)instance;
            that.CanMaintainScrollPosition = (bool)Value;
        }

        private object get_749_SfDataGrid_GroupDropItemContextFlyout(object instance)
        {
            Syncfusion.UI.Xaml.DataGrid.SfDataGrid that = (Syncfusion.UI.Xaml.DataGrid.SfDataGrid)instance;
            return that.GroupDropItemContextFlyout;
        }

        private void set_749_SfDataGrid_GroupDropItemContextFlyout(object instance, object Value)
        {
            Syncfusion.UI.Xaml.DataGrid.SfDataGrid that = (Syncfusion.UI.Xaml.DataGrid.SfDataGrid)instance;
            that.GroupDropItemContextFlyout = (global::Microsoft.UI.Xaml.Controls.MenuFlyout)Value;
        }

        private object get_750_SfDataGrid_GroupDropAreaContextFlyout(object instance)
        {
            Syncfusion.UI.Xaml.DataGrid.SfDataGrid that = (Syncfusion.UI.Xaml.DataGrid.SfDataGrid)instance;
            return that.GroupDropAreaContextFlyout;
        }

        private void set_750_SfDataGrid_GroupDropAreaContextFlyout(object instance, object Value)
        {
            Syncfusion.UI.Xaml.DataGrid.SfDataGrid that = (Syncfusion.UI.Xaml.DataGrid.SfDataGrid)instance;
            that.GroupDropAreaContextFlyout = (global::Microsoft.UI.Xaml.Controls.MenuFlyout)Value;
        }

        private object get_751_SfDataGrid_GroupSummaryContextFlyout(object instance)
        {
            Syncfusion.UI.Xaml.DataGrid.SfDataGrid that = (Syncfusion.UI.Xaml.DataGrid.SfDataGrid)instance;
            return that.GroupSummaryContextFlyout;
        }

        private void set_751_SfDataGrid_GroupSummaryContextFlyout(object instance, object Value)
        {
            Syncfusion.UI.Xaml.DataGrid.SfDataGrid that = (Syncfusion.UI.Xaml.DataGrid.SfDataGrid)instance;
            that.GroupSummaryContextFlyout = (global::Microsoft.UI.Xaml.Controls.MenuFlyout)Value;
        }

        private object get_752_SfDataGrid_TableSummaryContextFlyout(object instance)
        {
            Syncfusion.UI.Xaml.DataGrid.SfDataGrid that = (Syncfusion.UI.Xaml.DataGrid.SfDataGrid)instance;
            return that.TableSummaryContextFlyout;
        }

        private void set_752_SfDataGrid_TableSummaryContextFlyout(object instance, object Value)
        {
            Syncfusion.UI.Xaml.DataGrid.SfDataGrid that = (Syncfusion.UI.Xaml.DataGrid.SfDataGrid)instance;
            that.TableSummaryContextFlyout = (global::Microsoft.UI.Xaml.Controls.MenuFlyout)Value;
        }

        private object get_753_SfDataGrid_GroupCaptionContextFlyout(object instance)
        {
            Syncfusion.UI.Xaml.DataGrid.SfDataGrid that = (Syncfusion.UI.Xaml.DataGrid.SfDataGrid)instance;
            return that.GroupCaptionContextFlyout;
        }

        private void set_753_SfDataGrid_GroupCaptionContextFlyout(object instance, object Value)
        {
            Syncfusion.UI.Xaml.DataGrid.SfDataGrid that = (Syncfusion.UI.Xaml.DataGrid.SfDataGrid)instance;
            that.GroupCaptionContextFlyout = (global::Microsoft.UI.Xaml.Controls.MenuFlyout)Value;
        }

        private object get_754_SfDataGrid_AllowRowHoverHighlighting(object instance)
        {
            Syncfusion.UI.Xaml.DataGrid.SfDataGrid that = (Syncfusion.UI.Xaml.DataGrid.SfDataGrid)instance;
            return that.AllowRowHoverHighlighting;
        }

        private void set_754_SfDataGrid_AllowRowHoverHighlighting(object instance, object Value)
        {
            Syncfusion.UI.Xaml.DataGrid.SfDataGrid that = (Syncfusion.UI.Xaml.DataGrid.SfDataGrid)instance;
            that.AllowRowHoverHighlighting = (bool)Value;
        }

        private object get_755_SfDataGrid_AddNewRowPosition(object instance)
        {
            Syncfusion.UI.Xaml.DataGrid.SfDataGrid that = (Syncfusion.UI.Xaml.DataGrid.SfDataGrid)instance;
            return that.AddNewRowPosition;
        }

        private void set_755_SfDataGrid_AddNewRowPosition(object instance, object Value)
        {
            Syncfusion.UI.Xaml.DataGrid.SfDataGrid that = (Syncfusion.UI.Xaml.DataGrid.SfDataGrid)instance;
            that.AddNewRowPosition = (global::Syncfusion.UI.Xaml.DataGrid.AddNewRowPosition)Value;
        }

        private object get_756_SfDataGrid_ExpanderColumnWidth(object instance)
        {
            Syncfusion.UI.Xaml.DataGrid.SfDataGrid that = (Syncfusion.UI.Xaml.DataGrid.SfDataGrid)instance;
            return that.ExpanderColumnWidth;
        }

        private void set_756_SfDataGrid_ExpanderColumnWidth(object instance, object Value)
        {
            Syncfusion.UI.Xaml.DataGrid.SfDataGrid that = (Syncfusion.UI.Xaml.DataGrid.SfDataGrid)instance;
            that.ExpanderColumnWidth = (double)Value;
        }

        private object get_757_SfDataGrid_IndentColumnWidth(object instance)
        {
            Syncfusion.UI.Xaml.DataGrid.SfDataGrid that = (Syncfusion.UI.Xaml.DataGrid.SfDataGrid)instance;
            return that.IndentColumnWidth;
        }

        private void set_757_SfDataGrid_IndentColumnWidth(object instance, object Value)
        {
            Syncfusion.UI.Xaml.DataGrid.SfDataGrid that = (Syncfusion.UI.Xaml.DataGrid.SfDataGrid)instance;
            that.IndentColumnWidth = (double)Value;
        }

        private object get_758_SfDataGrid_PrintSettings(object instance)
        {
            Syncfusion.UI.Xaml.DataGrid.SfDataGrid that = (Syncfusion.UI.Xaml.DataGrid.SfDataGrid)instance;
            return that.PrintSettings;
        }

        private void set_758_SfDataGrid_PrintSettings(object instance, object Value)
        {
            Syncfusion.UI.Xaml.DataGrid.SfDataGrid that = (Syncfusion.UI.Xaml.DataGrid.SfDataGrid)instance;
            that.PrintSettings = (global::Syncfusion.UI.Xaml.DataGrid.Print.DataGridPrintSettings)Value;
        }

        private object get_759_SfDataGrid_CurrentItem(object instance)
        {
            Syncfusion.UI.Xaml.DataGrid.SfDataGrid that = (Syncfusion.UI.Xaml.DataGrid.SfDataGrid)instance;
            return that.CurrentItem;
        }

        private void set_759_SfDataGrid_CurrentItem(object instance, object Value)
        {
            Syncfusion.UI.Xaml.DataGrid.SfDataGrid that = (Syncfusion.UI.Xaml.DataGrid.SfDataGrid)instance;
            that.CurrentItem = (object)Value;
        }

        private object get_760_SfDataGrid_SelectionUnit(object instance)
        {
            Syncfusion.UI.Xaml.DataGrid.SfDataGrid that = (Syncfusion.UI.Xaml.DataGrid.SfDataGrid)instance;
            return that.SelectionUnit;
        }

        private void set_760_SfDataGrid_SelectionUnit(object instance, object Value)
        {
            Syncfusion.UI.Xaml.DataGrid.SfDataGrid that = (Syncfusion.UI.Xaml.DataGrid.SfDataGrid)instance;
            that.SelectionUnit = (global::Syncfusion.UI.Xaml.Grids.GridSelectionUnit)Value;
        }

        private object get_761_SfDataGrid_CurrentCellInfo(object instance)
        {
            Syncfusion.UI.Xaml.DataGrid.SfDataGrid that = (Syncfusion.UI.Xaml.DataGrid.SfDataGrid)instance;
            return that.CurrentCellInfo;
        }

        private void set_761_SfDataGrid_CurrentCellInfo(object instance, object Value)
        {
            Syncfusion.UI.Xaml.DataGrid.SfDataGrid that = (Syncfusion.UI.Xaml.DataGrid.SfDataGrid)instance;
            that.CurrentCellInfo = (global::Syncfusion.UI.Xaml.DataGrid.GridCellInfo)Value;
        }

        private object get_762_SfDataGrid_CurrentColumn(object instance)
        {
            Syncfusion.UI.Xaml.DataGrid.SfDataGrid that = (Syncfusion.UI.Xaml.DataGrid.SfDataGrid)instance;
            return that.CurrentColumn;
        }

        private void set_762_SfDataGrid_CurrentColumn(object instance, object Value)
        {
            Syncfusion.UI.Xaml.DataGrid.SfDataGrid that = (Syncfusion.UI.Xaml.DataGrid.SfDataGrid)instance;
            that.CurrentColumn = (global::Syncfusion.UI.Xaml.DataGrid.GridColumn)Value;
        }

        private object get_763_SfDataGrid_EnableDataVirtualization(object instance)
        {
            Syncfusion.UI.Xaml.DataGrid.SfDataGrid that = (Syncfusion.UI.Xaml.DataGrid.SfDataGrid)instance;
            return that.EnableDataVirtualization;
        }

        private void set_763_SfDataGrid_EnableDataVirtualization(object instance, object Value)
        {
            Syncfusion.UI.Xaml.DataGrid.SfDataGrid that = (Syncfusion.UI.Xaml.DataGrid.SfDataGrid)instance;
            that.EnableDataVirtualization = (bool)Value;
        }

        private object get_764_SfDataGrid_AutoGenerateRelations(object instance)
        {
            Syncfusion.UI.Xaml.DataGrid.SfDataGrid that = (Syncfusion.UI.Xaml.DataGrid.SfDataGrid)instance;
            return that.AutoGenerateRelations;
        }

        private void set_764_SfDataGrid_AutoGenerateRelations(object instance, object Value)
        {
            Syncfusion.UI.Xaml.DataGrid.SfDataGrid that = (Syncfusion.UI.Xaml.DataGrid.SfDataGrid)instance;
            that.AutoGenerateRelations = (bool)Value;
        }

        private object get_765_SfDataGrid_SelectedDetailsViewGrid(object instance)
        {
            Syncfusion.UI.Xaml.DataGrid.SfDataGrid that = (Syncfusion.UI.Xaml.DataGrid.SfDataGrid)instance;
            return that.SelectedDetailsViewGrid;
        }

        private void set_765_SfDataGrid_SelectedDetailsViewGrid(object instance, object Value)
        {
            Syncfusion.UI.Xaml.DataGrid.SfDataGrid that = (Syncfusion.UI.Xaml.DataGrid.SfDataGrid)instance;
            that.SelectedDetailsViewGrid = (global::Syncfusion.UI.Xaml.DataGrid.SfDataGrid)Value;
        }

        private object get_766_SfDataGrid_HideEmptyGridViewDefinition(object instance)
        {
            Syncfusion.UI.Xaml.DataGrid.SfDataGrid that = (Syncfusion.UI.Xaml.DataGrid.SfDataGrid)instance;
            return that.HideEmptyGridViewDefinition;
        }

        private void set_766_SfDataGrid_HideEmptyGridViewDefinition(object instance, object Value)
        {
            Syncfusion.UI.Xaml.DataGrid.SfDataGrid that = (Syncfusion.UI.Xaml.DataGrid.SfDataGrid)instance;
            that.HideEmptyGridViewDefinition = (bool)Value;
        }

        private object get_767_SfDataGrid_DetailsViewPadding(object instance)
        {
            Syncfusion.UI.Xaml.DataGrid.SfDataGrid that = (Syncfusion.UI.Xaml.DataGrid.SfDataGrid)instance;
            return that.DetailsViewPadding;
        }

        private void set_767_SfDataGrid_DetailsViewPadding(object instance, object Value)
        {
            Syncfusion.UI.Xaml.DataGrid.SfDataGrid that = (Syncfusion.UI.Xaml.DataGrid.SfDataGrid)instance;
            that.DetailsViewPadding = (global::Microsoft.UI.Xaml.Thickness)Value;
        }

        private object get_768_SfDataGrid_NotifyListener(object instance)
        {
            Syncfusion.UI.Xaml.DataGrid.SfDataGrid that = (Syncfusion.UI.Xaml.DataGrid.SfDataGrid)instance;
            return that.NotifyListener;
        }

        private object get_769_SfDataGrid_IsListenerSuspended(object instance)
        {
            Syncfusion.UI.Xaml.DataGrid.SfDataGrid that = (Syncfusion.UI.Xaml.DataGrid.SfDataGrid)instance;
            return that.IsListenerSuspended;
        }

        private object get_770_SfGridBase_StackedHeaderRows(object instance)
        {
            Syncfusion.UI.Xaml.Grids.SfGridBase that = (Syncfusion.UI.Xaml.Grids.SfGridBase)instance;
            return that.StackedHeaderRows;
        }

        private void set_770_SfGridBase_StackedHeaderRows(object instance, object Value)
        {
            Syncfusion.UI.Xaml.Grids.SfGridBase that = (Syncfusion.UI.Xaml.Grids.SfGridBase)instance;
            that.StackedHeaderRows = (global::Syncfusion.UI.Xaml.Grids.StackedHeaderRows)Value;
        }

        private object get_771_StackedHeaderRow_Name(object instance)
        {
            Syncfusion.UI.Xaml.Grids.StackedHeaderRow that = (Syncfusion.UI.Xaml.Grids.StackedHeaderRow)instance;
            return that.Name;
        }

        private void set_771_StackedHeaderRow_Name(object instance, object Value)
        {
            Syncfusion.UI.Xaml.Grids.StackedHeaderRow that = (Syncfusion.UI.Xaml.Grids.StackedHeaderRow)instance;
            that.Name = (string)Value;
        }

        private object get_772_StackedHeaderRow_StackedColumns(object instance)
        {
            Syncfusion.UI.Xaml.Grids.StackedHeaderRow that = (Syncfusion.UI.Xaml.Grids.StackedHeaderRow)instance;
            return that.StackedColumns;
        }

        private object get_773_StackedColumn_ChildColumns(object instance)
        {
            Syncfusion.UI.Xaml.Grids.StackedColumn that = (Syncfusion.UI.Xaml.Grids.StackedColumn)instance;
            return that.ChildColumns;
        }

        private void set_773_StackedColumn_ChildColumns(object instance, object Value)
        {
            Syncfusion.UI.Xaml.Grids.StackedColumn that = (Syncfusion.UI.Xaml.Grids.StackedColumn)instance;
            that.ChildColumns = (string)Value;
        }

        private object get_774_StackedColumn_HeaderText(object instance)
        {
            Syncfusion.UI.Xaml.Grids.StackedColumn that = (Syncfusion.UI.Xaml.Grids.StackedColumn)instance;
            return that.HeaderText;
        }

        private void set_774_StackedColumn_HeaderText(object instance, object Value)
        {
            Syncfusion.UI.Xaml.Grids.StackedColumn that = (Syncfusion.UI.Xaml.Grids.StackedColumn)instance;
            that.HeaderText = (string)Value;
        }

        private object get_775_StackedColumn_MappingName(object instance)
        {
            Syncfusion.UI.Xaml.Grids.StackedColumn that = (Syncfusion.UI.Xaml.Grids.StackedColumn)instance;
            return that.MappingName;
        }

        private void set_775_StackedColumn_MappingName(object instance, object Value)
        {
            Syncfusion.UI.Xaml.Grids.StackedColumn that = (Syncfusion.UI.Xaml.Grids.StackedColumn)instance;
            that.MappingName = (string)Value;
        }

        private object get_776_SfGridBase_FrozenFooterColumnsCount(object instance)
        {
            Syncfusion.UI.Xaml.Grids.SfGridBase that = (Syncfusion.UI.Xaml.Grids.SfGridBase)instance;
            return that.FrozenFooterColumnsCount;
        }

        private void set_776_SfGridBase_FrozenFooterColumnsCount(object instance, object Value)
        {
            Syncfusion.UI.Xaml.Grids.SfGridBase that = (Syncfusion.UI.Xaml.Grids.SfGridBase)instance;
            that.FrozenFooterColumnsCount = (int)Value;
        }

        private object get_777_SfGridBase_AllowRowDragDrop(object instance)
        {
            Syncfusion.UI.Xaml.Grids.SfGridBase that = (Syncfusion.UI.Xaml.Grids.SfGridBase)instance;
            return that.AllowRowDragDrop;
        }

        private void set_777_SfGridBase_AllowRowDragDrop(object instance, object Value)
        {
            Syncfusion.UI.Xaml.Grids.SfGridBase that = (Syncfusion.UI.Xaml.Grids.SfGridBase)instance;
            that.AllowRowDragDrop = (bool)Value;
        }

        private object get_778_SfGridBase_IsReadOnly(object instance)
        {
            Syncfusion.UI.Xaml.Grids.SfGridBase that = (Syncfusion.UI.Xaml.Grids.SfGridBase)instance;
            return that.IsReadOnly;
        }

        private void set_778_SfGridBase_IsReadOnly(object instance, object Value)
        {
            Syncfusion.UI.Xaml.Grids.SfGridBase that = (Syncfusion.UI.Xaml.Grids.SfGridBase)instance;
            that.IsReadOnly = (bool)Value;
        }

        private object get_779_SfGridBase_AllowSorting(object instance)
        {
            Syncfusion.UI.Xaml.Grids.SfGridBase that = (Syncfusion.UI.Xaml.Grids.SfGridBase)instance;
            return that.AllowSorting;
        }

        private void set_779_SfGridBase_AllowSorting(object instance, object Value)
        {
            Syncfusion.UI.Xaml.Grids.SfGridBase that = (Syncfusion.UI.Xaml.Grids.SfGridBase)instance;
            that.AllowSorting = (bool)Value;
        }

        private object get_780_SfGridBase_AllowSelectionOnPointerPressed(object instance)
        {
            Syncfusion.UI.Xaml.Grids.SfGridBase that = (Syncfusion.UI.Xaml.Grids.SfGridBase)instance;
            return that.AllowSelectionOnPointerPressed;
        }

        private void set_780_SfGridBase_AllowSelectionOnPointerPressed(object instance, object Value)
        {
            Syncfusion.UI.Xaml.Grids.SfGridBase that = (Syncfusion.UI.Xaml.Grids.SfGridBase)instance;
            that.AllowSelectionOnPointerPressed = (bool)Value;
        }

        private object get_781_SfGridBase_NavigationMode(object instance)
        {
            Syncfusion.UI.Xaml.Grids.SfGridBase that = (Syncfusion.UI.Xaml.Grids.SfGridBase)instance;
            return that.NavigationMode;
        }

        private void set_781_SfGridBase_NavigationMode(object instance, object Value)
        {
            Syncfusion.UI.Xaml.Grids.SfGridBase that = (Syncfusion.UI.Xaml.Grids.SfGridBase)instance;
            that.NavigationMode = (global::Syncfusion.UI.Xaml.Grids.NavigationMode)Value;
        }

        private object get_782_SfGridBase_EditorSelectionBehavior(object instance)
        {
            Syncfusion.UI.Xaml.Grids.SfGridBase that = (Syncfusion.UI.Xaml.Grids.SfGridBase)instance;
            return that.EditorSelectionBehavior;
        }

        private void set_782_SfGridBase_EditorSelectionBehavior(object instance, object Value)
        {
            Syncfusion.UI.Xaml.Grids.SfGridBase that = (Syncfusion.UI.Xaml.Grids.SfGridBase)instance;
            that.EditorSelectionBehavior = (global::Syncfusion.UI.Xaml.Grids.EditorSelectionBehavior)Value;
        }

        private object get_783_SfGridBase_CurrentCellBorderBrush(object instance)
        {
            Syncfusion.UI.Xaml.Grids.SfGridBase that = (Syncfusion.UI.Xaml.Grids.SfGridBase)instance;
            return that.CurrentCellBorderBrush;
        }

        private void set_783_SfGridBase_CurrentCellBorderBrush(object instance, object Value)
        {
            Syncfusion.UI.Xaml.Grids.SfGridBase that = (Syncfusion.UI.Xaml.Grids.SfGridBase)instance;
            that.CurrentCellBorderBrush = (global::Microsoft.UI.Xaml.Media.Brush)Value;
        }

        private object get_784_SfGridBase_GridLinesVisibility(object instance)
        {
            Syncfusion.UI.Xaml.Grids.SfGridBase that = (Syncfusion.UI.Xaml.Grids.SfGridBase)instance;
            return that.GridLinesVisibility;
        }

        private void set_784_SfGridBase_GridLinesVisibility(object instance, object Value)
        {
            Syncfusion.UI.Xaml.Grids.SfGridBase that = (Syncfusion.UI.Xaml.Grids.SfGridBase)instance;
            that.GridLinesVisibility = (global::Syncfusion.UI.Xaml.Grids.GridLinesVisibility)Value;
        }

        private object get_785_SfGridBase_HeaderLinesVisibility(object instance)
        {
            Syncfusion.UI.Xaml.Grids.SfGridBase that = (Syncfusion.UI.Xaml.Grids.SfGridBase)instance;
            return that.HeaderLinesVisibility;
        }

        private void set_785_SfGridBase_HeaderLinesVisibility(object instance, object Value)
        {
            Syncfusion.UI.Xaml.Grids.SfGridBase that = (Syncfusion.UI.Xaml.Grids.SfGridBase)instance;
            that.HeaderLinesVisibility = (global::Syncfusion.UI.Xaml.Grids.GridLinesVisibility)Value;
        }

        private object get_786_SfGridBase_ShowRowHeader(object instance)
        {
            Syncfusion.UI.Xaml.Grids.SfGridBase that = (Syncfusion.UI.Xaml.Grids.SfGridBase)instance;
            return that.ShowRowHeader;
        }

        private void set_786_SfGridBase_ShowRowHeader(object instance, object Value)
        {
            Syncfusion.UI.Xaml.Grids.SfGridBase that = (Syncfusion.UI.Xaml.Grids.SfGridBase)instance;
            that.ShowRowHeader = (bool)Value;
        }

        private object get_787_SfGridBase_RowHeaderWidth(object instance)
        {
            Syncfusion.UI.Xaml.Grids.SfGridBase that = (Syncfusion.UI.Xaml.Grids.SfGridBase)instance;
            return that.RowHeaderWidth;
        }

        private void set_787_SfGridBase_RowHeaderWidth(object instance, object Value)
        {
            Syncfusion.UI.Xaml.Grids.SfGridBase that = (Syncfusion.UI.Xaml.Grids.SfGridBase)instance;
            that.RowHeaderWidth = (double)Value;
        }

        private object get_788_SfGridBase_HeaderRowHeight(object instance)
        {
            Syncfusion.UI.Xaml.Grids.SfGridBase that = (Syncfusion.UI.Xaml.Grids.SfGridBase)instance;
            return that.HeaderRowHeight;
        }

        private void set_788_SfGridBase_HeaderRowHeight(object instance, object Value)
        {
            Syncfusion.UI.Xaml.Grids.SfGridBase that = (Syncfusion.UI.Xaml.Grids.SfGridBase)instance;
            that.HeaderRowHeight = (double)Value;
        }

        private object get_789_SfGridBase_AllowDraggingColumns(object instance)
        {
            Syncfusion.UI.Xaml.Grids.SfGridBase that = (Syncfusion.UI.Xaml.Grids.SfGridBase)instance;
            return that.AllowDraggingColumns;
        }

        private void set_789_SfGridBase_AllowDraggingColumns(object instance, object Value)
        {
            Syncfusion.UI.Xaml.Grids.SfGridBase that = (Syncfusion.UI.Xaml.Grids.SfGridBase)instance;
            that.AllowDraggingColumns = (bool)Value;
        }

        private object get_790_SfGridBase_AllowResizingColumns(object instance)
        {
            Syncfusion.UI.Xaml.Grids.SfGridBase that = (Syncfusion.UI.Xaml.Grids.SfGridBase)instance;
            return that.AllowResizingColumns;
        }

        private void set_790_SfGridBase_AllowResizingColumns(object instance, object Value)
        {
            Syncfusion.UI.Xaml.Grids.SfGridBase that = (Syncfusion.UI.Xaml.Grids.SfGridBase)instance;
            that.AllowResizingColumns = (bool)Value;
        }

        private object get_791_SfGridBase_AllowResizingHiddenColumns(object instance)
        {
            Syncfusion.UI.Xaml.Grids.SfGridBase that = (Syncfusion.UI.Xaml.Grids.SfGridBase)instance;
            return that.AllowResizingHiddenColumns;
        }

        private void set_791_SfGridBase_AllowResizingHiddenColumns(object instance, object Value)
        {
            Syncfusion.UI.Xaml.Grids.SfGridBase that = (Syncfusion.UI.Xaml.Grids.SfGridBase)instance;
            that.AllowResizingHiddenColumns = (bool)Value;
        }

        private object get_792_SfGridBase_AutoGenerateColumnsForCustomType(object instance)
        {
            Syncfusion.UI.Xaml.Grids.SfGridBase that = (Syncfusion.UI.Xaml.Grids.SfGridBase)instance;
            return that.AutoGenerateColumnsForCustomType;
        }

        private void set_792_SfGridBase_AutoGenerateColumnsForCustomType(object instance, object Value)
        {
            Syncfusion.UI.Xaml.Grids.SfGridBase that = (Syncfusion.UI.Xaml.Grids.SfGridBase)instance;
            that.AutoGenerateColumnsForCustomType = (bool)Value;
        }

        private object get_793_SfGridBase_AutoGenerateColumnsModeForCustomType(object instance)
        {
            Syncfusion.UI.Xaml.Grids.SfGridBase that = (Syncfusion.UI.Xaml.Grids.SfGridBase)instance;
            return that.AutoGenerateColumnsModeForCustomType;
        }

        private void set_793_SfGridBase_AutoGenerateColumnsModeForCustomType(object instance, object Value)
        {
            Syncfusion.UI.Xaml.Grids.SfGridBase that = (Syncfusion.UI.Xaml.Grids.SfGridBase)instance;
            that.AutoGenerateColumnsModeForCustomType = (global::Syncfusion.UI.Xaml.Grids.AutoGenerateColumnsModeForCustomType)Value;
        }

        private object get_794_SfGridBase_CellTemplateSelector(object instance)
        {
            Syncfusion.UI.Xaml.Grids.SfGridBase that = (Syncfusion.UI.Xaml.Grids.SfGridBase)instance;
            return that.CellTemplateSelector;
        }

        private void set_794_SfGridBase_CellTemplateSelector(object instance, object Value)
        {
            Syncfusion.UI.Xaml.Grids.SfGridBase that = (Syncfusion.UI.Xaml.Grids.SfGridBase)instance;
            that.CellTemplateSelector = (global::Microsoft.UI.Xaml.Controls.DataTemplateSelector)Value;
        }

        private object get_795_SfGridBase_AutoGenerateColumnsMode(object instance)
        {
            Syncfusion.UI.Xaml.Grids.SfGridBase that = (Syncfusion.UI.Xaml.Grids.SfGridBase)instance;
            return that.AutoGenerateColumnsMode;
        }

        private void set_795_SfGridBase_AutoGenerateColumnsMode(object instance, object Value)
        {
            Syncfusion.UI.Xaml.Grids.SfGridBase that = (Syncfusion.UI.Xaml.Grids.SfGridBase)instance;
            that.AutoGenerateColumnsMode = (global::Syncfusion.UI.Xaml.Grids.AutoGenerateColumnsMode)Value;
        }

        private object get_796_SfGridBase_SortClickAction(object instance)
        {
            Syncfusion.UI.Xaml.Grids.SfGridBase that = (Syncfusion.UI.Xaml.Grids.SfGridBase)instance;
            return that.SortClickAction;
        }

        private void set_796_SfGridBase_SortClickAction(object instance, object Value)
        {
            Syncfusion.UI.Xaml.Grids.SfGridBase that = (Syncfusion.UI.Xaml.Grids.SfGridBase)instance;
            that.SortClickAction = (global::Syncfusion.UI.Xaml.Grids.SortClickAction)Value;
        }

        private object get_797_SfGridBase_AllowTriStateSorting(object instance)
        {
            Syncfusion.UI.Xaml.Grids.SfGridBase that = (Syncfusion.UI.Xaml.Grids.SfGridBase)instance;
            return that.AllowTriStateSorting;
        }

        private void set_797_SfGridBase_AllowTriStateSorting(object instance, object Value)
        {
            Syncfusion.UI.Xaml.Grids.SfGridBase that = (Syncfusion.UI.Xaml.Grids.SfGridBase)instance;
            that.AllowTriStateSorting = (bool)Value;
        }

        private object get_798_SfGridBase_HeaderContextFlyout(object instance)
        {
            Syncfusion.UI.Xaml.Grids.SfGridBase that = (Syncfusion.UI.Xaml.Grids.SfGridBase)instance;
            return that.HeaderContextFlyout;
        }

        private void set_798_SfGridBase_HeaderContextFlyout(object instance, object Value)
        {
            Syncfusion.UI.Xaml.Grids.SfGridBase that = (Syncfusion.UI.Xaml.Grids.SfGridBase)instance;
            that.HeaderContextFlyout = (global::Microsoft.UI.Xaml.Controls.MenuFlyout)Value;
        }

        private object get_799_SfGridBase_RecordContextFlyout(object instance)
        {
            Syncfusion.UI.Xaml.Grids.SfGridBase that = (Syncfusion.UI.Xaml.Grids.SfGridBase)instance;
            return that.RecordContextFlyout;
        }

        private void set_799_SfGridBase_RecordContextFlyout(object instance, object Value)
        {
            Syncfusion.UI.Xaml.Grids.SfGridBase that = (Syncfusion.UI.Xaml.Grids.SfGridBase)instance;
            that.RecordContextFlyout = (global::Microsoft.UI.Xaml.Controls.MenuFlyout)Value;
        }

        private object get_800_SfGridBase_ShowSortNumbers(object instance)
        {
            Syncfusion.UI.Xaml.Grids.SfGridBase that = (Syncfusion.UI.Xaml.Grids.SfGridBase)instance;
            return that.ShowSortNumbers;
        }

        private void set_800_SfGridBase_ShowSortNumbers(object instance, object Value)
        {
            Syncfusion.UI.Xaml.Grids.SfGridBase that = (Syncfusion.UI.Xaml.Grids.SfGridBase)instance;
            that.ShowSortNumbers = (bool)Value;
        }

        private object get_801_SfGridBase_DataValidationMode(object instance)
        {
            Syncfusion.UI.Xaml.Grids.SfGridBase that = (Syncfusion.UI.Xaml.Grids.SfGridBase)instance;
            return that.DataValidationMode;
        }

        private void set_801_SfGridBase_DataValidationMode(object instance, object Value)
        {
            Syncfusion.UI.Xaml.Grids.SfGridBase that = (Syncfusion.UI.Xaml.Grids.SfGridBase)instance;
            that.DataValidationMode = (global::Syncfusion.UI.Xaml.Grids.GridValidationMode)Value;
        }

        private object get_802_SfGridBase_SelectedIndex(object instance)
        {
            Syncfusion.UI.Xaml.Grids.SfGridBase that = (Syncfusion.UI.Xaml.Grids.SfGridBase)instance;
            return that.SelectedIndex;
        }

        private void set_802_SfGridBase_SelectedIndex(object instance, object Value)
        {
            Syncfusion.UI.Xaml.Grids.SfGridBase that = (Syncfusion.UI.Xaml.Grids.SfGridBase)instance;
            that.SelectedIndex = (int)Value;
        }

        private object get_803_SfGridBase_PasteOption(object instance)
        {
            Syncfusion.UI.Xaml.Grids.SfGridBase that = (Syncfusion.UI.Xaml.Grids.SfGridBase)instance;
            return that.PasteOption;
        }
    }
}

#pragma warning restore 1591
