#pragma warning disable 1591

namespace BellaLin.Bridge.WinUI.BellaLin_Bridge_WinUI_XamlTypeInfo
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.UI.Xaml.Markup.Compiler"," 3.0.0.2606")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    internal partial class XamlTypeInfoProvider
    {
        private global::Microsoft.UI.Xaml.Markup.IXamlMember CreateXamlMember(string longMemberName)
        {
            global::Microsoft.UI.Xaml.Markup.XamlMember xamlMember = null;
            switch(longMemberName)
            {
                case "Syncfusion.UI.Xaml.DataGrid.SfDataGrid.ItemsSource":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.DataGrid.SfDataGrid");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "ItemsSource", "Object");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_0_SfDataGrid_ItemsSource;
                    xamlMember.Setter = set_0_SfDataGrid_ItemsSource;
                    break;
                }
                case "Syncfusion.UI.Xaml.Grids.SfGridBase.AutoGenerateColumns":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.Grids.SfGridBase");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "AutoGenerateColumns", "Boolean");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_1_SfGridBase_AutoGenerateColumns;
                    xamlMember.Setter = set_1_SfGridBase_AutoGenerateColumns;
                    break;
                }
                case "Syncfusion.UI.Xaml.Grids.SfGridBase.IsReadOnly":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.Grids.SfGridBase");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "IsReadOnly", "Boolean");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_2_SfGridBase_IsReadOnly;
                    xamlMember.Setter = set_2_SfGridBase_IsReadOnly;
                    break;
                }
                case "Syncfusion.UI.Xaml.DataGrid.SfDataGrid.Columns":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.DataGrid.SfDataGrid");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "Columns", "Syncfusion.UI.Xaml.DataGrid.Columns");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_3_SfDataGrid_Columns;
                    xamlMember.Setter = set_3_SfDataGrid_Columns;
                    break;
                }
                case "Syncfusion.UI.Xaml.DataGrid.GridColumn.ColumnMemberType":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.DataGrid.GridColumn");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "ColumnMemberType", "System.Type");
                    xamlMember.Getter = get_4_GridColumn_ColumnMemberType;
                    xamlMember.Setter = set_4_GridColumn_ColumnMemberType;
                    break;
                }
                case "Syncfusion.UI.Xaml.DataGrid.GridColumn.FilterRowCellStyle":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.DataGrid.GridColumn");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "FilterRowCellStyle", "Microsoft.UI.Xaml.Style");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_5_GridColumn_FilterRowCellStyle;
                    xamlMember.Setter = set_5_GridColumn_FilterRowCellStyle;
                    break;
                }
                case "Syncfusion.UI.Xaml.DataGrid.GridColumn.UseBindingValue":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.DataGrid.GridColumn");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "UseBindingValue", "Boolean");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_6_GridColumn_UseBindingValue;
                    xamlMember.Setter = set_6_GridColumn_UseBindingValue;
                    break;
                }
                case "Syncfusion.UI.Xaml.DataGrid.GridColumn.ColumnWidthMode":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.DataGrid.GridColumn");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "ColumnWidthMode", "Syncfusion.UI.Xaml.Grids.ColumnWidthMode");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_7_GridColumn_ColumnWidthMode;
                    xamlMember.Setter = set_7_GridColumn_ColumnWidthMode;
                    break;
                }
                case "Syncfusion.UI.Xaml.DataGrid.GridColumn.AllowDragging":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.DataGrid.GridColumn");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "AllowDragging", "Boolean");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_8_GridColumn_AllowDragging;
                    xamlMember.Setter = set_8_GridColumn_AllowDragging;
                    break;
                }
                case "Syncfusion.UI.Xaml.DataGrid.GridColumn.AllowGrouping":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.DataGrid.GridColumn");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "AllowGrouping", "Boolean");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_9_GridColumn_AllowGrouping;
                    xamlMember.Setter = set_9_GridColumn_AllowGrouping;
                    break;
                }
                case "Syncfusion.UI.Xaml.DataGrid.GridColumn.AllowResizing":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.DataGrid.GridColumn");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "AllowResizing", "Boolean");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_10_GridColumn_AllowResizing;
                    xamlMember.Setter = set_10_GridColumn_AllowResizing;
                    break;
                }
                case "Syncfusion.UI.Xaml.DataGrid.GridColumn.AllowFiltering":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.DataGrid.GridColumn");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "AllowFiltering", "Boolean");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_11_GridColumn_AllowFiltering;
                    xamlMember.Setter = set_11_GridColumn_AllowFiltering;
                    break;
                }
                case "Syncfusion.UI.Xaml.DataGrid.GridColumn.ImmediateUpdateColumnFilter":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.DataGrid.GridColumn");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "ImmediateUpdateColumnFilter", "Boolean");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_12_GridColumn_ImmediateUpdateColumnFilter;
                    xamlMember.Setter = set_12_GridColumn_ImmediateUpdateColumnFilter;
                    break;
                }
                case "Syncfusion.UI.Xaml.DataGrid.GridColumn.FilterRowOptionsVisibility":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.DataGrid.GridColumn");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "FilterRowOptionsVisibility", "Microsoft.UI.Xaml.Visibility");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_13_GridColumn_FilterRowOptionsVisibility;
                    xamlMember.Setter = set_13_GridColumn_FilterRowOptionsVisibility;
                    break;
                }
                case "Syncfusion.UI.Xaml.DataGrid.GridColumn.FilterRowCondition":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.DataGrid.GridColumn");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "FilterRowCondition", "Syncfusion.UI.Xaml.DataGrid.FilterRowCondition");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_14_GridColumn_FilterRowCondition;
                    xamlMember.Setter = set_14_GridColumn_FilterRowCondition;
                    break;
                }
                case "Syncfusion.UI.Xaml.DataGrid.GridColumn.FilterPopupStyle":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.DataGrid.GridColumn");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "FilterPopupStyle", "Microsoft.UI.Xaml.Style");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_15_GridColumn_FilterPopupStyle;
                    xamlMember.Setter = set_15_GridColumn_FilterPopupStyle;
                    break;
                }
                case "Syncfusion.UI.Xaml.DataGrid.GridColumn.FilterPopupTemplate":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.DataGrid.GridColumn");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "FilterPopupTemplate", "Microsoft.UI.Xaml.DataTemplate");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_16_GridColumn_FilterPopupTemplate;
                    xamlMember.Setter = set_16_GridColumn_FilterPopupTemplate;
                    break;
                }
                case "Syncfusion.UI.Xaml.DataGrid.GridColumn.AllowBlankFilters":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.DataGrid.GridColumn");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "AllowBlankFilters", "Boolean");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_17_GridColumn_AllowBlankFilters;
                    xamlMember.Setter = set_17_GridColumn_AllowBlankFilters;
                    break;
                }
                case "Syncfusion.UI.Xaml.DataGrid.GridColumn.FilterRowText":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.DataGrid.GridColumn");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "FilterRowText", "Object");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_18_GridColumn_FilterRowText;
                    xamlMember.SetIsReadOnly();
                    break;
                }
                case "Syncfusion.UI.Xaml.DataGrid.GridColumn.IsCaseSensitiveFilterRow":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.DataGrid.GridColumn");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "IsCaseSensitiveFilterRow", "Boolean");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_19_GridColumn_IsCaseSensitiveFilterRow;
                    xamlMember.Setter = set_19_GridColumn_IsCaseSensitiveFilterRow;
                    break;
                }
                case "Syncfusion.UI.Xaml.DataGrid.GridColumn.GroupMode":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.DataGrid.GridColumn");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "GroupMode", "Syncfusion.UI.Xaml.Data.DataReflectionMode");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_20_GridColumn_GroupMode;
                    xamlMember.Setter = set_20_GridColumn_GroupMode;
                    break;
                }
                case "Syncfusion.UI.Xaml.DataGrid.GridColumn.SortMode":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.DataGrid.GridColumn");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "SortMode", "Syncfusion.UI.Xaml.Data.DataReflectionMode");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_21_GridColumn_SortMode;
                    xamlMember.Setter = set_21_GridColumn_SortMode;
                    break;
                }
                case "Syncfusion.UI.Xaml.DataGrid.GridColumn.CellType":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.DataGrid.GridColumn");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "CellType", "String");
                    xamlMember.Getter = get_22_GridColumn_CellType;
                    xamlMember.SetIsReadOnly();
                    break;
                }
                case "Syncfusion.UI.Xaml.DataGrid.GridColumn.FilteredFrom":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.DataGrid.GridColumn");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "FilteredFrom", "Syncfusion.UI.Xaml.Grids.FilteredFrom");
                    xamlMember.Getter = get_23_GridColumn_FilteredFrom;
                    xamlMember.Setter = set_23_GridColumn_FilteredFrom;
                    break;
                }
                case "Syncfusion.UI.Xaml.DataGrid.GridColumn.FilterPredicates":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.DataGrid.GridColumn");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "FilterPredicates", "System.Collections.ObjectModel.ObservableCollection`1<Syncfusion.UI.Xaml.Data.FilterPredicate>");
                    xamlMember.Getter = get_24_GridColumn_FilterPredicates;
                    xamlMember.SetIsReadOnly();
                    break;
                }
                case "Syncfusion.UI.Xaml.Data.FilterPredicate.FilterType":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.Data.FilterPredicate");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "FilterType", "Syncfusion.UI.Xaml.Data.FilterType");
                    xamlMember.Getter = get_25_FilterPredicate_FilterType;
                    xamlMember.Setter = set_25_FilterPredicate_FilterType;
                    break;
                }
                case "Syncfusion.UI.Xaml.Data.FilterPredicate.FilterValue":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.Data.FilterPredicate");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "FilterValue", "Object");
                    xamlMember.Getter = get_26_FilterPredicate_FilterValue;
                    xamlMember.Setter = set_26_FilterPredicate_FilterValue;
                    break;
                }
                case "Syncfusion.UI.Xaml.Data.FilterPredicate.PredicateType":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.Data.FilterPredicate");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "PredicateType", "Syncfusion.UI.Xaml.Data.PredicateType");
                    xamlMember.Getter = get_27_FilterPredicate_PredicateType;
                    xamlMember.Setter = set_27_FilterPredicate_PredicateType;
                    break;
                }
                case "Syncfusion.UI.Xaml.Data.FilterPredicate.FilterBehavior":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.Data.FilterPredicate");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "FilterBehavior", "Syncfusion.UI.Xaml.Data.FilterBehavior");
                    xamlMember.Getter = get_28_FilterPredicate_FilterBehavior;
                    xamlMember.Setter = set_28_FilterPredicate_FilterBehavior;
                    break;
                }
                case "Syncfusion.UI.Xaml.Data.FilterPredicate.IsCaseSensitive":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.Data.FilterPredicate");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "IsCaseSensitive", "Boolean");
                    xamlMember.Getter = get_29_FilterPredicate_IsCaseSensitive;
                    xamlMember.Setter = set_29_FilterPredicate_IsCaseSensitive;
                    break;
                }
                case "Syncfusion.UI.Xaml.Data.FilterPredicate.FilterMode":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.Data.FilterPredicate");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "FilterMode", "Syncfusion.UI.Xaml.Data.ColumnFilter");
                    xamlMember.Getter = get_30_FilterPredicate_FilterMode;
                    xamlMember.Setter = set_30_FilterPredicate_FilterMode;
                    break;
                }
                case "Syncfusion.UI.Xaml.DataGrid.GridColumn.FilterBehavior":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.DataGrid.GridColumn");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "FilterBehavior", "Syncfusion.UI.Xaml.Data.FilterBehavior");
                    xamlMember.Getter = get_31_GridColumn_FilterBehavior;
                    xamlMember.Setter = set_31_GridColumn_FilterBehavior;
                    break;
                }
                case "Syncfusion.UI.Xaml.DataGrid.GridColumn.ColumnFilter":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.DataGrid.GridColumn");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "ColumnFilter", "Syncfusion.UI.Xaml.Data.ColumnFilter");
                    xamlMember.Getter = get_32_GridColumn_ColumnFilter;
                    xamlMember.Setter = set_32_GridColumn_ColumnFilter;
                    break;
                }
                case "Syncfusion.UI.Xaml.DataGrid.GridColumn.FilterRowEditorType":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.DataGrid.GridColumn");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "FilterRowEditorType", "String");
                    xamlMember.Getter = get_33_GridColumn_FilterRowEditorType;
                    xamlMember.Setter = set_33_GridColumn_FilterRowEditorType;
                    break;
                }
                case "Syncfusion.UI.Xaml.Grids.GridColumnBase.IsAutoGenerated":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.Grids.GridColumnBase");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "IsAutoGenerated", "Boolean");
                    xamlMember.Getter = get_34_GridColumnBase_IsAutoGenerated;
                    xamlMember.SetIsReadOnly();
                    break;
                }
                case "Syncfusion.UI.Xaml.Grids.GridColumnBase.ActualWidth":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.Grids.GridColumnBase");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "ActualWidth", "Double");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_35_GridColumnBase_ActualWidth;
                    xamlMember.SetIsReadOnly();
                    break;
                }
                case "Syncfusion.UI.Xaml.Grids.GridColumnBase.MappingName":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.Grids.GridColumnBase");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "MappingName", "String");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_36_GridColumnBase_MappingName;
                    xamlMember.Setter = set_36_GridColumnBase_MappingName;
                    break;
                }
                case "Syncfusion.UI.Xaml.Grids.GridColumnBase.HeaderText":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.Grids.GridColumnBase");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "HeaderText", "String");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_37_GridColumnBase_HeaderText;
                    xamlMember.Setter = set_37_GridColumnBase_HeaderText;
                    break;
                }
                case "Syncfusion.UI.Xaml.Grids.GridColumnBase.AllowEditing":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.Grids.GridColumnBase");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "AllowEditing", "Boolean");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_38_GridColumnBase_AllowEditing;
                    xamlMember.Setter = set_38_GridColumnBase_AllowEditing;
                    break;
                }
                case "Syncfusion.UI.Xaml.Grids.GridColumnBase.IsReadOnly":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.Grids.GridColumnBase");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "IsReadOnly", "Boolean");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_39_GridColumnBase_IsReadOnly;
                    xamlMember.Setter = set_39_GridColumnBase_IsReadOnly;
                    break;
                }
                case "Syncfusion.UI.Xaml.Grids.GridColumnBase.DataValidationMode":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.Grids.GridColumnBase");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "DataValidationMode", "Syncfusion.UI.Xaml.Grids.GridValidationMode");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_40_GridColumnBase_DataValidationMode;
                    xamlMember.Setter = set_40_GridColumnBase_DataValidationMode;
                    break;
                }
                case "Syncfusion.UI.Xaml.Grids.GridColumnBase.UpdateTrigger":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.Grids.GridColumnBase");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "UpdateTrigger", "Microsoft.UI.Xaml.Data.UpdateSourceTrigger");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_41_GridColumnBase_UpdateTrigger;
                    xamlMember.Setter = set_41_GridColumnBase_UpdateTrigger;
                    break;
                }
                case "Syncfusion.UI.Xaml.Grids.GridColumnBase.Padding":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.Grids.GridColumnBase");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "Padding", "Microsoft.UI.Xaml.Thickness");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_42_GridColumnBase_Padding;
                    xamlMember.Setter = set_42_GridColumnBase_Padding;
                    break;
                }
                case "Syncfusion.UI.Xaml.Grids.GridColumnBase.AllowFocus":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.Grids.GridColumnBase");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "AllowFocus", "Boolean");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_43_GridColumnBase_AllowFocus;
                    xamlMember.Setter = set_43_GridColumnBase_AllowFocus;
                    break;
                }
                case "Syncfusion.UI.Xaml.Grids.GridColumnBase.HeaderTemplate":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.Grids.GridColumnBase");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "HeaderTemplate", "Microsoft.UI.Xaml.DataTemplate");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_44_GridColumnBase_HeaderTemplate;
                    xamlMember.Setter = set_44_GridColumnBase_HeaderTemplate;
                    break;
                }
                case "Syncfusion.UI.Xaml.Grids.GridColumnBase.CellTemplate":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.Grids.GridColumnBase");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "CellTemplate", "Microsoft.UI.Xaml.DataTemplate");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_45_GridColumnBase_CellTemplate;
                    xamlMember.Setter = set_45_GridColumnBase_CellTemplate;
                    break;
                }
                case "Syncfusion.UI.Xaml.Grids.GridColumnBase.SetCellBoundValue":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.Grids.GridColumnBase");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "SetCellBoundValue", "Boolean");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_46_GridColumnBase_SetCellBoundValue;
                    xamlMember.Setter = set_46_GridColumnBase_SetCellBoundValue;
                    break;
                }
                case "Syncfusion.UI.Xaml.Grids.GridColumnBase.CellTemplateSelector":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.Grids.GridColumnBase");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "CellTemplateSelector", "Microsoft.UI.Xaml.Controls.DataTemplateSelector");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_47_GridColumnBase_CellTemplateSelector;
                    xamlMember.Setter = set_47_GridColumnBase_CellTemplateSelector;
                    break;
                }
                case "Syncfusion.UI.Xaml.Grids.GridColumnBase.CellStyle":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.Grids.GridColumnBase");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "CellStyle", "Microsoft.UI.Xaml.Style");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_48_GridColumnBase_CellStyle;
                    xamlMember.Setter = set_48_GridColumnBase_CellStyle;
                    break;
                }
                case "Syncfusion.UI.Xaml.Grids.GridColumnBase.CellStyleSelector":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.Grids.GridColumnBase");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "CellStyleSelector", "Microsoft.UI.Xaml.Controls.StyleSelector");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_49_GridColumnBase_CellStyleSelector;
                    xamlMember.Setter = set_49_GridColumnBase_CellStyleSelector;
                    break;
                }
                case "Syncfusion.UI.Xaml.Grids.GridColumnBase.HeaderStyle":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.Grids.GridColumnBase");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "HeaderStyle", "Microsoft.UI.Xaml.Style");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_50_GridColumnBase_HeaderStyle;
                    xamlMember.Setter = set_50_GridColumnBase_HeaderStyle;
                    break;
                }
                case "Syncfusion.UI.Xaml.Grids.GridColumnBase.AllowSorting":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.Grids.GridColumnBase");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "AllowSorting", "Boolean");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_51_GridColumnBase_AllowSorting;
                    xamlMember.Setter = set_51_GridColumnBase_AllowSorting;
                    break;
                }
                case "Syncfusion.UI.Xaml.Grids.GridColumnBase.VerticalAlignment":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.Grids.GridColumnBase");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "VerticalAlignment", "Microsoft.UI.Xaml.VerticalAlignment");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_52_GridColumnBase_VerticalAlignment;
                    xamlMember.Setter = set_52_GridColumnBase_VerticalAlignment;
                    break;
                }
                case "Syncfusion.UI.Xaml.Grids.GridColumnBase.TextAlignment":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.Grids.GridColumnBase");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "TextAlignment", "Microsoft.UI.Xaml.TextAlignment");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_53_GridColumnBase_TextAlignment;
                    xamlMember.Setter = set_53_GridColumnBase_TextAlignment;
                    break;
                }
                case "Syncfusion.UI.Xaml.Grids.GridColumnBase.HorizontalHeaderContentAlignment":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.Grids.GridColumnBase");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "HorizontalHeaderContentAlignment", "Microsoft.UI.Xaml.HorizontalAlignment");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_54_GridColumnBase_HorizontalHeaderContentAlignment;
                    xamlMember.Setter = set_54_GridColumnBase_HorizontalHeaderContentAlignment;
                    break;
                }
                case "Syncfusion.UI.Xaml.Grids.GridColumnBase.Width":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.Grids.GridColumnBase");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "Width", "Double");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_55_GridColumnBase_Width;
                    xamlMember.Setter = set_55_GridColumnBase_Width;
                    break;
                }
                case "Syncfusion.UI.Xaml.Grids.GridColumnBase.IsHidden":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.Grids.GridColumnBase");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "IsHidden", "Boolean");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_56_GridColumnBase_IsHidden;
                    xamlMember.Setter = set_56_GridColumnBase_IsHidden;
                    break;
                }
                case "Syncfusion.UI.Xaml.Grids.GridColumnBase.MaximumWidth":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.Grids.GridColumnBase");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "MaximumWidth", "Double");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_57_GridColumnBase_MaximumWidth;
                    xamlMember.Setter = set_57_GridColumnBase_MaximumWidth;
                    break;
                }
                case "Syncfusion.UI.Xaml.Grids.GridColumnBase.MinimumWidth":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.Grids.GridColumnBase");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "MinimumWidth", "Double");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_58_GridColumnBase_MinimumWidth;
                    xamlMember.Setter = set_58_GridColumnBase_MinimumWidth;
                    break;
                }
                case "Syncfusion.UI.Xaml.Grids.GridColumnBase.ValueBinding":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.Grids.GridColumnBase");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "ValueBinding", "Microsoft.UI.Xaml.Data.BindingBase");
                    xamlMember.Getter = get_59_GridColumnBase_ValueBinding;
                    xamlMember.Setter = set_59_GridColumnBase_ValueBinding;
                    break;
                }
                case "Syncfusion.UI.Xaml.Grids.GridColumnBase.DisplayBinding":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.Grids.GridColumnBase");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "DisplayBinding", "Microsoft.UI.Xaml.Data.BindingBase");
                    xamlMember.Getter = get_60_GridColumnBase_DisplayBinding;
                    xamlMember.Setter = set_60_GridColumnBase_DisplayBinding;
                    break;
                }
                case "Syncfusion.UI.Xaml.Grids.GridColumnBase.ShowHeaderToolTip":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.Grids.GridColumnBase");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "ShowHeaderToolTip", "Boolean");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_61_GridColumnBase_ShowHeaderToolTip;
                    xamlMember.Setter = set_61_GridColumnBase_ShowHeaderToolTip;
                    break;
                }
                case "Syncfusion.UI.Xaml.Grids.GridColumnBase.ToolTipTemplate":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.Grids.GridColumnBase");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "ToolTipTemplate", "Microsoft.UI.Xaml.DataTemplate");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_62_GridColumnBase_ToolTipTemplate;
                    xamlMember.Setter = set_62_GridColumnBase_ToolTipTemplate;
                    break;
                }
                case "Syncfusion.UI.Xaml.Grids.GridColumnBase.HeaderToolTipTemplate":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.Grids.GridColumnBase");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "HeaderToolTipTemplate", "Microsoft.UI.Xaml.DataTemplate");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_63_GridColumnBase_HeaderToolTipTemplate;
                    xamlMember.Setter = set_63_GridColumnBase_HeaderToolTipTemplate;
                    break;
                }
                case "Syncfusion.UI.Xaml.Grids.GridColumnBase.ToolTipTemplateSelector":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.Grids.GridColumnBase");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "ToolTipTemplateSelector", "Microsoft.UI.Xaml.Controls.DataTemplateSelector");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_64_GridColumnBase_ToolTipTemplateSelector;
                    xamlMember.Setter = set_64_GridColumnBase_ToolTipTemplateSelector;
                    break;
                }
                case "Syncfusion.UI.Xaml.Grids.GridColumnBase.ShowToolTip":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.Grids.GridColumnBase");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "ShowToolTip", "Boolean");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_65_GridColumnBase_ShowToolTip;
                    xamlMember.Setter = set_65_GridColumnBase_ShowToolTip;
                    break;
                }
                case "Syncfusion.UI.Xaml.Grids.GridColumnBase.SetCellBoundToolTip":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.Grids.GridColumnBase");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "SetCellBoundToolTip", "Boolean");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_66_GridColumnBase_SetCellBoundToolTip;
                    xamlMember.Setter = set_66_GridColumnBase_SetCellBoundToolTip;
                    break;
                }
                case "Syncfusion.UI.Xaml.DataGrid.SfDataGrid.RowGenerator":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.DataGrid.SfDataGrid");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "RowGenerator", "Syncfusion.UI.Xaml.DataGrid.RowGenerator");
                    xamlMember.Getter = get_67_SfDataGrid_RowGenerator;
                    xamlMember.Setter = set_67_SfDataGrid_RowGenerator;
                    break;
                }
                case "Syncfusion.UI.Xaml.DataGrid.SfDataGrid.ColumnResizingController":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.DataGrid.SfDataGrid");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "ColumnResizingController", "Syncfusion.UI.Xaml.DataGrid.GridColumnResizingController");
                    xamlMember.Getter = get_68_SfDataGrid_ColumnResizingController;
                    xamlMember.Setter = set_68_SfDataGrid_ColumnResizingController;
                    break;
                }
                case "Syncfusion.UI.Xaml.DataGrid.SfDataGrid.ColumnSizer":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.DataGrid.SfDataGrid");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "ColumnSizer", "Syncfusion.UI.Xaml.DataGrid.DataGridColumnSizer");
                    xamlMember.Getter = get_69_SfDataGrid_ColumnSizer;
                    xamlMember.Setter = set_69_SfDataGrid_ColumnSizer;
                    break;
                }
                case "Syncfusion.UI.Xaml.DataGrid.SfDataGrid.BindableView":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.DataGrid.SfDataGrid");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "BindableView", "Syncfusion.UI.Xaml.Data.ICollectionViewAdv");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_70_SfDataGrid_BindableView;
                    xamlMember.Setter = set_70_SfDataGrid_BindableView;
                    break;
                }
                case "Syncfusion.UI.Xaml.DataGrid.SfDataGrid.View":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.DataGrid.SfDataGrid");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "View", "Syncfusion.UI.Xaml.Data.ICollectionViewAdv");
                    xamlMember.Getter = get_71_SfDataGrid_View;
                    xamlMember.SetIsReadOnly();
                    break;
                }
                case "Syncfusion.UI.Xaml.DataGrid.SfDataGrid.ColumnDragDropController":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.DataGrid.SfDataGrid");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "ColumnDragDropController", "Syncfusion.UI.Xaml.DataGrid.DataGridColumnDragDropController");
                    xamlMember.Getter = get_72_SfDataGrid_ColumnDragDropController;
                    xamlMember.Setter = set_72_SfDataGrid_ColumnDragDropController;
                    break;
                }
                case "Syncfusion.UI.Xaml.DataGrid.SfDataGrid.ShowBusyIndicator":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.DataGrid.SfDataGrid");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "ShowBusyIndicator", "Boolean");
                    xamlMember.Getter = get_73_SfDataGrid_ShowBusyIndicator;
                    xamlMember.Setter = set_73_SfDataGrid_ShowBusyIndicator;
                    break;
                }
                case "Syncfusion.UI.Xaml.DataGrid.SfDataGrid.LostFocusBehavior":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.DataGrid.SfDataGrid");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "LostFocusBehavior", "Syncfusion.UI.Xaml.Grids.LostFocusBehavior");
                    xamlMember.Getter = get_74_SfDataGrid_LostFocusBehavior;
                    xamlMember.Setter = set_74_SfDataGrid_LostFocusBehavior;
                    break;
                }
                case "Syncfusion.UI.Xaml.DataGrid.SfDataGrid.CellRenderers":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.DataGrid.SfDataGrid");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "CellRenderers", "Syncfusion.UI.Xaml.DataGrid.Renderers.GridCellRendererCollection");
                    xamlMember.Getter = get_75_SfDataGrid_CellRenderers;
                    xamlMember.SetIsReadOnly();
                    break;
                }
                case "Syncfusion.UI.Xaml.DataGrid.SfDataGrid.UnboundRowCellRenderers":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.DataGrid.SfDataGrid");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "UnboundRowCellRenderers", "Syncfusion.UI.Xaml.DataGrid.Renderers.GridCellRendererCollection");
                    xamlMember.Getter = get_76_SfDataGrid_UnboundRowCellRenderers;
                    xamlMember.SetIsReadOnly();
                    break;
                }
                case "Syncfusion.UI.Xaml.DataGrid.SfDataGrid.FilterRowCellRenderers":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.DataGrid.SfDataGrid");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "FilterRowCellRenderers", "Syncfusion.UI.Xaml.DataGrid.Renderers.GridCellRendererCollection");
                    xamlMember.Getter = get_77_SfDataGrid_FilterRowCellRenderers;
                    xamlMember.SetIsReadOnly();
                    break;
                }
                case "Syncfusion.UI.Xaml.DataGrid.SfDataGrid.CoveredCells":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.DataGrid.SfDataGrid");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "CoveredCells", "Syncfusion.UI.Xaml.DataGrid.CoveredCellInfoCollection");
                    xamlMember.Getter = get_78_SfDataGrid_CoveredCells;
                    xamlMember.SetIsReadOnly();
                    break;
                }
                case "Syncfusion.UI.Xaml.Grids.CoveredCellInfo.MappedRowColumnIndex":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.Grids.CoveredCellInfo");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "MappedRowColumnIndex", "Syncfusion.UI.Xaml.Grids.ScrollAxis.RowColumnIndex");
                    xamlMember.Getter = get_79_CoveredCellInfo_MappedRowColumnIndex;
                    xamlMember.Setter = set_79_CoveredCellInfo_MappedRowColumnIndex;
                    break;
                }
                case "Syncfusion.UI.Xaml.Grids.CoveredCellInfo.Row":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.Grids.CoveredCellInfo");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "Row", "Int32");
                    xamlMember.Getter = get_80_CoveredCellInfo_Row;
                    xamlMember.SetIsReadOnly();
                    break;
                }
                case "Syncfusion.UI.Xaml.Grids.CoveredCellInfo.Left":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.Grids.CoveredCellInfo");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "Left", "Int32");
                    xamlMember.Getter = get_81_CoveredCellInfo_Left;
                    xamlMember.SetIsReadOnly();
                    break;
                }
                case "Syncfusion.UI.Xaml.Grids.CoveredCellInfo.Right":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.Grids.CoveredCellInfo");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "Right", "Int32");
                    xamlMember.Getter = get_82_CoveredCellInfo_Right;
                    xamlMember.SetIsReadOnly();
                    break;
                }
                case "Syncfusion.UI.Xaml.Grids.CoveredCellInfo.Top":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.Grids.CoveredCellInfo");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "Top", "Int32");
                    xamlMember.Getter = get_83_CoveredCellInfo_Top;
                    xamlMember.SetIsReadOnly();
                    break;
                }
                case "Syncfusion.UI.Xaml.Grids.CoveredCellInfo.Bottom":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.Grids.CoveredCellInfo");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "Bottom", "Int32");
                    xamlMember.Getter = get_84_CoveredCellInfo_Bottom;
                    xamlMember.SetIsReadOnly();
                    break;
                }
                case "Syncfusion.UI.Xaml.Grids.CoveredCellInfo.Width":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.Grids.CoveredCellInfo");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "Width", "Int32");
                    xamlMember.Getter = get_85_CoveredCellInfo_Width;
                    xamlMember.SetIsReadOnly();
                    break;
                }
                case "Syncfusion.UI.Xaml.Grids.CoveredCellInfo.Height":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.Grids.CoveredCellInfo");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "Height", "Int32");
                    xamlMember.Getter = get_86_CoveredCellInfo_Height;
                    xamlMember.SetIsReadOnly();
                    break;
                }
                case "Syncfusion.UI.Xaml.Grids.CoveredCellInfo.Name":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.Grids.CoveredCellInfo");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "Name", "String");
                    xamlMember.Getter = get_87_CoveredCellInfo_Name;
                    xamlMember.SetIsReadOnly();
                    break;
                }
                case "Syncfusion.UI.Xaml.Grids.CoveredCellInfo.RowSpan":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.Grids.CoveredCellInfo");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "RowSpan", "Int32");
                    xamlMember.Getter = get_88_CoveredCellInfo_RowSpan;
                    xamlMember.SetIsReadOnly();
                    break;
                }
                case "Syncfusion.UI.Xaml.DataGrid.SfDataGrid.SelectionController":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.DataGrid.SfDataGrid");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "SelectionController", "Syncfusion.UI.Xaml.DataGrid.IGridSelectionController");
                    xamlMember.Getter = get_89_SfDataGrid_SelectionController;
                    xamlMember.Setter = set_89_SfDataGrid_SelectionController;
                    break;
                }
                case "Syncfusion.UI.Xaml.DataGrid.SfDataGrid.NotificationSubscriptionMode":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.DataGrid.SfDataGrid");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "NotificationSubscriptionMode", "Syncfusion.UI.Xaml.Data.NotificationSubscriptionMode");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_90_SfDataGrid_NotificationSubscriptionMode;
                    xamlMember.Setter = set_90_SfDataGrid_NotificationSubscriptionMode;
                    break;
                }
                case "Syncfusion.UI.Xaml.DataGrid.SfDataGrid.SerializationController":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.DataGrid.SfDataGrid");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "SerializationController", "Syncfusion.UI.Xaml.DataGrid.Serialization.SerializationController");
                    xamlMember.Getter = get_91_SfDataGrid_SerializationController;
                    xamlMember.Setter = set_91_SfDataGrid_SerializationController;
                    break;
                }
                case "Syncfusion.UI.Xaml.DataGrid.SfDataGrid.AutoScroller":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.DataGrid.SfDataGrid");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "AutoScroller", "Syncfusion.UI.Xaml.DataGrid.AutoScroller");
                    xamlMember.Getter = get_92_SfDataGrid_AutoScroller;
                    xamlMember.Setter = set_92_SfDataGrid_AutoScroller;
                    break;
                }
                case "Syncfusion.UI.Xaml.DataGrid.SfDataGrid.FrozenFooterRowsCount":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.DataGrid.SfDataGrid");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "FrozenFooterRowsCount", "Int32");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_93_SfDataGrid_FrozenFooterRowsCount;
                    xamlMember.Setter = set_93_SfDataGrid_FrozenFooterRowsCount;
                    break;
                }
                case "Syncfusion.UI.Xaml.DataGrid.SfDataGrid.FrozenRowsCount":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.DataGrid.SfDataGrid");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "FrozenRowsCount", "Int32");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_94_SfDataGrid_FrozenRowsCount;
                    xamlMember.Setter = set_94_SfDataGrid_FrozenRowsCount;
                    break;
                }
                case "Syncfusion.UI.Xaml.DataGrid.SfDataGrid.SourceType":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.DataGrid.SfDataGrid");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "SourceType", "System.Type");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_95_SfDataGrid_SourceType;
                    xamlMember.Setter = set_95_SfDataGrid_SourceType;
                    break;
                }
                case "Syncfusion.UI.Xaml.DataGrid.SfDataGrid.UsePLINQ":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.DataGrid.SfDataGrid");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "UsePLINQ", "Boolean");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_96_SfDataGrid_UsePLINQ;
                    xamlMember.Setter = set_96_SfDataGrid_UsePLINQ;
                    break;
                }
                case "Syncfusion.UI.Xaml.DataGrid.SfDataGrid.AddNewRowText":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.DataGrid.SfDataGrid");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "AddNewRowText", "String");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_97_SfDataGrid_AddNewRowText;
                    xamlMember.Setter = set_97_SfDataGrid_AddNewRowText;
                    break;
                }
                case "Syncfusion.UI.Xaml.DataGrid.SfDataGrid.SortComparers":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.DataGrid.SfDataGrid");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "SortComparers", "Syncfusion.UI.Xaml.Data.SortComparers");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_98_SfDataGrid_SortComparers;
                    xamlMember.SetIsReadOnly();
                    break;
                }
                case "Syncfusion.UI.Xaml.Data.SortComparer.PropertyName":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.Data.SortComparer");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "PropertyName", "String");
                    xamlMember.Getter = get_99_SortComparer_PropertyName;
                    xamlMember.Setter = set_99_SortComparer_PropertyName;
                    break;
                }
                case "Syncfusion.UI.Xaml.Data.SortComparer.Comparer":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.Data.SortComparer");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "Comparer", "System.Collections.Generic.IComparer`1<Object>");
                    xamlMember.Getter = get_100_SortComparer_Comparer;
                    xamlMember.Setter = set_100_SortComparer_Comparer;
                    break;
                }
                case "Syncfusion.UI.Xaml.DataGrid.SfDataGrid.SelectionBackground":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.DataGrid.SfDataGrid");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "SelectionBackground", "Microsoft.UI.Xaml.Media.Brush");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_101_SfDataGrid_SelectionBackground;
                    xamlMember.Setter = set_101_SfDataGrid_SelectionBackground;
                    break;
                }
                case "Syncfusion.UI.Xaml.DataGrid.SfDataGrid.SelectionForeground":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.DataGrid.SfDataGrid");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "SelectionForeground", "Microsoft.UI.Xaml.Media.Brush");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_102_SfDataGrid_SelectionForeground;
                    xamlMember.Setter = set_102_SfDataGrid_SelectionForeground;
                    break;
                }
                case "Syncfusion.UI.Xaml.DataGrid.SfDataGrid.RowStyle":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.DataGrid.SfDataGrid");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "RowStyle", "Microsoft.UI.Xaml.Style");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_103_SfDataGrid_RowStyle;
                    xamlMember.Setter = set_103_SfDataGrid_RowStyle;
                    break;
                }
                case "Syncfusion.UI.Xaml.DataGrid.SfDataGrid.UnboundRowStyle":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.DataGrid.SfDataGrid");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "UnboundRowStyle", "Microsoft.UI.Xaml.Style");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_104_SfDataGrid_UnboundRowStyle;
                    xamlMember.Setter = set_104_SfDataGrid_UnboundRowStyle;
                    break;
                }
                case "Syncfusion.UI.Xaml.DataGrid.SfDataGrid.RowStyleSelector":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.DataGrid.SfDataGrid");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "RowStyleSelector", "Microsoft.UI.Xaml.Controls.StyleSelector");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_105_SfDataGrid_RowStyleSelector;
                    xamlMember.Setter = set_105_SfDataGrid_RowStyleSelector;
                    break;
                }
                case "Syncfusion.UI.Xaml.DataGrid.SfDataGrid.AlternationCount":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.DataGrid.SfDataGrid");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "AlternationCount", "Int32");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_106_SfDataGrid_AlternationCount;
                    xamlMember.Setter = set_106_SfDataGrid_AlternationCount;
                    break;
                }
                case "Syncfusion.UI.Xaml.DataGrid.SfDataGrid.AlternatingRowStyle":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.DataGrid.SfDataGrid");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "AlternatingRowStyle", "Microsoft.UI.Xaml.Style");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_107_SfDataGrid_AlternatingRowStyle;
                    xamlMember.Setter = set_107_SfDataGrid_AlternatingRowStyle;
                    break;
                }
                case "Syncfusion.UI.Xaml.DataGrid.SfDataGrid.AlternatingRowStyleSelector":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.DataGrid.SfDataGrid");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "AlternatingRowStyleSelector", "Microsoft.UI.Xaml.Controls.StyleSelector");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_108_SfDataGrid_AlternatingRowStyleSelector;
                    xamlMember.Setter = set_108_SfDataGrid_AlternatingRowStyleSelector;
                    break;
                }
                case "Syncfusion.UI.Xaml.DataGrid.SfDataGrid.CellStyle":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.DataGrid.SfDataGrid");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "CellStyle", "Microsoft.UI.Xaml.Style");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_109_SfDataGrid_CellStyle;
                    xamlMember.Setter = set_109_SfDataGrid_CellStyle;
                    break;
                }
                case "Syncfusion.UI.Xaml.DataGrid.SfDataGrid.UnboundRowCellStyle":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.DataGrid.SfDataGrid");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "UnboundRowCellStyle", "Microsoft.UI.Xaml.Style");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_110_SfDataGrid_UnboundRowCellStyle;
                    xamlMember.Setter = set_110_SfDataGrid_UnboundRowCellStyle;
                    break;
                }
                case "Syncfusion.UI.Xaml.DataGrid.SfDataGrid.CellStyleSelector":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.DataGrid.SfDataGrid");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "CellStyleSelector", "Microsoft.UI.Xaml.Controls.StyleSelector");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_111_SfDataGrid_CellStyleSelector;
                    xamlMember.Setter = set_111_SfDataGrid_CellStyleSelector;
                    break;
                }
                case "Syncfusion.UI.Xaml.DataGrid.SfDataGrid.HeaderStyle":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.DataGrid.SfDataGrid");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "HeaderStyle", "Microsoft.UI.Xaml.Style");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_112_SfDataGrid_HeaderStyle;
                    xamlMember.Setter = set_112_SfDataGrid_HeaderStyle;
                    break;
                }
                case "Syncfusion.UI.Xaml.DataGrid.SfDataGrid.HeaderTemplate":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.DataGrid.SfDataGrid");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "HeaderTemplate", "Microsoft.UI.Xaml.DataTemplate");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_113_SfDataGrid_HeaderTemplate;
                    xamlMember.Setter = set_113_SfDataGrid_HeaderTemplate;
                    break;
                }
                case "Syncfusion.UI.Xaml.DataGrid.SfDataGrid.GroupColumnDescriptions":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.DataGrid.SfDataGrid");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "GroupColumnDescriptions", "Syncfusion.UI.Xaml.DataGrid.GroupColumnDescriptions");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_114_SfDataGrid_GroupColumnDescriptions;
                    xamlMember.Setter = set_114_SfDataGrid_GroupColumnDescriptions;
                    break;
                }
                case "Syncfusion.UI.Xaml.DataGrid.GroupColumnDescription.ColumnName":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.DataGrid.GroupColumnDescription");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "ColumnName", "String");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_115_GroupColumnDescription_ColumnName;
                    xamlMember.Setter = set_115_GroupColumnDescription_ColumnName;
                    break;
                }
                case "Syncfusion.UI.Xaml.DataGrid.GroupColumnDescription.KeySelector":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.DataGrid.GroupColumnDescription");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "KeySelector", "System.Func`3<String, Object, Object>");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_116_GroupColumnDescription_KeySelector;
                    xamlMember.Setter = set_116_GroupColumnDescription_KeySelector;
                    break;
                }
                case "Syncfusion.UI.Xaml.DataGrid.GroupColumnDescription.Comparer":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.DataGrid.GroupColumnDescription");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "Comparer", "System.Collections.Generic.IComparer`1<Object>");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_117_GroupColumnDescription_Comparer;
                    xamlMember.Setter = set_117_GroupColumnDescription_Comparer;
                    break;
                }
                case "Syncfusion.UI.Xaml.DataGrid.GroupColumnDescription.SortGroupRecords":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.DataGrid.GroupColumnDescription");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "SortGroupRecords", "Boolean");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_118_GroupColumnDescription_SortGroupRecords;
                    xamlMember.Setter = set_118_GroupColumnDescription_SortGroupRecords;
                    break;
                }
                case "Syncfusion.UI.Xaml.DataGrid.SfDataGrid.GroupSummaryRows":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.DataGrid.SfDataGrid");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "GroupSummaryRows", "System.Collections.ObjectModel.ObservableCollection`1<Syncfusion.UI.Xaml.DataGrid.GridSummaryRow>");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_119_SfDataGrid_GroupSummaryRows;
                    xamlMember.Setter = set_119_SfDataGrid_GroupSummaryRows;
                    break;
                }
                case "Syncfusion.UI.Xaml.DataGrid.GridSummaryRow.Name":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.DataGrid.GridSummaryRow");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "Name", "String");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_120_GridSummaryRow_Name;
                    xamlMember.Setter = set_120_GridSummaryRow_Name;
                    break;
                }
                case "Syncfusion.UI.Xaml.DataGrid.GridSummaryRow.ShowSummaryInRow":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.DataGrid.GridSummaryRow");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "ShowSummaryInRow", "Boolean");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_121_GridSummaryRow_ShowSummaryInRow;
                    xamlMember.Setter = set_121_GridSummaryRow_ShowSummaryInRow;
                    break;
                }
                case "Syncfusion.UI.Xaml.DataGrid.GridSummaryRow.CalculationUnit":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.DataGrid.GridSummaryRow");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "CalculationUnit", "Syncfusion.UI.Xaml.Data.SummaryCalculationUnit");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_122_GridSummaryRow_CalculationUnit;
                    xamlMember.Setter = set_122_GridSummaryRow_CalculationUnit;
                    break;
                }
                case "Syncfusion.UI.Xaml.DataGrid.GridSummaryRow.SummaryColumns":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.DataGrid.GridSummaryRow");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "SummaryColumns", "System.Collections.ObjectModel.ObservableCollection`1<Syncfusion.UI.Xaml.Data.ISummaryColumn>");
                    xamlMember.Getter = get_123_GridSummaryRow_SummaryColumns;
                    xamlMember.Setter = set_123_GridSummaryRow_SummaryColumns;
                    break;
                }
                case "Syncfusion.UI.Xaml.Data.ISummaryColumn.CustomAggregate":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.Data.ISummaryColumn");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "CustomAggregate", "Syncfusion.UI.Xaml.Data.ISummaryAggregate");
                    xamlMember.Getter = get_124_ISummaryColumn_CustomAggregate;
                    xamlMember.Setter = set_124_ISummaryColumn_CustomAggregate;
                    break;
                }
                case "Syncfusion.UI.Xaml.Data.ISummaryColumn.Format":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.Data.ISummaryColumn");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "Format", "String");
                    xamlMember.Getter = get_125_ISummaryColumn_Format;
                    xamlMember.Setter = set_125_ISummaryColumn_Format;
                    break;
                }
                case "Syncfusion.UI.Xaml.Data.ISummaryColumn.MappingName":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.Data.ISummaryColumn");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "MappingName", "String");
                    xamlMember.Getter = get_126_ISummaryColumn_MappingName;
                    xamlMember.Setter = set_126_ISummaryColumn_MappingName;
                    break;
                }
                case "Syncfusion.UI.Xaml.Data.ISummaryColumn.Name":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.Data.ISummaryColumn");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "Name", "String");
                    xamlMember.Getter = get_127_ISummaryColumn_Name;
                    xamlMember.Setter = set_127_ISummaryColumn_Name;
                    break;
                }
                case "Syncfusion.UI.Xaml.Data.ISummaryColumn.SummaryType":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.Data.ISummaryColumn");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "SummaryType", "Syncfusion.UI.Xaml.Data.SummaryType");
                    xamlMember.Getter = get_128_ISummaryColumn_SummaryType;
                    xamlMember.Setter = set_128_ISummaryColumn_SummaryType;
                    break;
                }
                case "Syncfusion.UI.Xaml.DataGrid.GridSummaryRow.Title":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.DataGrid.GridSummaryRow");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "Title", "String");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_129_GridSummaryRow_Title;
                    xamlMember.Setter = set_129_GridSummaryRow_Title;
                    break;
                }
                case "Syncfusion.UI.Xaml.DataGrid.GridSummaryRow.TitleTemplate":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.DataGrid.GridSummaryRow");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "TitleTemplate", "Microsoft.UI.Xaml.DataTemplate");
                    xamlMember.Getter = get_130_GridSummaryRow_TitleTemplate;
                    xamlMember.Setter = set_130_GridSummaryRow_TitleTemplate;
                    break;
                }
                case "Syncfusion.UI.Xaml.DataGrid.GridSummaryRow.TitleTemplateSelector":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.DataGrid.GridSummaryRow");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "TitleTemplateSelector", "Microsoft.UI.Xaml.Controls.DataTemplateSelector");
                    xamlMember.Getter = get_131_GridSummaryRow_TitleTemplateSelector;
                    xamlMember.Setter = set_131_GridSummaryRow_TitleTemplateSelector;
                    break;
                }
                case "Syncfusion.UI.Xaml.DataGrid.GridSummaryRow.TitleColumnCount":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.DataGrid.GridSummaryRow");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "TitleColumnCount", "Int32");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_132_GridSummaryRow_TitleColumnCount;
                    xamlMember.Setter = set_132_GridSummaryRow_TitleColumnCount;
                    break;
                }
                case "Syncfusion.UI.Xaml.DataGrid.SfDataGrid.CaptionSummaryRow":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.DataGrid.SfDataGrid");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "CaptionSummaryRow", "Syncfusion.UI.Xaml.DataGrid.GridSummaryRow");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_133_SfDataGrid_CaptionSummaryRow;
                    xamlMember.Setter = set_133_SfDataGrid_CaptionSummaryRow;
                    break;
                }
                case "Syncfusion.UI.Xaml.DataGrid.SfDataGrid.TableSummaryRows":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.DataGrid.SfDataGrid");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "TableSummaryRows", "System.Collections.ObjectModel.ObservableCollection`1<Syncfusion.UI.Xaml.DataGrid.GridSummaryRow>");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_134_SfDataGrid_TableSummaryRows;
                    xamlMember.Setter = set_134_SfDataGrid_TableSummaryRows;
                    break;
                }
                case "Syncfusion.UI.Xaml.DataGrid.SfDataGrid.UnboundRows":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.DataGrid.SfDataGrid");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "UnboundRows", "Syncfusion.UI.Xaml.DataGrid.UnboundRows");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_135_SfDataGrid_UnboundRows;
                    xamlMember.Setter = set_135_SfDataGrid_UnboundRows;
                    break;
                }
                case "Syncfusion.UI.Xaml.DataGrid.GridUnboundRow.RowIndex":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.DataGrid.GridUnboundRow");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "RowIndex", "Int32");
                    xamlMember.Getter = get_136_GridUnboundRow_RowIndex;
                    xamlMember.SetIsReadOnly();
                    break;
                }
                case "Syncfusion.UI.Xaml.DataGrid.GridUnboundRow.UnboundRowIndex":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.DataGrid.GridUnboundRow");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "UnboundRowIndex", "Int32");
                    xamlMember.Getter = get_137_GridUnboundRow_UnboundRowIndex;
                    xamlMember.SetIsReadOnly();
                    break;
                }
                case "Syncfusion.UI.Xaml.DataGrid.GridUnboundRow.ShowBelowSummary":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.DataGrid.GridUnboundRow");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "ShowBelowSummary", "Boolean");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_138_GridUnboundRow_ShowBelowSummary;
                    xamlMember.Setter = set_138_GridUnboundRow_ShowBelowSummary;
                    break;
                }
                case "Syncfusion.UI.Xaml.DataGrid.GridUnboundRow.Position":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.DataGrid.GridUnboundRow");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "Position", "Syncfusion.UI.Xaml.Grids.UnboundRowsPosition");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_139_GridUnboundRow_Position;
                    xamlMember.Setter = set_139_GridUnboundRow_Position;
                    break;
                }
                case "Syncfusion.UI.Xaml.DataGrid.SfDataGrid.ColumnWidthMode":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.DataGrid.SfDataGrid");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "ColumnWidthMode", "Syncfusion.UI.Xaml.Grids.ColumnWidthMode");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_140_SfDataGrid_ColumnWidthMode;
                    xamlMember.Setter = set_140_SfDataGrid_ColumnWidthMode;
                    break;
                }
                case "Syncfusion.UI.Xaml.DataGrid.SfDataGrid.AutoFitRange":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.DataGrid.SfDataGrid");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "AutoFitRange", "Syncfusion.UI.Xaml.Grids.AutoFitRange");
                    xamlMember.Getter = get_141_SfDataGrid_AutoFitRange;
                    xamlMember.Setter = set_141_SfDataGrid_AutoFitRange;
                    break;
                }
                case "Syncfusion.UI.Xaml.DataGrid.SfDataGrid.ShowColumnWhenGrouped":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.DataGrid.SfDataGrid");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "ShowColumnWhenGrouped", "Boolean");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_142_SfDataGrid_ShowColumnWhenGrouped;
                    xamlMember.Setter = set_142_SfDataGrid_ShowColumnWhenGrouped;
                    break;
                }
                case "Syncfusion.UI.Xaml.DataGrid.SfDataGrid.AllowFrozenGroupHeaders":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.DataGrid.SfDataGrid");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "AllowFrozenGroupHeaders", "Boolean");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_143_SfDataGrid_AllowFrozenGroupHeaders;
                    xamlMember.Setter = set_143_SfDataGrid_AllowFrozenGroupHeaders;
                    break;
                }
                case "Syncfusion.UI.Xaml.DataGrid.SfDataGrid.CaptionSummaryRowStyle":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.DataGrid.SfDataGrid");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "CaptionSummaryRowStyle", "Microsoft.UI.Xaml.Style");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_144_SfDataGrid_CaptionSummaryRowStyle;
                    xamlMember.Setter = set_144_SfDataGrid_CaptionSummaryRowStyle;
                    break;
                }
                case "Syncfusion.UI.Xaml.DataGrid.SfDataGrid.GroupSummaryRowStyle":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.DataGrid.SfDataGrid");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "GroupSummaryRowStyle", "Microsoft.UI.Xaml.Style");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_145_SfDataGrid_GroupSummaryRowStyle;
                    xamlMember.Setter = set_145_SfDataGrid_GroupSummaryRowStyle;
                    break;
                }
                case "Syncfusion.UI.Xaml.DataGrid.SfDataGrid.TableSummaryRowStyle":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.DataGrid.SfDataGrid");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "TableSummaryRowStyle", "Microsoft.UI.Xaml.Style");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_146_SfDataGrid_TableSummaryRowStyle;
                    xamlMember.Setter = set_146_SfDataGrid_TableSummaryRowStyle;
                    break;
                }
                case "Syncfusion.UI.Xaml.DataGrid.SfDataGrid.CaptionSummaryRowStyleSelector":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.DataGrid.SfDataGrid");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "CaptionSummaryRowStyleSelector", "Microsoft.UI.Xaml.Controls.StyleSelector");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_147_SfDataGrid_CaptionSummaryRowStyleSelector;
                    xamlMember.Setter = set_147_SfDataGrid_CaptionSummaryRowStyleSelector;
                    break;
                }
                case "Syncfusion.UI.Xaml.DataGrid.SfDataGrid.GroupSummaryRowStyleSelector":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.DataGrid.SfDataGrid");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "GroupSummaryRowStyleSelector", "Microsoft.UI.Xaml.Controls.StyleSelector");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_148_SfDataGrid_GroupSummaryRowStyleSelector;
                    xamlMember.Setter = set_148_SfDataGrid_GroupSummaryRowStyleSelector;
                    break;
                }
                case "Syncfusion.UI.Xaml.DataGrid.SfDataGrid.TableSummaryRowStyleSelector":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.DataGrid.SfDataGrid");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "TableSummaryRowStyleSelector", "Microsoft.UI.Xaml.Controls.StyleSelector");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_149_SfDataGrid_TableSummaryRowStyleSelector;
                    xamlMember.Setter = set_149_SfDataGrid_TableSummaryRowStyleSelector;
                    break;
                }
                case "Syncfusion.UI.Xaml.DataGrid.SfDataGrid.GroupSummaryCellStyleSelector":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.DataGrid.SfDataGrid");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "GroupSummaryCellStyleSelector", "Microsoft.UI.Xaml.Controls.StyleSelector");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_150_SfDataGrid_GroupSummaryCellStyleSelector;
                    xamlMember.Setter = set_150_SfDataGrid_GroupSummaryCellStyleSelector;
                    break;
                }
                case "Syncfusion.UI.Xaml.DataGrid.SfDataGrid.CaptionSummaryCellStyleSelector":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.DataGrid.SfDataGrid");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "CaptionSummaryCellStyleSelector", "Microsoft.UI.Xaml.Controls.StyleSelector");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_151_SfDataGrid_CaptionSummaryCellStyleSelector;
                    xamlMember.Setter = set_151_SfDataGrid_CaptionSummaryCellStyleSelector;
                    break;
                }
                case "Syncfusion.UI.Xaml.DataGrid.SfDataGrid.TableSummaryCellStyleSelector":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.DataGrid.SfDataGrid");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "TableSummaryCellStyleSelector", "Microsoft.UI.Xaml.Controls.StyleSelector");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_152_SfDataGrid_TableSummaryCellStyleSelector;
                    xamlMember.Setter = set_152_SfDataGrid_TableSummaryCellStyleSelector;
                    break;
                }
                case "Syncfusion.UI.Xaml.DataGrid.SfDataGrid.IsDynamicItemsSource":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.DataGrid.SfDataGrid");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "IsDynamicItemsSource", "Boolean");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_153_SfDataGrid_IsDynamicItemsSource;
                    xamlMember.Setter = set_153_SfDataGrid_IsDynamicItemsSource;
                    break;
                }
                case "Syncfusion.UI.Xaml.DataGrid.SfDataGrid.DataFetchSize":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.DataGrid.SfDataGrid");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "DataFetchSize", "Int32");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_154_SfDataGrid_DataFetchSize;
                    xamlMember.Setter = set_154_SfDataGrid_DataFetchSize;
                    break;
                }
                case "Syncfusion.UI.Xaml.DataGrid.SfDataGrid.GroupSummaryCellStyle":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.DataGrid.SfDataGrid");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "GroupSummaryCellStyle", "Microsoft.UI.Xaml.Style");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_155_SfDataGrid_GroupSummaryCellStyle;
                    xamlMember.Setter = set_155_SfDataGrid_GroupSummaryCellStyle;
                    break;
                }
                case "Syncfusion.UI.Xaml.DataGrid.SfDataGrid.CaptionSummaryCellStyle":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.DataGrid.SfDataGrid");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "CaptionSummaryCellStyle", "Microsoft.UI.Xaml.Style");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_156_SfDataGrid_CaptionSummaryCellStyle;
                    xamlMember.Setter = set_156_SfDataGrid_CaptionSummaryCellStyle;
                    break;
                }
                case "Syncfusion.UI.Xaml.DataGrid.SfDataGrid.TableSummaryCellStyle":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.DataGrid.SfDataGrid");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "TableSummaryCellStyle", "Microsoft.UI.Xaml.Style");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_157_SfDataGrid_TableSummaryCellStyle;
                    xamlMember.Setter = set_157_SfDataGrid_TableSummaryCellStyle;
                    break;
                }
                case "Syncfusion.UI.Xaml.DataGrid.SfDataGrid.ShowGroupDropArea":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.DataGrid.SfDataGrid");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "ShowGroupDropArea", "Boolean");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_158_SfDataGrid_ShowGroupDropArea;
                    xamlMember.Setter = set_158_SfDataGrid_ShowGroupDropArea;
                    break;
                }
                case "Syncfusion.UI.Xaml.DataGrid.SfDataGrid.ClipboardController":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.DataGrid.SfDataGrid");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "ClipboardController", "Syncfusion.UI.Xaml.DataGrid.IDataGridClipboardController");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_159_SfDataGrid_ClipboardController;
                    xamlMember.Setter = set_159_SfDataGrid_ClipboardController;
                    break;
                }
                case "Syncfusion.UI.Xaml.DataGrid.SfDataGrid.GroupCaptionTextFormat":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.DataGrid.SfDataGrid");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "GroupCaptionTextFormat", "String");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_160_SfDataGrid_GroupCaptionTextFormat;
                    xamlMember.Setter = set_160_SfDataGrid_GroupCaptionTextFormat;
                    break;
                }
                case "Syncfusion.UI.Xaml.DataGrid.SfDataGrid.IsGroupDropAreaExpanded":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.DataGrid.SfDataGrid");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "IsGroupDropAreaExpanded", "Boolean");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_161_SfDataGrid_IsGroupDropAreaExpanded;
                    xamlMember.Setter = set_161_SfDataGrid_IsGroupDropAreaExpanded;
                    break;
                }
                case "Syncfusion.UI.Xaml.DataGrid.SfDataGrid.AllowGrouping":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.DataGrid.SfDataGrid");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "AllowGrouping", "Boolean");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_162_SfDataGrid_AllowGrouping;
                    xamlMember.Setter = set_162_SfDataGrid_AllowGrouping;
                    break;
                }
                case "Syncfusion.UI.Xaml.DataGrid.SfDataGrid.NewItemPlaceholderPosition":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.DataGrid.SfDataGrid");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "NewItemPlaceholderPosition", "Syncfusion.UI.Xaml.Data.NewItemPlaceholderPosition");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_163_SfDataGrid_NewItemPlaceholderPosition;
                    xamlMember.Setter = set_163_SfDataGrid_NewItemPlaceholderPosition;
                    break;
                }
                case "Syncfusion.UI.Xaml.DataGrid.SfDataGrid.NotifyEventsToParentDataGrid":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.DataGrid.SfDataGrid");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "NotifyEventsToParentDataGrid", "Boolean");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_164_SfDataGrid_NotifyEventsToParentDataGrid;
                    xamlMember.Setter = set_164_SfDataGrid_NotifyEventsToParentDataGrid;
                    break;
                }
                case "Syncfusion.UI.Xaml.DataGrid.SfDataGrid.GroupDropAreaStyle":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.DataGrid.SfDataGrid");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "GroupDropAreaStyle", "Microsoft.UI.Xaml.Style");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_165_SfDataGrid_GroupDropAreaStyle;
                    xamlMember.Setter = set_165_SfDataGrid_GroupDropAreaStyle;
                    break;
                }
                case "Syncfusion.UI.Xaml.DataGrid.SfDataGrid.GroupDropAreaText":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.DataGrid.SfDataGrid");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "GroupDropAreaText", "String");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_166_SfDataGrid_GroupDropAreaText;
                    xamlMember.Setter = set_166_SfDataGrid_GroupDropAreaText;
                    break;
                }
                case "Syncfusion.UI.Xaml.DataGrid.SfDataGrid.LiveDataUpdateMode":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.DataGrid.SfDataGrid");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "LiveDataUpdateMode", "Syncfusion.UI.Xaml.Data.LiveDataUpdateMode");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_167_SfDataGrid_LiveDataUpdateMode;
                    xamlMember.Setter = set_167_SfDataGrid_LiveDataUpdateMode;
                    break;
                }
                case "Syncfusion.UI.Xaml.DataGrid.SfDataGrid.SummaryCalculationMode":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.DataGrid.SfDataGrid");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "SummaryCalculationMode", "Syncfusion.UI.Xaml.Data.SummaryCalculationModes");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_168_SfDataGrid_SummaryCalculationMode;
                    xamlMember.Setter = set_168_SfDataGrid_SummaryCalculationMode;
                    break;
                }
                case "Syncfusion.UI.Xaml.DataGrid.SfDataGrid.SummaryCalculationUnit":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.DataGrid.SfDataGrid");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "SummaryCalculationUnit", "Syncfusion.UI.Xaml.Data.SummaryCalculationUnit");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_169_SfDataGrid_SummaryCalculationUnit;
                    xamlMember.Setter = set_169_SfDataGrid_SummaryCalculationUnit;
                    break;
                }
                case "Syncfusion.UI.Xaml.DataGrid.SfDataGrid.AutoExpandGroups":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.DataGrid.SfDataGrid");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "AutoExpandGroups", "Boolean");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_170_SfDataGrid_AutoExpandGroups;
                    xamlMember.Setter = set_170_SfDataGrid_AutoExpandGroups;
                    break;
                }
                case "Syncfusion.UI.Xaml.DataGrid.SfDataGrid.AllowDeleting":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.DataGrid.SfDataGrid");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "AllowDeleting", "Boolean");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_171_SfDataGrid_AllowDeleting;
                    xamlMember.Setter = set_171_SfDataGrid_AllowDeleting;
                    break;
                }
                case "Syncfusion.UI.Xaml.DataGrid.SfDataGrid.DetailsViewDataGridStyle":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.DataGrid.SfDataGrid");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "DetailsViewDataGridStyle", "Microsoft.UI.Xaml.Style");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_172_SfDataGrid_DetailsViewDataGridStyle;
                    xamlMember.Setter = set_172_SfDataGrid_DetailsViewDataGridStyle;
                    break;
                }
                case "Syncfusion.UI.Xaml.DataGrid.SfDataGrid.AllowFiltering":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.DataGrid.SfDataGrid");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "AllowFiltering", "Boolean");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_173_SfDataGrid_AllowFiltering;
                    xamlMember.Setter = set_173_SfDataGrid_AllowFiltering;
                    break;
                }
                case "Syncfusion.UI.Xaml.DataGrid.SfDataGrid.CanUseViewFilter":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.DataGrid.SfDataGrid");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "CanUseViewFilter", "Boolean");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_174_SfDataGrid_CanUseViewFilter;
                    xamlMember.Setter = set_174_SfDataGrid_CanUseViewFilter;
                    break;
                }
                case "Syncfusion.UI.Xaml.DataGrid.SfDataGrid.FilterPopupStyle":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.DataGrid.SfDataGrid");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "FilterPopupStyle", "Microsoft.UI.Xaml.Style");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_175_SfDataGrid_FilterPopupStyle;
                    xamlMember.Setter = set_175_SfDataGrid_FilterPopupStyle;
                    break;
                }
                case "Syncfusion.UI.Xaml.DataGrid.SfDataGrid.FilterPopupTemplate":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.DataGrid.SfDataGrid");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "FilterPopupTemplate", "Microsoft.UI.Xaml.DataTemplate");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_176_SfDataGrid_FilterPopupTemplate;
                    xamlMember.Setter = set_176_SfDataGrid_FilterPopupTemplate;
                    break;
                }
                case "Syncfusion.UI.Xaml.DataGrid.SfDataGrid.FilterRowPosition":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.DataGrid.SfDataGrid");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "FilterRowPosition", "Syncfusion.UI.Xaml.DataGrid.FilterRowPosition");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_177_SfDataGrid_FilterRowPosition;
                    xamlMember.Setter = set_177_SfDataGrid_FilterRowPosition;
                    break;
                }
                case "Syncfusion.UI.Xaml.DataGrid.SfDataGrid.DetailsViewDefinition":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.DataGrid.SfDataGrid");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "DetailsViewDefinition", "Syncfusion.UI.Xaml.DataGrid.DetailsViewDefinition");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_178_SfDataGrid_DetailsViewDefinition;
                    xamlMember.Setter = set_178_SfDataGrid_DetailsViewDefinition;
                    break;
                }
                case "Syncfusion.UI.Xaml.DataGrid.ViewDefinition.RelationalColumn":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.DataGrid.ViewDefinition");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "RelationalColumn", "String");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_179_ViewDefinition_RelationalColumn;
                    xamlMember.Setter = set_179_ViewDefinition_RelationalColumn;
                    break;
                }
                case "Syncfusion.UI.Xaml.DataGrid.SfDataGrid.ShowDetailsViewIndentCell":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.DataGrid.SfDataGrid");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "ShowDetailsViewIndentCell", "Boolean");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_180_SfDataGrid_ShowDetailsViewIndentCell;
                    xamlMember.Setter = set_180_SfDataGrid_ShowDetailsViewIndentCell;
                    break;
                }
                case "Syncfusion.UI.Xaml.DataGrid.SfDataGrid.ReuseRowsOnItemsSourceChange":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.DataGrid.SfDataGrid");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "ReuseRowsOnItemsSourceChange", "Boolean");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_181_SfDataGrid_ReuseRowsOnItemsSourceChange;
                    xamlMember.Setter = set_181_SfDataGrid_ReuseRowsOnItemsSourceChange;
                    break;
                }
                case "Syncfusion.UI.Xaml.DataGrid.SfDataGrid.CanMaintainScrollPosition":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.DataGrid.SfDataGrid");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "CanMaintainScrollPosition", "Boolean");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_182_SfDataGrid_CanMaintainScrollPosition;
                    xamlMember.Setter = set_182_SfDataGrid_CanMaintainScrollPosition;
                    break;
                }
                case "Syncfusion.UI.Xaml.DataGrid.SfDataGrid.GroupDropItemContextFlyout":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.DataGrid.SfDataGrid");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "GroupDropItemContextFlyout", "Microsoft.UI.Xaml.Controls.MenuFlyout");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_183_SfDataGrid_GroupDropItemContextFlyout;
                    xamlMember.Setter = set_183_SfDataGrid_GroupDropItemContextFlyout;
                    break;
                }
                case "Syncfusion.UI.Xaml.DataGrid.SfDataGrid.GroupDropAreaContextFlyout":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.DataGrid.SfDataGrid");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "GroupDropAreaContextFlyout", "Microsoft.UI.Xaml.Controls.MenuFlyout");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_184_SfDataGrid_GroupDropAreaContextFlyout;
                    xamlMember.Setter = set_184_SfDataGrid_GroupDropAreaContextFlyout;
                    break;
                }
                case "Syncfusion.UI.Xaml.DataGrid.SfDataGrid.GroupSummaryContextFlyout":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.DataGrid.SfDataGrid");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "GroupSummaryContextFlyout", "Microsoft.UI.Xaml.Controls.MenuFlyout");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_185_SfDataGrid_GroupSummaryContextFlyout;
                    xamlMember.Setter = set_185_SfDataGrid_GroupSummaryContextFlyout;
                    break;
                }
                case "Syncfusion.UI.Xaml.DataGrid.SfDataGrid.TableSummaryContextFlyout":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.DataGrid.SfDataGrid");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "TableSummaryContextFlyout", "Microsoft.UI.Xaml.Controls.MenuFlyout");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_186_SfDataGrid_TableSummaryContextFlyout;
                    xamlMember.Setter = set_186_SfDataGrid_TableSummaryContextFlyout;
                    break;
                }
                case "Syncfusion.UI.Xaml.DataGrid.SfDataGrid.GroupCaptionContextFlyout":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.DataGrid.SfDataGrid");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "GroupCaptionContextFlyout", "Microsoft.UI.Xaml.Controls.MenuFlyout");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_187_SfDataGrid_GroupCaptionContextFlyout;
                    xamlMember.Setter = set_187_SfDataGrid_GroupCaptionContextFlyout;
                    break;
                }
                case "Syncfusion.UI.Xaml.DataGrid.SfDataGrid.AllowRowHoverHighlighting":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.DataGrid.SfDataGrid");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "AllowRowHoverHighlighting", "Boolean");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_188_SfDataGrid_AllowRowHoverHighlighting;
                    xamlMember.Setter = set_188_SfDataGrid_AllowRowHoverHighlighting;
                    break;
                }
                case "Syncfusion.UI.Xaml.DataGrid.SfDataGrid.AddNewRowPosition":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.DataGrid.SfDataGrid");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "AddNewRowPosition", "Syncfusion.UI.Xaml.DataGrid.AddNewRowPosition");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_189_SfDataGrid_AddNewRowPosition;
                    xamlMember.Setter = set_189_SfDataGrid_AddNewRowPosition;
                    break;
                }
                case "Syncfusion.UI.Xaml.DataGrid.SfDataGrid.ExpanderColumnWidth":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.DataGrid.SfDataGrid");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "ExpanderColumnWidth", "Double");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_190_SfDataGrid_ExpanderColumnWidth;
                    xamlMember.Setter = set_190_SfDataGrid_ExpanderColumnWidth;
                    break;
                }
                case "Syncfusion.UI.Xaml.DataGrid.SfDataGrid.IndentColumnWidth":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.DataGrid.SfDataGrid");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "IndentColumnWidth", "Double");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_191_SfDataGrid_IndentColumnWidth;
                    xamlMember.Setter = set_191_SfDataGrid_IndentColumnWidth;
                    break;
                }
                case "Syncfusion.UI.Xaml.DataGrid.SfDataGrid.PrintSettings":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.DataGrid.SfDataGrid");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "PrintSettings", "Syncfusion.UI.Xaml.DataGrid.Print.DataGridPrintSettings");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_192_SfDataGrid_PrintSettings;
                    xamlMember.Setter = set_192_SfDataGrid_PrintSettings;
                    break;
                }
                case "Syncfusion.UI.Xaml.DataGrid.SfDataGrid.CurrentItem":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.DataGrid.SfDataGrid");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "CurrentItem", "Object");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_193_SfDataGrid_CurrentItem;
                    xamlMember.Setter = set_193_SfDataGrid_CurrentItem;
                    break;
                }
                case "Syncfusion.UI.Xaml.DataGrid.SfDataGrid.SelectionUnit":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.DataGrid.SfDataGrid");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "SelectionUnit", "Syncfusion.UI.Xaml.Grids.GridSelectionUnit");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_194_SfDataGrid_SelectionUnit;
                    xamlMember.Setter = set_194_SfDataGrid_SelectionUnit;
                    break;
                }
                case "Syncfusion.UI.Xaml.DataGrid.SfDataGrid.CurrentCellInfo":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.DataGrid.SfDataGrid");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "CurrentCellInfo", "Syncfusion.UI.Xaml.DataGrid.GridCellInfo");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_195_SfDataGrid_CurrentCellInfo;
                    xamlMember.Setter = set_195_SfDataGrid_CurrentCellInfo;
                    break;
                }
                case "Syncfusion.UI.Xaml.DataGrid.SfDataGrid.CurrentColumn":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.DataGrid.SfDataGrid");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "CurrentColumn", "Syncfusion.UI.Xaml.DataGrid.GridColumn");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_196_SfDataGrid_CurrentColumn;
                    xamlMember.Setter = set_196_SfDataGrid_CurrentColumn;
                    break;
                }
                case "Syncfusion.UI.Xaml.DataGrid.SfDataGrid.EnableDataVirtualization":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.DataGrid.SfDataGrid");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "EnableDataVirtualization", "Boolean");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_197_SfDataGrid_EnableDataVirtualization;
                    xamlMember.Setter = set_197_SfDataGrid_EnableDataVirtualization;
                    break;
                }
                case "Syncfusion.UI.Xaml.DataGrid.SfDataGrid.AutoGenerateRelations":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.DataGrid.SfDataGrid");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "AutoGenerateRelations", "Boolean");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_198_SfDataGrid_AutoGenerateRelations;
                    xamlMember.Setter = set_198_SfDataGrid_AutoGenerateRelations;
                    break;
                }
                case "Syncfusion.UI.Xaml.DataGrid.SfDataGrid.SelectedDetailsViewGrid":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.DataGrid.SfDataGrid");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "SelectedDetailsViewGrid", "Syncfusion.UI.Xaml.DataGrid.SfDataGrid");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_199_SfDataGrid_SelectedDetailsViewGrid;
                    xamlMember.Setter = set_199_SfDataGrid_SelectedDetailsViewGrid;
                    break;
                }
                case "Syncfusion.UI.Xaml.DataGrid.SfDataGrid.HideEmptyGridViewDefinition":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.DataGrid.SfDataGrid");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "HideEmptyGridViewDefinition", "Boolean");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_200_SfDataGrid_HideEmptyGridViewDefinition;
                    xamlMember.Setter = set_200_SfDataGrid_HideEmptyGridViewDefinition;
                    break;
                }
                case "Syncfusion.UI.Xaml.DataGrid.SfDataGrid.DetailsViewPadding":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.DataGrid.SfDataGrid");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "DetailsViewPadding", "Microsoft.UI.Xaml.Thickness");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_201_SfDataGrid_DetailsViewPadding;
                    xamlMember.Setter = set_201_SfDataGrid_DetailsViewPadding;
                    break;
                }
                case "Syncfusion.UI.Xaml.DataGrid.SfDataGrid.NotifyListener":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.DataGrid.SfDataGrid");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "NotifyListener", "Syncfusion.UI.Xaml.DataGrid.IDetailsViewNotifyListener");
                    xamlMember.Getter = get_202_SfDataGrid_NotifyListener;
                    xamlMember.SetIsReadOnly();
                    break;
                }
                case "Syncfusion.UI.Xaml.DataGrid.SfDataGrid.IsListenerSuspended":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.DataGrid.SfDataGrid");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "IsListenerSuspended", "Boolean");
                    xamlMember.Getter = get_203_SfDataGrid_IsListenerSuspended;
                    xamlMember.SetIsReadOnly();
                    break;
                }
                case "Syncfusion.UI.Xaml.Grids.SfGridBase.StackedHeaderRows":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.Grids.SfGridBase");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "StackedHeaderRows", "Syncfusion.UI.Xaml.Grids.StackedHeaderRows");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_204_SfGridBase_StackedHeaderRows;
                    xamlMember.Setter = set_204_SfGridBase_StackedHeaderRows;
                    break;
                }
                case "Syncfusion.UI.Xaml.Grids.StackedHeaderRow.Name":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.Grids.StackedHeaderRow");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "Name", "String");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_205_StackedHeaderRow_Name;
                    xamlMember.Setter = set_205_StackedHeaderRow_Name;
                    break;
                }
                case "Syncfusion.UI.Xaml.Grids.StackedHeaderRow.StackedColumns":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.Grids.StackedHeaderRow");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "StackedColumns", "Syncfusion.UI.Xaml.Grids.StackedColumns");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_206_StackedHeaderRow_StackedColumns;
                    xamlMember.SetIsReadOnly();
                    break;
                }
                case "Syncfusion.UI.Xaml.Grids.StackedColumn.ChildColumns":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.Grids.StackedColumn");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "ChildColumns", "String");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_207_StackedColumn_ChildColumns;
                    xamlMember.Setter = set_207_StackedColumn_ChildColumns;
                    break;
                }
                case "Syncfusion.UI.Xaml.Grids.StackedColumn.HeaderText":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.Grids.StackedColumn");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "HeaderText", "String");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_208_StackedColumn_HeaderText;
                    xamlMember.Setter = set_208_StackedColumn_HeaderText;
                    break;
                }
                case "Syncfusion.UI.Xaml.Grids.StackedColumn.MappingName":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.Grids.StackedColumn");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "MappingName", "String");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_209_StackedColumn_MappingName;
                    xamlMember.Setter = set_209_StackedColumn_MappingName;
                    break;
                }
                case "Syncfusion.UI.Xaml.Grids.SfGridBase.FrozenFooterColumnsCount":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.Grids.SfGridBase");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "FrozenFooterColumnsCount", "Int32");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_210_SfGridBase_FrozenFooterColumnsCount;
                    xamlMember.Setter = set_210_SfGridBase_FrozenFooterColumnsCount;
                    break;
                }
                case "Syncfusion.UI.Xaml.Grids.SfGridBase.AllowEditing":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.Grids.SfGridBase");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "AllowEditing", "Boolean");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_211_SfGridBase_AllowEditing;
                    xamlMember.Setter = set_211_SfGridBase_AllowEditing;
                    break;
                }
                case "Syncfusion.UI.Xaml.Grids.SfGridBase.AllowRowDragDrop":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.Grids.SfGridBase");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "AllowRowDragDrop", "Boolean");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_212_SfGridBase_AllowRowDragDrop;
                    xamlMember.Setter = set_212_SfGridBase_AllowRowDragDrop;
                    break;
                }
                case "Syncfusion.UI.Xaml.Grids.SfGridBase.AllowSorting":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.Grids.SfGridBase");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "AllowSorting", "Boolean");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_213_SfGridBase_AllowSorting;
                    xamlMember.Setter = set_213_SfGridBase_AllowSorting;
                    break;
                }
                case "Syncfusion.UI.Xaml.Grids.SfGridBase.AllowSelectionOnPointerPressed":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.Grids.SfGridBase");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "AllowSelectionOnPointerPressed", "Boolean");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_214_SfGridBase_AllowSelectionOnPointerPressed;
                    xamlMember.Setter = set_214_SfGridBase_AllowSelectionOnPointerPressed;
                    break;
                }
                case "Syncfusion.UI.Xaml.Grids.SfGridBase.SelectionMode":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.Grids.SfGridBase");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "SelectionMode", "Syncfusion.UI.Xaml.Grids.GridSelectionMode");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_215_SfGridBase_SelectionMode;
                    xamlMember.Setter = set_215_SfGridBase_SelectionMode;
                    break;
                }
                case "Syncfusion.UI.Xaml.Grids.SfGridBase.NavigationMode":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.Grids.SfGridBase");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "NavigationMode", "Syncfusion.UI.Xaml.Grids.NavigationMode");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_216_SfGridBase_NavigationMode;
                    xamlMember.Setter = set_216_SfGridBase_NavigationMode;
                    break;
                }
                case "Syncfusion.UI.Xaml.Grids.SfGridBase.EditorSelectionBehavior":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.Grids.SfGridBase");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "EditorSelectionBehavior", "Syncfusion.UI.Xaml.Grids.EditorSelectionBehavior");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_217_SfGridBase_EditorSelectionBehavior;
                    xamlMember.Setter = set_217_SfGridBase_EditorSelectionBehavior;
                    break;
                }
                case "Syncfusion.UI.Xaml.Grids.SfGridBase.EditTrigger":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.Grids.SfGridBase");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "EditTrigger", "Syncfusion.UI.Xaml.Grids.EditTrigger");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_218_SfGridBase_EditTrigger;
                    xamlMember.Setter = set_218_SfGridBase_EditTrigger;
                    break;
                }
                case "Syncfusion.UI.Xaml.Grids.SfGridBase.CurrentCellBorderThickness":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.Grids.SfGridBase");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "CurrentCellBorderThickness", "Microsoft.UI.Xaml.Thickness");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_219_SfGridBase_CurrentCellBorderThickness;
                    xamlMember.Setter = set_219_SfGridBase_CurrentCellBorderThickness;
                    break;
                }
                case "Syncfusion.UI.Xaml.Grids.SfGridBase.CurrentCellBorderBrush":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.Grids.SfGridBase");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "CurrentCellBorderBrush", "Microsoft.UI.Xaml.Media.Brush");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_220_SfGridBase_CurrentCellBorderBrush;
                    xamlMember.Setter = set_220_SfGridBase_CurrentCellBorderBrush;
                    break;
                }
                case "Syncfusion.UI.Xaml.Grids.SfGridBase.FrozenColumnsCount":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.Grids.SfGridBase");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "FrozenColumnsCount", "Int32");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_221_SfGridBase_FrozenColumnsCount;
                    xamlMember.Setter = set_221_SfGridBase_FrozenColumnsCount;
                    break;
                }
                case "Syncfusion.UI.Xaml.Grids.SfGridBase.GridLinesVisibility":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.Grids.SfGridBase");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "GridLinesVisibility", "Syncfusion.UI.Xaml.Grids.GridLinesVisibility");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_222_SfGridBase_GridLinesVisibility;
                    xamlMember.Setter = set_222_SfGridBase_GridLinesVisibility;
                    break;
                }
                case "Syncfusion.UI.Xaml.Grids.SfGridBase.HeaderLinesVisibility":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.Grids.SfGridBase");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "HeaderLinesVisibility", "Syncfusion.UI.Xaml.Grids.GridLinesVisibility");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_223_SfGridBase_HeaderLinesVisibility;
                    xamlMember.Setter = set_223_SfGridBase_HeaderLinesVisibility;
                    break;
                }
                case "Syncfusion.UI.Xaml.Grids.SfGridBase.ShowRowHeader":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.Grids.SfGridBase");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "ShowRowHeader", "Boolean");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_224_SfGridBase_ShowRowHeader;
                    xamlMember.Setter = set_224_SfGridBase_ShowRowHeader;
                    break;
                }
                case "Syncfusion.UI.Xaml.Grids.SfGridBase.RowHeaderWidth":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.Grids.SfGridBase");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "RowHeaderWidth", "Double");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_225_SfGridBase_RowHeaderWidth;
                    xamlMember.Setter = set_225_SfGridBase_RowHeaderWidth;
                    break;
                }
                case "Syncfusion.UI.Xaml.Grids.SfGridBase.HeaderRowHeight":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.Grids.SfGridBase");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "HeaderRowHeight", "Double");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_226_SfGridBase_HeaderRowHeight;
                    xamlMember.Setter = set_226_SfGridBase_HeaderRowHeight;
                    break;
                }
                case "Syncfusion.UI.Xaml.Grids.SfGridBase.RowHeight":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.Grids.SfGridBase");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "RowHeight", "Double");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_227_SfGridBase_RowHeight;
                    xamlMember.Setter = set_227_SfGridBase_RowHeight;
                    break;
                }
                case "Syncfusion.UI.Xaml.Grids.SfGridBase.AllowDraggingColumns":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.Grids.SfGridBase");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "AllowDraggingColumns", "Boolean");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_228_SfGridBase_AllowDraggingColumns;
                    xamlMember.Setter = set_228_SfGridBase_AllowDraggingColumns;
                    break;
                }
                case "Syncfusion.UI.Xaml.Grids.SfGridBase.AllowResizingColumns":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.Grids.SfGridBase");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "AllowResizingColumns", "Boolean");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_229_SfGridBase_AllowResizingColumns;
                    xamlMember.Setter = set_229_SfGridBase_AllowResizingColumns;
                    break;
                }
                case "Syncfusion.UI.Xaml.Grids.SfGridBase.AllowResizingHiddenColumns":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.Grids.SfGridBase");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "AllowResizingHiddenColumns", "Boolean");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_230_SfGridBase_AllowResizingHiddenColumns;
                    xamlMember.Setter = set_230_SfGridBase_AllowResizingHiddenColumns;
                    break;
                }
                case "Syncfusion.UI.Xaml.Grids.SfGridBase.AutoGenerateColumnsForCustomType":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.Grids.SfGridBase");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "AutoGenerateColumnsForCustomType", "Boolean");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_231_SfGridBase_AutoGenerateColumnsForCustomType;
                    xamlMember.Setter = set_231_SfGridBase_AutoGenerateColumnsForCustomType;
                    break;
                }
                case "Syncfusion.UI.Xaml.Grids.SfGridBase.AutoGenerateColumnsModeForCustomType":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.Grids.SfGridBase");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "AutoGenerateColumnsModeForCustomType", "Syncfusion.UI.Xaml.Grids.AutoGenerateColumnsModeForCustomType");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_232_SfGridBase_AutoGenerateColumnsModeForCustomType;
                    xamlMember.Setter = set_232_SfGridBase_AutoGenerateColumnsModeForCustomType;
                    break;
                }
                case "Syncfusion.UI.Xaml.Grids.SfGridBase.CellTemplateSelector":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.Grids.SfGridBase");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "CellTemplateSelector", "Microsoft.UI.Xaml.Controls.DataTemplateSelector");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_233_SfGridBase_CellTemplateSelector;
                    xamlMember.Setter = set_233_SfGridBase_CellTemplateSelector;
                    break;
                }
                case "Syncfusion.UI.Xaml.Grids.SfGridBase.AutoGenerateColumnsMode":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.Grids.SfGridBase");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "AutoGenerateColumnsMode", "Syncfusion.UI.Xaml.Grids.AutoGenerateColumnsMode");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_234_SfGridBase_AutoGenerateColumnsMode;
                    xamlMember.Setter = set_234_SfGridBase_AutoGenerateColumnsMode;
                    break;
                }
                case "Syncfusion.UI.Xaml.Grids.SfGridBase.SortClickAction":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.Grids.SfGridBase");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "SortClickAction", "Syncfusion.UI.Xaml.Grids.SortClickAction");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_235_SfGridBase_SortClickAction;
                    xamlMember.Setter = set_235_SfGridBase_SortClickAction;
                    break;
                }
                case "Syncfusion.UI.Xaml.Grids.SfGridBase.AllowTriStateSorting":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.Grids.SfGridBase");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "AllowTriStateSorting", "Boolean");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_236_SfGridBase_AllowTriStateSorting;
                    xamlMember.Setter = set_236_SfGridBase_AllowTriStateSorting;
                    break;
                }
                case "Syncfusion.UI.Xaml.Grids.SfGridBase.HeaderContextFlyout":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.Grids.SfGridBase");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "HeaderContextFlyout", "Microsoft.UI.Xaml.Controls.MenuFlyout");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_237_SfGridBase_HeaderContextFlyout;
                    xamlMember.Setter = set_237_SfGridBase_HeaderContextFlyout;
                    break;
                }
                case "Syncfusion.UI.Xaml.Grids.SfGridBase.RecordContextFlyout":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.Grids.SfGridBase");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "RecordContextFlyout", "Microsoft.UI.Xaml.Controls.MenuFlyout");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_238_SfGridBase_RecordContextFlyout;
                    xamlMember.Setter = set_238_SfGridBase_RecordContextFlyout;
                    break;
                }
                case "Syncfusion.UI.Xaml.Grids.SfGridBase.ShowSortNumbers":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.Grids.SfGridBase");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "ShowSortNumbers", "Boolean");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_239_SfGridBase_ShowSortNumbers;
                    xamlMember.Setter = set_239_SfGridBase_ShowSortNumbers;
                    break;
                }
                case "Syncfusion.UI.Xaml.Grids.SfGridBase.DataValidationMode":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.Grids.SfGridBase");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "DataValidationMode", "Syncfusion.UI.Xaml.Grids.GridValidationMode");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_240_SfGridBase_DataValidationMode;
                    xamlMember.Setter = set_240_SfGridBase_DataValidationMode;
                    break;
                }
                case "Syncfusion.UI.Xaml.Grids.SfGridBase.SelectedIndex":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.Grids.SfGridBase");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "SelectedIndex", "Int32");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_241_SfGridBase_SelectedIndex;
                    xamlMember.Setter = set_241_SfGridBase_SelectedIndex;
                    break;
                }
                case "Syncfusion.UI.Xaml.Grids.SfGridBase.SelectedItem":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.Grids.SfGridBase");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "SelectedItem", "Object");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_242_SfGridBase_SelectedItem;
                    xamlMember.Setter = set_242_SfGridBase_SelectedItem;
                    break;
                }
                case "Syncfusion.UI.Xaml.Grids.SfGridBase.SelectedItems":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.Grids.SfGridBase");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "SelectedItems", "System.Collections.ObjectModel.ObservableCollection`1<Object>");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_243_SfGridBase_SelectedItems;
                    xamlMember.Setter = set_243_SfGridBase_SelectedItems;
                    break;
                }
                case "Syncfusion.UI.Xaml.Grids.SfGridBase.SortColumnDescriptions":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.Grids.SfGridBase");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "SortColumnDescriptions", "Syncfusion.UI.Xaml.Grids.SortColumnDescriptions");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_244_SfGridBase_SortColumnDescriptions;
                    xamlMember.Setter = set_244_SfGridBase_SortColumnDescriptions;
                    break;
                }
                case "Syncfusion.UI.Xaml.Grids.SortColumnDescription.ColumnName":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.Grids.SortColumnDescription");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "ColumnName", "String");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_245_SortColumnDescription_ColumnName;
                    xamlMember.Setter = set_245_SortColumnDescription_ColumnName;
                    break;
                }
                case "Syncfusion.UI.Xaml.Grids.SortColumnDescription.SortDirection":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.Grids.SortColumnDescription");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "SortDirection", "Syncfusion.UI.Xaml.Data.SortDirection");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_246_SortColumnDescription_SortDirection;
                    xamlMember.Setter = set_246_SortColumnDescription_SortDirection;
                    break;
                }
                case "Syncfusion.UI.Xaml.Grids.SfGridBase.PasteOption":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.Grids.SfGridBase");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "PasteOption", "Syncfusion.UI.Xaml.Grids.GridPasteOptions");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_247_SfGridBase_PasteOption;
                    xamlMember.Setter = set_247_SfGridBase_PasteOption;
                    break;
                }
                case "Syncfusion.UI.Xaml.Grids.SfGridBase.CopyOption":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.Grids.SfGridBase");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "CopyOption", "Syncfusion.UI.Xaml.Grids.GridCopyOptions");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_248_SfGridBase_CopyOption;
                    xamlMember.Setter = set_248_SfGridBase_CopyOption;
                    break;
                }
                case "Syncfusion.UI.Xaml.Grids.SfGridBase.ShowToolTip":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.Grids.SfGridBase");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "ShowToolTip", "Boolean");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_249_SfGridBase_ShowToolTip;
                    xamlMember.Setter = set_249_SfGridBase_ShowToolTip;
                    break;
                }
                case "Syncfusion.UI.Xaml.DataGrid.GridTextColumn.IsSpellCheckEnabled":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.DataGrid.GridTextColumn");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "IsSpellCheckEnabled", "Boolean");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_250_GridTextColumn_IsSpellCheckEnabled;
                    xamlMember.Setter = set_250_GridTextColumn_IsSpellCheckEnabled;
                    break;
                }
                case "Syncfusion.UI.Xaml.DataGrid.GridTextColumnBase.TextTrimming":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.DataGrid.GridTextColumnBase");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "TextTrimming", "Microsoft.UI.Xaml.TextTrimming");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_251_GridTextColumnBase_TextTrimming;
                    xamlMember.Setter = set_251_GridTextColumnBase_TextTrimming;
                    break;
                }
                case "Syncfusion.UI.Xaml.DataGrid.GridTextColumnBase.TextWrapping":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.DataGrid.GridTextColumnBase");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "TextWrapping", "Microsoft.UI.Xaml.TextWrapping");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_252_GridTextColumnBase_TextWrapping;
                    xamlMember.Setter = set_252_GridTextColumnBase_TextWrapping;
                    break;
                }
                case "Syncfusion.UI.Xaml.DataGrid.GridUnboundColumn.CaseSensitive":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.DataGrid.GridUnboundColumn");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "CaseSensitive", "Boolean");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_253_GridUnboundColumn_CaseSensitive;
                    xamlMember.Setter = set_253_GridUnboundColumn_CaseSensitive;
                    break;
                }
                case "Syncfusion.UI.Xaml.DataGrid.GridUnboundColumn.Format":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.DataGrid.GridUnboundColumn");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "Format", "String");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_254_GridUnboundColumn_Format;
                    xamlMember.Setter = set_254_GridUnboundColumn_Format;
                    break;
                }
                case "Syncfusion.UI.Xaml.DataGrid.GridUnboundColumn.Expression":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.DataGrid.GridUnboundColumn");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "Expression", "String");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_255_GridUnboundColumn_Expression;
                    xamlMember.Setter = set_255_GridUnboundColumn_Expression;
                    break;
                }
                case "Syncfusion.UI.Xaml.DataGrid.GridTemplateColumn.HorizontalAlignment":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.DataGrid.GridTemplateColumn");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "HorizontalAlignment", "Microsoft.UI.Xaml.HorizontalAlignment");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_256_GridTemplateColumn_HorizontalAlignment;
                    xamlMember.Setter = set_256_GridTemplateColumn_HorizontalAlignment;
                    break;
                }
                case "Syncfusion.UI.Xaml.DataGrid.GridTemplateColumn.EditTemplate":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.DataGrid.GridTemplateColumn");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "EditTemplate", "Microsoft.UI.Xaml.DataTemplate");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_257_GridTemplateColumn_EditTemplate;
                    xamlMember.Setter = set_257_GridTemplateColumn_EditTemplate;
                    break;
                }
                case "Syncfusion.UI.Xaml.DataGrid.GridTemplateColumn.EditTemplateSelector":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.DataGrid.GridTemplateColumn");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "EditTemplateSelector", "Microsoft.UI.Xaml.Controls.DataTemplateSelector");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_258_GridTemplateColumn_EditTemplateSelector;
                    xamlMember.Setter = set_258_GridTemplateColumn_EditTemplateSelector;
                    break;
                }
                case "BellaLin.Bridge.WinUI.Controls.OptimalContractsControl.Viewmodel":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("BellaLin.Bridge.WinUI.Controls.OptimalContractsControl");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "Viewmodel", "DDSViewModel");
                    xamlMember.Getter = get_259_OptimalContractsControl_Viewmodel;
                    xamlMember.Setter = set_259_OptimalContractsControl_Viewmodel;
                    break;
                }
                case "Microsoft.UI.Xaml.Controls.TreeViewNode.Children":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.TreeViewNode");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "Children", "System.Collections.Generic.IList`1<Microsoft.UI.Xaml.Controls.TreeViewNode>");
                    xamlMember.Getter = get_260_TreeViewNode_Children;
                    xamlMember.SetIsReadOnly();
                    break;
                }
                case "Microsoft.UI.Xaml.Controls.TreeViewNode.Content":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.TreeViewNode");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "Content", "Object");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_261_TreeViewNode_Content;
                    xamlMember.Setter = set_261_TreeViewNode_Content;
                    break;
                }
                case "Microsoft.UI.Xaml.Controls.TreeViewNode.Depth":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.TreeViewNode");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "Depth", "Int32");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_262_TreeViewNode_Depth;
                    xamlMember.SetIsReadOnly();
                    break;
                }
                case "Microsoft.UI.Xaml.Controls.TreeViewNode.HasChildren":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.TreeViewNode");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "HasChildren", "Boolean");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_263_TreeViewNode_HasChildren;
                    xamlMember.SetIsReadOnly();
                    break;
                }
                case "Microsoft.UI.Xaml.Controls.TreeViewNode.HasUnrealizedChildren":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.TreeViewNode");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "HasUnrealizedChildren", "Boolean");
                    xamlMember.Getter = get_264_TreeViewNode_HasUnrealizedChildren;
                    xamlMember.Setter = set_264_TreeViewNode_HasUnrealizedChildren;
                    break;
                }
                case "Microsoft.UI.Xaml.Controls.TreeViewNode.IsExpanded":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.TreeViewNode");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "IsExpanded", "Boolean");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_265_TreeViewNode_IsExpanded;
                    xamlMember.Setter = set_265_TreeViewNode_IsExpanded;
                    break;
                }
                case "Microsoft.UI.Xaml.Controls.TreeViewNode.Parent":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.TreeViewNode");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "Parent", "Microsoft.UI.Xaml.Controls.TreeViewNode");
                    xamlMember.Getter = get_266_TreeViewNode_Parent;
                    xamlMember.SetIsReadOnly();
                    break;
                }
                case "Syncfusion.UI.Xaml.Core.DoubleToObjectConverter.TrueValue":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.Core.DoubleToObjectConverter");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "TrueValue", "Object");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_267_DoubleToObjectConverter_TrueValue;
                    xamlMember.Setter = set_267_DoubleToObjectConverter_TrueValue;
                    break;
                }
                case "Syncfusion.UI.Xaml.Core.DoubleToObjectConverter.FalseValue":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.Core.DoubleToObjectConverter");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "FalseValue", "Object");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_268_DoubleToObjectConverter_FalseValue;
                    xamlMember.Setter = set_268_DoubleToObjectConverter_FalseValue;
                    break;
                }
                case "Syncfusion.UI.Xaml.Core.DoubleToObjectConverter.NullValue":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.Core.DoubleToObjectConverter");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "NullValue", "Object");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_269_DoubleToObjectConverter_NullValue;
                    xamlMember.Setter = set_269_DoubleToObjectConverter_NullValue;
                    break;
                }
                case "Syncfusion.UI.Xaml.Core.DoubleToObjectConverter.GreaterThan":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.Core.DoubleToObjectConverter");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "GreaterThan", "Double");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_270_DoubleToObjectConverter_GreaterThan;
                    xamlMember.Setter = set_270_DoubleToObjectConverter_GreaterThan;
                    break;
                }
                case "Syncfusion.UI.Xaml.Core.DoubleToObjectConverter.LessThan":
                {
                    _ = (global::Microsoft.UI.Xaml.Markup.XamlUserType)GetXamlTypeByName("Syncfusion.UI.Xaml.Core.DoubleToObjectConverter");
                    xamlMember = new global::Microsoft.UI.Xaml.Markup.XamlMember(this, "LessThan", "Double");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_271_DoubleToObjectConverter_LessThan;
                    xamlMember.Setter = set_271_DoubleToObjectConverter_LessThan;
                    break;
                }
            }
            return xamlMember;
        }
    }
}

#pragma warning restore 1591
