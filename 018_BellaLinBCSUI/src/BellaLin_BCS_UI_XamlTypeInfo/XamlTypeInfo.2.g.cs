#pragma warning disable 436 // Possible duplicate generated type for code import
using System.CodeDom.Compiler;
using System.Collections.Generic;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Xaml.Media;

namespace BellaLin.BCS.UI.BellaLin_BCS_UI_XamlTypeInfo
{
#pragma warning restore 436 // Possible duplicate generated type for code import
    /// <summary>
    /// XamlTypeInfoProvider
    /// </summary>
    internal partial class XamlTypeInfoProvider
    {
        private void VectorAdd_166_List(object instance, object item) 
        {
            global::System.Collections.Generic.ICollection<global::BellaLin.Bridge.Net5.Domain.BridgeHandrecord> vector = (global::System.Collections.Generic.ICollection<global::BellaLin.Bridge.Net5.Domain.BridgeHandrecord>)instance;
            global::BellaLin.Bridge.Net5.Domain.BridgeHandrecord newItem = (global::BellaLin.Bridge.Net5.Domain.BridgeHandrecord)item;
            vector.Add(newItem);
        }
        private void VectorAdd_171_List(object instance, object item) 
        {
            global::System.Collections.Generic.ICollection<global::BellaLin.BCS.UI.Viewmodels.ObservableHandrecord> vector = (global::System.Collections.Generic.ICollection<global::BellaLin.BCS.UI.Viewmodels.ObservableHandrecord>)instance;
            global::BellaLin.BCS.UI.Viewmodels.ObservableHandrecord newItem = (global::BellaLin.BCS.UI.Viewmodels.ObservableHandrecord)item;
            vector.Add(newItem);
        }
        private void VectorAdd_173_List(object instance, object item) 
        {
            global::System.Collections.Generic.ICollection<global::BellaLin.BCS.UI.Viewmodels.PillItem> vector = (global::System.Collections.Generic.ICollection<global::BellaLin.BCS.UI.Viewmodels.PillItem>)instance;
            global::BellaLin.BCS.UI.Viewmodels.PillItem newItem = (global::BellaLin.BCS.UI.Viewmodels.PillItem)item;
            vector.Add(newItem);
        }
        private void VectorAdd_233_ObservableCollection(object instance, object item) 
        {
            global::System.Collections.Generic.ICollection<global::BellaLin.BCS.UI.Controls.ScoringGroupPill> vector = (global::System.Collections.Generic.ICollection<global::BellaLin.BCS.UI.Controls.ScoringGroupPill>)instance;
            global::BellaLin.BCS.UI.Controls.ScoringGroupPill newItem = (global::BellaLin.BCS.UI.Controls.ScoringGroupPill)item;
            vector.Add(newItem);
        }
        private void VectorAdd_234_Collection(object instance, object item) 
        {
            global::System.Collections.Generic.ICollection<global::BellaLin.BCS.UI.Controls.ScoringGroupPill> vector = (global::System.Collections.Generic.ICollection<global::BellaLin.BCS.UI.Controls.ScoringGroupPill>)instance;
            global::BellaLin.BCS.UI.Controls.ScoringGroupPill newItem = (global::BellaLin.BCS.UI.Controls.ScoringGroupPill)item;
            vector.Add(newItem);
        }
        private void VectorAdd_263_SortColumnDescriptions(object instance, object item) 
        {
            global::System.Collections.Generic.ICollection<global::Syncfusion.UI.Xaml.Grids.SortColumnDescription> vector = (global::System.Collections.Generic.ICollection<global::Syncfusion.UI.Xaml.Grids.SortColumnDescription>)instance;
            global::Syncfusion.UI.Xaml.Grids.SortColumnDescription newItem = (global::Syncfusion.UI.Xaml.Grids.SortColumnDescription)item;
            vector.Add(newItem);
        }
        private void VectorAdd_264_ObservableCollection(object instance, object item) 
        {
            global::System.Collections.Generic.ICollection<global::Syncfusion.UI.Xaml.Grids.SortColumnDescription> vector = (global::System.Collections.Generic.ICollection<global::Syncfusion.UI.Xaml.Grids.SortColumnDescription>)instance;
            global::Syncfusion.UI.Xaml.Grids.SortColumnDescription newItem = (global::Syncfusion.UI.Xaml.Grids.SortColumnDescription)item;
            vector.Add(newItem);
        }
        private void VectorAdd_265_Collection(object instance, object item) 
        {
            global::System.Collections.Generic.ICollection<global::Syncfusion.UI.Xaml.Grids.SortColumnDescription> vector = (global::System.Collections.Generic.ICollection<global::Syncfusion.UI.Xaml.Grids.SortColumnDescription>)instance;
            global::Syncfusion.UI.Xaml.Grids.SortColumnDescription newItem = (global::Syncfusion.UI.Xaml.Grids.SortColumnDescription)item;
            vector.Add(newItem);
        }
        private void VectorAdd_268_Columns(object instance, object item) 
        {
            global::System.Collections.Generic.ICollection<global::Syncfusion.UI.Xaml.DataGrid.GridColumn> vector = (global::System.Collections.Generic.ICollection<global::Syncfusion.UI.Xaml.DataGrid.GridColumn>)instance;
            global::Syncfusion.UI.Xaml.DataGrid.GridColumn newItem = (global::Syncfusion.UI.Xaml.DataGrid.GridColumn)item;
            vector.Add(newItem);
        }
        private void VectorAdd_269_ObservableCollection(object instance, object item) 
        {
            global::System.Collections.Generic.ICollection<global::Syncfusion.UI.Xaml.DataGrid.GridColumn> vector = (global::System.Collections.Generic.ICollection<global::Syncfusion.UI.Xaml.DataGrid.GridColumn>)instance;
            global::Syncfusion.UI.Xaml.DataGrid.GridColumn newItem = (global::Syncfusion.UI.Xaml.DataGrid.GridColumn)item;
            vector.Add(newItem);
        }
        private void VectorAdd_270_Collection(object instance, object item) 
        {
            global::System.Collections.Generic.ICollection<global::Syncfusion.UI.Xaml.DataGrid.GridColumn> vector = (global::System.Collections.Generic.ICollection<global::Syncfusion.UI.Xaml.DataGrid.GridColumn>)instance;
            global::Syncfusion.UI.Xaml.DataGrid.GridColumn newItem = (global::Syncfusion.UI.Xaml.DataGrid.GridColumn)item;
            vector.Add(newItem);
        }
        private void VectorAdd_280_ObservableCollection(object instance, object item) 
        {
            global::System.Collections.Generic.ICollection<global::Syncfusion.UI.Xaml.Data.FilterPredicate> vector = (global::System.Collections.Generic.ICollection<global::Syncfusion.UI.Xaml.Data.FilterPredicate>)instance;
            global::Syncfusion.UI.Xaml.Data.FilterPredicate newItem = (global::Syncfusion.UI.Xaml.Data.FilterPredicate)item;
            vector.Add(newItem);
        }
        private void VectorAdd_281_Collection(object instance, object item) 
        {
            global::System.Collections.Generic.ICollection<global::Syncfusion.UI.Xaml.Data.FilterPredicate> vector = (global::System.Collections.Generic.ICollection<global::Syncfusion.UI.Xaml.Data.FilterPredicate>)instance;
            global::Syncfusion.UI.Xaml.Data.FilterPredicate newItem = (global::Syncfusion.UI.Xaml.Data.FilterPredicate)item;
            vector.Add(newItem);
        }
        private void VectorAdd_296_ObservableCollection(object instance, object item) 
        {
            global::System.Collections.Generic.ICollection<object> vector = (global::System.Collections.Generic.ICollection<object>)instance;
            object newItem = (object)item;
            vector.Add(newItem);
        }
        private void VectorAdd_297_Collection(object instance, object item) 
        {
            global::System.Collections.Generic.ICollection<object> vector = (global::System.Collections.Generic.ICollection<object>)instance;
            object newItem = (object)item;
            vector.Add(newItem);
        }
        private void VectorAdd_298_ObservableCollection(object instance, object item) 
        {
            global::System.Collections.Generic.ICollection<global::BellaLin.BCS.UI.Controls.DataGridFilterChip> vector = (global::System.Collections.Generic.ICollection<global::BellaLin.BCS.UI.Controls.DataGridFilterChip>)instance;
            global::BellaLin.BCS.UI.Controls.DataGridFilterChip newItem = (global::BellaLin.BCS.UI.Controls.DataGridFilterChip)item;
            vector.Add(newItem);
        }
        private void VectorAdd_299_Collection(object instance, object item) 
        {
            global::System.Collections.Generic.ICollection<global::BellaLin.BCS.UI.Controls.DataGridFilterChip> vector = (global::System.Collections.Generic.ICollection<global::BellaLin.BCS.UI.Controls.DataGridFilterChip>)instance;
            global::BellaLin.BCS.UI.Controls.DataGridFilterChip newItem = (global::BellaLin.BCS.UI.Controls.DataGridFilterChip)item;
            vector.Add(newItem);
        }
        private void VectorAdd_305_ICollectionViewAdv(object instance, object item) 
        {
            global::System.Collections.Generic.ICollection<object> vector = (global::System.Collections.Generic.ICollection<object>)instance;
            object newItem = (object)item;
            vector.Add(newItem);
        }
        private void VectorAdd_311_CoveredCellInfoCollection(object instance, object item) 
        {
            global::System.Collections.Generic.ICollection<global::Syncfusion.UI.Xaml.Grids.CoveredCellInfo> vector = (global::System.Collections.Generic.ICollection<global::Syncfusion.UI.Xaml.Grids.CoveredCellInfo>)instance;
            global::Syncfusion.UI.Xaml.Grids.CoveredCellInfo newItem = (global::Syncfusion.UI.Xaml.Grids.CoveredCellInfo)item;
            vector.Add(newItem);
        }
        private void VectorAdd_312_List(object instance, object item) 
        {
            global::System.Collections.Generic.ICollection<global::Syncfusion.UI.Xaml.Grids.CoveredCellInfo> vector = (global::System.Collections.Generic.ICollection<global::Syncfusion.UI.Xaml.Grids.CoveredCellInfo>)instance;
            global::Syncfusion.UI.Xaml.Grids.CoveredCellInfo newItem = (global::Syncfusion.UI.Xaml.Grids.CoveredCellInfo)item;
            vector.Add(newItem);
        }
        private void VectorAdd_319_SortComparers(object instance, object item) 
        {
            global::System.Collections.Generic.ICollection<global::Syncfusion.UI.Xaml.Data.SortComparer> vector = (global::System.Collections.Generic.ICollection<global::Syncfusion.UI.Xaml.Data.SortComparer>)instance;
            global::Syncfusion.UI.Xaml.Data.SortComparer newItem = (global::Syncfusion.UI.Xaml.Data.SortComparer)item;
            vector.Add(newItem);
        }
        private void VectorAdd_320_ObservableCollection(object instance, object item) 
        {
            global::System.Collections.Generic.ICollection<global::Syncfusion.UI.Xaml.Data.SortComparer> vector = (global::System.Collections.Generic.ICollection<global::Syncfusion.UI.Xaml.Data.SortComparer>)instance;
            global::Syncfusion.UI.Xaml.Data.SortComparer newItem = (global::Syncfusion.UI.Xaml.Data.SortComparer)item;
            vector.Add(newItem);
        }
        private void VectorAdd_321_Collection(object instance, object item) 
        {
            global::System.Collections.Generic.ICollection<global::Syncfusion.UI.Xaml.Data.SortComparer> vector = (global::System.Collections.Generic.ICollection<global::Syncfusion.UI.Xaml.Data.SortComparer>)instance;
            global::Syncfusion.UI.Xaml.Data.SortComparer newItem = (global::Syncfusion.UI.Xaml.Data.SortComparer)item;
            vector.Add(newItem);
        }
        private void VectorAdd_324_GroupColumnDescriptions(object instance, object item) 
        {
            global::System.Collections.Generic.ICollection<global::Syncfusion.UI.Xaml.DataGrid.GroupColumnDescription> vector = (global::System.Collections.Generic.ICollection<global::Syncfusion.UI.Xaml.DataGrid.GroupColumnDescription>)instance;
            global::Syncfusion.UI.Xaml.DataGrid.GroupColumnDescription newItem = (global::Syncfusion.UI.Xaml.DataGrid.GroupColumnDescription)item;
            vector.Add(newItem);
        }
        private void VectorAdd_325_ObservableCollection(object instance, object item) 
        {
            global::System.Collections.Generic.ICollection<global::Syncfusion.UI.Xaml.DataGrid.GroupColumnDescription> vector = (global::System.Collections.Generic.ICollection<global::Syncfusion.UI.Xaml.DataGrid.GroupColumnDescription>)instance;
            global::Syncfusion.UI.Xaml.DataGrid.GroupColumnDescription newItem = (global::Syncfusion.UI.Xaml.DataGrid.GroupColumnDescription)item;
            vector.Add(newItem);
        }
        private void VectorAdd_326_Collection(object instance, object item) 
        {
            global::System.Collections.Generic.ICollection<global::Syncfusion.UI.Xaml.DataGrid.GroupColumnDescription> vector = (global::System.Collections.Generic.ICollection<global::Syncfusion.UI.Xaml.DataGrid.GroupColumnDescription>)instance;
            global::Syncfusion.UI.Xaml.DataGrid.GroupColumnDescription newItem = (global::Syncfusion.UI.Xaml.DataGrid.GroupColumnDescription)item;
            vector.Add(newItem);
        }
        private void VectorAdd_331_ObservableCollection(object instance, object item) 
        {
            global::System.Collections.Generic.ICollection<global::Syncfusion.UI.Xaml.DataGrid.GridSummaryRow> vector = (global::System.Collections.Generic.ICollection<global::Syncfusion.UI.Xaml.DataGrid.GridSummaryRow>)instance;
            global::Syncfusion.UI.Xaml.DataGrid.GridSummaryRow newItem = (global::Syncfusion.UI.Xaml.DataGrid.GridSummaryRow)item;
            vector.Add(newItem);
        }
        private void VectorAdd_332_Collection(object instance, object item) 
        {
            global::System.Collections.Generic.ICollection<global::Syncfusion.UI.Xaml.DataGrid.GridSummaryRow> vector = (global::System.Collections.Generic.ICollection<global::Syncfusion.UI.Xaml.DataGrid.GridSummaryRow>)instance;
            global::Syncfusion.UI.Xaml.DataGrid.GridSummaryRow newItem = (global::Syncfusion.UI.Xaml.DataGrid.GridSummaryRow)item;
            vector.Add(newItem);
        }
        private void VectorAdd_335_ObservableCollection(object instance, object item) 
        {
            global::System.Collections.Generic.ICollection<global::Syncfusion.UI.Xaml.Data.ISummaryColumn> vector = (global::System.Collections.Generic.ICollection<global::Syncfusion.UI.Xaml.Data.ISummaryColumn>)instance;
            global::Syncfusion.UI.Xaml.Data.ISummaryColumn newItem = (global::Syncfusion.UI.Xaml.Data.ISummaryColumn)item;
            vector.Add(newItem);
        }
        private void VectorAdd_336_Collection(object instance, object item) 
        {
            global::System.Collections.Generic.ICollection<global::Syncfusion.UI.Xaml.Data.ISummaryColumn> vector = (global::System.Collections.Generic.ICollection<global::Syncfusion.UI.Xaml.Data.ISummaryColumn>)instance;
            global::Syncfusion.UI.Xaml.Data.ISummaryColumn newItem = (global::Syncfusion.UI.Xaml.Data.ISummaryColumn)item;
            vector.Add(newItem);
        }
        private void VectorAdd_340_UnboundRows(object instance, object item) 
        {
            global::System.Collections.Generic.ICollection<global::Syncfusion.UI.Xaml.DataGrid.GridUnboundRow> vector = (global::System.Collections.Generic.ICollection<global::Syncfusion.UI.Xaml.DataGrid.GridUnboundRow>)instance;
            global::Syncfusion.UI.Xaml.DataGrid.GridUnboundRow newItem = (global::Syncfusion.UI.Xaml.DataGrid.GridUnboundRow)item;
            vector.Add(newItem);
        }
        private void VectorAdd_341_ObservableCollection(object instance, object item) 
        {
            global::System.Collections.Generic.ICollection<global::Syncfusion.UI.Xaml.DataGrid.GridUnboundRow> vector = (global::System.Collections.Generic.ICollection<global::Syncfusion.UI.Xaml.DataGrid.GridUnboundRow>)instance;
            global::Syncfusion.UI.Xaml.DataGrid.GridUnboundRow newItem = (global::Syncfusion.UI.Xaml.DataGrid.GridUnboundRow)item;
            vector.Add(newItem);
        }
        private void VectorAdd_342_Collection(object instance, object item) 
        {
            global::System.Collections.Generic.ICollection<global::Syncfusion.UI.Xaml.DataGrid.GridUnboundRow> vector = (global::System.Collections.Generic.ICollection<global::Syncfusion.UI.Xaml.DataGrid.GridUnboundRow>)instance;
            global::Syncfusion.UI.Xaml.DataGrid.GridUnboundRow newItem = (global::Syncfusion.UI.Xaml.DataGrid.GridUnboundRow)item;
            vector.Add(newItem);
        }
        private void VectorAdd_350_DetailsViewDefinition(object instance, object item) 
        {
            global::System.Collections.Generic.ICollection<global::Syncfusion.UI.Xaml.DataGrid.ViewDefinition> vector = (global::System.Collections.Generic.ICollection<global::Syncfusion.UI.Xaml.DataGrid.ViewDefinition>)instance;
            global::Syncfusion.UI.Xaml.DataGrid.ViewDefinition newItem = (global::Syncfusion.UI.Xaml.DataGrid.ViewDefinition)item;
            vector.Add(newItem);
        }
        private void VectorAdd_351_ObservableCollection(object instance, object item) 
        {
            global::System.Collections.Generic.ICollection<global::Syncfusion.UI.Xaml.DataGrid.ViewDefinition> vector = (global::System.Collections.Generic.ICollection<global::Syncfusion.UI.Xaml.DataGrid.ViewDefinition>)instance;
            global::Syncfusion.UI.Xaml.DataGrid.ViewDefinition newItem = (global::Syncfusion.UI.Xaml.DataGrid.ViewDefinition)item;
            vector.Add(newItem);
        }
        private void VectorAdd_352_Collection(object instance, object item) 
        {
            global::System.Collections.Generic.ICollection<global::Syncfusion.UI.Xaml.DataGrid.ViewDefinition> vector = (global::System.Collections.Generic.ICollection<global::Syncfusion.UI.Xaml.DataGrid.ViewDefinition>)instance;
            global::Syncfusion.UI.Xaml.DataGrid.ViewDefinition newItem = (global::Syncfusion.UI.Xaml.DataGrid.ViewDefinition)item;
            vector.Add(newItem);
        }
        private void VectorAdd_361_StackedHeaderRows(object instance, object item) 
        {
            global::System.Collections.Generic.ICollection<global::Syncfusion.UI.Xaml.Grids.StackedHeaderRow> vector = (global::System.Collections.Generic.ICollection<global::Syncfusion.UI.Xaml.Grids.StackedHeaderRow>)instance;
            global::Syncfusion.UI.Xaml.Grids.StackedHeaderRow newItem = (global::Syncfusion.UI.Xaml.Grids.StackedHeaderRow)item;
            vector.Add(newItem);
        }
        private void VectorAdd_362_ObservableCollection(object instance, object item) 
        {
            global::System.Collections.Generic.ICollection<global::Syncfusion.UI.Xaml.Grids.StackedHeaderRow> vector = (global::System.Collections.Generic.ICollection<global::Syncfusion.UI.Xaml.Grids.StackedHeaderRow>)instance;
            global::Syncfusion.UI.Xaml.Grids.StackedHeaderRow newItem = (global::Syncfusion.UI.Xaml.Grids.StackedHeaderRow)item;
            vector.Add(newItem);
        }
        private void VectorAdd_363_Collection(object instance, object item) 
        {
            global::System.Collections.Generic.ICollection<global::Syncfusion.UI.Xaml.Grids.StackedHeaderRow> vector = (global::System.Collections.Generic.ICollection<global::Syncfusion.UI.Xaml.Grids.StackedHeaderRow>)instance;
            global::Syncfusion.UI.Xaml.Grids.StackedHeaderRow newItem = (global::Syncfusion.UI.Xaml.Grids.StackedHeaderRow)item;
            vector.Add(newItem);
        }
        private void VectorAdd_365_StackedColumns(object instance, object item) 
        {
            global::System.Collections.Generic.ICollection<global::Syncfusion.UI.Xaml.Grids.StackedColumn> vector = (global::System.Collections.Generic.ICollection<global::Syncfusion.UI.Xaml.Grids.StackedColumn>)instance;
            global::Syncfusion.UI.Xaml.Grids.StackedColumn newItem = (global::Syncfusion.UI.Xaml.Grids.StackedColumn)item;
            vector.Add(newItem);
        }
        private void VectorAdd_366_ObservableCollection(object instance, object item) 
        {
            global::System.Collections.Generic.ICollection<global::Syncfusion.UI.Xaml.Grids.StackedColumn> vector = (global::System.Collections.Generic.ICollection<global::Syncfusion.UI.Xaml.Grids.StackedColumn>)instance;
            global::Syncfusion.UI.Xaml.Grids.StackedColumn newItem = (global::Syncfusion.UI.Xaml.Grids.StackedColumn)item;
            vector.Add(newItem);
        }
        private void VectorAdd_367_Collection(object instance, object item) 
        {
            global::System.Collections.Generic.ICollection<global::Syncfusion.UI.Xaml.Grids.StackedColumn> vector = (global::System.Collections.Generic.ICollection<global::Syncfusion.UI.Xaml.Grids.StackedColumn>)instance;
            global::Syncfusion.UI.Xaml.Grids.StackedColumn newItem = (global::Syncfusion.UI.Xaml.Grids.StackedColumn)item;
            vector.Add(newItem);
        }
        private void VectorAdd_384_IList(object instance, object item) 
        {
            global::System.Collections.Generic.ICollection<object> vector = (global::System.Collections.Generic.ICollection<object>)instance;
            object newItem = (object)item;
            vector.Add(newItem);
        }
        private void VectorAdd_407_List(object instance, object item) 
        {
            global::System.Collections.Generic.ICollection<global::BellaLin.Framework.WinUI.Viewmodels.SettingViewmodel> vector = (global::System.Collections.Generic.ICollection<global::BellaLin.Framework.WinUI.Viewmodels.SettingViewmodel>)instance;
            global::BellaLin.Framework.WinUI.Viewmodels.SettingViewmodel newItem = (global::BellaLin.Framework.WinUI.Viewmodels.SettingViewmodel)item;
            vector.Add(newItem);
        }
        private void VectorAdd_410_List(object instance, object item) 
        {
            global::System.Collections.Generic.ICollection<global::BellaLin.Framework.WinUI.Viewmodels.GroupedOptions> vector = (global::System.Collections.Generic.ICollection<global::BellaLin.Framework.WinUI.Viewmodels.GroupedOptions>)instance;
            global::BellaLin.Framework.WinUI.Viewmodels.GroupedOptions newItem = (global::BellaLin.Framework.WinUI.Viewmodels.GroupedOptions)item;
            vector.Add(newItem);
        }
        private void VectorAdd_414_ObservableCollection(object instance, object item) 
        {
            global::System.Collections.Generic.ICollection<global::BellaLin.Framework.WinUI.Viewmodels.SettingOption> vector = (global::System.Collections.Generic.ICollection<global::BellaLin.Framework.WinUI.Viewmodels.SettingOption>)instance;
            global::BellaLin.Framework.WinUI.Viewmodels.SettingOption newItem = (global::BellaLin.Framework.WinUI.Viewmodels.SettingOption)item;
            vector.Add(newItem);
        }
        private void VectorAdd_415_Collection(object instance, object item) 
        {
            global::System.Collections.Generic.ICollection<global::BellaLin.Framework.WinUI.Viewmodels.SettingOption> vector = (global::System.Collections.Generic.ICollection<global::BellaLin.Framework.WinUI.Viewmodels.SettingOption>)instance;
            global::BellaLin.Framework.WinUI.Viewmodels.SettingOption newItem = (global::BellaLin.Framework.WinUI.Viewmodels.SettingOption)item;
            vector.Add(newItem);
        }
        private void VectorAdd_418_ObservableCollection(object instance, object item) 
        {
            global::System.Collections.Generic.ICollection<global::BellaLin.Framework.WinUI.Viewmodels.GroupedOptions> vector = (global::System.Collections.Generic.ICollection<global::BellaLin.Framework.WinUI.Viewmodels.GroupedOptions>)instance;
            global::BellaLin.Framework.WinUI.Viewmodels.GroupedOptions newItem = (global::BellaLin.Framework.WinUI.Viewmodels.GroupedOptions)item;
            vector.Add(newItem);
        }
        private void VectorAdd_419_Collection(object instance, object item) 
        {
            global::System.Collections.Generic.ICollection<global::BellaLin.Framework.WinUI.Viewmodels.GroupedOptions> vector = (global::System.Collections.Generic.ICollection<global::BellaLin.Framework.WinUI.Viewmodels.GroupedOptions>)instance;
            global::BellaLin.Framework.WinUI.Viewmodels.GroupedOptions newItem = (global::BellaLin.Framework.WinUI.Viewmodels.GroupedOptions)item;
            vector.Add(newItem);
        }
        private void VectorAdd_420_ObservableCollection(object instance, object item) 
        {
            global::System.Collections.Generic.ICollection<global::BellaLin.Framework.WinUI.Viewmodels.SettingViewmodel> vector = (global::System.Collections.Generic.ICollection<global::BellaLin.Framework.WinUI.Viewmodels.SettingViewmodel>)instance;
            global::BellaLin.Framework.WinUI.Viewmodels.SettingViewmodel newItem = (global::BellaLin.Framework.WinUI.Viewmodels.SettingViewmodel)item;
            vector.Add(newItem);
        }
        private void VectorAdd_421_Collection(object instance, object item) 
        {
            global::System.Collections.Generic.ICollection<global::BellaLin.Framework.WinUI.Viewmodels.SettingViewmodel> vector = (global::System.Collections.Generic.ICollection<global::BellaLin.Framework.WinUI.Viewmodels.SettingViewmodel>)instance;
            global::BellaLin.Framework.WinUI.Viewmodels.SettingViewmodel newItem = (global::BellaLin.Framework.WinUI.Viewmodels.SettingViewmodel)item;
            vector.Add(newItem);
        }
        private void VectorAdd_460_IList(object instance, object item) 
        {
            global::System.Collections.Generic.ICollection<global::Microsoft.UI.Xaml.Controls.TreeViewNode> vector = (global::System.Collections.Generic.ICollection<global::Microsoft.UI.Xaml.Controls.TreeViewNode>)instance;
            global::Microsoft.UI.Xaml.Controls.TreeViewNode newItem = (global::Microsoft.UI.Xaml.Controls.TreeViewNode)item;
            vector.Add(newItem);
        }
    }
}
