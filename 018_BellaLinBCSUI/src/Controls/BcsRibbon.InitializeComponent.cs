// Stands in for the WinUI XAML compiler's output for BcsRibbon that is not in the repo (see XamlComponent.cs):
// InitializeComponent, loading BcsRibbon.4.xaml, the one of its XAML files that holds what its code names; Connect
// (the named fields and the handlers, by the connection ids of that file); GetBindingConnector for the template
// binding classes that are in the repo, and for the page (id 1) the start of its bindings, which BcsRibbon.RibbonBindings.cs and
// BcsRibbon.ServerRibbonBindings.cs set in code; the binding setters. Those binding classes do the rest.
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using BellaLin.Framework.WinUI.Controls;

namespace BellaLin.BCS.UI.Controls;

public sealed partial class BcsRibbon
{
    private RadioButton TabEvent, TabAdvanced, TabBm3, TabBm2, TabApp, TabDebug;
    private StackPanel BodyEvent, BodyAdvanced, BodyBm3, BodyBm2, BodyApp, BodyDebug;
    private ScrollViewer BodyScroller;
    private Button ScrollLeftButton, ScrollRightButton;
    private Flyout OpenEventFlyout, MockSourceFlyout, MockFillFlyout;
    private Grid RibbonRoot, OpenEventFlyoutRoot, MockSourceFlyoutRoot, MockFillFlyoutRoot, AboutFlyoutRoot;
    private Image AboutLogo;
    private TextBlock DebugModeText;
    private RibbonButton addMockServerButton, removeMockServerButton, selectMockEventQueueButton, mockSourceButton,
        createMockFromBwsButton, mockFillButton, fillInMockEventButton, resumeMockButton, uploadExternalPlayerDataButton,
        appServerInitializeButton, bridgemate2InitializeButton, resetAndRebootButton, resetBridgemate2NetworkButton,
        refreshBridgemate2ServerButton, refreshBridgemate3ServerButton, changeDataExchangeButton, pollInitDataButton,
        pollContinueDataButton, initializeServersButton, rebootServersButton, deleteHandrecordsButton, noEventLoadedButton,
        closeEventButton, userGuideButton;
    private RibbonToggleButton oneEventQueueItemToggle, tenEventQueueItemsToggle, fiftyEventQueueItemsToggle,
        byteLoggingToggle, bridgematePlayToggle, bridgemate2ResultsPerTableToggle, bridgemate2HandrecordsToggle,
        bridgemate2ChannelToggle, offlineModeToggle, wifiManagementToggle, showSessionsInAppToggle, acceptBackupScoresToggle,
        pushBackupScoresToggle, dataConnectorRunningToggle, dataConnectorPausedToggle, importHandrecordsToggle,
        exportHandrecordsToggle, startMonitoringButton, stopMonitoringButton;
    private EventsOverviewControl mockFillEventsOverview, mockEventsOverview, eventsOverview;
    private CheckBox mockFillPlayersCheckBox, mockFillHandRecordsCheckBox, mockFillBoardResultsCheckBox;
    private Button fillMockEventButton, monitoringIndicator, confirmEventSelectionButton, selectEventButton;
    private Flyout appServerInitializeFlyout, resetAndRebootFlyout, bridgemate2InitializeFlyout, updateServerFlyout,
        deleteAllPlayersFlyout, uploadPlayersFlyout, showPlayerDataFlyout, softResetServerFlyout, fullyCleanupServerFlyout,
        rebootServerFlyout, initializeServerFlyout, resetBridgemate2NetworkFlyout, changeDataExchangeFlyout, serversFlyout,
        deleteHandrecordsFlyout, closeEventFlyout;
    private TextBlock appServerInitializeDescription, updateServerDescription, deleteAllPlayersDescription,
        uploadPlayersDescription, showPlayerDataDescription, softResetServerDescription, fullyCleanupServerDescription,
        rebootServerDescription, initializeServerDescription, resetBridgemate2NetworkDescription,
        changeDataExchangeDescription, dataConnectorProtocolText, dataConnectorConnectedText, lanAddressesHeader,
        aboutProductText, aboutCopyrightText, initializeServersDescription, rebootServersDescription,
        deleteHandrecordsDescription, monitoringStatusText, blockingErrorsPanel, closeEventDescription;
    private Border debugToolsBorder, bridgemate3ServerBorder, bridgemate2ServerBorder;
    private RibbonGroup debugToolsGroup, bridgemate3ServerGroup, bridgemate2ServerGroup;
    private StackPanel dataConnectorStatusPanel;
    private LED dataConnectorLed;
    private ItemsControl dataConnectorMessagesList, lanAddressesList, monitoringErrorsList;
    private StatusDot monitoringStatusDot;
    private InfoBar alternativeScoringDatabaseInfoBar;
    private ToggleButton legacyRibbonToggle;
    private bool _contentLoaded;

    private interface IBcsRibbon_Bindings
    {
        void Initialize();
        void Update();
        void StopTracking();
        void DisconnectUnloadedObject(int connectionId);
    }

    public void InitializeComponent()
    {
        if (_contentLoaded)
            return;
        _contentLoaded = true;
        XamlComponent.Load(this, "BcsRibbon.4");
    }

    public void Connect(int connectionId, object target)
    {
        switch (connectionId)
        {
            case 41: addMockServerButton = (RibbonButton)target; break;
            case 42: removeMockServerButton = (RibbonButton)target; break;
            case 43: selectMockEventQueueButton = (RibbonButton)target; break;
            case 44: mockSourceButton = (RibbonButton)target; break;
            case 45: createMockFromBwsButton = (RibbonButton)target; break;
            case 46: mockFillButton = (RibbonButton)target; break;
            case 47: fillInMockEventButton = (RibbonButton)target; break;
            case 48: resumeMockButton = (RibbonButton)target; break;
            case 49: oneEventQueueItemToggle = (RibbonToggleButton)target; break;
            case 50: tenEventQueueItemsToggle = (RibbonToggleButton)target; break;
            case 51: fiftyEventQueueItemsToggle = (RibbonToggleButton)target; break;
            case 52: uploadExternalPlayerDataButton = (RibbonButton)target; break;
            case 53:
                MockFillFlyout = (Flyout)target;
                MockFillFlyout.Opened += MockFillFlyout_Opened;
                break;
            case 55:
                mockFillEventsOverview = (EventsOverviewControl)target;
                mockFillEventsOverview.EventLoadingRequested += MockFill_EventLoadingRequested;
                break;
            case 56: mockFillPlayersCheckBox = (CheckBox)target; break;
            case 57: mockFillHandRecordsCheckBox = (CheckBox)target; break;
            case 58: mockFillBoardResultsCheckBox = (CheckBox)target; break;
            case 59:
                fillMockEventButton = (Button)target;
                fillMockEventButton.Click += FillMockEvent_Click;
                break;
            case 60:
                MockSourceFlyout = (Flyout)target;
                MockSourceFlyout.Opened += MockSourceFlyout_Opened;
                break;
            case 62:
                mockEventsOverview = (EventsOverviewControl)target;
                mockEventsOverview.EventLoadingRequested += MockSource_EventLoadingRequested;
                break;
            case 64: byteLoggingToggle = (RibbonToggleButton)target; break;
            case 65: appServerInitializeButton = (RibbonButton)target; break;
            case 66: bridgematePlayToggle = (RibbonToggleButton)target; break;
            case 67: appServerInitializeFlyout = (Flyout)target; break;
            case 68: appServerInitializeDescription = (TextBlock)target; break;
            case 69: bridgemate2ResultsPerTableToggle = (RibbonToggleButton)target; break;
            case 70: bridgemate2HandrecordsToggle = (RibbonToggleButton)target; break;
            case 71: bridgemate2ChannelToggle = (RibbonToggleButton)target; break;
            case 72: bridgemate2InitializeButton = (RibbonButton)target; break;
            case 73: resetAndRebootButton = (RibbonButton)target; break;
            case 74: deviceFirmwareUpdateToggle = (RibbonToggleButton)target; break;
            case 75: resetAndRebootFlyout = (Flyout)target; break;
            case 76: resetAndRebootDescription = (TextBlock)target; break;
            case 77: bridgemate2InitializeFlyout = (Flyout)target; break;
            case 78: bridgemate2InitializeDescription = (TextBlock)target; break;
            case 79: debugToolsBorder = (Border)target; break;
            case 80: debugToolsGroup = (RibbonGroup)target; break;
            case 81: enableMtpToggle = (RibbonToggleButton)target; break;
            case 82: permanentMtpStateToggle = (RibbonToggleButton)target; break;
            case 83: simulateServerUpdateToggle = (RibbonToggleButton)target; break;
            case 84: productionEndpointToggle = (RibbonToggleButton)target; break;
            case 85: testEndpointToggle = (RibbonToggleButton)target; break;
            case 86: developEndpointToggle = (RibbonToggleButton)target; break;
            case 87: resultsPerTableToggle = (RibbonToggleButton)target; break;
            case 88: handrecordsToggle = (RibbonToggleButton)target; break;
            case 89: checkForServerUpdateButton = (RibbonButton)target; break;
            case 90: updateServerButton = (RibbonButton)target; break;
            case 91: updateServerFlyout = (Flyout)target; break;
            case 92: updateServerDescription = (TextBlock)target; break;
            case 93: barOrdersControlToggle = (RibbonToggleButton)target; break;
            case 94: showPlayerDataButton = (RibbonButton)target; break;
            case 95: uploadPlayersButton = (RibbonButton)target; break;
            case 96: deleteAllPlayersButton = (RibbonButton)target; break;
            case 97: deleteAllPlayersFlyout = (Flyout)target; break;
            case 98: deleteAllPlayersDescription = (TextBlock)target; break;
            case 99: uploadPlayersFlyout = (Flyout)target; break;
            case 100: uploadPlayersDescription = (TextBlock)target; break;
            case 101: showPlayerDataFlyout = (Flyout)target; break;
            case 102: showPlayerDataDescription = (TextBlock)target; break;
            case 103: softResetServerButton = (RibbonButton)target; break;
            case 104: softResetDropBarItemsToggle = (RibbonToggleButton)target; break;
            case 105: softResetDropBarOrdersToggle = (RibbonToggleButton)target; break;
            case 106: softResetDropPlayersToggle = (RibbonToggleButton)target; break;
            case 107: softResetServerFlyout = (Flyout)target; break;
            case 108: softResetServerDescription = (TextBlock)target; break;
            case 109: initializeServerButton = (RibbonButton)target; break;
            case 110: rebootServerButton = (RibbonButton)target; break;
            case 111: fullyCleanupServerButton = (RibbonButton)target; break;
            case 112: fullyCleanupServerFlyout = (Flyout)target; break;
            case 113: fullyCleanupServerDescription = (TextBlock)target; break;
            case 114: rebootServerFlyout = (Flyout)target; break;
            case 115: rebootServerDescription = (TextBlock)target; break;
            case 116: initializeServerFlyout = (Flyout)target; break;
            case 117: initializeServerDescription = (TextBlock)target; break;
            case 118: registrationControlToggle = (RibbonToggleButton)target; break;
            case 119: channelControlToggle = (RibbonToggleButton)target; break;
            case 120: wifiControlToggle = (RibbonToggleButton)target; break;
            case 121: bridgemate3ServerBorder = (Border)target; break;
            case 122: bridgemate3ServerGroup = (RibbonGroup)target; break;
            case 123: bridgemate2ServerBorder = (Border)target; break;
            case 124: bridgemate2ServerGroup = (RibbonGroup)target; break;
            case 125: useAppServerToggle = (RibbonToggleButton)target; break;
            case 126: resetBridgemate2NetworkButton = (RibbonButton)target; break;
            case 127: refreshBridgemate2ServerButton = (RibbonButton)target; break;
            case 128: resetBridgemate2NetworkFlyout = (Flyout)target; break;
            case 129: resetBridgemate2NetworkDescription = (TextBlock)target; break;
            case 130: offlineModeToggle = (RibbonToggleButton)target; break;
            case 131:
                wifiManagementToggle = (RibbonToggleButton)target;
                wifiManagementToggle.Checked += WifiMgmt_Checked;
                break;
            case 132: refreshBridgemate3ServerButton = (RibbonButton)target; break;
            case 133: showSessionsInAppToggle = (RibbonToggleButton)target; break;
            case 134: acceptBackupScoresToggle = (RibbonToggleButton)target; break;
            case 135: pushBackupScoresToggle = (RibbonToggleButton)target; break;
            case 136:
                dataConnectorStatusPanel = (StackPanel)target;
                dataConnectorStatusPanel.PointerEntered += DataConnectorStatus_PointerEntered;
                dataConnectorStatusPanel.Tapped += DataConnectorStatus_Tapped;
                break;
            case 137: changeDataExchangeButton = (RibbonButton)target; break;
            case 138: pollInitDataButton = (RibbonButton)target; break;
            case 139: pollContinueDataButton = (RibbonButton)target; break;
            case 140: dataConnectorRunningToggle = (RibbonToggleButton)target; break;
            case 141: dataConnectorPausedToggle = (RibbonToggleButton)target; break;
            case 142: changeDataExchangeFlyout = (Flyout)target; break;
            case 143: changeDataExchangeDescription = (TextBlock)target; break;
            case 144: dataConnectorLed = (LED)target; break;
            case 146: dataConnectorMessagesList = (ItemsControl)target; break;
            case 149: dataConnectorProtocolText = (TextBlock)target; break;
            case 150: dataConnectorConnectedText = (TextBlock)target; break;
            case 151: lanAddressesHeader = (TextBlock)target; break;
            case 152: lanAddressesList = (ItemsControl)target; break;
            case 160: aboutProductText = (TextBlock)target; break;
            case 161: aboutCopyrightText = (TextBlock)target; break;
            case 163: initializeServersButton = (RibbonButton)target; break;
            case 164: rebootServersButton = (RibbonButton)target; break;
            case 165: serversFlyout = (Flyout)target; break;
            case 166: initializeServersDescription = (TextBlock)target; break;
            case 167: rebootServersDescription = (TextBlock)target; break;
            case 168: importHandrecordsToggle = (RibbonToggleButton)target; break;
            case 169: exportHandrecordsToggle = (RibbonToggleButton)target; break;
            case 170: deleteHandrecordsButton = (RibbonButton)target; break;
            case 171: deleteHandrecordsFlyout = (Flyout)target; break;
            case 172: deleteHandrecordsDescription = (TextBlock)target; break;
            case 173: monitoringIndicator = (Button)target; break;
            case 174: startMonitoringButton = (RibbonToggleButton)target; break;
            case 175: stopMonitoringButton = (RibbonToggleButton)target; break;
            case 176: monitoringStatusDot = (StatusDot)target; break;
            case 177: monitoringStatusText = (TextBlock)target; break;
            case 178: blockingErrorsPanel = (TextBlock)target; break;
            case 179: monitoringErrorsList = (ItemsControl)target; break;
            case 193: noEventLoadedButton = (RibbonButton)target; break;
            case 194: closeEventButton = (RibbonButton)target; break;
            case 196: userGuideButton = (RibbonButton)target; break;
            case 197: closeEventFlyout = (Flyout)target; break;
            case 198: closeEventDescription = (TextBlock)target; break;
            case 199:
                OpenEventFlyout = (Flyout)target;
                OpenEventFlyout.Opened += OpenEventFlyout_Opened;
                break;
            case 201: alternativeScoringDatabaseInfoBar = (InfoBar)target; break;
            case 202:
                eventsOverview = (EventsOverviewControl)target;
                eventsOverview.EventLoadingRequested += RecentEvents_EventLoadingRequested;
                break;
            case 203:
                confirmEventSelectionButton = (Button)target;
                confirmEventSelectionButton.Click += OpenSelectedEvent_Click;
                break;
            case 204: selectEventButton = (Button)target; break;
            case 205: legacyRibbonToggle = (ToggleButton)target; break;
            case 207: TabBm3 = (RadioButton)target; TabBm3.Checked += Tab_Checked; break;
            case 208: TabBm2 = (RadioButton)target; TabBm2.Checked += Tab_Checked; break;
            case 209: TabApp = (RadioButton)target; TabApp.Checked += Tab_Checked; break;
            case 211: TabDebug = (RadioButton)target; TabDebug.Checked += Tab_Checked; break;
            case 302: ((Button)target).Click += UseMockSource_Click; break;
            case 304: ((RibbonButton)target).Click += OptionsButton_Click; break;
            case 305: TabEvent = (RadioButton)target; TabEvent.Checked += Tab_Checked; break;
            case 306: TabAdvanced = (RadioButton)target; TabAdvanced.Checked += Tab_Checked; break;
            case 307:
                BodyScroller = (ScrollViewer)target;
                BodyScroller.SizeChanged += BodyScroller_SizeChanged;
                BodyScroller.ViewChanged += BodyScroller_ViewChanged;
                break;
            case 308: ScrollLeftButton = (Button)target; ScrollLeftButton.Click += ScrollLeftButton_Click; break;
            case 309: ScrollRightButton = (Button)target; ScrollRightButton.Click += ScrollRightButton_Click; break;
            case 310: BodyEvent = (StackPanel)target; break;
            case 311: BodyBm3 = (StackPanel)target; break;
            case 312: BodyBm2 = (StackPanel)target; break;
            case 313: BodyApp = (StackPanel)target; break;
            case 314: BodyAdvanced = (StackPanel)target; break;
            case 315: BodyDebug = (StackPanel)target; break;
            case 316:
                AboutFlyoutRoot = (Grid)target;
                AboutFlyoutRoot.KeyDown += AboutFlyoutRoot_KeyDown;
                break;
            case 317: AboutLogo = (Image)target; break;
            case 318: DebugModeText = (TextBlock)target; break;
            case 319: OpenEventFlyoutRoot = (Grid)target; break;
            case 320: MockSourceFlyoutRoot = (Grid)target; break;
            case 321: MockFillFlyoutRoot = (Grid)target; break;
            case 322: RibbonRoot = (Grid)target; break;
            case 323: ((Flyout)target).Opening += DataConnectorFlyout_Opening; break;
            case 324: ((Button)target).Click += CopyLanAddress_Click; break;
            case 325:
                ((Flyout)target).Opened += AboutFlyout_Opened;
                ((Flyout)target).Closed += AboutFlyout_Closed;
                break;
        }
    }

    public global::Microsoft.UI.Xaml.Markup.IComponentConnector GetBindingConnector(int connectionId, object target)
    {
        global::Microsoft.UI.Xaml.Markup.IComponentConnector returnValue = null;
        switch (connectionId)
        {
            case 1:
            {
                // The page's bindings start when the ribbon loads, where the generated obj1 bindings run Initialize.
                ((global::Microsoft.UI.Xaml.FrameworkElement)target).Loading += (_, _) =>
                {
                    InitializeRibbonBindings();
                    CreateServerRibbonBindings();
                };
            }
            break;
            case 154:
            {
                global::Microsoft.UI.Xaml.Controls.Grid element154 = (global::Microsoft.UI.Xaml.Controls.Grid)target;
                BcsRibbon_obj154_Bindings bindings = new BcsRibbon_obj154_Bindings();
                returnValue = bindings;
                bindings.SetDataRoot(((global::Microsoft.UI.Xaml.FrameworkElement)element154).DataContext);

                ((global::Microsoft.UI.Xaml.FrameworkElement)element154).DataContextChanged += bindings.DataContextChangedHandler;
                global::Microsoft.UI.Xaml.DataTemplate.SetExtensionInstance(element154, bindings);
                global::Microsoft.UI.Xaml.Markup.XamlBindingHelper.SetDataTemplateComponent(element154, bindings);
            }
            break;
            case 181:
            {
                global::Microsoft.UI.Xaml.Controls.Border element181 = (global::Microsoft.UI.Xaml.Controls.Border)target;
                BcsRibbon_obj181_Bindings bindings = new BcsRibbon_obj181_Bindings();
                returnValue = bindings;
                bindings.SetDataRoot(((global::Microsoft.UI.Xaml.FrameworkElement)element181).DataContext);
                bindings.SetConverterLookupRoot(this);
                ((global::Microsoft.UI.Xaml.FrameworkElement)element181).DataContextChanged += bindings.DataContextChangedHandler;
                global::Microsoft.UI.Xaml.DataTemplate.SetExtensionInstance(element181, bindings);
                global::Microsoft.UI.Xaml.Markup.XamlBindingHelper.SetDataTemplateComponent(element181, bindings);
            }
            break;
            case 192:
            {
                global::Microsoft.UI.Xaml.Controls.TextBlock element192 = (global::Microsoft.UI.Xaml.Controls.TextBlock)target;
                BcsRibbon_obj192_Bindings bindings = new BcsRibbon_obj192_Bindings();
                returnValue = bindings;
                bindings.SetDataRoot(((global::Microsoft.UI.Xaml.FrameworkElement)element192).DataContext);

                ((global::Microsoft.UI.Xaml.FrameworkElement)element192).DataContextChanged += bindings.DataContextChangedHandler;
                global::Microsoft.UI.Xaml.DataTemplate.SetExtensionInstance(element192, bindings);
                global::Microsoft.UI.Xaml.Markup.XamlBindingHelper.SetDataTemplateComponent(element192, bindings);
            }
            break;
        }
        return returnValue;
    }

    private static partial class XamlBindingSetters
    {
        public static void Set_BellaLin_BCS_UI_Controls_StatusDot_Status(global::BellaLin.BCS.UI.Controls.StatusDot obj, global::BellaLin.BCS.UI.Controls.LED.LEDStatus value)
        {
            obj.Status = value;
        }
        public static void Set_Microsoft_UI_Xaml_Controls_ItemsControl_ItemsSource(global::Microsoft.UI.Xaml.Controls.ItemsControl obj, object value, string targetNullValue = null)
        {
            if (value == null && targetNullValue != null)
            {
                value = (object)global::Microsoft.UI.Xaml.Markup.XamlBindingHelper.ConvertValue(typeof(object), targetNullValue);
            }
            obj.ItemsSource = value;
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
        public static void Set_Microsoft_UI_Xaml_UIElement_Visibility(global::Microsoft.UI.Xaml.UIElement obj, global::Microsoft.UI.Xaml.Visibility value)
        {
            obj.Visibility = value;
        }
    }
}
