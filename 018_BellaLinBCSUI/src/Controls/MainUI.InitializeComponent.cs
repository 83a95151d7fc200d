// Stands in for the WinUI XAML compiler's output for MainUI that is not in the repo (see XamlComponent.cs);
// the generated code that is in the repo (Connect, the binding classes) does the rest.
namespace BellaLin.BCS.UI.Controls;

public sealed partial class MainUI
{
    private bool _contentLoaded;
    private global::Microsoft.UI.Xaml.Controls.Grid grdMain;
    private global::BellaLin.BCS.UI.Controls.BcsRibbon bcsRibbon;
    private global::Microsoft.UI.Xaml.Controls.Grid grdOverviews;
    private global::Microsoft.UI.Xaml.Controls.Grid grdLayers;
    private global::Microsoft.UI.Xaml.Controls.Grid grdStatusBar;
    private global::Microsoft.UI.Xaml.Controls.Grid resultBoardDetailOverlay;
    private global::Microsoft.UI.Xaml.Controls.Button UpdateNotificationButton;
    private global::Microsoft.UI.Xaml.Controls.Flyout UpdateNotificationFlyout;
    private global::Microsoft.UI.Xaml.Controls.WebView2 ReleaseNotesWebView;
    private global::Microsoft.UI.Xaml.Controls.HyperlinkButton ReleaseNotesLink;
    private global::Microsoft.UI.Xaml.Controls.Grid grdData;
    private global::Microsoft.UI.Xaml.Controls.Grid grdBM3;
    private global::Microsoft.UI.Xaml.Controls.Grid grdBM2;
    private global::Microsoft.UI.Xaml.Controls.Grid grdApp;
    private global::Microsoft.UI.Xaml.Controls.Grid grdImportExport;
    private global::BellaLin.Framework.WinUI.Controls.IsBusyControl ctMainUIText;
    private global::Microsoft.UI.Xaml.Controls.Grid grdPlayers;
    private global::BellaLin.BCS.UI.Controls.FilteringDataGrid dgPlayers;
    private global::BellaLin.BCS.UI.Controls.SearchBox sbBm3Players;
    private global::Microsoft.UI.Xaml.Controls.TabView tvData;
    private global::Microsoft.UI.Xaml.Controls.TabViewItem tvTableMonitor;
    private global::Microsoft.UI.Xaml.Controls.TabViewItem tviPlayers;
    private global::Microsoft.UI.Xaml.Controls.TabViewItem tviRankings;
    private global::Microsoft.UI.Xaml.Controls.TabViewItem tviTimers;
    private global::Microsoft.UI.Xaml.Controls.TabViewItem tviResults;
    private global::Syncfusion.UI.Xaml.DataGrid.SfDataGrid dgLogs;
    private global::Microsoft.UI.Xaml.Controls.AppBarToggleButton btnInfoFilter;
    private global::Microsoft.UI.Xaml.Controls.AppBarToggleButton btnDebugFilter;
    private global::Microsoft.UI.Xaml.Controls.AppBarToggleButton btnTraceFilter;
    private global::Microsoft.UI.Xaml.Controls.AppBarToggleButton btnBcsFilter;
    private global::Microsoft.UI.Xaml.Controls.AppBarToggleButton btnBm3Filter;
    private global::Microsoft.UI.Xaml.Controls.AppBarToggleButton btnBm2Filter;
    private global::Microsoft.UI.Xaml.Controls.AppBarToggleButton btnAppFilter;
    private global::Microsoft.UI.Xaml.Controls.AppBarToggleButton btnMockFilter;
    private global::Microsoft.UI.Xaml.Controls.ProgressBar pbResultsBusy;
    private global::BellaLin.BCS.UI.Controls.FilteringDataGrid grdResults;
    private global::BellaLin.BCS.UI.Controls.PillBar pbResultsSections;
    private global::BellaLin.BCS.UI.Controls.PillBar pbResultsTypes;
    private global::BellaLin.BCS.UI.Controls.PillBar pbRankingSessions;
    private global::Microsoft.UI.Xaml.Controls.ProgressBar pbRankingsBusy;
    private global::Microsoft.UI.Xaml.Controls.ItemsControl icRankingSessions;
    private global::Microsoft.UI.Xaml.Controls.ProgressBar pbPlayersBusy;
    private global::BellaLin.BCS.UI.Controls.FilteringDataGrid dgEventPlayers;
    private global::BellaLin.BCS.UI.Controls.PillBar pbPlayerSections;
    private global::BellaLin.BCS.UI.Controls.SearchBox sbPlayers;
    private global::BellaLin.BCS.UI.Controls.BoardResultsOverviewControl ctBoardResultsOverview;
    private global::Microsoft.UI.Xaml.Controls.Grid grdConnections;
    private global::Microsoft.UI.Xaml.Controls.Grid grdBridgematesZone;
    private global::Microsoft.UI.Xaml.Controls.Grid grdTimers;

    private interface IMainUI_Bindings
    {
        void Initialize();
        void Update();
        void StopTracking();
        void DisconnectUnloadedObject(int connectionId);
    }
    private IMainUI_Bindings Bindings;

    public void InitializeComponent()
    {
        if (_contentLoaded)
            return;
        _contentLoaded = true;
        XamlComponent.Load(this, nameof(MainUI));
    }

    public global::Microsoft.UI.Xaml.Markup.IComponentConnector GetBindingConnector(int connectionId, object target)
    {
        global::Microsoft.UI.Xaml.Markup.IComponentConnector returnValue = null;
        switch (connectionId)
        {
            case 1:
            {
                global::Microsoft.UI.Xaml.Controls.UserControl element1 = (global::Microsoft.UI.Xaml.Controls.UserControl)target;
                MainUI_obj1_Bindings bindings = new MainUI_obj1_Bindings();
                returnValue = bindings;
                bindings.SetDataRoot(this);
                bindings.SetConverterLookupRoot(this);
                this.Bindings = bindings;
                ((global::Microsoft.UI.Xaml.FrameworkElement)element1).Loading += bindings.Loading;
            }
            break;
            case 151:
            {
                global::Microsoft.UI.Xaml.Controls.Grid element151 = (global::Microsoft.UI.Xaml.Controls.Grid)target;
                MainUI_obj151_Bindings bindings = new MainUI_obj151_Bindings();
                returnValue = bindings;
                bindings.SetDataRoot(((global::Microsoft.UI.Xaml.FrameworkElement)element151).DataContext);
                bindings.SetConverterLookupRoot(this);
                ((global::Microsoft.UI.Xaml.FrameworkElement)element151).DataContextChanged += bindings.DataContextChangedHandler;
                global::Microsoft.UI.Xaml.DataTemplate.SetExtensionInstance(element151, bindings);
                global::Microsoft.UI.Xaml.Markup.XamlBindingHelper.SetDataTemplateComponent(element151, bindings);
            }
            break;
            case 176:
            {
                global::Microsoft.UI.Xaml.Controls.Grid element176 = (global::Microsoft.UI.Xaml.Controls.Grid)target;
                MainUI_obj176_Bindings bindings = new MainUI_obj176_Bindings();
                returnValue = bindings;
                bindings.SetDataRoot(((global::Microsoft.UI.Xaml.FrameworkElement)element176).DataContext);
                bindings.SetConverterLookupRoot(this);
                ((global::Microsoft.UI.Xaml.FrameworkElement)element176).DataContextChanged += bindings.DataContextChangedHandler;
                global::Microsoft.UI.Xaml.DataTemplate.SetExtensionInstance(element176, bindings);
                global::Microsoft.UI.Xaml.Markup.XamlBindingHelper.SetDataTemplateComponent(element176, bindings);
            }
            break;
            case 193:
            {
                global::Microsoft.UI.Xaml.Controls.UserControl element193 = (global::Microsoft.UI.Xaml.Controls.UserControl)target;
                MainUI_obj193_Bindings bindings = new MainUI_obj193_Bindings();
                returnValue = bindings;
                bindings.SetDataRoot(((global::Microsoft.UI.Xaml.FrameworkElement)element193).DataContext);
                bindings.SetConverterLookupRoot(this);
                ((global::Microsoft.UI.Xaml.FrameworkElement)element193).DataContextChanged += bindings.DataContextChangedHandler;
                global::Microsoft.UI.Xaml.DataTemplate.SetExtensionInstance(element193, bindings);
                global::Microsoft.UI.Xaml.Markup.XamlBindingHelper.SetDataTemplateComponent(element193, bindings);
            }
            break;
            case 200:
            {
                global::Microsoft.UI.Xaml.Controls.Grid element200 = (global::Microsoft.UI.Xaml.Controls.Grid)target;
                MainUI_obj200_Bindings bindings = new MainUI_obj200_Bindings();
                returnValue = bindings;
                bindings.SetDataRoot(((global::Microsoft.UI.Xaml.FrameworkElement)element200).DataContext);
                bindings.SetConverterLookupRoot(this);
                ((global::Microsoft.UI.Xaml.FrameworkElement)element200).DataContextChanged += bindings.DataContextChangedHandler;
                global::Microsoft.UI.Xaml.DataTemplate.SetExtensionInstance(element200, bindings);
                global::Microsoft.UI.Xaml.Markup.XamlBindingHelper.SetDataTemplateComponent(element200, bindings);
            }
            break;
        }
        return returnValue;
    }

    private static partial class XamlBindingSetters
    {
        public static void Set_BellaLin_BCS_UI_Controls_BoardDetailControl_Viewmodel(global::BellaLin.BCS.UI.Controls.BoardDetailControl obj, object value, string targetNullValue)
        {
            if (value == null && targetNullValue != null)
            {
                value = (object)global::Microsoft.UI.Xaml.Markup.XamlBindingHelper.ConvertValue(typeof(object), targetNullValue);
            }
            obj.Viewmodel = value;
        }
        public static void Set_BellaLin_BCS_UI_Controls_BoardResultsOverviewControl_Viewmodel(global::BellaLin.BCS.UI.Controls.BoardResultsOverviewControl obj, global::BellaLin.BCS.UI.Viewmodels.BoardResultsOverviewViewmodel value, string targetNullValue)
        {
            if (value == null && targetNullValue != null)
            {
                value = (global::BellaLin.BCS.UI.Viewmodels.BoardResultsOverviewViewmodel)global::Microsoft.UI.Xaml.Markup.XamlBindingHelper.ConvertValue(typeof(global::BellaLin.BCS.UI.Viewmodels.BoardResultsOverviewViewmodel), targetNullValue);
            }
            obj.Viewmodel = value;
        }
        public static void Set_BellaLin_BCS_UI_Controls_BridgematesControl_CanSelectAll(global::BellaLin.BCS.UI.Controls.BridgematesControl obj, bool value)
        {
            obj.CanSelectAll = value;
        }
        public static void Set_BellaLin_BCS_UI_Controls_BridgematesControl_CanUseBridgematesInOfflineMode(global::BellaLin.BCS.UI.Controls.BridgematesControl obj, bool value)
        {
            obj.CanUseBridgematesInOfflineMode = value;
        }
        public static void Set_BellaLin_BCS_UI_Controls_BridgematesControl_CannotActivatePagerCalls(global::BellaLin.BCS.UI.Controls.BridgematesControl obj, object value, string targetNullValue)
        {
            if (value == null && targetNullValue != null)
            {
                value = (object)global::Microsoft.UI.Xaml.Markup.XamlBindingHelper.ConvertValue(typeof(object), targetNullValue);
            }
            obj.CannotActivatePagerCalls = value;
        }
        public static void Set_BellaLin_BCS_UI_Controls_BridgematesControl_Viewmodel(global::BellaLin.BCS.UI.Controls.BridgematesControl obj, global::BellaLin.BCS.UI.Viewmodels.BridgematesViewmodel value, string targetNullValue)
        {
            if (value == null && targetNullValue != null)
            {
                value = (global::BellaLin.BCS.UI.Viewmodels.BridgematesViewmodel)global::Microsoft.UI.Xaml.Markup.XamlBindingHelper.ConvertValue(typeof(global::BellaLin.BCS.UI.Viewmodels.BridgematesViewmodel), targetNullValue);
            }
            obj.Viewmodel = value;
        }
        public static void Set_BellaLin_BCS_UI_Controls_FilterChipBar_Source(global::BellaLin.BCS.UI.Controls.FilterChipBar obj, global::BellaLin.BCS.UI.Controls.FilteringDataGrid value, string targetNullValue)
        {
            if (value == null && targetNullValue != null)
            {
                value = (global::BellaLin.BCS.UI.Controls.FilteringDataGrid)global::Microsoft.UI.Xaml.Markup.XamlBindingHelper.ConvertValue(typeof(global::BellaLin.BCS.UI.Controls.FilteringDataGrid), targetNullValue);
            }
            obj.Source = value;
        }
        public static void Set_BellaLin_BCS_UI_Controls_HandrecordsControl_ScoringGroups(global::BellaLin.BCS.UI.Controls.HandrecordsControl obj, global::System.Collections.ObjectModel.RangeObservableCollection<BellaLin.BCS.UI.Viewmodels.ObservableScoringGroup> value, string targetNullValue)
        {
            if (value == null && targetNullValue != null)
            {
                value = (global::System.Collections.ObjectModel.RangeObservableCollection<BellaLin.BCS.UI.Viewmodels.ObservableScoringGroup>)global::Microsoft.UI.Xaml.Markup.XamlBindingHelper.ConvertValue(typeof(global::System.Collections.ObjectModel.RangeObservableCollection<BellaLin.BCS.UI.Viewmodels.ObservableScoringGroup>), targetNullValue);
            }
            obj.ScoringGroups = value;
        }
        public static void Set_BellaLin_BCS_UI_Controls_PillBar_ItemsSource(global::BellaLin.BCS.UI.Controls.PillBar obj, object value, string targetNullValue)
        {
            if (value == null && targetNullValue != null)
            {
                value = (object)global::Microsoft.UI.Xaml.Markup.XamlBindingHelper.ConvertValue(typeof(object), targetNullValue);
            }
            obj.ItemsSource = value;
        }
        public static void Set_BellaLin_BCS_UI_Controls_RoundTimerControl_Viewmodel(global::BellaLin.BCS.UI.Controls.RoundTimerControl obj, global::BridgeTimerControls.Viewmodels.BridgeTimerViewmodel value, string targetNullValue)
        {
            if (value == null && targetNullValue != null)
            {
                value = (global::BridgeTimerControls.Viewmodels.BridgeTimerViewmodel)global::Microsoft.UI.Xaml.Markup.XamlBindingHelper.ConvertValue(typeof(global::BridgeTimerControls.Viewmodels.BridgeTimerViewmodel), targetNullValue);
            }
            obj.Viewmodel = value;
        }
        public static void Set_BellaLin_BCS_UI_Controls_StatusDot_Status(global::BellaLin.BCS.UI.Controls.StatusDot obj, global::BellaLin.BCS.UI.Controls.LED.LEDStatus value)
        {
            obj.Status = value;
        }
        public static void Set_BellaLin_BCS_UI_Controls_SuitText_Source(global::Microsoft.UI.Xaml.DependencyObject obj, global::System.String value)
        {
            global::BellaLin.BCS.UI.Controls.SuitText.SetSource(obj, value);
        }
        public static void Set_BellaLin_Framework_WinUI_Controls_AnimatedButton_CommandHasExecuted(global::BellaLin.Framework.WinUI.Controls.AnimatedButton obj, bool value)
        {
            obj.CommandHasExecuted = value;
        }
        public static void Set_Microsoft_UI_Xaml_Controls_Control_IsEnabled(global::Microsoft.UI.Xaml.Controls.Control obj, bool value)
        {
            obj.IsEnabled = value;
        }
        public static void Set_Microsoft_UI_Xaml_Controls_IconElement_Foreground(global::Microsoft.UI.Xaml.Controls.IconElement obj, global::Microsoft.UI.Xaml.Media.Brush value, string targetNullValue)
        {
            if (value == null && targetNullValue != null)
            {
                value = (global::Microsoft.UI.Xaml.Media.Brush)global::Microsoft.UI.Xaml.Markup.XamlBindingHelper.ConvertValue(typeof(global::Microsoft.UI.Xaml.Media.Brush), targetNullValue);
            }
            obj.Foreground = value;
        }
        public static void Set_Microsoft_UI_Xaml_Controls_Image_Source(global::Microsoft.UI.Xaml.Controls.Image obj, global::Microsoft.UI.Xaml.Media.ImageSource value, string targetNullValue)
        {
            if (value == null && targetNullValue != null)
            {
                value = (global::Microsoft.UI.Xaml.Media.ImageSource)global::Microsoft.UI.Xaml.Markup.XamlBindingHelper.ConvertValue(typeof(global::Microsoft.UI.Xaml.Media.ImageSource), targetNullValue);
            }
            obj.Source = value;
        }
        public static void Set_Microsoft_UI_Xaml_Controls_ItemsControl_ItemsSource(global::Microsoft.UI.Xaml.Controls.ItemsControl obj, object value, string targetNullValue)
        {
            if (value == null && targetNullValue != null)
            {
                value = (object)global::Microsoft.UI.Xaml.Markup.XamlBindingHelper.ConvertValue(typeof(object), targetNullValue);
            }
            obj.ItemsSource = value;
        }
        public static void Set_Microsoft_UI_Xaml_Controls_Primitives_ButtonBase_Command(global::Microsoft.UI.Xaml.Controls.Primitives.ButtonBase obj, global::System.Windows.Input.ICommand value, string targetNullValue)
        {
            if (value == null && targetNullValue != null)
            {
                value = (global::System.Windows.Input.ICommand)global::Microsoft.UI.Xaml.Markup.XamlBindingHelper.ConvertValue(typeof(global::System.Windows.Input.ICommand), targetNullValue);
            }
            obj.Command = value;
        }
        public static void Set_Microsoft_UI_Xaml_Controls_Primitives_ButtonBase_CommandParameter(global::Microsoft.UI.Xaml.Controls.Primitives.ButtonBase obj, object value, string targetNullValue)
        {
            if (value == null && targetNullValue != null)
            {
                value = (object)global::Microsoft.UI.Xaml.Markup.XamlBindingHelper.ConvertValue(typeof(object), targetNullValue);
            }
            obj.CommandParameter = value;
        }
        public static void Set_Microsoft_UI_Xaml_Controls_Primitives_ToggleButton_IsChecked(global::Microsoft.UI.Xaml.Controls.Primitives.ToggleButton obj, bool? value, string targetNullValue)
        {
            if (value == null && targetNullValue != null)
            {
                value = (bool?)global::Microsoft.UI.Xaml.Markup.XamlBindingHelper.ConvertValue(typeof(bool?), targetNullValue);
            }
            obj.IsChecked = value;
        }
        public static void Set_Microsoft_UI_Xaml_Controls_TextBlock_Text(global::Microsoft.UI.Xaml.Controls.TextBlock obj, global::System.String value, string targetNullValue)
        {
            if (value == null && targetNullValue != null)
            {
                value = (global::System.String)global::Microsoft.UI.Xaml.Markup.XamlBindingHelper.ConvertValue(typeof(global::System.String), targetNullValue);
            }
            obj.Text = value;
        }
        public static void Set_Microsoft_UI_Xaml_Controls_TextBox_Text(global::Microsoft.UI.Xaml.Controls.TextBox obj, global::System.String value, string targetNullValue)
        {
            if (value == null && targetNullValue != null)
            {
                value = (global::System.String)global::Microsoft.UI.Xaml.Markup.XamlBindingHelper.ConvertValue(typeof(global::System.String), targetNullValue);
            }
            obj.Text = value;
        }
        public static void Set_Microsoft_UI_Xaml_FrameworkElement_Tag(global::Microsoft.UI.Xaml.FrameworkElement obj, object value, string targetNullValue)
        {
            if (value == null && targetNullValue != null)
            {
                value = (object)global::Microsoft.UI.Xaml.Markup.XamlBindingHelper.ConvertValue(typeof(object), targetNullValue);
            }
            obj.Tag = value;
        }
        public static void Set_Microsoft_UI_Xaml_Media_SolidColorBrush_Color(global::Microsoft.UI.Xaml.Media.SolidColorBrush obj, global::Windows.UI.Color value, string targetNullValue)
        {
            if (value == null && targetNullValue != null)
            {
                value = (global::Windows.UI.Color)global::Microsoft.UI.Xaml.Markup.XamlBindingHelper.ConvertValue(typeof(global::Windows.UI.Color), targetNullValue);
            }
            obj.Color = value;
        }
        public static void Set_Microsoft_UI_Xaml_UIElement_Opacity(global::Microsoft.UI.Xaml.UIElement obj, double value, string targetNullValue)
        {
            if (value == null && targetNullValue != null)
            {
                value = (double)global::Microsoft.UI.Xaml.Markup.XamlBindingHelper.ConvertValue(typeof(double), targetNullValue);
            }
            obj.Opacity = value;
        }
        public static void Set_Microsoft_UI_Xaml_UIElement_Visibility(global::Microsoft.UI.Xaml.UIElement obj, global::Microsoft.UI.Xaml.Visibility value, string targetNullValue)
        {
            if (value == null && targetNullValue != null)
            {
                value = (global::Microsoft.UI.Xaml.Visibility)global::Microsoft.UI.Xaml.Markup.XamlBindingHelper.ConvertValue(typeof(global::Microsoft.UI.Xaml.Visibility), targetNullValue);
            }
            obj.Visibility = value;
        }
        public static void Set_Syncfusion_UI_Xaml_DataGrid_SfDataGrid_ItemsSource(global::Syncfusion.UI.Xaml.DataGrid.SfDataGrid obj, object value, string targetNullValue)
        {
            if (value == null && targetNullValue != null)
            {
                value = (object)global::Microsoft.UI.Xaml.Markup.XamlBindingHelper.ConvertValue(typeof(object), targetNullValue);
            }
            obj.ItemsSource = value;
        }
        public static void Set_Syncfusion_UI_Xaml_Grids_SfGridBase_SelectedItem(global::Syncfusion.UI.Xaml.Grids.SfGridBase obj, object value, string targetNullValue)
        {
            if (value == null && targetNullValue != null)
            {
                value = (object)global::Microsoft.UI.Xaml.Markup.XamlBindingHelper.ConvertValue(typeof(object), targetNullValue);
            }
            obj.SelectedItem = value;
        }
    }
}
