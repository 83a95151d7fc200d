/*
 * User control that shows its Text property in the HeaderText element declared in its XAML,
 * copying each new value across in the change callback.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Media;

namespace BellaLin.Framework.WinUI.Controls;

public sealed partial class SecondLevelHeaderControl : global::Microsoft.UI.Xaml.Controls.UserControl
{
    public SecondLevelHeaderControl()
    {
        this.InitializeComponent();
    }

    public string Text
    {
        get => (string)GetValue(TextProperty);
        set => SetValue(TextProperty, value);
    }

    public static readonly DependencyProperty TextProperty =
        DependencyProperty.Register(
            nameof(Text),
            typeof(string),
            typeof(SecondLevelHeaderControl),
            new PropertyMetadata(string.Empty, OnTextChanged));

    private static void OnTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        var control = (SecondLevelHeaderControl)d;
        // A null value becomes an empty string. The default value raises no callback, so this runs
        // only after InitializeComponent has created HeaderText.
        control.HeaderText.Text = e.NewValue as string ?? string.Empty;
    }
}
