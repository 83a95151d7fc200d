// Stands in for the WinUI XAML compiler's output for MainUI that is not in the repo (see XamlComponent.cs);
// the generated code that is in the repo (Connect, the binding classes) does the rest.
namespace BellaLin.BCS.UI.Controls;

public sealed partial class MainUI
{
    private bool _contentLoaded;
    private global::Microsoft.UI.Xaml.Controls.UserControl MainRoot;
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
                global::BellaLin.BCS.UI.Controls.RoundTimerControl element193 = (global::BellaLin.BCS.UI.Controls.RoundTimerControl)target;
                MainUI_obj193_Bindings bindings = new MainUI_obj193_Bindings();
                returnValue = bindings;
                bindings.SetDataRoot(((global::Microsoft.UI.Xaml.FrameworkElement)element193).DataContext);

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
        public static void Set_BellaLin_BCS_UI_Controls_RoundTimerControl_Viewmodel(global::BellaLin.BCS.UI.Controls.RoundTimerControl obj, global::BridgeTimerControls.Viewmodels.BridgeTimerViewmodel value, string targetNullValue = null)
        {
            if (value == null && targetNullValue != null)
            {
                value = (global::BridgeTimerControls.Viewmodels.BridgeTimerViewmodel)global::Microsoft.UI.Xaml.Markup.XamlBindingHelper.ConvertValue(typeof(global::BridgeTimerControls.Viewmodels.BridgeTimerViewmodel), targetNullValue);
            }
            obj.Viewmodel = value;
        }
        public static void Set_BellaLin_BCS_UI_Controls_SuitText_Source(global::Microsoft.UI.Xaml.DependencyObject obj, global::System.String value, string targetNullValue = null)
        {
            global::BellaLin.BCS.UI.Controls.SuitText.SetSource(obj, value);
        }
        public static void Set_Microsoft_UI_Xaml_Controls_IconElement_Foreground(global::Microsoft.UI.Xaml.Controls.IconElement obj, global::Microsoft.UI.Xaml.Media.Brush value, string targetNullValue = null)
        {
            if (value == null && targetNullValue != null)
            {
                value = (global::Microsoft.UI.Xaml.Media.Brush)global::Microsoft.UI.Xaml.Markup.XamlBindingHelper.ConvertValue(typeof(global::Microsoft.UI.Xaml.Media.Brush), targetNullValue);
            }
            obj.Foreground = value;
        }
        public static void Set_Microsoft_UI_Xaml_Controls_Primitives_ButtonBase_Command(global::Microsoft.UI.Xaml.Controls.Primitives.ButtonBase obj, global::System.Windows.Input.ICommand value, string targetNullValue = null)
        {
            if (value == null && targetNullValue != null)
            {
                value = (global::System.Windows.Input.ICommand)global::Microsoft.UI.Xaml.Markup.XamlBindingHelper.ConvertValue(typeof(global::System.Windows.Input.ICommand), targetNullValue);
            }
            obj.Command = value;
        }
        public static void Set_Microsoft_UI_Xaml_Controls_Primitives_ButtonBase_CommandParameter(global::Microsoft.UI.Xaml.Controls.Primitives.ButtonBase obj, object value, string targetNullValue = null)
        {
            if (value == null && targetNullValue != null)
            {
                value = (object)global::Microsoft.UI.Xaml.Markup.XamlBindingHelper.ConvertValue(typeof(object), targetNullValue);
            }
            obj.CommandParameter = value;
        }
        public static void Set_Microsoft_UI_Xaml_Controls_TextBlock_Text(global::Microsoft.UI.Xaml.Controls.TextBlock obj, global::System.String value, string targetNullValue = null)
        {
            if (value == null && targetNullValue != null)
            {
                value = (global::System.String)global::Microsoft.UI.Xaml.Markup.XamlBindingHelper.ConvertValue(typeof(global::System.String), targetNullValue);
            }
            obj.Text = value;
        }
        public static void Set_Microsoft_UI_Xaml_FrameworkElement_Tag(global::Microsoft.UI.Xaml.FrameworkElement obj, object value, string targetNullValue = null)
        {
            if (value == null && targetNullValue != null)
            {
                value = (object)global::Microsoft.UI.Xaml.Markup.XamlBindingHelper.ConvertValue(typeof(object), targetNullValue);
            }
            obj.Tag = value;
        }
        public static void Set_Microsoft_UI_Xaml_UIElement_Visibility(global::Microsoft.UI.Xaml.UIElement obj, global::Microsoft.UI.Xaml.Visibility value)
        {
            obj.Visibility = value;
        }
    }
}
