// Stands in for the WinUI XAML compiler's output for BcsRibbon that is not in the repo (see XamlComponent.cs);
// the generated code that is in the repo (Connect, the binding classes) does the rest.
namespace BellaLin.BCS.UI.Controls;

public sealed partial class BcsRibbon
{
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
    }

    public global::Microsoft.UI.Xaml.Markup.IComponentConnector GetBindingConnector(int connectionId, object target)
    {
        global::Microsoft.UI.Xaml.Markup.IComponentConnector returnValue = null;
        switch (connectionId)
        {
            case 1:
            {
                global::Microsoft.UI.Xaml.Controls.UserControl element1 = (global::Microsoft.UI.Xaml.Controls.UserControl)target;
                BcsRibbon_obj1_Bindings bindings = new BcsRibbon_obj1_Bindings();
                returnValue = bindings;
                bindings.SetDataRoot(this);
                bindings.SetConverterLookupRoot(this);
                this.Bindings = bindings;
                ((global::Microsoft.UI.Xaml.FrameworkElement)element1).Loading += bindings.Loading;
            }
            break;
            case 154:
            {
                global::Microsoft.UI.Xaml.Controls.Grid element154 = (global::Microsoft.UI.Xaml.Controls.Grid)target;
                BcsRibbon_obj154_Bindings bindings = new BcsRibbon_obj154_Bindings();
                returnValue = bindings;
                bindings.SetDataRoot(((global::Microsoft.UI.Xaml.FrameworkElement)element154).DataContext);
                bindings.SetConverterLookupRoot(this);
                ((global::Microsoft.UI.Xaml.FrameworkElement)element154).DataContextChanged += bindings.DataContextChangedHandler;
                global::Microsoft.UI.Xaml.DataTemplate.SetExtensionInstance(element154, bindings);
                global::Microsoft.UI.Xaml.Markup.XamlBindingHelper.SetDataTemplateComponent(element154, bindings);
            }
            break;
            case 181:
            {
                global::Microsoft.UI.Xaml.Controls.Grid element181 = (global::Microsoft.UI.Xaml.Controls.Grid)target;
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
                global::Microsoft.UI.Xaml.Controls.Grid element192 = (global::Microsoft.UI.Xaml.Controls.Grid)target;
                BcsRibbon_obj192_Bindings bindings = new BcsRibbon_obj192_Bindings();
                returnValue = bindings;
                bindings.SetDataRoot(((global::Microsoft.UI.Xaml.FrameworkElement)element192).DataContext);
                bindings.SetConverterLookupRoot(this);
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
        public static void Set_BellaLin_BCS_UI_Controls_EventsOverviewControl_ShowFilenameColumn(global::BellaLin.BCS.UI.Controls.EventsOverviewControl obj, global::System.Boolean value, string targetNullValue)
        {
            if (value == null && targetNullValue != null)
            {
                value = (global::System.Boolean)global::Microsoft.UI.Xaml.Markup.XamlBindingHelper.ConvertValue(typeof(global::System.Boolean), targetNullValue);
            }
            obj.ShowFilenameColumn = value;
        }
        public static void Set_BellaLin_BCS_UI_Controls_EventsOverviewControl_Viewmodel(global::BellaLin.BCS.UI.Controls.EventsOverviewControl obj, global::BellaLin.BCS.UI.Viewmodels.EventSelectionViewmodel value, string targetNullValue)
        {
            if (value == null && targetNullValue != null)
            {
                value = (global::BellaLin.BCS.UI.Viewmodels.EventSelectionViewmodel)global::Microsoft.UI.Xaml.Markup.XamlBindingHelper.ConvertValue(typeof(global::BellaLin.BCS.UI.Viewmodels.EventSelectionViewmodel), targetNullValue);
            }
            obj.Viewmodel = value;
        }
        public static void Set_BellaLin_BCS_UI_Controls_StatusDot_Status(global::BellaLin.BCS.UI.Controls.StatusDot obj, global::BellaLin.BCS.UI.Controls.LED.LEDStatus value)
        {
            obj.Status = value;
        }
        public static void Set_BellaLin_Framework_WinUI_Controls_RibbonButton_AwaitsConfirmation(global::BellaLin.Framework.WinUI.Controls.RibbonButton obj, bool value)
        {
            obj.AwaitsConfirmation = value;
        }
        public static void Set_BellaLin_Framework_WinUI_Controls_RibbonButton_IsActive(global::BellaLin.Framework.WinUI.Controls.RibbonButton obj, bool value)
        {
            obj.IsActive = value;
        }
        public static void Set_BellaLin_Framework_WinUI_Controls_RibbonButton_IsCommandAvailable(global::BellaLin.Framework.WinUI.Controls.RibbonButton obj, bool value)
        {
            obj.IsCommandAvailable = value;
        }
        public static void Set_BellaLin_Framework_WinUI_Controls_RibbonToggleButton_IsCommandAvailable(global::BellaLin.Framework.WinUI.Controls.RibbonToggleButton obj, bool value)
        {
            obj.IsCommandAvailable = value;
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
        public static void Set_Microsoft_UI_Xaml_Controls_Primitives_FlyoutBase_OverlayInputPassThroughElement(global::Microsoft.UI.Xaml.DependencyObject obj, global::Microsoft.UI.Xaml.DependencyObject value, string targetNullValue)
        {
            if (value == null && targetNullValue != null)
            {
                value = (global::Microsoft.UI.Xaml.DependencyObject)global::Microsoft.UI.Xaml.Markup.XamlBindingHelper.ConvertValue(typeof(global::Microsoft.UI.Xaml.DependencyObject), targetNullValue);
            }
            global::Microsoft.UI.Xaml.Controls.Primitives.FlyoutBase.SetOverlayInputPassThroughElement(obj, value);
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
        public static void Set_Microsoft_UI_Xaml_UIElement_Visibility(global::Microsoft.UI.Xaml.UIElement obj, global::Microsoft.UI.Xaml.Visibility value, string targetNullValue)
        {
            if (value == null && targetNullValue != null)
            {
                value = (global::Microsoft.UI.Xaml.Visibility)global::Microsoft.UI.Xaml.Markup.XamlBindingHelper.ConvertValue(typeof(global::Microsoft.UI.Xaml.Visibility), targetNullValue);
            }
            obj.Visibility = value;
        }
    }
}
