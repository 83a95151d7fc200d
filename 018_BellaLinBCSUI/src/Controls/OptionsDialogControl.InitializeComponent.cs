// Stands in for the WinUI XAML compiler's output for OptionsDialogControl that is not in the repo (see XamlComponent.cs);
// the generated code that is in the repo (Connect, the binding classes) does the rest.
namespace BellaLin.BCS.UI.Controls;

public sealed partial class OptionsDialogControl
{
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
    }

    public global::Microsoft.UI.Xaml.Markup.IComponentConnector GetBindingConnector(int connectionId, object target)
    {
        global::Microsoft.UI.Xaml.Markup.IComponentConnector returnValue = null;
        switch (connectionId)
        {
            case 1:
            {
                global::Microsoft.UI.Xaml.Controls.UserControl element1 = (global::Microsoft.UI.Xaml.Controls.UserControl)target;
                OptionsDialogControl_obj1_Bindings bindings = new OptionsDialogControl_obj1_Bindings();
                returnValue = bindings;
                bindings.SetDataRoot(this);
                bindings.SetConverterLookupRoot(this);
                this.Bindings = bindings;
                ((global::Microsoft.UI.Xaml.FrameworkElement)element1).Loading += bindings.Loading;
            }
            break;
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
        public static void Set_BellaLin_BCS_UI_Controls_ApplicationSettingsControl_Viewmodel(global::BellaLin.BCS.UI.Controls.ApplicationSettingsControl obj, global::BellaLin.BCS.UI.Viewmodels.Viewmodel value, string targetNullValue)
        {
            if (value == null && targetNullValue != null)
            {
                value = (global::BellaLin.BCS.UI.Viewmodels.Viewmodel)global::Microsoft.UI.Xaml.Markup.XamlBindingHelper.ConvertValue(typeof(global::BellaLin.BCS.UI.Viewmodels.Viewmodel), targetNullValue);
            }
            obj.Viewmodel = value;
        }
        public static void Set_BellaLin_BCS_UI_Controls_BridgemateAppOptionsControl_Viewmodel(global::BellaLin.BCS.UI.Controls.BridgemateAppOptionsControl obj, global::BellaLin.BCS.UI.Viewmodels.Viewmodel value, string targetNullValue)
        {
            if (value == null && targetNullValue != null)
            {
                value = (global::BellaLin.BCS.UI.Viewmodels.Viewmodel)global::Microsoft.UI.Xaml.Markup.XamlBindingHelper.ConvertValue(typeof(global::BellaLin.BCS.UI.Viewmodels.Viewmodel), targetNullValue);
            }
            obj.Viewmodel = value;
        }
        public static void Set_BellaLin_BCS_UI_Controls_DataConnectorOptionsControl_Viewmodel(global::BellaLin.BCS.UI.Controls.DataConnectorOptionsControl obj, global::BellaLin.BCS.UI.Viewmodels.Viewmodel value, string targetNullValue)
        {
            if (value == null && targetNullValue != null)
            {
                value = (global::BellaLin.BCS.UI.Viewmodels.Viewmodel)global::Microsoft.UI.Xaml.Markup.XamlBindingHelper.ConvertValue(typeof(global::BellaLin.BCS.UI.Viewmodels.Viewmodel), targetNullValue);
            }
            obj.Viewmodel = value;
        }
        public static void Set_BellaLin_BCS_UI_Controls_GeneralOptionsControl_Viewmodel(global::BellaLin.BCS.UI.Controls.GeneralOptionsControl obj, global::BellaLin.BCS.UI.Viewmodels.Viewmodel value, string targetNullValue)
        {
            if (value == null && targetNullValue != null)
            {
                value = (global::BellaLin.BCS.UI.Viewmodels.Viewmodel)global::Microsoft.UI.Xaml.Markup.XamlBindingHelper.ConvertValue(typeof(global::BellaLin.BCS.UI.Viewmodels.Viewmodel), targetNullValue);
            }
            obj.Viewmodel = value;
        }
        public static void Set_BellaLin_BCS_UI_Controls_LiveResultsOptionsControl_Viewmodel(global::BellaLin.BCS.UI.Controls.LiveResultsOptionsControl obj, global::BellaLin.BCS.UI.Viewmodels.Viewmodel value, string targetNullValue)
        {
            if (value == null && targetNullValue != null)
            {
                value = (global::BellaLin.BCS.UI.Viewmodels.Viewmodel)global::Microsoft.UI.Xaml.Markup.XamlBindingHelper.ConvertValue(typeof(global::BellaLin.BCS.UI.Viewmodels.Viewmodel), targetNullValue);
            }
            obj.Viewmodel = value;
        }
        public static void Set_BellaLin_BCS_UI_Controls_PagersControl_Viewmodel(global::BellaLin.BCS.UI.Controls.PagersControl obj, global::BellaLin.BCS.UI.Viewmodels.PagersViewmodel value, string targetNullValue)
        {
            if (value == null && targetNullValue != null)
            {
                value = (global::BellaLin.BCS.UI.Viewmodels.PagersViewmodel)global::Microsoft.UI.Xaml.Markup.XamlBindingHelper.ConvertValue(typeof(global::BellaLin.BCS.UI.Viewmodels.PagersViewmodel), targetNullValue);
            }
            obj.Viewmodel = value;
        }
        public static void Set_BellaLin_BCS_UI_Controls_RoundTimersOptionsControl_Viewmodel(global::BellaLin.BCS.UI.Controls.RoundTimersOptionsControl obj, global::BellaLin.BCS.UI.Viewmodels.Viewmodel value, string targetNullValue)
        {
            if (value == null && targetNullValue != null)
            {
                value = (global::BellaLin.BCS.UI.Viewmodels.Viewmodel)global::Microsoft.UI.Xaml.Markup.XamlBindingHelper.ConvertValue(typeof(global::BellaLin.BCS.UI.Viewmodels.Viewmodel), targetNullValue);
            }
            obj.Viewmodel = value;
        }
        public static void Set_BellaLin_BCS_UI_Controls_SuspiciousContractSettingsControl_Viewmodel(global::BellaLin.BCS.UI.Controls.SuspiciousContractSettingsControl obj, global::BellaLin.BCS.Net.WinUI.Viewmodels.SuspicousContractSettingsViewmodel value, string targetNullValue)
        {
            if (value == null && targetNullValue != null)
            {
                value = (global::BellaLin.BCS.Net.WinUI.Viewmodels.SuspicousContractSettingsViewmodel)global::Microsoft.UI.Xaml.Markup.XamlBindingHelper.ConvertValue(typeof(global::BellaLin.BCS.Net.WinUI.Viewmodels.SuspicousContractSettingsViewmodel), targetNullValue);
            }
            obj.Viewmodel = value;
        }
        public static void Set_BellaLin_Framework_WinUI_Controls_StackedSettingsControl_Settings(global::BellaLin.Framework.WinUI.Controls.StackedSettingsControl obj, global::System.Collections.Generic.List<BellaLin.Framework.WinUI.Viewmodels.SettingViewmodel> value, string targetNullValue)
        {
            if (value == null && targetNullValue != null)
            {
                value = (global::System.Collections.Generic.List<BellaLin.Framework.WinUI.Viewmodels.SettingViewmodel>)global::Microsoft.UI.Xaml.Markup.XamlBindingHelper.ConvertValue(typeof(global::System.Collections.Generic.List<BellaLin.Framework.WinUI.Viewmodels.SettingViewmodel>), targetNullValue);
            }
            obj.Settings = value;
        }
        public static void Set_Microsoft_UI_Xaml_Controls_Control_IsEnabled(global::Microsoft.UI.Xaml.Controls.Control obj, bool value)
        {
            obj.IsEnabled = value;
        }
        public static void Set_Microsoft_UI_Xaml_Controls_ItemsControl_ItemsSource(global::Microsoft.UI.Xaml.Controls.ItemsControl obj, object value, string targetNullValue)
        {
            if (value == null && targetNullValue != null)
            {
                value = (object)global::Microsoft.UI.Xaml.Markup.XamlBindingHelper.ConvertValue(typeof(object), targetNullValue);
            }
            obj.ItemsSource = value;
        }
        public static void Set_Microsoft_UI_Xaml_Controls_MenuFlyoutItem_Command(global::Microsoft.UI.Xaml.Controls.MenuFlyoutItem obj, global::System.Windows.Input.ICommand value, string targetNullValue)
        {
            if (value == null && targetNullValue != null)
            {
                value = (global::System.Windows.Input.ICommand)global::Microsoft.UI.Xaml.Markup.XamlBindingHelper.ConvertValue(typeof(global::System.Windows.Input.ICommand), targetNullValue);
            }
            obj.Command = value;
        }
        public static void Set_Microsoft_UI_Xaml_Controls_Primitives_ButtonBase_Command(global::Microsoft.UI.Xaml.Controls.Primitives.ButtonBase obj, global::System.Windows.Input.ICommand value, string targetNullValue)
        {
            if (value == null && targetNullValue != null)
            {
                value = (global::System.Windows.Input.ICommand)global::Microsoft.UI.Xaml.Markup.XamlBindingHelper.ConvertValue(typeof(global::System.Windows.Input.ICommand), targetNullValue);
            }
            obj.Command = value;
        }
        public static void Set_Microsoft_UI_Xaml_Controls_Primitives_FlyoutBase_OverlayInputPassThroughElement(global::Microsoft.UI.Xaml.DependencyObject obj, global::Microsoft.UI.Xaml.DependencyObject value, string targetNullValue)
        {
            if (value == null && targetNullValue != null)
            {
                value = (global::Microsoft.UI.Xaml.DependencyObject)global::Microsoft.UI.Xaml.Markup.XamlBindingHelper.ConvertValue(typeof(global::Microsoft.UI.Xaml.DependencyObject), targetNullValue);
            }
            global::Microsoft.UI.Xaml.Controls.Primitives.FlyoutBase.SetOverlayInputPassThroughElement(obj, value);
        }
        public static void Set_Microsoft_UI_Xaml_Controls_Primitives_Selector_SelectedItem(global::Microsoft.UI.Xaml.Controls.Primitives.Selector obj, object value, string targetNullValue)
        {
            if (value == null && targetNullValue != null)
            {
                value = (object)global::Microsoft.UI.Xaml.Markup.XamlBindingHelper.ConvertValue(typeof(object), targetNullValue);
            }
            obj.SelectedItem = value;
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
