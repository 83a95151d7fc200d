// Stands in for the WinUI XAML compiler's output for OptionsDialogControl that is not in the repo (see XamlComponent.cs):
// InitializeComponent, Connect (the named fields and the handlers, by the connection ids of OptionsDialogControl.xaml),
// GetBindingConnector for the template binding classes that are in the repo, the fields of the obj61 template
// binding class, and the binding setters. The generated binding classes that are in the repo do the rest.
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;

namespace BellaLin.BCS.UI.Controls;

public sealed partial class OptionsDialogControl
{
    private ListView RailList, AdvancedTopicList, Bm3ProfileList, Bm2ProfileList;
    private Grid BridgemateAppPane, GeneralPane, DataConnectorPane, ScoringPane, SuspiciousPane, PagersPane, RoundTimersPane, LiveResultsPane, LoggingPane;
    private StackPanel Bm3Pane, Bm2Pane, AdvancedTopicsPanel, RoundTimerListPanel, Bm3ProfilesPanel, Bm2ProfilesPanel;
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
            case 28: case 29: case 33: case 34: ((RadioButton)target).Checked += ProfileModeRadio_Checked; break;
            case 40: ((ListView)target).SelectionChanged += RoundTimerList_SelectionChanged; break;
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
