namespace BellaLin.Bridge.WinUI.BellaLin_Bridge_WinUI_XamlTypeInfo {
    using System;
    using Microsoft.UI.Xaml;
    using Microsoft.UI.Xaml.Controls;
    using Microsoft.UI.Xaml.Controls.Primitives;
    using Microsoft.UI.Xaml.Data;
    using Microsoft.UI.Xaml.Input;
    using Microsoft.UI.Xaml.Interop;
    using Microsoft.UI.Xaml.Media;
    using Microsoft.UI.Xaml.Media.Animation;
    using Microsoft.UI.Xaml.Shapes;
    using Microsoft.UI.Xaml.Markup;
    
    
    internal partial class XamlTypeInfoProvider {
        
        private Microsoft.UI.Xaml.Markup.IXamlType CreateXamlType(int typeIndex) {
            Microsoft.UI.Xaml.Markup.IXamlType xamlType = null;
            XamlSystemBaseType xamlSystemBaseType = null;
            string typeName = _typeNameTable[typeIndex];
            Type type = _typeTable[typeIndex];
            
            switch (typeIndex) {
            
            case 0:
                XamlUserType userType0;
                userType0 = new XamlUserType(this, typeName, type, GetXamlTypeByName("Syncfusion.UI.Xaml.Grids.SfGridBase"));
                userType0.Activator = Activate_0_SfDataGrid;
                userType0.StaticInitializer = StaticInitializer_0_SfDataGrid;
                userType0.AddMemberName("ItemsSource");
                userType0.AddMemberName("Columns");
                userType0.AddMemberName("RowGenerator");
                userType0.AddMemberName("ColumnResizingController");
                userType0.AddMemberName("ColumnSizer");
                userType0.AddMemberName("BindableView");
                userType0.AddMemberName("View");
                userType0.AddMemberName("ColumnDragDropController");
                userType0.AddMemberName("ShowBusyIndicator");
                userType0.AddMemberName("LostFocusBehavior");
                userType0.AddMemberName("CellRenderers");
                userType0.AddMemberName("UnboundRowCellRenderers");
                userType0.AddMemberName("FilterRowCellRenderers");
                userType0.AddMemberName("CoveredCells");
                userType0.AddMemberName("SelectionController");
                userType0.AddMemberName("NotificationSubscriptionMode");
                userType0.AddMemberName("SerializationController");
                userType0.AddMemberName("AutoScroller");
                userType0.AddMemberName("FrozenFooterRowsCount");
                userType0.AddMemberName("FrozenRowsCount");
                userType0.AddMemberName("SourceType");
                userType0.AddMemberName("UsePLINQ");
                userType0.AddMemberName("AddNewRowText");
                userType0.AddMemberName("SortComparers");
                userType0.AddMemberName("SelectionBackground");
                userType0.AddMemberName("SelectionForeground");
                userType0.AddMemberName("RowStyle");
                userType0.AddMemberName("UnboundRowStyle");
                userType0.AddMemberName("RowStyleSelector");
                userType0.AddMemberName("AlternationCount");
                userType0.AddMemberName("AlternatingRowStyle");
                userType0.AddMemberName("AlternatingRowStyleSelector");
                userType0.AddMemberName("CellStyle");
                userType0.AddMemberName("UnboundRowCellStyle");
                userType0.AddMemberName("CellStyleSelector");
                userType0.AddMemberName("HeaderStyle");
                userType0.AddMemberName("HeaderTemplate");
                userType0.AddMemberName("GroupColumnDescriptions");
                userType0.AddMemberName("GroupSummaryRows");
                userType0.AddMemberName("CaptionSummaryRow");
                userType0.AddMemberName("TableSummaryRows");
                userType0.AddMemberName("UnboundRows");
                userType0.AddMemberName("ColumnWidthMode");
                userType0.AddMemberName("AutoFitRange");
                userType0.AddMemberName("ShowColumnWhenGrouped");
                userType0.AddMemberName("AllowFrozenGroupHeaders");
                userType0.AddMemberName("CaptionSummaryRowStyle");
                userType0.AddMemberName("GroupSummaryRowStyle");
                userType0.AddMemberName("TableSummaryRowStyle");
                userType0.AddMemberName("CaptionSummaryRowStyleSelector");
                userType0.AddMemberName("GroupSummaryRowStyleSelector");
                userType0.AddMemberName("TableSummaryRowStyleSelector");
                userType0.AddMemberName("GroupSummaryCellStyleSelector");
                userType0.AddMemberName("CaptionSummaryCellStyleSelector");
                userType0.AddMemberName("TableSummaryCellStyleSelector");
                userType0.AddMemberName("IsDynamicItemsSource");
                userType0.AddMemberName("DataFetchSize");
                userType0.AddMemberName("GroupSummaryCellStyle");
                userType0.AddMemberName("CaptionSummaryCellStyle");
                userType0.AddMemberName("TableSummaryCellStyle");
                userType0.AddMemberName("ShowGroupDropArea");
                userType0.AddMemberName("ClipboardController");
                userType0.AddMemberName("GroupCaptionTextFormat");
                userType0.AddMemberName("IsGroupDropAreaExpanded");
                userType0.AddMemberName("AllowGrouping");
                userType0.AddMemberName("NewItemPlaceholderPosition");
                userType0.AddMemberName("NotifyEventsToParentDataGrid");
                userType0.AddMemberName("GroupDropAreaStyle");
                userType0.AddMemberName("GroupDropAreaText");
                userType0.AddMemberName("LiveDataUpdateMode");
                userType0.AddMemberName("SummaryCalculationMode");
                userType0.AddMemberName("SummaryCalculationUnit");
                userType0.AddMemberName("AutoExpandGroups");
                userType0.AddMemberName("AllowDeleting");
                userType0.AddMemberName("DetailsViewDataGridStyle");
                userType0.AddMemberName("AllowFiltering");
                userType0.AddMemberName("CanUseViewFilter");
                userType0.AddMemberName("FilterPopupStyle");
                userType0.AddMemberName("FilterPopupTemplate");
                userType0.AddMemberName("FilterRowPosition");
                userType0.AddMemberName("DetailsViewDefinition");
                userType0.AddMemberName("ShowDetailsViewIndentCell");
                userType0.AddMemberName("ReuseRowsOnItemsSourceChange");
                userType0.AddMemberName("CanMaintainScrollPosition");
                userType0.AddMemberName("GroupDropItemContextFlyout");
                userType0.AddMemberName("GroupDropAreaContextFlyout");
                userType0.AddMemberName("GroupSummaryContextFlyout");
                userType0.AddMemberName("TableSummaryContextFlyout");
                userType0.AddMemberName("GroupCaptionContextFlyout");
                userType0.AddMemberName("AllowRowHoverHighlighting");
                userType0.AddMemberName("AddNewRowPosition");
                userType0.AddMemberName("ExpanderColumnWidth");
                userType0.AddMemberName("IndentColumnWidth");
                userType0.AddMemberName("PrintSettings");
                userType0.AddMemberName("CurrentItem");
                userType0.AddMemberName("SelectionUnit");
                userType0.AddMemberName("CurrentCellInfo");
                userType0.AddMemberName("CurrentColumn");
                userType0.AddMemberName("EnableDataVirtualization");
                userType0.AddMemberName("AutoGenerateRelations");
                userType0.AddMemberName("SelectedDetailsViewGrid");
                userType0.AddMemberName("HideEmptyGridViewDefinition");
                userType0.AddMemberName("DetailsViewPadding");
                userType0.AddMemberName("NotifyListener");
                userType0.AddMemberName("IsListenerSuspended");
                xamlType = userType0;
                break;

            case 1:
                XamlUserType userType1;
                userType1 = new XamlUserType(this, typeName, type, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.Control"));
                userType1.Activator = Activate_1_SfGridBase;
                userType1.StaticInitializer = StaticInitializer_1_SfGridBase;
                userType1.AddMemberName("AutoGenerateColumns");
                userType1.AddMemberName("IsReadOnly");
                userType1.AddMemberName("StackedHeaderRows");
                userType1.AddMemberName("FrozenFooterColumnsCount");
                userType1.AddMemberName("AllowEditing");
                userType1.AddMemberName("AllowRowDragDrop");
                userType1.AddMemberName("AllowSorting");
                userType1.AddMemberName("AllowSelectionOnPointerPressed");
                userType1.AddMemberName("SelectionMode");
                userType1.AddMemberName("NavigationMode");
                userType1.AddMemberName("EditorSelectionBehavior");
                userType1.AddMemberName("EditTrigger");
                userType1.AddMemberName("CurrentCellBorderThickness");
                userType1.AddMemberName("CurrentCellBorderBrush");
                userType1.AddMemberName("FrozenColumnsCount");
                userType1.AddMemberName("GridLinesVisibility");
                userType1.AddMemberName("HeaderLinesVisibility");
                userType1.AddMemberName("ShowRowHeader");
                userType1.AddMemberName("RowHeaderWidth");
                userType1.AddMemberName("HeaderRowHeight");
                userType1.AddMemberName("RowHeight");
                userType1.AddMemberName("AllowDraggingColumns");
                userType1.AddMemberName("AllowResizingColumns");
                userType1.AddMemberName("AllowResizingHiddenColumns");
                userType1.AddMemberName("AutoGenerateColumnsForCustomType");
                userType1.AddMemberName("AutoGenerateColumnsModeForCustomType");
                userType1.AddMemberName("CellTemplateSelector");
                userType1.AddMemberName("AutoGenerateColumnsMode");
                userType1.AddMemberName("SortClickAction");
                userType1.AddMemberName("AllowTriStateSorting");
                userType1.AddMemberName("HeaderContextFlyout");
                userType1.AddMemberName("RecordContextFlyout");
                userType1.AddMemberName("ShowSortNumbers");
                userType1.AddMemberName("DataValidationMode");
                userType1.AddMemberName("SelectedIndex");
                userType1.AddMemberName("SelectedItem");
                userType1.AddMemberName("SelectedItems");
                userType1.AddMemberName("SortColumnDescriptions");
                userType1.AddMemberName("PasteOption");
                userType1.AddMemberName("CopyOption");
                userType1.AddMemberName("ShowToolTip");
                xamlType = userType1;
                break;

            case 2:
                xamlSystemBaseType = new XamlSystemBaseType(typeName, type);
                xamlType = xamlSystemBaseType;
                break;

            case 3:
                xamlSystemBaseType = new XamlSystemBaseType(typeName, type);
                xamlType = xamlSystemBaseType;
                break;

            case 4:
                xamlSystemBaseType = new XamlSystemBaseType(typeName, type);
                xamlType = xamlSystemBaseType;
                break;

            case 5:
                XamlUserType userType5;
                userType5 = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.Collections.ObjectModel.ObservableCollection`1<Syncfusion.UI.Xaml.DataGrid.GridColumn>"));
                userType5.StaticInitializer = StaticInitializer_5_Columns;
                userType5.CollectionAdd = VectorAdd_5_Columns;
                userType5.SetIsReturnTypeStub();
                xamlType = userType5;
                break;

            case 6:
                XamlUserType userType6;
                userType6 = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.Collections.ObjectModel.Collection`1<Syncfusion.UI.Xaml.DataGrid.GridColumn>"));
                userType6.Activator = Activate_6_ObservableCollection;
                userType6.StaticInitializer = StaticInitializer_6_ObservableCollection;
                userType6.CollectionAdd = VectorAdd_6_ObservableCollection;
                xamlType = userType6;
                break;

            case 7:
                XamlUserType userType7;
                userType7 = new XamlUserType(this, typeName, type, GetXamlTypeByName("Object"));
                userType7.Activator = Activate_7_Collection;
                userType7.StaticInitializer = StaticInitializer_7_Collection;
                userType7.CollectionAdd = VectorAdd_7_Collection;
                xamlType = userType7;
                break;

            case 8:
                XamlUserType userType8;
                userType8 = new XamlUserType(this, typeName, type, GetXamlTypeByName("Syncfusion.UI.Xaml.Grids.GridColumnBase"));
                userType8.StaticInitializer = StaticInitializer_8_GridColumn;
                userType8.AddMemberName("ColumnMemberType");
                userType8.AddMemberName("FilterRowCellStyle");
                userType8.AddMemberName("UseBindingValue");
                userType8.AddMemberName("ColumnWidthMode");
                userType8.AddMemberName("AllowDragging");
                userType8.AddMemberName("AllowGrouping");
                userType8.AddMemberName("AllowResizing");
                userType8.AddMemberName("AllowFiltering");
                userType8.AddMemberName("ImmediateUpdateColumnFilter");
                userType8.AddMemberName("FilterRowOptionsVisibility");
                userType8.AddMemberName("FilterRowCondition");
                userType8.AddMemberName("FilterPopupStyle");
                userType8.AddMemberName("FilterPopupTemplate");
                userType8.AddMemberName("AllowBlankFilters");
                userType8.AddMemberName("FilterRowText");
                userType8.AddMemberName("IsCaseSensitiveFilterRow");
                userType8.AddMemberName("GroupMode");
                userType8.AddMemberName("SortMode");
                userType8.AddMemberName("CellType");
                userType8.AddMemberName("FilteredFrom");
                userType8.AddMemberName("FilterPredicates");
                userType8.AddMemberName("FilterBehavior");
                userType8.AddMemberName("ColumnFilter");
                userType8.AddMemberName("FilterRowEditorType");
                xamlType = userType8;
                break;

            case 9:
                XamlUserType userType9;
                userType9 = new XamlUserType(this, typeName, type, GetXamlTypeByName("Syncfusion.UI.Xaml.Grids.ColumnBase`1<Syncfusion.UI.Xaml.Grids.SfGridBase>"));
                userType9.StaticInitializer = StaticInitializer_9_GridColumnBase;
                userType9.AddMemberName("IsAutoGenerated");
                userType9.AddMemberName("ActualWidth");
                userType9.AddMemberName("MappingName");
                userType9.AddMemberName("HeaderText");
                userType9.AddMemberName("AllowEditing");
                userType9.AddMemberName("IsReadOnly");
                userType9.AddMemberName("DataValidationMode");
                userType9.AddMemberName("UpdateTrigger");
                userType9.AddMemberName("Padding");
                userType9.AddMemberName("AllowFocus");
                userType9.AddMemberName("HeaderTemplate");
                userType9.AddMemberName("CellTemplate");
                userType9.AddMemberName("SetCellBoundValue");
                userType9.AddMemberName("CellTemplateSelector");
                userType9.AddMemberName("CellStyle");
                userType9.AddMemberName("CellStyleSelector");
                userType9.AddMemberName("HeaderStyle");
                userType9.AddMemberName("AllowSorting");
                userType9.AddMemberName("VerticalAlignment");
                userType9.AddMemberName("TextAlignment");
                userType9.AddMemberName("HorizontalHeaderContentAlignment");
                userType9.AddMemberName("Width");
                userType9.AddMemberName("IsHidden");
                userType9.AddMemberName("MaximumWidth");
                userType9.AddMemberName("MinimumWidth");
                userType9.AddMemberName("ValueBinding");
                userType9.AddMemberName("DisplayBinding");
                userType9.AddMemberName("ShowHeaderToolTip");
                userType9.AddMemberName("ToolTipTemplate");
                userType9.AddMemberName("HeaderToolTipTemplate");
                userType9.AddMemberName("ToolTipTemplateSelector");
                userType9.AddMemberName("ShowToolTip");
                userType9.AddMemberName("SetCellBoundToolTip");
                xamlType = userType9;
                break;

            case 10:
                XamlUserType userType10;
                userType10 = new XamlUserType(this, typeName, type, GetXamlTypeByName("Microsoft.UI.Xaml.DependencyObject"));
                userType10.Activator = Activate_10_ColumnBase;
                userType10.StaticInitializer = StaticInitializer_10_ColumnBase;
                xamlType = userType10;
                break;

            case 11:
                xamlSystemBaseType = new XamlSystemBaseType(typeName, type);
                xamlType = xamlSystemBaseType;
                break;

            case 12:
                XamlUserType userType12;
                userType12 = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.Reflection.MemberInfo"));
                userType12.StaticInitializer = StaticInitializer_12_Type;
                userType12.SetIsReturnTypeStub();
                xamlType = userType12;
                break;

            case 13:
                XamlUserType userType13;
                userType13 = new XamlUserType(this, typeName, type, GetXamlTypeByName("Object"));
                userType13.StaticInitializer = StaticInitializer_13_MemberInfo;
                xamlType = userType13;
                break;

            case 14:
                xamlSystemBaseType = new XamlSystemBaseType(typeName, type);
                xamlType = xamlSystemBaseType;
                break;

            case 15:
                XamlUserType userType15;
                userType15 = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.Enum"));
                userType15.StaticInitializer = StaticInitializer_15_ColumnWidthMode;
                userType15.AddEnumValue("None", Syncfusion.UI.Xaml.Grids.ColumnWidthMode.None);
                userType15.AddEnumValue("Auto", Syncfusion.UI.Xaml.Grids.ColumnWidthMode.Auto);
                userType15.AddEnumValue("AutoWithLastColumnFill", Syncfusion.UI.Xaml.Grids.ColumnWidthMode.AutoWithLastColumnFill);
                userType15.AddEnumValue("AutoLastColumnFill", Syncfusion.UI.Xaml.Grids.ColumnWidthMode.AutoLastColumnFill);
                userType15.AddEnumValue("SizeToCells", Syncfusion.UI.Xaml.Grids.ColumnWidthMode.SizeToCells);
                userType15.AddEnumValue("SizeToHeader", Syncfusion.UI.Xaml.Grids.ColumnWidthMode.SizeToHeader);
                userType15.AddEnumValue("Star", Syncfusion.UI.Xaml.Grids.ColumnWidthMode.Star);
                xamlType = userType15;
                break;

            case 16:
                XamlUserType userType16;
                userType16 = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.ValueType"));
                userType16.StaticInitializer = StaticInitializer_16_Enum;
                xamlType = userType16;
                break;

            case 17:
                XamlUserType userType17;
                userType17 = new XamlUserType(this, typeName, type, GetXamlTypeByName("Object"));
                userType17.StaticInitializer = StaticInitializer_17_ValueType;
                xamlType = userType17;
                break;

            case 18:
                xamlSystemBaseType = new XamlSystemBaseType(typeName, type);
                xamlType = xamlSystemBaseType;
                break;

            case 19:
                XamlUserType userType19;
                userType19 = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.Enum"));
                userType19.StaticInitializer = StaticInitializer_19_FilterRowCondition;
                userType19.AddEnumValue("LessThan", Syncfusion.UI.Xaml.DataGrid.FilterRowCondition.LessThan);
                userType19.AddEnumValue("LessThanOrEqual", Syncfusion.UI.Xaml.DataGrid.FilterRowCondition.LessThanOrEqual);
                userType19.AddEnumValue("GreaterThanOrEqual", Syncfusion.UI.Xaml.DataGrid.FilterRowCondition.GreaterThanOrEqual);
                userType19.AddEnumValue("GreaterThan", Syncfusion.UI.Xaml.DataGrid.FilterRowCondition.GreaterThan);
                userType19.AddEnumValue("Equals", Syncfusion.UI.Xaml.DataGrid.FilterRowCondition.Equals);
                userType19.AddEnumValue("NotEquals", Syncfusion.UI.Xaml.DataGrid.FilterRowCondition.NotEquals);
                userType19.AddEnumValue("BeginsWith", Syncfusion.UI.Xaml.DataGrid.FilterRowCondition.BeginsWith);
                userType19.AddEnumValue("NotBeginsWith", Syncfusion.UI.Xaml.DataGrid.FilterRowCondition.NotBeginsWith);
                userType19.AddEnumValue("EndsWith", Syncfusion.UI.Xaml.DataGrid.FilterRowCondition.EndsWith);
                userType19.AddEnumValue("NotEndsWith", Syncfusion.UI.Xaml.DataGrid.FilterRowCondition.NotEndsWith);
                userType19.AddEnumValue("Contains", Syncfusion.UI.Xaml.DataGrid.FilterRowCondition.Contains);
                userType19.AddEnumValue("NotContains", Syncfusion.UI.Xaml.DataGrid.FilterRowCondition.NotContains);
                userType19.AddEnumValue("Before", Syncfusion.UI.Xaml.DataGrid.FilterRowCondition.Before);
                userType19.AddEnumValue("BeforeOrEqual", Syncfusion.UI.Xaml.DataGrid.FilterRowCondition.BeforeOrEqual);
                userType19.AddEnumValue("After", Syncfusion.UI.Xaml.DataGrid.FilterRowCondition.After);
                userType19.AddEnumValue("AfterOrEqual", Syncfusion.UI.Xaml.DataGrid.FilterRowCondition.AfterOrEqual);
                userType19.AddEnumValue("Null", Syncfusion.UI.Xaml.DataGrid.FilterRowCondition.Null);
                userType19.AddEnumValue("NotNull", Syncfusion.UI.Xaml.DataGrid.FilterRowCondition.NotNull);
                userType19.AddEnumValue("Empty", Syncfusion.UI.Xaml.DataGrid.FilterRowCondition.Empty);
                userType19.AddEnumValue("NotEmpty", Syncfusion.UI.Xaml.DataGrid.FilterRowCondition.NotEmpty);
                xamlType = userType19;
                break;

            case 20:
                xamlSystemBaseType = new XamlSystemBaseType(typeName, type);
                xamlType = xamlSystemBaseType;
                break;

            case 21:
                XamlUserType userType21;
                userType21 = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.Enum"));
                userType21.StaticInitializer = StaticInitializer_21_DataReflectionMode;
                userType21.AddEnumValue("Default", Syncfusion.UI.Xaml.Data.DataReflectionMode.Default);
                userType21.AddEnumValue("Display", Syncfusion.UI.Xaml.Data.DataReflectionMode.Display);
                userType21.AddEnumValue("Value", Syncfusion.UI.Xaml.Data.DataReflectionMode.Value);
                xamlType = userType21;
                break;

            case 22:
                xamlSystemBaseType = new XamlSystemBaseType(typeName, type);
                xamlType = xamlSystemBaseType;
                break;

            case 23:
                XamlUserType userType23;
                userType23 = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.Enum"));
                userType23.StaticInitializer = StaticInitializer_23_FilteredFrom;
                userType23.AddEnumValue("CheckboxFilter", Syncfusion.UI.Xaml.Grids.FilteredFrom.CheckboxFilter);
                userType23.AddEnumValue("AdvancedFilter", Syncfusion.UI.Xaml.Grids.FilteredFrom.AdvancedFilter);
                userType23.AddEnumValue("FilterRow", Syncfusion.UI.Xaml.Grids.FilteredFrom.FilterRow);
                userType23.AddEnumValue("None", Syncfusion.UI.Xaml.Grids.FilteredFrom.None);
                xamlType = userType23;
                break;

            case 24:
                XamlUserType userType24;
                userType24 = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.Collections.ObjectModel.Collection`1<Syncfusion.UI.Xaml.Data.FilterPredicate>"));
                userType24.StaticInitializer = StaticInitializer_24_ObservableCollection;
                userType24.CollectionAdd = VectorAdd_24_ObservableCollection;
                userType24.SetIsReturnTypeStub();
                xamlType = userType24;
                break;

            case 25:
                XamlUserType userType25;
                userType25 = new XamlUserType(this, typeName, type, GetXamlTypeByName("Object"));
                userType25.Activator = Activate_25_Collection;
                userType25.StaticInitializer = StaticInitializer_25_Collection;
                userType25.CollectionAdd = VectorAdd_25_Collection;
                xamlType = userType25;
                break;

            case 26:
                XamlUserType userType26;
                userType26 = new XamlUserType(this, typeName, type, GetXamlTypeByName("Object"));
                userType26.Activator = Activate_26_FilterPredicate;
                userType26.StaticInitializer = StaticInitializer_26_FilterPredicate;
                userType26.AddMemberName("FilterType");
                userType26.AddMemberName("FilterValue");
                userType26.AddMemberName("PredicateType");
                userType26.AddMemberName("FilterBehavior");
                userType26.AddMemberName("IsCaseSensitive");
                userType26.AddMemberName("FilterMode");
                xamlType = userType26;
                break;

            case 27:
                XamlUserType userType27;
                userType27 = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.Enum"));
                userType27.StaticInitializer = StaticInitializer_27_FilterType;
                userType27.AddEnumValue("LessThan", Syncfusion.UI.Xaml.Data.FilterType.LessThan);
                userType27.AddEnumValue("LessThanOrEqual", Syncfusion.UI.Xaml.Data.FilterType.LessThanOrEqual);
                userType27.AddEnumValue("Equals", Syncfusion.UI.Xaml.Data.FilterType.Equals);
                userType27.AddEnumValue("NotEquals", Syncfusion.UI.Xaml.Data.FilterType.NotEquals);
                userType27.AddEnumValue("GreaterThanOrEqual", Syncfusion.UI.Xaml.Data.FilterType.GreaterThanOrEqual);
                userType27.AddEnumValue("GreaterThan", Syncfusion.UI.Xaml.Data.FilterType.GreaterThan);
                userType27.AddEnumValue("StartsWith", Syncfusion.UI.Xaml.Data.FilterType.StartsWith);
                userType27.AddEnumValue("NotStartsWith", Syncfusion.UI.Xaml.Data.FilterType.NotStartsWith);
                userType27.AddEnumValue("EndsWith", Syncfusion.UI.Xaml.Data.FilterType.EndsWith);
                userType27.AddEnumValue("NotEndsWith", Syncfusion.UI.Xaml.Data.FilterType.NotEndsWith);
                userType27.AddEnumValue("Contains", Syncfusion.UI.Xaml.Data.FilterType.Contains);
                userType27.AddEnumValue("NotContains", Syncfusion.UI.Xaml.Data.FilterType.NotContains);
                xamlType = userType27;
                break;

            case 28:
                XamlUserType userType28;
                userType28 = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.Enum"));
                userType28.StaticInitializer = StaticInitializer_28_PredicateType;
                userType28.AddEnumValue("And", Syncfusion.UI.Xaml.Data.PredicateType.And);
                userType28.AddEnumValue("Or", Syncfusion.UI.Xaml.Data.PredicateType.Or);
                userType28.AddEnumValue("AndAlso", Syncfusion.UI.Xaml.Data.PredicateType.AndAlso);
                userType28.AddEnumValue("OrElse", Syncfusion.UI.Xaml.Data.PredicateType.OrElse);
                xamlType = userType28;
                break;

            case 29:
                XamlUserType userType29;
                userType29 = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.Enum"));
                userType29.StaticInitializer = StaticInitializer_29_FilterBehavior;
                userType29.AddEnumValue("StronglyTyped", Syncfusion.UI.Xaml.Data.FilterBehavior.StronglyTyped);
                userType29.AddEnumValue("StringTyped", Syncfusion.UI.Xaml.Data.FilterBehavior.StringTyped);
                xamlType = userType29;
                break;

            case 30:
                XamlUserType userType30;
                userType30 = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.Enum"));
                userType30.StaticInitializer = StaticInitializer_30_ColumnFilter;
                userType30.AddEnumValue("Value", Syncfusion.UI.Xaml.Data.ColumnFilter.Value);
                userType30.AddEnumValue("DisplayText", Syncfusion.UI.Xaml.Data.ColumnFilter.DisplayText);
                xamlType = userType30;
                break;

            case 31:
                xamlSystemBaseType = new XamlSystemBaseType(typeName, type);
                xamlType = xamlSystemBaseType;
                break;

            case 32:
                XamlUserType userType32;
                userType32 = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.Enum"));
                userType32.StaticInitializer = StaticInitializer_32_GridValidationMode;
                userType32.AddEnumValue("InView", Syncfusion.UI.Xaml.Grids.GridValidationMode.InView);
                userType32.AddEnumValue("None", Syncfusion.UI.Xaml.Grids.GridValidationMode.None);
                xamlType = userType32;
                break;

            case 33:
                xamlSystemBaseType = new XamlSystemBaseType(typeName, type);
                xamlType = xamlSystemBaseType;
                break;

            case 34:
                XamlUserType userType34;
                userType34 = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.ValueType"));
                userType34.StaticInitializer = StaticInitializer_34_Thickness;
                userType34.SetIsReturnTypeStub();
                xamlType = userType34;
                break;

            case 35:
                xamlSystemBaseType = new XamlSystemBaseType(typeName, type);
                xamlType = xamlSystemBaseType;
                break;

            case 36:
                xamlSystemBaseType = new XamlSystemBaseType(typeName, type);
                xamlType = xamlSystemBaseType;
                break;

            case 37:
                xamlSystemBaseType = new XamlSystemBaseType(typeName, type);
                xamlType = xamlSystemBaseType;
                break;

            case 38:
                xamlSystemBaseType = new XamlSystemBaseType(typeName, type);
                xamlType = xamlSystemBaseType;
                break;

            case 39:
                xamlSystemBaseType = new XamlSystemBaseType(typeName, type);
                xamlType = xamlSystemBaseType;
                break;

            case 40:
                xamlSystemBaseType = new XamlSystemBaseType(typeName, type);
                xamlType = xamlSystemBaseType;
                break;

            case 41:
                XamlUserType userType41;
                userType41 = new XamlUserType(this, typeName, type, GetXamlTypeByName("Object"));
                userType41.StaticInitializer = StaticInitializer_41_RowGenerator;
                userType41.SetIsReturnTypeStub();
                xamlType = userType41;
                break;

            case 42:
                XamlUserType userType42;
                userType42 = new XamlUserType(this, typeName, type, GetXamlTypeByName("Object"));
                userType42.StaticInitializer = StaticInitializer_42_GridColumnResizingController;
                userType42.SetIsReturnTypeStub();
                xamlType = userType42;
                break;

            case 43:
                XamlUserType userType43;
                userType43 = new XamlUserType(this, typeName, type, GetXamlTypeByName("Syncfusion.UI.Xaml.Grids.DataGridRowColumnSizer`1<Syncfusion.UI.Xaml.DataGrid.SfDataGrid>"));
                userType43.StaticInitializer = StaticInitializer_43_DataGridColumnSizer;
                userType43.SetIsReturnTypeStub();
                xamlType = userType43;
                break;

            case 44:
                XamlUserType userType44;
                userType44 = new XamlUserType(this, typeName, type, GetXamlTypeByName("Object"));
                userType44.Activator = Activate_44_DataGridRowColumnSizer;
                userType44.StaticInitializer = StaticInitializer_44_DataGridRowColumnSizer;
                xamlType = userType44;
                break;

            case 45:
                XamlUserType userType45;
                userType45 = new XamlUserType(this, typeName, type, null);
                userType45.StaticInitializer = StaticInitializer_45_ICollectionViewAdv;
                userType45.CollectionAdd = VectorAdd_45_ICollectionViewAdv;
                userType45.SetIsReturnTypeStub();
                xamlType = userType45;
                break;

            case 46:
                XamlUserType userType46;
                userType46 = new XamlUserType(this, typeName, type, GetXamlTypeByName("Object"));
                userType46.StaticInitializer = StaticInitializer_46_DataGridColumnDragDropController;
                userType46.SetIsReturnTypeStub();
                xamlType = userType46;
                break;

            case 47:
                XamlUserType userType47;
                userType47 = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.Enum"));
                userType47.StaticInitializer = StaticInitializer_47_LostFocusBehavior;
                userType47.AddEnumValue("EndEditCurrentCell", Syncfusion.UI.Xaml.Grids.LostFocusBehavior.EndEditCurrentCell);
                userType47.AddEnumValue("Default", Syncfusion.UI.Xaml.Grids.LostFocusBehavior.Default);
                xamlType = userType47;
                break;

            case 48:
                XamlUserType userType48;
                userType48 = new XamlUserType(this, typeName, type, GetXamlTypeByName("Syncfusion.UI.Xaml.Grids.Collections.Disposable"));
                userType48.StaticInitializer = StaticInitializer_48_GridCellRendererCollection;
                userType48.SetIsReturnTypeStub();
                xamlType = userType48;
                break;

            case 49:
                XamlUserType userType49;
                userType49 = new XamlUserType(this, typeName, type, GetXamlTypeByName("Syncfusion.UI.Xaml.Grids.Collections.NonFinalizeDisposable"));
                userType49.Activator = Activate_49_Disposable;
                userType49.StaticInitializer = StaticInitializer_49_Disposable;
                xamlType = userType49;
                break;

            case 50:
                XamlUserType userType50;
                userType50 = new XamlUserType(this, typeName, type, GetXamlTypeByName("Object"));
                userType50.Activator = Activate_50_NonFinalizeDisposable;
                userType50.StaticInitializer = StaticInitializer_50_NonFinalizeDisposable;
                xamlType = userType50;
                break;

            case 51:
                XamlUserType userType51;
                userType51 = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.Collections.Generic.List`1<Syncfusion.UI.Xaml.Grids.CoveredCellInfo>"));
                userType51.StaticInitializer = StaticInitializer_51_CoveredCellInfoCollection;
                userType51.CollectionAdd = VectorAdd_51_CoveredCellInfoCollection;
                userType51.SetIsReturnTypeStub();
                xamlType = userType51;
                break;

            case 52:
                XamlUserType userType52;
                userType52 = new XamlUserType(this, typeName, type, GetXamlTypeByName("Object"));
                userType52.Activator = Activate_52_List;
                userType52.StaticInitializer = StaticInitializer_52_List;
                userType52.CollectionAdd = VectorAdd_52_List;
                xamlType = userType52;
                break;

            case 53:
                XamlUserType userType53;
                userType53 = new XamlUserType(this, typeName, type, GetXamlTypeByName("Object"));
                userType53.StaticInitializer = StaticInitializer_53_CoveredCellInfo;
                userType53.AddMemberName("MappedRowColumnIndex");
                userType53.AddMemberName("Row");
                userType53.AddMemberName("Left");
                userType53.AddMemberName("Right");
                userType53.AddMemberName("Top");
                userType53.AddMemberName("Bottom");
                userType53.AddMemberName("Width");
                userType53.AddMemberName("Height");
                userType53.AddMemberName("Name");
                userType53.AddMemberName("RowSpan");
                xamlType = userType53;
                break;

            case 54:
                XamlUserType userType54;
                userType54 = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.ValueType"));
                userType54.StaticInitializer = StaticInitializer_54_RowColumnIndex;
                userType54.SetIsReturnTypeStub();
                xamlType = userType54;
                break;

            case 55:
                xamlSystemBaseType = new XamlSystemBaseType(typeName, type);
                xamlType = xamlSystemBaseType;
                break;

            case 56:
                XamlUserType userType56;
                userType56 = new XamlUserType(this, typeName, type, null);
                userType56.StaticInitializer = StaticInitializer_56_IGridSelectionController;
                userType56.SetIsReturnTypeStub();
                xamlType = userType56;
                break;

            case 57:
                XamlUserType userType57;
                userType57 = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.Enum"));
                userType57.StaticInitializer = StaticInitializer_57_NotificationSubscriptionMode;
                userType57.AddEnumValue("None", Syncfusion.UI.Xaml.Data.NotificationSubscriptionMode.None);
                userType57.AddEnumValue("CollectionChange", Syncfusion.UI.Xaml.Data.NotificationSubscriptionMode.CollectionChange);
                userType57.AddEnumValue("PropertyChange", Syncfusion.UI.Xaml.Data.NotificationSubscriptionMode.PropertyChange);
                xamlType = userType57;
                break;

            case 58:
                XamlUserType userType58;
                userType58 = new XamlUserType(this, typeName, type, GetXamlTypeByName("Object"));
                userType58.StaticInitializer = StaticInitializer_58_SerializationController;
                userType58.SetIsReturnTypeStub();
                xamlType = userType58;
                break;

            case 59:
                XamlUserType userType59;
                userType59 = new XamlUserType(this, typeName, type, GetXamlTypeByName("Object"));
                userType59.StaticInitializer = StaticInitializer_59_AutoScroller;
                userType59.SetIsReturnTypeStub();
                xamlType = userType59;
                break;

            case 60:
                XamlUserType userType60;
                userType60 = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.Collections.ObjectModel.ObservableCollection`1<Syncfusion.UI.Xaml.Data.SortComparer>"));
                userType60.StaticInitializer = StaticInitializer_60_SortComparers;
                userType60.CollectionAdd = VectorAdd_60_SortComparers;
                userType60.SetIsReturnTypeStub();
                xamlType = userType60;
                break;

            case 61:
                XamlUserType userType61;
                userType61 = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.Collections.ObjectModel.Collection`1<Syncfusion.UI.Xaml.Data.SortComparer>"));
                userType61.Activator = Activate_61_ObservableCollection;
                userType61.StaticInitializer = StaticInitializer_61_ObservableCollection;
                userType61.CollectionAdd = VectorAdd_61_ObservableCollection;
                xamlType = userType61;
                break;

            case 62:
                XamlUserType userType62;
                userType62 = new XamlUserType(this, typeName, type, GetXamlTypeByName("Object"));
                userType62.Activator = Activate_62_Collection;
                userType62.StaticInitializer = StaticInitializer_62_Collection;
                userType62.CollectionAdd = VectorAdd_62_Collection;
                xamlType = userType62;
                break;

            case 63:
                XamlUserType userType63;
                userType63 = new XamlUserType(this, typeName, type, GetXamlTypeByName("Object"));
                userType63.Activator = Activate_63_SortComparer;
                userType63.StaticInitializer = StaticInitializer_63_SortComparer;
                userType63.AddMemberName("PropertyName");
                userType63.AddMemberName("Comparer");
                xamlType = userType63;
                break;

            case 64:
                XamlUserType userType64;
                userType64 = new XamlUserType(this, typeName, type, null);
                userType64.StaticInitializer = StaticInitializer_64_IComparer;
                userType64.SetIsReturnTypeStub();
                xamlType = userType64;
                break;

            case 65:
                xamlSystemBaseType = new XamlSystemBaseType(typeName, type);
                xamlType = xamlSystemBaseType;
                break;

            case 66:
                XamlUserType userType66;
                userType66 = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.Collections.ObjectModel.ObservableCollection`1<Syncfusion.UI.Xaml.DataGrid.GroupColumnDescription>"));
                userType66.StaticInitializer = StaticInitializer_66_GroupColumnDescriptions;
                userType66.CollectionAdd = VectorAdd_66_GroupColumnDescriptions;
                userType66.SetIsReturnTypeStub();
                xamlType = userType66;
                break;

            case 67:
                XamlUserType userType67;
                userType67 = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.Collections.ObjectModel.Collection`1<Syncfusion.UI.Xaml.DataGrid.GroupColumnDescription>"));
                userType67.Activator = Activate_67_ObservableCollection;
                userType67.StaticInitializer = StaticInitializer_67_ObservableCollection;
                userType67.CollectionAdd = VectorAdd_67_ObservableCollection;
                xamlType = userType67;
                break;

            case 68:
                XamlUserType userType68;
                userType68 = new XamlUserType(this, typeName, type, GetXamlTypeByName("Object"));
                userType68.Activator = Activate_68_Collection;
                userType68.StaticInitializer = StaticInitializer_68_Collection;
                userType68.CollectionAdd = VectorAdd_68_Collection;
                xamlType = userType68;
                break;

            case 69:
                XamlUserType userType69;
                userType69 = new XamlUserType(this, typeName, type, GetXamlTypeByName("Microsoft.UI.Xaml.DependencyObject"));
                userType69.Activator = Activate_69_GroupColumnDescription;
                userType69.StaticInitializer = StaticInitializer_69_GroupColumnDescription;
                userType69.AddMemberName("ColumnName");
                userType69.AddMemberName("KeySelector");
                userType69.AddMemberName("Comparer");
                userType69.AddMemberName("SortGroupRecords");
                xamlType = userType69;
                break;

            case 70:
                XamlUserType userType70;
                userType70 = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.MulticastDelegate"));
                userType70.StaticInitializer = StaticInitializer_70_Func;
                userType70.SetIsReturnTypeStub();
                xamlType = userType70;
                break;

            case 71:
                XamlUserType userType71;
                userType71 = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.Delegate"));
                userType71.StaticInitializer = StaticInitializer_71_MulticastDelegate;
                xamlType = userType71;
                break;

            case 72:
                XamlUserType userType72;
                userType72 = new XamlUserType(this, typeName, type, GetXamlTypeByName("Object"));
                userType72.StaticInitializer = StaticInitializer_72_Delegate;
                xamlType = userType72;
                break;

            case 73:
                XamlUserType userType73;
                userType73 = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.Collections.ObjectModel.Collection`1<Syncfusion.UI.Xaml.DataGrid.GridSummaryRow>"));
                userType73.StaticInitializer = StaticInitializer_73_ObservableCollection;
                userType73.CollectionAdd = VectorAdd_73_ObservableCollection;
                userType73.SetIsReturnTypeStub();
                xamlType = userType73;
                break;

            case 74:
                XamlUserType userType74;
                userType74 = new XamlUserType(this, typeName, type, GetXamlTypeByName("Object"));
                userType74.Activator = Activate_74_Collection;
                userType74.StaticInitializer = StaticInitializer_74_Collection;
                userType74.CollectionAdd = VectorAdd_74_Collection;
                xamlType = userType74;
                break;

            case 75:
                XamlUserType userType75;
                userType75 = new XamlUserType(this, typeName, type, GetXamlTypeByName("Microsoft.UI.Xaml.DependencyObject"));
                userType75.Activator = Activate_75_GridSummaryRow;
                userType75.StaticInitializer = StaticInitializer_75_GridSummaryRow;
                userType75.AddMemberName("Name");
                userType75.AddMemberName("ShowSummaryInRow");
                userType75.AddMemberName("CalculationUnit");
                userType75.AddMemberName("SummaryColumns");
                userType75.AddMemberName("Title");
                userType75.AddMemberName("TitleTemplate");
                userType75.AddMemberName("TitleTemplateSelector");
                userType75.AddMemberName("TitleColumnCount");
                xamlType = userType75;
                break;

            case 76:
                XamlUserType userType76;
                userType76 = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.Enum"));
                userType76.StaticInitializer = StaticInitializer_76_SummaryCalculationUnit;
                userType76.AddEnumValue("AllRows", Syncfusion.UI.Xaml.Data.SummaryCalculationUnit.AllRows);
                userType76.AddEnumValue("SelectedRows", Syncfusion.UI.Xaml.Data.SummaryCalculationUnit.SelectedRows);
                userType76.AddEnumValue("Mixed", Syncfusion.UI.Xaml.Data.SummaryCalculationUnit.Mixed);
                xamlType = userType76;
                break;

            case 77:
                XamlUserType userType77;
                userType77 = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.Collections.ObjectModel.Collection`1<Syncfusion.UI.Xaml.Data.ISummaryColumn>"));
                userType77.StaticInitializer = StaticInitializer_77_ObservableCollection;
                userType77.CollectionAdd = VectorAdd_77_ObservableCollection;
                userType77.SetIsReturnTypeStub();
                xamlType = userType77;
                break;

            case 78:
                XamlUserType userType78;
                userType78 = new XamlUserType(this, typeName, type, GetXamlTypeByName("Object"));
                userType78.Activator = Activate_78_Collection;
                userType78.StaticInitializer = StaticInitializer_78_Collection;
                userType78.CollectionAdd = VectorAdd_78_Collection;
                xamlType = userType78;
                break;

            case 79:
                XamlUserType userType79;
                userType79 = new XamlUserType(this, typeName, type, null);
                userType79.StaticInitializer = StaticInitializer_79_ISummaryColumn;
                userType79.AddMemberName("CustomAggregate");
                userType79.AddMemberName("Format");
                userType79.AddMemberName("MappingName");
                userType79.AddMemberName("Name");
                userType79.AddMemberName("SummaryType");
                xamlType = userType79;
                break;

            case 80:
                XamlUserType userType80;
                userType80 = new XamlUserType(this, typeName, type, null);
                userType80.StaticInitializer = StaticInitializer_80_ISummaryAggregate;
                userType80.SetIsReturnTypeStub();
                xamlType = userType80;
                break;

            case 81:
                XamlUserType userType81;
                userType81 = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.Enum"));
                userType81.StaticInitializer = StaticInitializer_81_SummaryType;
                userType81.AddEnumValue("CountAggregate", Syncfusion.UI.Xaml.Data.SummaryType.CountAggregate);
                userType81.AddEnumValue("DoubleAggregate", Syncfusion.UI.Xaml.Data.SummaryType.DoubleAggregate);
                userType81.AddEnumValue("Int32Aggregate", Syncfusion.UI.Xaml.Data.SummaryType.Int32Aggregate);
                userType81.AddEnumValue("Custom", Syncfusion.UI.Xaml.Data.SummaryType.Custom);
                xamlType = userType81;
                break;

            case 82:
                XamlUserType userType82;
                userType82 = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.Collections.ObjectModel.ObservableCollection`1<Syncfusion.UI.Xaml.DataGrid.GridUnboundRow>"));
                userType82.StaticInitializer = StaticInitializer_82_UnboundRows;
                userType82.CollectionAdd = VectorAdd_82_UnboundRows;
                userType82.SetIsReturnTypeStub();
                xamlType = userType82;
                break;

            case 83:
                XamlUserType userType83;
                userType83 = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.Collections.ObjectModel.Collection`1<Syncfusion.UI.Xaml.DataGrid.GridUnboundRow>"));
                userType83.Activator = Activate_83_ObservableCollection;
                userType83.StaticInitializer = StaticInitializer_83_ObservableCollection;
                userType83.CollectionAdd = VectorAdd_83_ObservableCollection;
                xamlType = userType83;
                break;

            case 84:
                XamlUserType userType84;
                userType84 = new XamlUserType(this, typeName, type, GetXamlTypeByName("Object"));
                userType84.Activator = Activate_84_Collection;
                userType84.StaticInitializer = StaticInitializer_84_Collection;
                userType84.CollectionAdd = VectorAdd_84_Collection;
                xamlType = userType84;
                break;

            case 85:
                XamlUserType userType85;
                userType85 = new XamlUserType(this, typeName, type, GetXamlTypeByName("Microsoft.UI.Xaml.DependencyObject"));
                userType85.Activator = Activate_85_GridUnboundRow;
                userType85.StaticInitializer = StaticInitializer_85_GridUnboundRow;
                userType85.AddMemberName("RowIndex");
                userType85.AddMemberName("UnboundRowIndex");
                userType85.AddMemberName("ShowBelowSummary");
                userType85.AddMemberName("Position");
                xamlType = userType85;
                break;

            case 86:
                XamlUserType userType86;
                userType86 = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.Enum"));
                userType86.StaticInitializer = StaticInitializer_86_UnboundRowsPosition;
                userType86.AddEnumValue("None", Syncfusion.UI.Xaml.Grids.UnboundRowsPosition.None);
                userType86.AddEnumValue("Top", Syncfusion.UI.Xaml.Grids.UnboundRowsPosition.Top);
                userType86.AddEnumValue("Bottom", Syncfusion.UI.Xaml.Grids.UnboundRowsPosition.Bottom);
                xamlType = userType86;
                break;

            case 87:
                XamlUserType userType87;
                userType87 = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.Enum"));
                userType87.StaticInitializer = StaticInitializer_87_AutoFitRange;
                userType87.AddEnumValue("AllRows", Syncfusion.UI.Xaml.Grids.AutoFitRange.AllRows);
                userType87.AddEnumValue("VisibleRows", Syncfusion.UI.Xaml.Grids.AutoFitRange.VisibleRows);
                xamlType = userType87;
                break;

            case 88:
                XamlUserType userType88;
                userType88 = new XamlUserType(this, typeName, type, null);
                userType88.StaticInitializer = StaticInitializer_88_IDataGridClipboardController;
                userType88.SetIsReturnTypeStub();
                xamlType = userType88;
                break;

            case 89:
                XamlUserType userType89;
                userType89 = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.Enum"));
                userType89.StaticInitializer = StaticInitializer_89_NewItemPlaceholderPosition;
                userType89.AddEnumValue("None", Syncfusion.UI.Xaml.Data.NewItemPlaceholderPosition.None);
                userType89.AddEnumValue("AtBeginning", Syncfusion.UI.Xaml.Data.NewItemPlaceholderPosition.AtBeginning);
                userType89.AddEnumValue("AtEnd", Syncfusion.UI.Xaml.Data.NewItemPlaceholderPosition.AtEnd);
                xamlType = userType89;
                break;

            case 90:
                XamlUserType userType90;
                userType90 = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.Enum"));
                userType90.StaticInitializer = StaticInitializer_90_LiveDataUpdateMode;
                userType90.AddEnumValue("Default", Syncfusion.UI.Xaml.Data.LiveDataUpdateMode.Default);
                userType90.AddEnumValue("AllowSummaryUpdate", Syncfusion.UI.Xaml.Data.LiveDataUpdateMode.AllowSummaryUpdate);
                userType90.AddEnumValue("AllowDataShaping", Syncfusion.UI.Xaml.Data.LiveDataUpdateMode.AllowDataShaping);
                userType90.AddEnumValue("AllowChildViewUpdate", Syncfusion.UI.Xaml.Data.LiveDataUpdateMode.AllowChildViewUpdate);
                xamlType = userType90;
                break;

            case 91:
                XamlUserType userType91;
                userType91 = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.Enum"));
                userType91.StaticInitializer = StaticInitializer_91_SummaryCalculationModes;
                userType91.AddEnumValue("Default", Syncfusion.UI.Xaml.Data.SummaryCalculationModes.Default);
                userType91.AddEnumValue("OnDemandCaptionSummary", Syncfusion.UI.Xaml.Data.SummaryCalculationModes.OnDemandCaptionSummary);
                userType91.AddEnumValue("OnDemandGroupSummary", Syncfusion.UI.Xaml.Data.SummaryCalculationModes.OnDemandGroupSummary);
                xamlType = userType91;
                break;

            case 92:
                XamlUserType userType92;
                userType92 = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.Enum"));
                userType92.StaticInitializer = StaticInitializer_92_FilterRowPosition;
                userType92.AddEnumValue("None", Syncfusion.UI.Xaml.DataGrid.FilterRowPosition.None);
                userType92.AddEnumValue("Top", Syncfusion.UI.Xaml.DataGrid.FilterRowPosition.Top);
                userType92.AddEnumValue("FixedTop", Syncfusion.UI.Xaml.DataGrid.FilterRowPosition.FixedTop);
                userType92.AddEnumValue("Bottom", Syncfusion.UI.Xaml.DataGrid.FilterRowPosition.Bottom);
                xamlType = userType92;
                break;

            case 93:
                XamlUserType userType93;
                userType93 = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.Collections.ObjectModel.ObservableCollection`1<Syncfusion.UI.Xaml.DataGrid.ViewDefinition>"));
                userType93.StaticInitializer = StaticInitializer_93_DetailsViewDefinition;
                userType93.CollectionAdd = VectorAdd_93_DetailsViewDefinition;
                userType93.SetIsReturnTypeStub();
                xamlType = userType93;
                break;

            case 94:
                XamlUserType userType94;
                userType94 = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.Collections.ObjectModel.Collection`1<Syncfusion.UI.Xaml.DataGrid.ViewDefinition>"));
                userType94.Activator = Activate_94_ObservableCollection;
                userType94.StaticInitializer = StaticInitializer_94_ObservableCollection;
                userType94.CollectionAdd = VectorAdd_94_ObservableCollection;
                xamlType = userType94;
                break;

            case 95:
                XamlUserType userType95;
                userType95 = new XamlUserType(this, typeName, type, GetXamlTypeByName("Object"));
                userType95.Activator = Activate_95_Collection;
                userType95.StaticInitializer = StaticInitializer_95_Collection;
                userType95.CollectionAdd = VectorAdd_95_Collection;
                xamlType = userType95;
                break;

            case 96:
                XamlUserType userType96;
                userType96 = new XamlUserType(this, typeName, type, GetXamlTypeByName("Microsoft.UI.Xaml.DependencyObject"));
                userType96.StaticInitializer = StaticInitializer_96_ViewDefinition;
                userType96.AddMemberName("RelationalColumn");
                xamlType = userType96;
                break;

            case 97:
                xamlSystemBaseType = new XamlSystemBaseType(typeName, type);
                xamlType = xamlSystemBaseType;
                break;

            case 98:
                XamlUserType userType98;
                userType98 = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.Enum"));
                userType98.StaticInitializer = StaticInitializer_98_AddNewRowPosition;
                userType98.AddEnumValue("None", Syncfusion.UI.Xaml.DataGrid.AddNewRowPosition.None);
                userType98.AddEnumValue("Top", Syncfusion.UI.Xaml.DataGrid.AddNewRowPosition.Top);
                userType98.AddEnumValue("FixedTop", Syncfusion.UI.Xaml.DataGrid.AddNewRowPosition.FixedTop);
                userType98.AddEnumValue("Bottom", Syncfusion.UI.Xaml.DataGrid.AddNewRowPosition.Bottom);
                xamlType = userType98;
                break;

            case 99:
                XamlUserType userType99;
                userType99 = new XamlUserType(this, typeName, type, GetXamlTypeByName("Syncfusion.UI.Xaml.Core.NotificationObject"));
                userType99.StaticInitializer = StaticInitializer_99_DataGridPrintSettings;
                userType99.SetIsReturnTypeStub();
                xamlType = userType99;
                break;

            case 100:
                XamlUserType userType100;
                userType100 = new XamlUserType(this, typeName, type, GetXamlTypeByName("Object"));
                userType100.StaticInitializer = StaticInitializer_100_NotificationObject;
                xamlType = userType100;
                break;

            case 101:
                XamlUserType userType101;
                userType101 = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.Enum"));
                userType101.StaticInitializer = StaticInitializer_101_GridSelectionUnit;
                userType101.AddEnumValue("Row", Syncfusion.UI.Xaml.Grids.GridSelectionUnit.Row);
                userType101.AddEnumValue("Cell", Syncfusion.UI.Xaml.Grids.GridSelectionUnit.Cell);
                userType101.AddEnumValue("Any", Syncfusion.UI.Xaml.Grids.GridSelectionUnit.Any);
                xamlType = userType101;
                break;

            case 102:
                XamlUserType userType102;
                userType102 = new XamlUserType(this, typeName, type, GetXamlTypeByName("Object"));
                userType102.StaticInitializer = StaticInitializer_102_GridCellInfo;
                userType102.SetIsReturnTypeStub();
                xamlType = userType102;
                break;

            case 103:
                XamlUserType userType103;
                userType103 = new XamlUserType(this, typeName, type, null);
                userType103.StaticInitializer = StaticInitializer_103_IDetailsViewNotifyListener;
                userType103.SetIsReturnTypeStub();
                xamlType = userType103;
                break;

            case 104:
                XamlUserType userType104;
                userType104 = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.Collections.ObjectModel.ObservableCollection`1<Syncfusion.UI.Xaml.Grids.StackedHeaderRow>"));
                userType104.StaticInitializer = StaticInitializer_104_StackedHeaderRows;
                userType104.CollectionAdd = VectorAdd_104_StackedHeaderRows;
                userType104.SetIsReturnTypeStub();
                xamlType = userType104;
                break;

            case 105:
                XamlUserType userType105;
                userType105 = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.Collections.ObjectModel.Collection`1<Syncfusion.UI.Xaml.Grids.StackedHeaderRow>"));
                userType105.Activator = Activate_105_ObservableCollection;
                userType105.StaticInitializer = StaticInitializer_105_ObservableCollection;
                userType105.CollectionAdd = VectorAdd_105_ObservableCollection;
                xamlType = userType105;
                break;

            case 106:
                XamlUserType userType106;
                userType106 = new XamlUserType(this, typeName, type, GetXamlTypeByName("Object"));
                userType106.Activator = Activate_106_Collection;
                userType106.StaticInitializer = StaticInitializer_106_Collection;
                userType106.CollectionAdd = VectorAdd_106_Collection;
                xamlType = userType106;
                break;

            case 107:
                XamlUserType userType107;
                userType107 = new XamlUserType(this, typeName, type, GetXamlTypeByName("Microsoft.UI.Xaml.DependencyObject"));
                userType107.Activator = Activate_107_StackedHeaderRow;
                userType107.StaticInitializer = StaticInitializer_107_StackedHeaderRow;
                userType107.AddMemberName("Name");
                userType107.AddMemberName("StackedColumns");
                xamlType = userType107;
                break;

            case 108:
                XamlUserType userType108;
                userType108 = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.Collections.ObjectModel.ObservableCollection`1<Syncfusion.UI.Xaml.Grids.StackedColumn>"));
                userType108.StaticInitializer = StaticInitializer_108_StackedColumns;
                userType108.CollectionAdd = VectorAdd_108_StackedColumns;
                userType108.SetIsReturnTypeStub();
                xamlType = userType108;
                break;

            case 109:
                XamlUserType userType109;
                userType109 = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.Collections.ObjectModel.Collection`1<Syncfusion.UI.Xaml.Grids.StackedColumn>"));
                userType109.Activator = Activate_109_ObservableCollection;
                userType109.StaticInitializer = StaticInitializer_109_ObservableCollection;
                userType109.CollectionAdd = VectorAdd_109_ObservableCollection;
                xamlType = userType109;
                break;

            case 110:
                XamlUserType userType110;
                userType110 = new XamlUserType(this, typeName, type, GetXamlTypeByName("Object"));
                userType110.Activator = Activate_110_Collection;
                userType110.StaticInitializer = StaticInitializer_110_Collection;
                userType110.CollectionAdd = VectorAdd_110_Collection;
                xamlType = userType110;
                break;

            case 111:
                XamlUserType userType111;
                userType111 = new XamlUserType(this, typeName, type, GetXamlTypeByName("Microsoft.UI.Xaml.DependencyObject"));
                userType111.Activator = Activate_111_StackedColumn;
                userType111.StaticInitializer = StaticInitializer_111_StackedColumn;
                userType111.AddMemberName("ChildColumns");
                userType111.AddMemberName("HeaderText");
                userType111.AddMemberName("MappingName");
                xamlType = userType111;
                break;

            case 112:
                XamlUserType userType112;
                userType112 = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.Enum"));
                userType112.StaticInitializer = StaticInitializer_112_GridSelectionMode;
                userType112.AddEnumValue("None", Syncfusion.UI.Xaml.Grids.GridSelectionMode.None);
                userType112.AddEnumValue("Single", Syncfusion.UI.Xaml.Grids.GridSelectionMode.Single);
                userType112.AddEnumValue("SingleDeselect", Syncfusion.UI.Xaml.Grids.GridSelectionMode.SingleDeselect);
                userType112.AddEnumValue("Multiple", Syncfusion.UI.Xaml.Grids.GridSelectionMode.Multiple);
                userType112.AddEnumValue("Extended", Syncfusion.UI.Xaml.Grids.GridSelectionMode.Extended);
                xamlType = userType112;
                break;

            case 113:
                XamlUserType userType113;
                userType113 = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.Enum"));
                userType113.StaticInitializer = StaticInitializer_113_NavigationMode;
                userType113.AddEnumValue("Cell", Syncfusion.UI.Xaml.Grids.NavigationMode.Cell);
                userType113.AddEnumValue("Row", Syncfusion.UI.Xaml.Grids.NavigationMode.Row);
                xamlType = userType113;
                break;

            case 114:
                XamlUserType userType114;
                userType114 = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.Enum"));
                userType114.StaticInitializer = StaticInitializer_114_EditorSelectionBehavior;
                userType114.AddEnumValue("SelectAll", Syncfusion.UI.Xaml.Grids.EditorSelectionBehavior.SelectAll);
                userType114.AddEnumValue("MoveLast", Syncfusion.UI.Xaml.Grids.EditorSelectionBehavior.MoveLast);
                xamlType = userType114;
                break;

            case 115:
                XamlUserType userType115;
                userType115 = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.Enum"));
                userType115.StaticInitializer = StaticInitializer_115_EditTrigger;
                userType115.AddEnumValue("OnTap", Syncfusion.UI.Xaml.Grids.EditTrigger.OnTap);
                userType115.AddEnumValue("OnDoubleTap", Syncfusion.UI.Xaml.Grids.EditTrigger.OnDoubleTap);
                xamlType = userType115;
                break;

            case 116:
                XamlUserType userType116;
                userType116 = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.Enum"));
                userType116.StaticInitializer = StaticInitializer_116_GridLinesVisibility;
                userType116.AddEnumValue("Both", Syncfusion.UI.Xaml.Grids.GridLinesVisibility.Both);
                userType116.AddEnumValue("Horizontal", Syncfusion.UI.Xaml.Grids.GridLinesVisibility.Horizontal);
                userType116.AddEnumValue("Vertical", Syncfusion.UI.Xaml.Grids.GridLinesVisibility.Vertical);
                userType116.AddEnumValue("None", Syncfusion.UI.Xaml.Grids.GridLinesVisibility.None);
                xamlType = userType116;
                break;

            case 117:
                XamlUserType userType117;
                userType117 = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.Enum"));
                userType117.StaticInitializer = StaticInitializer_117_AutoGenerateColumnsModeForCustomType;
                userType117.AddEnumValue("Child", Syncfusion.UI.Xaml.Grids.AutoGenerateColumnsModeForCustomType.Child);
                userType117.AddEnumValue("Parent", Syncfusion.UI.Xaml.Grids.AutoGenerateColumnsModeForCustomType.Parent);
                userType117.AddEnumValue("Both", Syncfusion.UI.Xaml.Grids.AutoGenerateColumnsModeForCustomType.Both);
                xamlType = userType117;
                break;

            case 118:
                XamlUserType userType118;
                userType118 = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.Enum"));
                userType118.StaticInitializer = StaticInitializer_118_AutoGenerateColumnsMode;
                userType118.AddEnumValue("Reset", Syncfusion.UI.Xaml.Grids.AutoGenerateColumnsMode.Reset);
                userType118.AddEnumValue("RetainOld", Syncfusion.UI.Xaml.Grids.AutoGenerateColumnsMode.RetainOld);
                userType118.AddEnumValue("ResetAll", Syncfusion.UI.Xaml.Grids.AutoGenerateColumnsMode.ResetAll);
                userType118.AddEnumValue("None", Syncfusion.UI.Xaml.Grids.AutoGenerateColumnsMode.None);
                userType118.AddEnumValue("SmartReset", Syncfusion.UI.Xaml.Grids.AutoGenerateColumnsMode.SmartReset);
                xamlType = userType118;
                break;

            case 119:
                XamlUserType userType119;
                userType119 = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.Enum"));
                userType119.StaticInitializer = StaticInitializer_119_SortClickAction;
                userType119.AddEnumValue("SingleClick", Syncfusion.UI.Xaml.Grids.SortClickAction.SingleClick);
                userType119.AddEnumValue("DoubleClick", Syncfusion.UI.Xaml.Grids.SortClickAction.DoubleClick);
                xamlType = userType119;
                break;

            case 120:
                XamlUserType userType120;
                userType120 = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.Collections.ObjectModel.Collection`1<Object>"));
                userType120.StaticInitializer = StaticInitializer_120_ObservableCollection;
                userType120.CollectionAdd = VectorAdd_120_ObservableCollection;
                userType120.SetIsReturnTypeStub();
                xamlType = userType120;
                break;

            case 121:
                XamlUserType userType121;
                userType121 = new XamlUserType(this, typeName, type, GetXamlTypeByName("Object"));
                userType121.Activator = Activate_121_Collection;
                userType121.StaticInitializer = StaticInitializer_121_Collection;
                userType121.CollectionAdd = VectorAdd_121_Collection;
                xamlType = userType121;
                break;

            case 122:
                XamlUserType userType122;
                userType122 = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.Collections.ObjectModel.ObservableCollection`1<Syncfusion.UI.Xaml.Grids.SortColumnDescription>"));
                userType122.StaticInitializer = StaticInitializer_122_SortColumnDescriptions;
                userType122.CollectionAdd = VectorAdd_122_SortColumnDescriptions;
                userType122.SetIsReturnTypeStub();
                xamlType = userType122;
                break;

            case 123:
                XamlUserType userType123;
                userType123 = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.Collections.ObjectModel.Collection`1<Syncfusion.UI.Xaml.Grids.SortColumnDescription>"));
                userType123.Activator = Activate_123_ObservableCollection;
                userType123.StaticInitializer = StaticInitializer_123_ObservableCollection;
                userType123.CollectionAdd = VectorAdd_123_ObservableCollection;
                xamlType = userType123;
                break;

            case 124:
                XamlUserType userType124;
                userType124 = new XamlUserType(this, typeName, type, GetXamlTypeByName("Object"));
                userType124.Activator = Activate_124_Collection;
                userType124.StaticInitializer = StaticInitializer_124_Collection;
                userType124.CollectionAdd = VectorAdd_124_Collection;
                xamlType = userType124;
                break;

            case 125:
                XamlUserType userType125;
                userType125 = new XamlUserType(this, typeName, type, GetXamlTypeByName("Microsoft.UI.Xaml.DependencyObject"));
                userType125.Activator = Activate_125_SortColumnDescription;
                userType125.StaticInitializer = StaticInitializer_125_SortColumnDescription;
                userType125.AddMemberName("ColumnName");
                userType125.AddMemberName("SortDirection");
                xamlType = userType125;
                break;

            case 126:
                XamlUserType userType126;
                userType126 = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.Enum"));
                userType126.StaticInitializer = StaticInitializer_126_SortDirection;
                userType126.AddEnumValue("Ascending", Syncfusion.UI.Xaml.Data.SortDirection.Ascending);
                userType126.AddEnumValue("Descending", Syncfusion.UI.Xaml.Data.SortDirection.Descending);
                xamlType = userType126;
                break;

            case 127:
                XamlUserType userType127;
                userType127 = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.Enum"));
                userType127.StaticInitializer = StaticInitializer_127_GridPasteOptions;
                userType127.AddEnumValue("None", Syncfusion.UI.Xaml.Grids.GridPasteOptions.None);
                userType127.AddEnumValue("PasteData", Syncfusion.UI.Xaml.Grids.GridPasteOptions.PasteData);
                userType127.AddEnumValue("ExcludeFirstLine", Syncfusion.UI.Xaml.Grids.GridPasteOptions.ExcludeFirstLine);
                userType127.AddEnumValue("IncludeHiddenColumn", Syncfusion.UI.Xaml.Grids.GridPasteOptions.IncludeHiddenColumn);
                xamlType = userType127;
                break;

            case 128:
                XamlUserType userType128;
                userType128 = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.Enum"));
                userType128.StaticInitializer = StaticInitializer_128_GridCopyOptions;
                userType128.AddEnumValue("None", Syncfusion.UI.Xaml.Grids.GridCopyOptions.None);
                userType128.AddEnumValue("CopyData", Syncfusion.UI.Xaml.Grids.GridCopyOptions.CopyData);
                userType128.AddEnumValue("CutData", Syncfusion.UI.Xaml.Grids.GridCopyOptions.CutData);
                userType128.AddEnumValue("IncludeFormat", Syncfusion.UI.Xaml.Grids.GridCopyOptions.IncludeFormat);
                userType128.AddEnumValue("IncludeHeaders", Syncfusion.UI.Xaml.Grids.GridCopyOptions.IncludeHeaders);
                userType128.AddEnumValue("IncludeHiddenColumn", Syncfusion.UI.Xaml.Grids.GridCopyOptions.IncludeHiddenColumn);
                xamlType = userType128;
                break;

            case 129:
                XamlUserType userType129;
                userType129 = new XamlUserType(this, typeName, type, GetXamlTypeByName("Syncfusion.UI.Xaml.DataGrid.GridTextColumnBase"));
                userType129.Activator = Activate_129_GridTextColumn;
                userType129.StaticInitializer = StaticInitializer_129_GridTextColumn;
                userType129.AddMemberName("IsSpellCheckEnabled");
                xamlType = userType129;
                break;

            case 130:
                XamlUserType userType130;
                userType130 = new XamlUserType(this, typeName, type, GetXamlTypeByName("Syncfusion.UI.Xaml.DataGrid.GridColumn"));
                userType130.StaticInitializer = StaticInitializer_130_GridTextColumnBase;
                userType130.AddMemberName("TextTrimming");
                userType130.AddMemberName("TextWrapping");
                xamlType = userType130;
                break;

            case 131:
                xamlSystemBaseType = new XamlSystemBaseType(typeName, type);
                xamlType = xamlSystemBaseType;
                break;

            case 132:
                xamlSystemBaseType = new XamlSystemBaseType(typeName, type);
                xamlType = xamlSystemBaseType;
                break;

            case 133:
                XamlUserType userType133;
                userType133 = new XamlUserType(this, typeName, type, GetXamlTypeByName("Syncfusion.UI.Xaml.DataGrid.GridTemplateColumn"));
                userType133.Activator = Activate_133_GridUnboundColumn;
                userType133.StaticInitializer = StaticInitializer_133_GridUnboundColumn;
                userType133.AddMemberName("CaseSensitive");
                userType133.AddMemberName("Format");
                userType133.AddMemberName("Expression");
                xamlType = userType133;
                break;

            case 134:
                XamlUserType userType134;
                userType134 = new XamlUserType(this, typeName, type, GetXamlTypeByName("Syncfusion.UI.Xaml.DataGrid.GridTextColumnBase"));
                userType134.Activator = Activate_134_GridTemplateColumn;
                userType134.StaticInitializer = StaticInitializer_134_GridTemplateColumn;
                userType134.AddMemberName("HorizontalAlignment");
                userType134.AddMemberName("EditTemplate");
                userType134.AddMemberName("EditTemplateSelector");
                xamlType = userType134;
                break;

            case 135:
                XamlUserType userType135;
                userType135 = new XamlUserType(this, typeName, type, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.UserControl"));
                userType135.Activator = Activate_135_OptimalContractsControl;
                userType135.StaticInitializer = StaticInitializer_135_OptimalContractsControl;
                userType135.AddMemberName("Viewmodel");
                userType135.SetIsLocalType();
                xamlType = userType135;
                break;

            case 136:
                xamlSystemBaseType = new XamlSystemBaseType(typeName, type);
                xamlType = xamlSystemBaseType;
                break;

            case 137:
                XamlUserType userType137;
                userType137 = new XamlUserType(this, typeName, type, GetXamlTypeByName("Object"));
                userType137.StaticInitializer = StaticInitializer_137_DDSViewModel;
                userType137.SetIsReturnTypeStub();
                userType137.SetIsLocalType();
                xamlType = userType137;
                break;

            case 138:
                XamlUserType userType138;
                userType138 = new XamlUserType(this, typeName, type, GetXamlTypeByName("Microsoft.UI.Xaml.DependencyObject"));
                userType138.Activator = Activate_138_TreeViewNode;
                userType138.StaticInitializer = StaticInitializer_138_TreeViewNode;
                userType138.AddMemberName("Children");
                userType138.AddMemberName("Content");
                userType138.AddMemberName("Depth");
                userType138.AddMemberName("HasChildren");
                userType138.AddMemberName("HasUnrealizedChildren");
                userType138.AddMemberName("IsExpanded");
                userType138.AddMemberName("Parent");
                userType138.SetIsBindable();
                xamlType = userType138;
                break;

            case 139:
                XamlUserType userType139;
                userType139 = new XamlUserType(this, typeName, type, null);
                userType139.StaticInitializer = StaticInitializer_139_IList;
                userType139.CollectionAdd = VectorAdd_139_IList;
                userType139.SetIsReturnTypeStub();
                xamlType = userType139;
                break;

            case 140:
                XamlUserType userType140;
                userType140 = new XamlUserType(this, typeName, type, GetXamlTypeByName("Microsoft.UI.Xaml.DependencyObject"));
                userType140.Activator = Activate_140_DoubleToObjectConverter;
                userType140.StaticInitializer = StaticInitializer_140_DoubleToObjectConverter;
                userType140.AddMemberName("TrueValue");
                userType140.AddMemberName("FalseValue");
                userType140.AddMemberName("NullValue");
                userType140.AddMemberName("GreaterThan");
                userType140.AddMemberName("LessThan");
                userType140.SetIsBindable();
                xamlType = userType140;
                break;

            case 141:
                XamlUserType userType141;
                userType141 = new XamlUserType(this, typeName, type, GetXamlTypeByName("Syncfusion.UI.Xaml.Core.DoubleToObjectConverter"));
                userType141.Activator = Activate_141_DoubleToVisibilityConverter;
                userType141.StaticInitializer = StaticInitializer_141_DoubleToVisibilityConverter;
                userType141.SetIsBindable();
                xamlType = userType141;
                break;
            }
            return xamlType;
        }
    }
}
