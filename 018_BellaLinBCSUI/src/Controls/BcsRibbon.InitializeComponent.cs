// Stands in for the WinUI XAML compiler's output for BcsRibbon that is not in the repo (see XamlComponent.cs):
// InitializeComponent, loading BcsRibbon.4.xaml, the one of its XAML files that holds what its code names; Connect
// (the named fields and the handlers, by the connection ids of that file); GetBindingConnector for the template
// binding classes that are in the repo; the binding setters. Those binding classes do the rest.
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using BellaLin.Framework.WinUI.Controls;

namespace BellaLin.BCS.UI.Controls;

public sealed partial class BcsRibbon
{
    private RadioButton TabEvent, TabAdvanced, TabBm3, TabBm2, TabApp, TabDebug;
    private StackPanel BodyEvent, BodyAdvanced, BodyBm3, BodyBm2, BodyApp, BodyDebug;
    private ScrollViewer BodyScroller;
    private Button ScrollLeftButton, ScrollRightButton;
    private Flyout OpenEventFlyout, MockSourceFlyout, MockFillFlyout;
    private Grid OpenEventFlyoutRoot, MockSourceFlyoutRoot, MockFillFlyoutRoot, AboutFlyoutRoot;
    private Image AboutLogo;
    private TextBlock DebugModeText;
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
            case 53:
                OpenEventFlyout = (Flyout)target;
                OpenEventFlyout.Opened += OpenEventFlyout_Opened;
                break;
            case 55: ((EventsOverviewControl)target).EventLoadingRequested += RecentEvents_EventLoadingRequested; break;
            case 59: ((Button)target).Click += OpenSelectedEvent_Click; break;
            case 60:
                MockSourceFlyout = (Flyout)target;
                MockSourceFlyout.Opened += MockSourceFlyout_Opened;
                break;
            case 62: ((EventsOverviewControl)target).EventLoadingRequested += MockSource_EventLoadingRequested; break;
            case 171: ((Flyout)target).Opening += DataConnectorFlyout_Opening; break;
            case 173: ((Button)target).Click += CopyLanAddress_Click; break;
            case 176:
                ((UIElement)target).PointerEntered += DataConnectorStatus_PointerEntered;
                ((UIElement)target).Tapped += DataConnectorStatus_Tapped;
                break;
            case 197:
                ((Flyout)target).Opened += AboutFlyout_Opened;
                ((Flyout)target).Closed += AboutFlyout_Closed;
                break;
            case 199:
                MockFillFlyout = (Flyout)target;
                MockFillFlyout.Opened += MockFillFlyout_Opened;
                break;
            case 202: ((EventsOverviewControl)target).EventLoadingRequested += MockFill_EventLoadingRequested; break;
            case 203: ((Button)target).Click += FillMockEvent_Click; break;
            case 207: TabBm3 = (RadioButton)target; TabBm3.Checked += Tab_Checked; break;
            case 208: TabBm2 = (RadioButton)target; TabBm2.Checked += Tab_Checked; break;
            case 209: TabApp = (RadioButton)target; TabApp.Checked += Tab_Checked; break;
            case 211: TabDebug = (RadioButton)target; TabDebug.Checked += Tab_Checked; break;
            case 302: ((Button)target).Click += UseMockSource_Click; break;
            case 303: ((RibbonToggleButton)target).Checked += WifiMgmt_Checked; break;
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
        }
    }

    public global::Microsoft.UI.Xaml.Markup.IComponentConnector GetBindingConnector(int connectionId, object target)
    {
        global::Microsoft.UI.Xaml.Markup.IComponentConnector returnValue = null;
        switch (connectionId)
        {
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
