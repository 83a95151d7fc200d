using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;

namespace BellaLin.Framework.WinUI.Controls;

/// <summary>
/// Templated header control (used by SettingControl and StackedSettingsControl); its look comes from
/// the default style keyed by this type.
/// </summary>
public sealed class OutlookStyledHeaderControl : Control
{
    public OutlookStyledHeaderControl()
    {
        DefaultStyleKey = typeof(OutlookStyledHeaderControl);
    }

    public static readonly DependencyProperty TextProperty =
        DependencyProperty.Register(nameof(Text), typeof(string), typeof(OutlookStyledHeaderControl), new PropertyMetadata(string.Empty));

    public string Text
    {
        get => (string)GetValue(TextProperty);
        set => SetValue(TextProperty, value);
    }
}
