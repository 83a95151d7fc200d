#pragma warning disable 1591

namespace BellaLin.BCS.UI.BellaLin_BCS_UI_XamlTypeInfo
{
    internal partial class XamlTypeInfoProvider
    {
        private void set_574_GridColumn_FilterPopupStyle(object instance, object Value)
        {
            global::Syncfusion.UI.Xaml.DataGrid.GridColumn that = (global::Syncfusion.UI.Xaml.DataGrid.GridColumn)instance;
            that.FilterPopupStyle = (global::Microsoft.UI.Xaml.Style)Value;
        }
        private object get_575_GridColumn_FilterPopupTemplate(object instance)
        {
            global::Syncfusion.UI.Xaml.DataGrid.GridColumn that = (global::Syncfusion.UI.Xaml.DataGrid.GridColumn)instance;
            return that.FilterPopupTemplate;
        }
        private void set_575_GridColumn_FilterPopupTemplate(object instance, object Value)
        {
            global::Syncfusion.UI.Xaml.DataGrid.GridColumn that = (global::Syncfusion.UI.Xaml.DataGrid.GridColumn)instance;
            that.FilterPopupTemplate = (global::Microsoft.UI.Xaml.DataTemplate)Value;
        }
        private object get_576_GridColumn_AllowBlankFilters(object instance)
        {
            global::Syncfusion.UI.Xaml.DataGrid.GridColumn that = (global::Syncfusion.UI.Xaml.DataGrid.GridColumn)instance;
            return that.AllowBlankFilters;
        }
        private void set_576_GridColumn_AllowBlankFilters(object instance, object Value)
        {
            global::Syncfusion.UI.Xaml.DataGrid.GridColumn that = (global::Syncfusion.UI.Xaml.DataGrid.GridColumn)instance;
            that.AllowBlankFilters = (bool)Value;
        }
        private object get_577_GridColumn_FilterRowText(object instance)
        {
            global::Syncfusion.UI.Xaml.DataGrid.GridColumn that = (global::Syncfusion.UI.Xaml.DataGrid.GridColumn)instance;
            return that.FilterRowText;
        }
        private object get_578_GridColumn_IsCaseSensitiveFilterRow(object instance)
        {
            global::Syncfusion.UI.Xaml.DataGrid.GridColumn that = (global::Syncfusion.UI.Xaml.DataGrid.GridColumn)instance;
            return that.IsCaseSensitiveFilterRow;
        }
        private void set_578_GridColumn_IsCaseSensitiveFilterRow(object instance, object Value)
        {
            global::Syncfusion.UI.Xaml.DataGrid.GridColumn that = (global::Syncfusion.UI.Xaml.DataGrid.GridColumn)instance;
            that.IsCaseSensitiveFilterRow = (bool)Value;
        }
        private object get_579_GridColumn_GroupMode(object instance)
        {
            global::Syncfusion.UI.Xaml.DataGrid.GridColumn that = (global::Syncfusion.UI.Xaml.DataGrid.GridColumn)instance;
            return that.GroupMode;
        }
        private void set_579_GridColumn_GroupMode(object instance, object Value)
        {
            global::Syncfusion.UI.Xaml.DataGrid.GridColumn that = (global::Syncfusion.UI.Xaml.DataGrid.GridColumn)instance;
            that.GroupMode = (global::Syncfusion.UI.Xaml.Data.DataReflectionMode)Value;
        }
        private object get_580_GridColumn_SortMode(object instance)
        {
            global::Syncfusion.UI.Xaml.DataGrid.GridColumn that = (global::Syncfusion.UI.Xaml.DataGrid.GridColumn)instance;
            return that.SortMode;
        }
        private void set_580_GridColumn_SortMode(object instance, object Value)
        {
            global::Syncfusion.UI.Xaml.DataGrid.GridColumn that = (global::Syncfusion.UI.Xaml.DataGrid.GridColumn)instance;
            that.SortMode = (global::Syncfusion.UI.Xaml.Data.DataReflectionMode)Value;
        }
        private object get_581_GridColumn_CellType(object instance)
        {
            global::Syncfusion.UI.Xaml.DataGrid.GridColumn that = (global::Syncfusion.UI.Xaml.DataGrid.GridColumn)instance;
            return that.CellType;
        }
        private object get_582_GridColumn_FilteredFrom(object instance)
        {
            global::Syncfusion.UI.Xaml.DataGrid.GridColumn that = (global::Syncfusion.UI.Xaml.DataGrid.GridColumn)instance;
            return that.FilteredFrom;
        }
        private void set_582_GridColumn_FilteredFrom(object instance, object Value)
        {
            global::Syncfusion.UI.Xaml.DataGrid.GridColumn that = (global::Syncfusion.UI.Xaml.DataGrid.GridColumn)instance;
            that.FilteredFrom = (global::Syncfusion.UI.Xaml.Grids.FilteredFrom)Value;
        }
        private object get_583_GridColumn_FilterPredicates(object instance)
        {
            global::Syncfusion.UI.Xaml.DataGrid.GridColumn that = (global::Syncfusion.UI.Xaml.DataGrid.GridColumn)instance;
            return that.FilterPredicates;
        }
        private object get_584_FilterPredicate_FilterType(object instance)
        {
            global::Syncfusion.UI.Xaml.Data.FilterPredicate that = (global::Syncfusion.UI.Xaml.Data.FilterPredicate)instance;
            return that.FilterType;
        }
        private void set_584_FilterPredicate_FilterType(object instance, object Value)
        {
            global::Syncfusion.UI.Xaml.Data.FilterPredicate that = (global::Syncfusion.UI.Xaml.Data.FilterPredicate)instance;
            that.FilterType = (global::Syncfusion.UI.Xaml.Data.FilterType)Value;
        }
        private object get_585_FilterPredicate_FilterValue(object instance)
        {
            global::Syncfusion.UI.Xaml.Data.FilterPredicate that = (global::Syncfusion.UI.Xaml.Data.FilterPredicate)instance;
            return that.FilterValue;
        }
        private void set_585_FilterPredicate_FilterValue(object instance, object Value)
        {
            global::Syncfusion.UI.Xaml.Data.FilterPredicate that = (global::Syncfusion.UI.Xaml.Data.FilterPredicate)instance;
            that.FilterValue = (object)Value;
        }
        private object get_586_FilterPredicate_PredicateType(object instance)
        {
            global::Syncfusion.UI.Xaml.Data.FilterPredicate that = (global::Syncfusion.UI.Xaml.Data.FilterPredicate)instance;
            return that.PredicateType;
        }
        private void set_586_FilterPredicate_PredicateType(object instance, object Value)
        {
            global::Syncfusion.UI.Xaml.Data.FilterPredicate that = (global::Syncfusion.UI.Xaml.Data.FilterPredicate)instance;
            that.PredicateType = (global::Syncfusion.UI.Xaml.Data.PredicateType)Value;
        }
        private object get_587_FilterPredicate_FilterBehavior(object instance)
        {
            global::Syncfusion.UI.Xaml.Data.FilterPredicate that = (global::Syncfusion.UI.Xaml.Data.FilterPredicate)instance;
            return that.FilterBehavior;
        }
        private void set_587_FilterPredicate_FilterBehavior(object instance, object Value)
        {
            global::Syncfusion.UI.Xaml.Data.FilterPredicate that = (global::Syncfusion.UI.Xaml.Data.FilterPredicate)instance;
            that.FilterBehavior = (global::Syncfusion.UI.Xaml.Data.FilterBehavior)Value;
        }
        private object get_588_FilterPredicate_IsCaseSensitive(object instance)
        {
            global::Syncfusion.UI.Xaml.Data.FilterPredicate that = (global::Syncfusion.UI.Xaml.Data.FilterPredicate)instance;
            return that.IsCaseSensitive;
        }
        private void set_588_FilterPredicate_IsCaseSensitive(object instance, object Value)
        {
            global::Syncfusion.UI.Xaml.Data.FilterPredicate that = (global::Syncfusion.UI.Xaml.Data.FilterPredicate)instance;
            that.IsCaseSensitive = (bool)Value;
        }
        private object get_589_FilterPredicate_FilterMode(object instance)
        {
            global::Syncfusion.UI.Xaml.Data.FilterPredicate that = (global::Syncfusion.UI.Xaml.Data.FilterPredicate)instance;
            return that.FilterMode;
        }
        private void set_589_FilterPredicate_FilterMode(object instance, object Value)
        {
            global::Syncfusion.UI.Xaml.Data.FilterPredicate that = (global::Syncfusion.UI.Xaml.Data.FilterPredicate)instance;
            that.FilterMode = (global::Syncfusion.UI.Xaml.Data.ColumnFilter)Value;
        }
        private object get_590_GridColumn_FilterBehavior(object instance)
        {
            global::Syncfusion.UI.Xaml.DataGrid.GridColumn that = (global::Syncfusion.UI.Xaml.DataGrid.GridColumn)instance;
            return that.FilterBehavior;
        }
        private void set_590_GridColumn_FilterBehavior(object instance, object Value)
        {
            global::Syncfusion.UI.Xaml.DataGrid.GridColumn that = (global::Syncfusion.UI.Xaml.DataGrid.GridColumn)instance;
            that.FilterBehavior = (global::Syncfusion.UI.Xaml.Data.FilterBehavior)Value;
        }
        private object get_591_GridColumn_ColumnFilter(object instance)
        {
            global::Syncfusion.UI.Xaml.DataGrid.GridColumn that = (global::Syncfusion.UI.Xaml.DataGrid.GridColumn)instance;
            return that.ColumnFilter;
        }
        private void set_591_GridColumn_ColumnFilter(object instance, object Value)
        {
            global::Syncfusion.UI.Xaml.DataGrid.GridColumn that = (global::Syncfusion.UI.Xaml.DataGrid.GridColumn)instance;
            that.ColumnFilter = (global::Syncfusion.UI.Xaml.Data.ColumnFilter)Value;
        }
        private object get_592_GridColumn_FilterRowEditorType(object instance)
        {
            global::Syncfusion.UI.Xaml.DataGrid.GridColumn that = (global::Syncfusion.UI.Xaml.DataGrid.GridColumn)instance;
            return that.FilterRowEditorType;
        }
        private void set_592_GridColumn_FilterRowEditorType(object instance, object Value)
        {
            global::Syncfusion.UI.Xaml.DataGrid.GridColumn that = (global::Syncfusion.UI.Xaml.DataGrid.GridColumn)instance;
            that.FilterRowEditorType = (string)Value;
        }
        private object get_593_GridColumnBase_IsAutoGenerated(object instance)
        {
            global::Syncfusion.UI.Xaml.Grids.GridColumnBase that = (global::Syncfusion.UI.Xaml.Grids.GridColumnBase)instance;
            return that.IsAutoGenerated;
        }
        private object get_594_GridColumnBase_ActualWidth(object instance)
        {
            global::Syncfusion.UI.Xaml.Grids.GridColumnBase that = (global::Syncfusion.UI.Xaml.Grids.GridColumnBase)instance;
            return that.ActualWidth;
        }
        private object get_595_GridColumnBase_MappingName(object instance)
        {
            global::Syncfusion.UI.Xaml.Grids.GridColumnBase that = (global::Syncfusion.UI.Xaml.Grids.GridColumnBase)instance;
            return that.MappingName;
        }
        private void set_595_GridColumnBase_MappingName(object instance, object Value)
        {
            global::Syncfusion.UI.Xaml.Grids.GridColumnBase that = (global::Syncfusion.UI.Xaml.Grids.GridColumnBase)instance;
            that.MappingName = (string)Value;
        }
        private object get_596_GridColumnBase_HeaderText(object instance)
        {
            global::Syncfusion.UI.Xaml.Grids.GridColumnBase that = (global::Syncfusion.UI.Xaml.Grids.GridColumnBase)instance;
            return that.HeaderText;
        }
        private void set_596_GridColumnBase_HeaderText(object instance, object Value)
        {
            global::Syncfusion.UI.Xaml.Grids.GridColumnBase that = (global::Syncfusion.UI.Xaml.Grids.GridColumnBase)instance;
            that.HeaderText = (string)Value;
        }
        private object get_597_GridColumnBase_AllowEditing(object instance)
        {
            global::Syncfusion.UI.Xaml.Grids.GridColumnBase that = (global::Syncfusion.UI.Xaml.Grids.GridColumnBase)instance;
            return that.AllowEditing;
        }
        private void set_597_GridColumnBase_AllowEditing(object instance, object Value)
        {
            global::Syncfusion.UI.Xaml.Grids.GridColumnBase that = (global::Syncfusion.UI.Xaml.Grids.GridColumnBase)instance;
            that.AllowEditing = (bool)Value;
        }
        private object get_598_GridColumnBase_IsReadOnly(object instance)
        {
            global::Syncfusion.UI.Xaml.Grids.GridColumnBase that = (global::Syncfusion.UI.Xaml.Grids.GridColumnBase)instance;
            return that.IsReadOnly;
        }
        private void set_598_GridColumnBase_IsReadOnly(object instance, object Value)
        {
            global::Syncfusion.UI.Xaml.Grids.GridColumnBase that = (global::Syncfusion.UI.Xaml.Grids.GridColumnBase)instance;
            that.IsReadOnly = (bool)Value;
        }
        private object get_599_GridColumnBase_DataValidationMode(object instance)
        {
            global::Syncfusion.UI.Xaml.Grids.GridColumnBase that = (global::Syncfusion.UI.Xaml.Grids.GridColumnBase)instance;
            return that.DataValidationMode;
        }
        private void set_599_GridColumnBase_DataValidationMode(object instance, object Value)
        {
            global::Syncfusion.UI.Xaml.Grids.GridColumnBase that = (global::Syncfusion.UI.Xaml.Grids.GridColumnBase)instance;
            that.DataValidationMode = (global::Syncfusion.UI.Xaml.Grids.GridValidationMode)Value;
        }
        private object get_600_GridColumnBase_UpdateTrigger(object instance)
        {
            global::Syncfusion.UI.Xaml.Grids.GridColumnBase that = (global::Syncfusion.UI.Xaml.Grids.GridColumnBase)instance;
            return that.UpdateTrigger;
        }
        private void set_600_GridColumnBase_UpdateTrigger(object instance, object Value)
        {
            global::Syncfusion.UI.Xaml.Grids.GridColumnBase that = (global::Syncfusion.UI.Xaml.Grids.GridColumnBase)instance;
            that.UpdateTrigger = (global::Microsoft.UI.Xaml.Data.UpdateSourceTrigger)Value;
        }
        private object get_601_GridColumnBase_Padding(object instance)
        {
            global::Syncfusion.UI.Xaml.Grids.GridColumnBase that = (global::Syncfusion.UI.Xaml.Grids.GridColumnBase)instance;
            return that.Padding;
        }
        private void set_601_GridColumnBase_Padding(object instance, object Value)
        {
            global::Syncfusion.UI.Xaml.Grids.GridColumnBase that = (global::Syncfusion.UI.Xaml.Grids.GridColumnBase)instance;
            that.Padding = (global::Microsoft.UI.Xaml.Thickness)Value;
        }
        private object get_602_GridColumnBase_AllowFocus(object instance)
        {
            global::Syncfusion.UI.Xaml.Grids.GridColumnBase that = (global::Syncfusion.UI.Xaml.Grids.GridColumnBase)instance;
            return that.AllowFocus;
        }
        private void set_602_GridColumnBase_AllowFocus(object instance, object Value)
        {
            global::Syncfusion.UI.Xaml.Grids.GridColumnBase that = (global::Syncfusion.UI.Xaml.Grids.GridColumnBase)instance;
            that.AllowFocus = (bool)Value;
        }
        private object get_603_GridColumnBase_HeaderTemplate(object instance)
        {
            global::Syncfusion.UI.Xaml.Grids.GridColumnBase that = (global::Syncfusion.UI.Xaml.Grids.GridColumnBase)instance;
            return that.HeaderTemplate;
        }
        private void set_603_GridColumnBase_HeaderTemplate(object instance, object Value)
        {
            global::Syncfusion.UI.Xaml.Grids.GridColumnBase that = (global::Syncfusion.UI.Xaml.Grids.GridColumnBase)instance;
            that.HeaderTemplate = (global::Microsoft.UI.Xaml.DataTemplate)Value;
        }
        private object get_604_GridColumnBase_CellTemplate(object instance)
        {
            global::Syncfusion.UI.Xaml.Grids.GridColumnBase that = (global::Syncfusion.UI.Xaml.Grids.GridColumnBase)instance;
            return that.CellTemplate;
        }
        private void set_604_GridColumnBase_CellTemplate(object instance, object Value)
        {
            global::Syncfusion.UI.Xaml.Grids.GridColumnBase that = (global::Syncfusion.UI.Xaml.Grids.GridColumnBase)instance;
            that.CellTemplate = (global::Microsoft.UI.Xaml.DataTemplate)Value;
        }
        private object get_605_GridColumnBase_SetCellBoundValue(object instance)
        {
            global::Syncfusion.UI.Xaml.Grids.GridColumnBase that = (global::Syncfusion.UI.Xaml.Grids.GridColumnBase)instance;
            return that.SetCellBoundValue;
        }
        private void set_605_GridColumnBase_SetCellBoundValue(object instance, object Value)
        {
            global::Syncfusion.UI.Xaml.Grids.GridColumnBase that = (global::Syncfusion.UI.Xaml.Grids.GridColumnBase)instance;
            that.SetCellBoundValue = (bool)Value;
        }
        private object get_606_GridColumnBase_CellTemplateSelector(object instance)
        {
            global::Syncfusion.UI.Xaml.Grids.GridColumnBase that = (global::Syncfusion.UI.Xaml.Grids.GridColumnBase)instance;
            return that.CellTemplateSelector;
        }
        private void set_606_GridColumnBase_CellTemplateSelector(object instance, object Value)
        {
            global::Syncfusion.UI.Xaml.Grids.GridColumnBase that = (global::Syncfusion.UI.Xaml.Grids.GridColumnBase)instance;
            that.CellTemplateSelector = (global::Microsoft.UI.Xaml.Controls.DataTemplateSelector)Value;
        }
        private object get_607_GridColumnBase_CellStyle(object instance)
        {
            global::Syncfusion.UI.Xaml.Grids.GridColumnBase that = (global::Syncfusion.UI.Xaml.Grids.GridColumnBase)instance;
            return that.CellStyle;
        }
        private void set_607_GridColumnBase_CellStyle(object instance, object Value)
        {
            global::Syncfusion.UI.Xaml.Grids.GridColumnBase that = (global::Syncfusion.UI.Xaml.Grids.GridColumnBase)instance;
            that.CellStyle = (global::Microsoft.UI.Xaml.Style)Value;
        }
        private object get_608_GridColumnBase_CellStyleSelector(object instance)
        {
            global::Syncfusion.UI.Xaml.Grids.GridColumnBase that = (global::Syncfusion.UI.Xaml.Grids.GridColumnBase)instance;
            return that.CellStyleSelector;
        }
        private void set_608_GridColumnBase_CellStyleSelector(object instance, object Value)
        {
            global::Syncfusion.UI.Xaml.Grids.GridColumnBase that = (global::Syncfusion.UI.Xaml.Grids.GridColumnBase)instance;
            that.CellStyleSelector = (global::Microsoft.UI.Xaml.Controls.StyleSelector)Value;
        }
        private object get_609_GridColumnBase_HeaderStyle(object instance)
        {
            global::Syncfusion.UI.Xaml.Grids.GridColumnBase that = (global::Syncfusion.UI.Xaml.Grids.GridColumnBase)instance;
            return that.HeaderStyle;
        }
        private void set_609_GridColumnBase_HeaderStyle(object instance, object Value)
        {
            global::Syncfusion.UI.Xaml.Grids.GridColumnBase that = (global::Syncfusion.UI.Xaml.Grids.GridColumnBase)instance;
            that.HeaderStyle = (global::Microsoft.UI.Xaml.Style)Value;
        }
        private object get_610_GridColumnBase_AllowSorting(object instance)
        {
            global::Syncfusion.UI.Xaml.Grids.GridColumnBase that = (global::Syncfusion.UI.Xaml.Grids.GridColumnBase)instance;
            return that.AllowSorting;
        }
        private void set_610_GridColumnBase_AllowSorting(object instance, object Value)
        {
            global::Syncfusion.UI.Xaml.Grids.GridColumnBase that = (global::Syncfusion.UI.Xaml.Grids.GridColumnBase)instance;
            that.AllowSorting = (bool)Value;
        }
        private object get_611_GridColumnBase_VerticalAlignment(object instance)
        {
            global::Syncfusion.UI.Xaml.Grids.GridColumnBase that = (global::Syncfusion.UI.Xaml.Grids.GridColumnBase)instance;
            return that.VerticalAlignment;
        }
        private void set_611_GridColumnBase_VerticalAlignment(object instance, object Value)
        {
            global::Syncfusion.UI.Xaml.Grids.GridColumnBase that = (global::Syncfusion.UI.Xaml.Grids.GridColumnBase)instance;
            that.VerticalAlignment = (global::Microsoft.UI.Xaml.VerticalAlignment)Value;
        }
        private object get_612_GridColumnBase_TextAlignment(object instance)
        {
            global::Syncfusion.UI.Xaml.Grids.GridColumnBase that = (global::Syncfusion.UI.Xaml.Grids.GridColumnBase)instance;
            return that.TextAlignment;
        }
        private void set_612_GridColumnBase_TextAlignment(object instance, object Value)
        {
            global::Syncfusion.UI.Xaml.Grids.GridColumnBase that = (global::Syncfusion.UI.Xaml.Grids.GridColumnBase)instance;
            that.TextAlignment = (global::Microsoft.UI.Xaml.TextAlignment)Value;
        }
        private object get_613_GridColumnBase_HorizontalHeaderContentAlignment(object instance)
        {
            global::Syncfusion.UI.Xaml.Grids.GridColumnBase that = (global::Syncfusion.UI.Xaml.Grids.GridColumnBase)instance;
            return that.HorizontalHeaderContentAlignment;
        }
        private void set_613_GridColumnBase_HorizontalHeaderContentAlignment(object instance, object Value)
        {
            global::Syncfusion.UI.Xaml.Grids.GridColumnBase that = (global::Syncfusion.UI.Xaml.Grids.GridColumnBase)instance;
            that.HorizontalHeaderContentAlignment = (global::Microsoft.UI.Xaml.HorizontalAlignment)Value;
        }
        private object get_614_GridColumnBase_Width(object instance)
        {
            global::Syncfusion.UI.Xaml.Grids.GridColumnBase that = (global::Syncfusion.UI.Xaml.Grids.GridColumnBase)instance;
            return that.Width;
        }
        private void set_614_GridColumnBase_Width(object instance, object Value)
        {
            global::Syncfusion.UI.Xaml.Grids.GridColumnBase that = (global::Syncfusion.UI.Xaml.Grids.GridColumnBase)instance;
            that.Width = (double)Value;
        }
        private object get_615_GridColumnBase_IsHidden(object instance)
        {
            global::Syncfusion.UI.Xaml.Grids.GridColumnBase that = (global::Syncfusion.UI.Xaml.Grids.GridColumnBase)instance;
            return that.IsHidden;
        }
        private void set_615_GridColumnBase_IsHidden(object instance, object Value)
        {
            global::Syncfusion.UI.Xaml.Grids.GridColumnBase that = (global::Syncfusion.UI.Xaml.Grids.GridColumnBase)instance;
            that.IsHidden = (bool)Value;
        }
        private object get_616_GridColumnBase_MaximumWidth(object instance)
        {
            global::Syncfusion.UI.Xaml.Grids.GridColumnBase that = (global::Syncfusion.UI.Xaml.Grids.GridColumnBase)instance;
            return that.MaximumWidth;
        }
        private void set_616_GridColumnBase_MaximumWidth(object instance, object Value)
        {
            global::Syncfusion.UI.Xaml.Grids.GridColumnBase that = (global::Syncfusion.UI.Xaml.Grids.GridColumnBase)instance;
            that.MaximumWidth = (double)Value;
        }
        private object get_617_GridColumnBase_MinimumWidth(object instance)
        {
            global::Syncfusion.UI.Xaml.Grids.GridColumnBase that = (global::Syncfusion.UI.Xaml.Grids.GridColumnBase)instance;
            return that.MinimumWidth;
        }
        private void set_617_GridColumnBase_MinimumWidth(object instance, object Value)
        {
            global::Syncfusion.UI.Xaml.Grids.GridColumnBase that = (global::Syncfusion.UI.Xaml.Grids.GridColumnBase)instance;
            that.MinimumWidth = (double)Value;
        }
        private object get_618_GridColumnBase_ValueBinding(object instance)
        {
            global::Syncfusion.UI.Xaml.Grids.GridColumnBase that = (global::Syncfusion.UI.Xaml.Grids.GridColumnBase)instance;
            return that.ValueBinding;
        }
        private void set_618_GridColumnBase_ValueBinding(object instance, object Value)
        {
            global::Syncfusion.UI.Xaml.Grids.GridColumnBase that = (global::Syncfusion.UI.Xaml.Grids.GridColumnBase)instance;
            that.ValueBinding = (global::Microsoft.UI.Xaml.Data.BindingBase)Value;
        }
        private object get_619_GridColumnBase_DisplayBinding(object instance)
        {
            global::Syncfusion.UI.Xaml.Grids.GridColumnBase that = (global::Syncfusion.UI.Xaml.Grids.GridColumnBase)instance;
            return that.DisplayBinding;
        }
        private void set_619_GridColumnBase_DisplayBinding(object instance, object Value)
        {
            global::Syncfusion.UI.Xaml.Grids.GridColumnBase that = (global::Syncfusion.UI.Xaml.Grids.GridColumnBase)instance;
            that.DisplayBinding = (global::Microsoft.UI.Xaml.Data.BindingBase)Value;
        }
        private object get_620_GridColumnBase_ShowHeaderToolTip(object instance)
        {
            global::Syncfusion.UI.Xaml.Grids.GridColumnBase that = (global::Syncfusion.UI.Xaml.Grids.GridColumnBase)instance;
            return that.ShowHeaderToolTip;
        }
        private void set_620_GridColumnBase_ShowHeaderToolTip(object instance, object Value)
        {
            global::Syncfusion.UI.Xaml.Grids.GridColumnBase that = (global::Syncfusion.UI.Xaml.Grids.GridColumnBase)instance;
            that.ShowHeaderToolTip = (bool)Value;
        }
        private object get_621_GridColumnBase_ToolTipTemplate(object instance)
        {
            global::Syncfusion.UI.Xaml.Grids.GridColumnBase that = (global::Syncfusion.UI.Xaml.Grids.GridColumnBase)instance;
            return that.ToolTipTemplate;
        }
        private void set_621_GridColumnBase_ToolTipTemplate(object instance, object Value)
        {
            global::Syncfusion.UI.Xaml.Grids.GridColumnBase that = (global::Syncfusion.UI.Xaml.Grids.GridColumnBase)instance;
            that.ToolTipTemplate = (global::Microsoft.UI.Xaml.DataTemplate)Value;
        }
        private object get_622_GridColumnBase_HeaderToolTipTemplate(object instance)
        {
            global::Syncfusion.UI.Xaml.Grids.GridColumnBase that = (global::Syncfusion.UI.Xaml.Grids.GridColumnBase)instance;
            return that.HeaderToolTipTemplate;
        }
        private void set_622_GridColumnBase_HeaderToolTipTemplate(object instance, object Value)
        {
            global::Syncfusion.UI.Xaml.Grids.GridColumnBase that = (global::Syncfusion.UI.Xaml.Grids.GridColumnBase)instance;
            that.HeaderToolTipTemplate = (global::Microsoft.UI.Xaml.DataTemplate)Value;
        }
        private object get_623_GridColumnBase_ToolTipTemplateSelector(object instance)
        {
            global::Syncfusion.UI.Xaml.Grids.GridColumnBase that = (global::Syncfusion.UI.Xaml.Grids.GridColumnBase)instance;
            return that.ToolTipTemplateSelector;
        }
        private void set_623_GridColumnBase_ToolTipTemplateSelector(object instance, object Value)
        {
            global::Syncfusion.UI.Xaml.Grids.GridColumnBase that = (global::Syncfusion.UI.Xaml.Grids.GridColumnBase)instance;
            that.ToolTipTemplateSelector = (global::Microsoft.UI.Xaml.Controls.DataTemplateSelector)Value;
        }
        private object get_624_GridColumnBase_ShowToolTip(object instance)
        {
            global::Syncfusion.UI.Xaml.Grids.GridColumnBase that = (global::Syncfusion.UI.Xaml.Grids.GridColumnBase)instance;
            return that.ShowToolTip;
        }
        private void set_624_GridColumnBase_ShowToolTip(object instance, object Value)
        {
            global::Syncfusion.UI.Xaml.Grids.GridColumnBase that = (global::Syncfusion.UI.Xaml.Grids.GridColumnBase)instance;
            that.ShowToolTip = (bool)Value;
        }
        private object get_625_GridColumnBase_SetCellBoundToolTip(object instance)
        {
            global::Syncfusion.UI.Xaml.Grids.GridColumnBase that = (global::Syncfusion.UI.Xaml.Grids.GridColumnBase)instance;
            return that.SetCellBoundToolTip;
        }
        private void set_625_GridColumnBase_SetCellBoundToolTip(object instance, object Value)
        {
            global::Syncfusion.UI.Xaml.Grids.GridColumnBase that = (global::Syncfusion.UI.Xaml.Grids.GridColumnBase)instance;
            that.SetCellBoundToolTip = (bool)Value;
        }
        private object get_626_SfGridBase_SelectedItem(object instance)
        {
            global::Syncfusion.UI.Xaml.Grids.SfGridBase that = (global::Syncfusion.UI.Xaml.Grids.SfGridBase)instance;
            return that.SelectedItem;
        }
        private void set_626_SfGridBase_SelectedItem(object instance, object Value)
        {
            global::Syncfusion.UI.Xaml.Grids.SfGridBase that = (global::Syncfusion.UI.Xaml.Grids.SfGridBase)instance;
            that.SelectedItem = (object)Value;
        }
        private object get_627_SfGridBase_FrozenColumnsCount(object instance)
        {
            global::Syncfusion.UI.Xaml.Grids.SfGridBase that = (global::Syncfusion.UI.Xaml.Grids.SfGridBase)instance;
            return that.FrozenColumnsCount;
        }
        private void set_627_SfGridBase_FrozenColumnsCount(object instance, object Value)
        {
            global::Syncfusion.UI.Xaml.Grids.SfGridBase that = (global::Syncfusion.UI.Xaml.Grids.SfGridBase)instance;
            that.FrozenColumnsCount = (int)Value;
        }
        private object get_628_SfGridBase_RowHeight(object instance)
        {
            global::Syncfusion.UI.Xaml.Grids.SfGridBase that = (global::Syncfusion.UI.Xaml.Grids.SfGridBase)instance;
            return that.RowHeight;
        }
        private void set_628_SfGridBase_RowHeight(object instance, object Value)
        {
            global::Syncfusion.UI.Xaml.Grids.SfGridBase that = (global::Syncfusion.UI.Xaml.Grids.SfGridBase)instance;
            that.RowHeight = (double)Value;
        }
        private object get_629_SfDataGrid_CellStyle(object instance)
        {
            global::Syncfusion.UI.Xaml.DataGrid.SfDataGrid that = (global::Syncfusion.UI.Xaml.DataGrid.SfDataGrid)instance;
            return that.CellStyle;
        }
        private void set_629_SfDataGrid_CellStyle(object instance, object Value)
        {
            global::Syncfusion.UI.Xaml.DataGrid.SfDataGrid that = (global::Syncfusion.UI.Xaml.DataGrid.SfDataGrid)instance;
            that.CellStyle = (global::Microsoft.UI.Xaml.Style)Value;
        }
        private object get_630_SfDataGrid_ItemsSource(object instance)
        {
            global::Syncfusion.UI.Xaml.DataGrid.SfDataGrid that = (global::Syncfusion.UI.Xaml.DataGrid.SfDataGrid)instance;
            return that.ItemsSource;
        }
        private void set_630_SfDataGrid_ItemsSource(object instance, object Value)
        {
            global::Syncfusion.UI.Xaml.DataGrid.SfDataGrid that = (global::Syncfusion.UI.Xaml.DataGrid.SfDataGrid)instance;
            that.ItemsSource = (object)Value;
        }
        private object get_631_SfGridBase_SelectionMode(object instance)
        {
            global::Syncfusion.UI.Xaml.Grids.SfGridBase that = (global::Syncfusion.UI.Xaml.Grids.SfGridBase)instance;
            return that.SelectionMode;
        }
        private void set_631_SfGridBase_SelectionMode(object instance, object Value)
        {
            global::Syncfusion.UI.Xaml.Grids.SfGridBase that = (global::Syncfusion.UI.Xaml.Grids.SfGridBase)instance;
            that.SelectionMode = (global::Syncfusion.UI.Xaml.Grids.GridSelectionMode)Value;
        }
        private object get_632_SfGridBase_SelectedItems(object instance)
        {
            global::Syncfusion.UI.Xaml.Grids.SfGridBase that = (global::Syncfusion.UI.Xaml.Grids.SfGridBase)instance;
            return that.SelectedItems;
        }
        private void set_632_SfGridBase_SelectedItems(object instance, object Value)
        {
            global::Syncfusion.UI.Xaml.Grids.SfGridBase that = (global::Syncfusion.UI.Xaml.Grids.SfGridBase)instance;
            that.SelectedItems = (global::System.Collections.ObjectModel.ObservableCollection<object>)Value;
        }
        private object get_633_FilteringDataGrid_ActiveFilters(object instance)
        {
            global::BellaLin.BCS.UI.Controls.FilteringDataGrid that = (global::BellaLin.BCS.UI.Controls.FilteringDataGrid)instance;
            return that.ActiveFilters;
        }
    }
}

#pragma warning restore 1591
