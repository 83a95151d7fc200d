/*
 * A templated text control that exposes text, wrapping and alignment as dependency properties so
 * its template and callers can bind to them.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;

namespace BellaLin.Framework.WinUI.Controls;
public sealed class Label : Control
{
    public Label()
    {
        // Makes the framework look up the default style keyed by this type, which supplies the
        // template that shows these properties.
        DefaultStyleKey = typeof(Label);
    }
    
    /// <summary>
    /// The default is an empty string rather than null, so an unset label binds to empty text.
    /// </summary>
    public static readonly DependencyProperty TextProperty =
        DependencyProperty.Register(
            nameof(Text),
            typeof(string),
            typeof(Label),
            new PropertyMetadata(string.Empty));

    public static readonly DependencyProperty TextWrappingProperty =
        DependencyProperty.Register(
            nameof(TextWrapping),
            typeof(TextWrapping),
            typeof(Label),
            new PropertyMetadata(TextWrapping.NoWrap));

    public static readonly DependencyProperty TextAlignmentProperty =
        DependencyProperty.Register(
            nameof(TextAlignment),
            typeof(TextAlignment),
            typeof(Label),
            new PropertyMetadata(TextAlignment.Left));

    public string Text
    {
        get => (string)GetValue(TextProperty);
        set => SetValue(TextProperty, value);
    }

    public TextWrapping TextWrapping
    {
        get => (TextWrapping)GetValue(TextWrappingProperty);
        set => SetValue(TextWrappingProperty, value);
    }

    public TextAlignment TextAlignment
    {
        get => (TextAlignment)GetValue(TextAlignmentProperty);
        set => SetValue(TextAlignmentProperty, value);
    }
}
