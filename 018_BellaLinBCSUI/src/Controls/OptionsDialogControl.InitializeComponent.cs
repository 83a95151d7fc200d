// Stands in for the WinUI XAML compiler's output for OptionsDialogControl that is not in the repo (see XamlComponent.cs):
// InitializeComponent, Connect (the named fields and the handlers, by the connection ids of OptionsDialogControl.xaml),
// GetBindingConnector for the template binding classes that are in the repo, the fields of the obj61 template
// binding class, and the binding setters. The generated binding classes that are in the repo do the rest; the page's
// own bindings are set in code (OptionsDialogControl.PageBindings.cs), over the fields Connect sets here.
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using BellaLin.Framework.WinUI.Controls;

namespace BellaLin.BCS.UI.Controls;

public sealed partial class OptionsDialogControl
{
    private ListView RailList, AdvancedTopicList, Bm3ProfileList, Bm2ProfileList;
    private Grid BridgemateAppPane, GeneralPane, DataConnectorPane, ScoringPane, SuspiciousPane, PagersPane, RoundTimersPane, LiveResultsPane, LoggingPane;
    private StackPanel Bm3Pane, Bm2Pane, AdvancedTopicsPanel, RoundTimerListPanel, Bm3ProfilesPanel, Bm2ProfilesPanel;
    private BridgemateAppOptionsControl BridgemateAppOptions;
    private GeneralOptionsControl GeneralOptions;
    private DataConnectorOptionsControl DataConnectorOptions;
    private StackedSettingsControl ScoringSettings, Bm3Settings, Bm2Settings;
    private SuspiciousContractSettingsControl SuspiciousContractSettings;
    private PagersControl PagersOptions;
    private RoundTimersOptionsControl RoundTimersOptions;
    private LiveResultsOptionsControl LiveResultsOptions;
    private ApplicationSettingsControl LoggingOptions;
    private Button Bm3PushSettingsButton, Bm2PushSettingsButton, AddRoundTimerButton, Bm3CopyProfileButton, Bm2CopyProfileButton, Bm3ImportProfileButton, Bm2ImportProfileButton;
    private TextBlock Bm3PushSettingsText, Bm2PushSettingsText, Bm3ImportProfileText, Bm2ImportProfileText;
    private RadioButton Bridgemate3ApplicationSettingsRadioButton, Bridgemate3ProfileSettingsRadioButton, Bridgemate2ApplicationSettingsRadioButton, Bridgemate2ProfileSettingsRadioButton;
    private ListViewItem Bm2RailItem, Bm3RailItem;
    private ListView RoundTimerList;
    private Flyout Bm3ImportProfileFlyout, Bm2ImportProfileFlyout;
    private MenuFlyoutItem Bm3ExportProfileMenuItem, Bm2ExportProfileMenuItem;
    private bool _contentLoaded;


    public void InitializeComponent()
    {
        if (_contentLoaded)
            return;
        _contentLoaded = true;
        XamlComponent.Load(this, nameof(OptionsDialogControl));
    }

    public void Connect(int connectionId, object target)
    {
        switch (connectionId)
        {
            case 1: ((UIElement)target).KeyDown += Root_KeyDown; break;
            case 16: BridgemateAppOptions = (BridgemateAppOptionsControl)target; break;
            case 17: GeneralOptions = (GeneralOptionsControl)target; break;
            case 18: DataConnectorOptions = (DataConnectorOptionsControl)target; break;
            case 19: ScoringSettings = (StackedSettingsControl)target; break;
            case 20: SuspiciousContractSettings = (SuspiciousContractSettingsControl)target; break;
            case 21: PagersOptions = (PagersControl)target; break;
            case 22: RoundTimersOptions = (RoundTimersOptionsControl)target; break;
            case 23: LiveResultsOptions = (LiveResultsOptionsControl)target; break;
            case 24: LoggingOptions = (ApplicationSettingsControl)target; break;
            case 25: Bm3Settings = (StackedSettingsControl)target; break;
            case 26: Bm3PushSettingsButton = (Button)target; break;
            case 27: Bm3PushSettingsText = (TextBlock)target; break;
            case 30: Bm2Settings = (StackedSettingsControl)target; break;
            case 31: Bm2PushSettingsButton = (Button)target; break;
            case 32: Bm2PushSettingsText = (TextBlock)target; break;
            case 28: case 29: case 33: case 34:
                var radio = (RadioButton)target;
                if (connectionId == 28) Bridgemate3ApplicationSettingsRadioButton = radio;
                else if (connectionId == 29) Bridgemate3ProfileSettingsRadioButton = radio;
                else if (connectionId == 33) Bridgemate2ApplicationSettingsRadioButton = radio;
                else Bridgemate2ProfileSettingsRadioButton = radio;
                radio.Checked += ProfileModeRadio_Checked;
                break;
            case 35: Bm2RailItem = (ListViewItem)target; break;
            case 36: Bm3RailItem = (ListViewItem)target; break;
            case 40:
                RoundTimerList = (ListView)target;
                RoundTimerList.SelectionChanged += RoundTimerList_SelectionChanged;
                break;
            case 41: AddRoundTimerButton = (Button)target; break;
            case 49: Bm3CopyProfileButton = (Button)target; break;
            case 50: Bm3ImportProfileButton = (Button)target; break;
            case 51: Bm3ImportProfileFlyout = (Flyout)target; break;
            case 52: Bm3ImportProfileText = (TextBlock)target; break;
            case 58: Bm3ExportProfileMenuItem = (MenuFlyoutItem)target; break;
            case 67: Bm2CopyProfileButton = (Button)target; break;
            case 68: Bm2ImportProfileButton = (Button)target; break;
            case 69: Bm2ImportProfileFlyout = (Flyout)target; break;
            case 70: Bm2ImportProfileText = (TextBlock)target; break;
            case 76: Bm2ExportProfileMenuItem = (MenuFlyoutItem)target; break;
            case 48:
            case 66:
                var profileList = (ListView)target;
                if (connectionId == 48) Bm3ProfileList = profileList; else Bm2ProfileList = profileList;
                profileList.SelectionChanged += ProfileList_SelectionChanged;
                profileList.RightTapped += ProfileList_RightTapped;
                profileList.Tapped += ProfileList_Tapped;
                break;
            case 63:
            case 81:
                ((UIElement)target).KeyDown += ProfileName_KeyDown;
                ((UIElement)target).LostFocus += ProfileName_LostFocus;
                break;
            case 90:
                RailList = (ListView)target;
                RailList.SelectionChanged += RailList_SelectionChanged;
                RailList.Loaded += RailList_Loaded;
                break;
            case 91: BridgemateAppPane = (Grid)target; break;
            case 92: GeneralPane = (Grid)target; break;
            case 93: DataConnectorPane = (Grid)target; break;
            case 94: ScoringPane = (Grid)target; break;
            case 95: SuspiciousPane = (Grid)target; break;
            case 96: PagersPane = (Grid)target; break;
            case 97: RoundTimersPane = (Grid)target; break;
            case 98: LiveResultsPane = (Grid)target; break;
            case 99: LoggingPane = (Grid)target; break;
            case 100: Bm3Pane = (StackPanel)target; break;
            case 101: Bm2Pane = (StackPanel)target; break;
            case 102: AdvancedTopicsPanel = (StackPanel)target; break;
            case 103:
                AdvancedTopicList = (ListView)target;
                AdvancedTopicList.SelectionChanged += AdvancedTopicList_SelectionChanged;
                break;
            case 104: RoundTimerListPanel = (StackPanel)target; break;
            case 105: Bm3ProfilesPanel = (StackPanel)target; break;
            case 112: Bm2ProfilesPanel = (StackPanel)target; break;
            case 106: case 113: ((KeyboardAccelerator)target).Invoked += CopyAccelerator_Invoked; break;
            case 107: case 114: ((KeyboardAccelerator)target).Invoked += DeleteAccelerator_Invoked; break;
            case 108: case 115: ((MenuFlyout)target).Opening += ProfileMenu_Opening; break;
            case 109: case 116: ((MenuFlyoutItem)target).Click += RenameProfile_Click; break;
            case 110: case 117: ((MenuFlyoutItem)target).Click += MakeDefaultProfile_Click; break;
            case 111: case 118: ((MenuFlyoutItem)target).Click += DeleteProfile_Click; break;
            case 119: ((Button)target).Click += ApplyButton_Click; break;
            case 120: ((Button)target).Click += CancelButton_Click; break;
        }
    }

    public global::Microsoft.UI.Xaml.Markup.IComponentConnector GetBindingConnector(int connectionId, object target)
    {
        global::Microsoft.UI.Xaml.Markup.IComponentConnector returnValue = null;
        switch (connectionId)
        {
            case 61:
            {
                global::Microsoft.UI.Xaml.Controls.Grid element61 = (global::Microsoft.UI.Xaml.Controls.Grid)target;
                OptionsDialogControl_obj61_Bindings bindings = new OptionsDialogControl_obj61_Bindings();
                returnValue = bindings;
                bindings.SetDataRoot(((global::Microsoft.UI.Xaml.FrameworkElement)element61).DataContext);
                bindings.SetConverterLookupRoot(this);
                ((global::Microsoft.UI.Xaml.FrameworkElement)element61).DataContextChanged += bindings.DataContextChangedHandler;
                global::Microsoft.UI.Xaml.DataTemplate.SetExtensionInstance(element61, bindings);
                global::Microsoft.UI.Xaml.Markup.XamlBindingHelper.SetDataTemplateComponent(element61, bindings);
            }
            break;
            case 79:
            {
                global::Microsoft.UI.Xaml.Controls.Grid element79 = (global::Microsoft.UI.Xaml.Controls.Grid)target;
                OptionsDialogControl_obj79_Bindings bindings = new OptionsDialogControl_obj79_Bindings();
                returnValue = bindings;
                bindings.SetDataRoot(((global::Microsoft.UI.Xaml.FrameworkElement)element79).DataContext);
                bindings.SetConverterLookupRoot(this);
                ((global::Microsoft.UI.Xaml.FrameworkElement)element79).DataContextChanged += bindings.DataContextChangedHandler;
                global::Microsoft.UI.Xaml.DataTemplate.SetExtensionInstance(element79, bindings);
                global::Microsoft.UI.Xaml.Markup.XamlBindingHelper.SetDataTemplateComponent(element79, bindings);
            }
            break;
        }
        return returnValue;
    }

    private static partial class XamlBindingSetters
    {
        public static void Set_Microsoft_UI_Xaml_Controls_TextBlock_Text(global::Microsoft.UI.Xaml.Controls.TextBlock obj, global::System.String value, string targetNullValue = null)
        {
            if (value == null && targetNullValue != null)
            {
                value = (global::System.String)global::Microsoft.UI.Xaml.Markup.XamlBindingHelper.ConvertValue(typeof(global::System.String), targetNullValue);
            }
            obj.Text = value;
        }
        public static void Set_Microsoft_UI_Xaml_Controls_TextBox_Text(global::Microsoft.UI.Xaml.Controls.TextBox obj, global::System.String value, string targetNullValue = null)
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

    private partial class OptionsDialogControl_obj61_Bindings
    {
        // The fields of this template binding class, which no file of the repo holds; they are those of its twin,
        // OptionsDialogControl_obj79_Bindings.
        private global::BellaLin.Framework.WinUI.Viewmodels.SettingsProfileViewmodel dataRoot;
        private bool initialized = false;
        private const int NOT_PHASED = (1 << 31);
        private const int DATA_CHANGED = (1 << 30);
        private global::Microsoft.UI.Xaml.ResourceDictionary localResources;
        private global::System.WeakReference<global::Microsoft.UI.Xaml.FrameworkElement> converterLookupRoot;
        private bool removedDataContextHandler;
        private global::System.WeakReference obj61;
        private global::Microsoft.UI.Xaml.Controls.TextBlock obj62;
        private global::Microsoft.UI.Xaml.Controls.TextBox obj63;
        private global::Microsoft.UI.Xaml.Controls.FontIcon obj64;
        private OptionsDialogControl_obj61_BindingsTracking bindingsTracking;
    }
}
