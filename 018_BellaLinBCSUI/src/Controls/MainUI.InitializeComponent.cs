// Stands in for the WinUI XAML compiler's output for MainUI that is not in the repo (see XamlComponent.cs);
// the generated code that is in the repo (Connect, the template binding classes) and the page bindings in code
// (SetupViewmodelBindings, MainUI.PageBindings.cs) do the rest.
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
    // the names that only the page bindings (SetupViewmodelBindings, MainUI.PageBindings.cs) use; Connect sets none of them
    private global::BellaLin.BCS.UI.Controls.BoardDetailControl resultBoardDetailControl;
    private global::Microsoft.UI.Xaml.Controls.TextBlock statusTextBlock;
    private global::Microsoft.UI.Xaml.Controls.TextBlock statusBannerTextBlock;
    private global::Microsoft.UI.Xaml.Controls.FontIcon updateNotificationIcon;
    private global::Microsoft.UI.Xaml.Media.SolidColorBrush updateNotificationBackgroundBrush;
    private global::Microsoft.UI.Xaml.Controls.TextBlock updateRequiredIndicator;
    private global::Microsoft.UI.Xaml.Controls.TextBlock updateNotificationTextBlock;
    private global::Microsoft.UI.Xaml.Controls.TextBlock updateDownloadLocationTextBlock;
    private global::Microsoft.UI.Xaml.Controls.Button updateActionButton;
    private global::Microsoft.UI.Xaml.Controls.TextBlock updateActionButtonTextBlock;
    private global::Microsoft.UI.Xaml.Controls.Button updateDownloadedIcon;
    private global::Microsoft.UI.Xaml.Controls.TextBlock updateDownloadedTextBlock;
    private global::Microsoft.UI.Xaml.Controls.ScrollViewer importHandrecordsPanel;
    private global::Microsoft.UI.Xaml.Controls.ScrollViewer exportHandrecordsPanel;
    private global::BellaLin.BCS.UI.Controls.HandrecordExportControl handrecordExportControl;
    private global::BellaLin.BCS.UI.Controls.HandrecordImportControl handrecordImportControl;
    private global::Microsoft.UI.Xaml.Controls.Grid appServerPanel;
    private global::Microsoft.UI.Xaml.Controls.Grid bridgematePlayPanel;
    private global::BellaLin.BCS.UI.Controls.BridgematePlayControl bridgematePlayControl;
    private global::BellaLin.BCS.UI.Controls.ServerDetailPageControl bridgemate2ServerDetail;
    private global::BellaLin.BCS.UI.Controls.PlayerExportControl playerExportControl;
    private global::BellaLin.BCS.UI.Controls.ServerDetailPageControl bridgemate3ServerDetail;
    private global::BellaLin.BCS.UI.Controls.FilterChipBar playerFilterChipBar;
    private global::Microsoft.UI.Xaml.Controls.ItemsControl activeServersItemsControl;
    private global::BellaLin.Framework.WinUI.Controls.AnimatedButton updatePlayersInOtherServersButton;
    private global::BellaLin.Framework.WinUI.Controls.AnimatedButton exportSelectedPlayersButton;
    private global::BellaLin.Framework.WinUI.Controls.AnimatedButton deleteSelectedPlayersButton;
    private global::Microsoft.UI.Xaml.Controls.TextBlock deleteSelectedPlayersConfirmationTextBlock;
    private global::Microsoft.UI.Xaml.Media.SolidColorBrush deleteSelectedPlayersConfirmationBrush;
    private global::Microsoft.UI.Xaml.Controls.TextBlock numberOfPlayersTextBlock;
    private global::Microsoft.UI.Xaml.Controls.TextBlock numberOfSelectedPlayersTextBlock;
    private global::Microsoft.UI.Xaml.Controls.TextBlock updateInOtherServersTextBlock;
    private global::Microsoft.UI.Xaml.Controls.TextBlock updatedPlayersCountTextBlock;
    private global::Microsoft.UI.Xaml.Controls.TabViewItem debugTabViewItem;
    private global::BellaLin.BCS.UI.Controls.FilterChipBar resultsFilterChipBar;
    private global::Microsoft.UI.Xaml.Controls.ItemsControl bridgeTimerWrappersItemsControl;
    private global::Microsoft.UI.Xaml.Controls.Button addBridgeTimerButton;
    private global::Microsoft.UI.Xaml.Controls.Button startBridgeTimersButton;
    private global::Microsoft.UI.Xaml.Controls.Button pauseBridgeTimersButton;
    private global::Microsoft.UI.Xaml.Controls.Button resetBridgeTimersButton;
    private global::Microsoft.UI.Xaml.Controls.Button adjustTimeForAllBridgematesButton1;
    private global::Microsoft.UI.Xaml.Controls.Button adjustTimeForAllBridgematesButton2;
    private global::Microsoft.UI.Xaml.Controls.TextBlock resetBridgeTimersConfirmationTextBlock;
    private global::Microsoft.UI.Xaml.Media.SolidColorBrush resetBridgeTimersConfirmationBrush;
    private global::BellaLin.BCS.UI.Controls.HandrecordsControl handrecordsControl;
    private global::Microsoft.UI.Xaml.Controls.Button recalculateButton;
    private global::Microsoft.UI.Xaml.Controls.Button printRankingsButton;
    private global::Microsoft.UI.Xaml.Controls.Button toggleLiveRankingsButton;
    private global::Microsoft.UI.Xaml.Controls.StackPanel liveRankingsPanel;
    private global::Microsoft.UI.Xaml.Controls.TextBox liveRankingsUrlTextBox;
    private global::Microsoft.UI.Xaml.Controls.Button liveRankingsShareOverLanButton;
    private global::Microsoft.UI.Xaml.Controls.Image liveRankingsQrImage;
    private global::Microsoft.UI.Xaml.Controls.TextBlock liveRankingsUrlTextBlock;
    private global::Microsoft.UI.Xaml.Controls.TextBlock liveRankingsButtonTextBlock;
    private global::Microsoft.UI.Xaml.Controls.CheckBox pushToLaterRoundsCheckBox;
    private global::BellaLin.BCS.UI.Controls.PillBar playerRoundPillBar;
    private global::Microsoft.UI.Xaml.Controls.ItemsControl bridgeTimersItemsControl;
    private global::BellaLin.BCS.UI.Controls.BridgematesControl bridgematesControl;
    private global::Microsoft.UI.Xaml.Controls.ItemsControl serversItemsControl;
    private global::Microsoft.UI.Xaml.Controls.Button pagerCallsButton;
    private global::BellaLin.BCS.UI.Controls.StatusDot pagerActivityStatusDot;
    private global::Microsoft.UI.Xaml.Controls.ItemsControl tdCallsItemsControl;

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
        // The names of the page bindings, which Connect doesn't set, are taken from the loaded XAML.
        statusTextBlock = (global::Microsoft.UI.Xaml.Controls.TextBlock)FindName(nameof(statusTextBlock));
        statusBannerTextBlock = (global::Microsoft.UI.Xaml.Controls.TextBlock)FindName(nameof(statusBannerTextBlock));
        updateNotificationIcon = (global::Microsoft.UI.Xaml.Controls.FontIcon)FindName(nameof(updateNotificationIcon));
        updateNotificationBackgroundBrush = (global::Microsoft.UI.Xaml.Media.SolidColorBrush)FindName(nameof(updateNotificationBackgroundBrush));
        updateRequiredIndicator = (global::Microsoft.UI.Xaml.Controls.TextBlock)FindName(nameof(updateRequiredIndicator));
        updateNotificationTextBlock = (global::Microsoft.UI.Xaml.Controls.TextBlock)FindName(nameof(updateNotificationTextBlock));
        updateDownloadLocationTextBlock = (global::Microsoft.UI.Xaml.Controls.TextBlock)FindName(nameof(updateDownloadLocationTextBlock));
        updateActionButton = (global::Microsoft.UI.Xaml.Controls.Button)FindName(nameof(updateActionButton));
        updateActionButtonTextBlock = (global::Microsoft.UI.Xaml.Controls.TextBlock)FindName(nameof(updateActionButtonTextBlock));
        updateDownloadedIcon = (global::Microsoft.UI.Xaml.Controls.Button)FindName(nameof(updateDownloadedIcon));
        updateDownloadedTextBlock = (global::Microsoft.UI.Xaml.Controls.TextBlock)FindName(nameof(updateDownloadedTextBlock));
        importHandrecordsPanel = (global::Microsoft.UI.Xaml.Controls.ScrollViewer)FindName(nameof(importHandrecordsPanel));
        exportHandrecordsPanel = (global::Microsoft.UI.Xaml.Controls.ScrollViewer)FindName(nameof(exportHandrecordsPanel));
        handrecordExportControl = (global::BellaLin.BCS.UI.Controls.HandrecordExportControl)FindName(nameof(handrecordExportControl));
        handrecordImportControl = (global::BellaLin.BCS.UI.Controls.HandrecordImportControl)FindName(nameof(handrecordImportControl));
        appServerPanel = (global::Microsoft.UI.Xaml.Controls.Grid)FindName(nameof(appServerPanel));
        bridgematePlayPanel = (global::Microsoft.UI.Xaml.Controls.Grid)FindName(nameof(bridgematePlayPanel));
        bridgematePlayControl = (global::BellaLin.BCS.UI.Controls.BridgematePlayControl)FindName(nameof(bridgematePlayControl));
        bridgemate2ServerDetail = (global::BellaLin.BCS.UI.Controls.ServerDetailPageControl)FindName(nameof(bridgemate2ServerDetail));
        playerExportControl = (global::BellaLin.BCS.UI.Controls.PlayerExportControl)FindName(nameof(playerExportControl));
        bridgemate3ServerDetail = (global::BellaLin.BCS.UI.Controls.ServerDetailPageControl)FindName(nameof(bridgemate3ServerDetail));
        playerFilterChipBar = (global::BellaLin.BCS.UI.Controls.FilterChipBar)FindName(nameof(playerFilterChipBar));
        activeServersItemsControl = (global::Microsoft.UI.Xaml.Controls.ItemsControl)FindName(nameof(activeServersItemsControl));
        updatePlayersInOtherServersButton = (global::BellaLin.Framework.WinUI.Controls.AnimatedButton)FindName(nameof(updatePlayersInOtherServersButton));
        exportSelectedPlayersButton = (global::BellaLin.Framework.WinUI.Controls.AnimatedButton)FindName(nameof(exportSelectedPlayersButton));
        deleteSelectedPlayersButton = (global::BellaLin.Framework.WinUI.Controls.AnimatedButton)FindName(nameof(deleteSelectedPlayersButton));
        deleteSelectedPlayersConfirmationTextBlock = (global::Microsoft.UI.Xaml.Controls.TextBlock)FindName(nameof(deleteSelectedPlayersConfirmationTextBlock));
        deleteSelectedPlayersConfirmationBrush = (global::Microsoft.UI.Xaml.Media.SolidColorBrush)FindName(nameof(deleteSelectedPlayersConfirmationBrush));
        numberOfPlayersTextBlock = (global::Microsoft.UI.Xaml.Controls.TextBlock)FindName(nameof(numberOfPlayersTextBlock));
        numberOfSelectedPlayersTextBlock = (global::Microsoft.UI.Xaml.Controls.TextBlock)FindName(nameof(numberOfSelectedPlayersTextBlock));
        updateInOtherServersTextBlock = (global::Microsoft.UI.Xaml.Controls.TextBlock)FindName(nameof(updateInOtherServersTextBlock));
        updatedPlayersCountTextBlock = (global::Microsoft.UI.Xaml.Controls.TextBlock)FindName(nameof(updatedPlayersCountTextBlock));
        debugTabViewItem = (global::Microsoft.UI.Xaml.Controls.TabViewItem)FindName(nameof(debugTabViewItem));
        resultsFilterChipBar = (global::BellaLin.BCS.UI.Controls.FilterChipBar)FindName(nameof(resultsFilterChipBar));
        bridgeTimerWrappersItemsControl = (global::Microsoft.UI.Xaml.Controls.ItemsControl)FindName(nameof(bridgeTimerWrappersItemsControl));
        addBridgeTimerButton = (global::Microsoft.UI.Xaml.Controls.Button)FindName(nameof(addBridgeTimerButton));
        startBridgeTimersButton = (global::Microsoft.UI.Xaml.Controls.Button)FindName(nameof(startBridgeTimersButton));
        pauseBridgeTimersButton = (global::Microsoft.UI.Xaml.Controls.Button)FindName(nameof(pauseBridgeTimersButton));
        resetBridgeTimersButton = (global::Microsoft.UI.Xaml.Controls.Button)FindName(nameof(resetBridgeTimersButton));
        adjustTimeForAllBridgematesButton1 = (global::Microsoft.UI.Xaml.Controls.Button)FindName(nameof(adjustTimeForAllBridgematesButton1));
        adjustTimeForAllBridgematesButton2 = (global::Microsoft.UI.Xaml.Controls.Button)FindName(nameof(adjustTimeForAllBridgematesButton2));
        resetBridgeTimersConfirmationTextBlock = (global::Microsoft.UI.Xaml.Controls.TextBlock)FindName(nameof(resetBridgeTimersConfirmationTextBlock));
        resetBridgeTimersConfirmationBrush = (global::Microsoft.UI.Xaml.Media.SolidColorBrush)FindName(nameof(resetBridgeTimersConfirmationBrush));
        handrecordsControl = (global::BellaLin.BCS.UI.Controls.HandrecordsControl)FindName(nameof(handrecordsControl));
        recalculateButton = (global::Microsoft.UI.Xaml.Controls.Button)FindName(nameof(recalculateButton));
        printRankingsButton = (global::Microsoft.UI.Xaml.Controls.Button)FindName(nameof(printRankingsButton));
        toggleLiveRankingsButton = (global::Microsoft.UI.Xaml.Controls.Button)FindName(nameof(toggleLiveRankingsButton));
        liveRankingsPanel = (global::Microsoft.UI.Xaml.Controls.StackPanel)FindName(nameof(liveRankingsPanel));
        liveRankingsUrlTextBox = (global::Microsoft.UI.Xaml.Controls.TextBox)FindName(nameof(liveRankingsUrlTextBox));
        liveRankingsShareOverLanButton = (global::Microsoft.UI.Xaml.Controls.Button)FindName(nameof(liveRankingsShareOverLanButton));
        liveRankingsQrImage = (global::Microsoft.UI.Xaml.Controls.Image)FindName(nameof(liveRankingsQrImage));
        liveRankingsUrlTextBlock = (global::Microsoft.UI.Xaml.Controls.TextBlock)FindName(nameof(liveRankingsUrlTextBlock));
        liveRankingsButtonTextBlock = (global::Microsoft.UI.Xaml.Controls.TextBlock)FindName(nameof(liveRankingsButtonTextBlock));
        pushToLaterRoundsCheckBox = (global::Microsoft.UI.Xaml.Controls.CheckBox)FindName(nameof(pushToLaterRoundsCheckBox));
        playerRoundPillBar = (global::BellaLin.BCS.UI.Controls.PillBar)FindName(nameof(playerRoundPillBar));
        bridgeTimersItemsControl = (global::Microsoft.UI.Xaml.Controls.ItemsControl)FindName(nameof(bridgeTimersItemsControl));
        bridgematesControl = (global::BellaLin.BCS.UI.Controls.BridgematesControl)FindName(nameof(bridgematesControl));
        serversItemsControl = (global::Microsoft.UI.Xaml.Controls.ItemsControl)FindName(nameof(serversItemsControl));
        pagerCallsButton = (global::Microsoft.UI.Xaml.Controls.Button)FindName(nameof(pagerCallsButton));
        pagerActivityStatusDot = (global::BellaLin.BCS.UI.Controls.StatusDot)FindName(nameof(pagerActivityStatusDot));
        tdCallsItemsControl = (global::Microsoft.UI.Xaml.Controls.ItemsControl)FindName(nameof(tdCallsItemsControl));
        // The page bindings start where the XAML compiler's Initialize would: on the control's first Loading.
        Loading += SetupViewmodelBindingsOnLoading;
    }

    private void SetupViewmodelBindingsOnLoading(global::Microsoft.UI.Xaml.FrameworkElement sender, object args)
    {
        Loading -= SetupViewmodelBindingsOnLoading;
        SetupViewmodelBindings();
    }

    // The XAML compiler's UnloadObject, which the deferred elements of the page bindings (x:Load) call.
    private void UnloadObject(global::Microsoft.UI.Xaml.DependencyObject unloadableObject) =>
        global::Microsoft.UI.Xaml.Markup.XamlMarkupHelper.UnloadObject(unloadableObject);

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
