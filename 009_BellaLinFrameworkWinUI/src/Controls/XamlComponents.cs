// Stands in for the WinUI XAML compiler's output (base class, InitializeComponent, x:Name fields, event
// hookups), which is not in the repo: each control loads its .xaml at run time.
using System;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;

namespace BellaLin.Framework.WinUI.Controls
{
    internal static class XamlComponent
    {
        internal static void Load(object component, string name) =>
            Application.LoadComponent(component, new Uri($"ms-appx:///BellaLin.Framework.WinUI/Controls/{name}.xaml"));
    }

    public sealed partial class IsBusyControl : UserControl
    {
        private void InitializeComponent() => XamlComponent.Load(this, nameof(IsBusyControl));
    }

    public sealed partial class SettingControl
    {
        private void InitializeComponent() => XamlComponent.Load(this, nameof(SettingControl));
    }

    public sealed partial class SettingsControl
    {
        private void InitializeComponent() => XamlComponent.Load(this, nameof(SettingsControl));
    }

    public sealed partial class StackedSettingsControl
    {
        private void InitializeComponent() => XamlComponent.Load(this, nameof(StackedSettingsControl));
    }

    public sealed partial class SecondLevelHeaderControl
    {
        private TextBlock HeaderText;

        private void InitializeComponent()
        {
            XamlComponent.Load(this, nameof(SecondLevelHeaderControl));
            HeaderText = (TextBlock)FindName(nameof(HeaderText));
        }
    }

    public sealed partial class OptionsControl : UserControl
    {
        private Label RadioGroupHeaderLabel, ComboGroupHeaderLabel;
        private SecondLevelHeaderControl RadioGroupHeaderL2, ComboGroupHeaderL2;

        private void InitializeComponent()
        {
            XamlComponent.Load(this, nameof(OptionsControl));
            RadioGroupHeaderLabel = (Label)FindName(nameof(RadioGroupHeaderLabel));
            ComboGroupHeaderLabel = (Label)FindName(nameof(ComboGroupHeaderLabel));
            RadioGroupHeaderL2 = (SecondLevelHeaderControl)FindName(nameof(RadioGroupHeaderL2));
            ComboGroupHeaderL2 = (SecondLevelHeaderControl)FindName(nameof(ComboGroupHeaderL2));
            DataContextChanged += UserControl_DataContextChanged;
        }
    }
}
