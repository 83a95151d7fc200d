using Microsoft.UI;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;

namespace BellaLin.Framework.WinUI.AttachedProperties;

/// <summary>
/// This static class is the central place to add any generic purpose property.
/// </summary>
public static class AttachedProperties
{
    #region DisableByOpacity

    /// <summary>
    /// Defaults to true, and the callback runs only on a change, so elements that never set this
    /// keep their own opacity.
    /// </summary>
    public static readonly DependencyProperty DisableByOpacityProperty = DependencyProperty.RegisterAttached("DisableByOpacity",
        typeof(bool),
        typeof(AttachedProperties),
        new PropertyMetadata(true, OnAttached));



    /// <summary>
    /// Gets the disable based on opacity.
    /// </summary>
    /// <param name="obj">The object.</param>
    /// <returns></returns>
    public static bool GetDisableByOpacity(DependencyObject obj)
    {
        return (bool)obj.GetValue(DisableByOpacityProperty);
    }

    /// <summary>
    /// Sets the disable based on opacity. If false the object is shown at half opacity.
    /// </summary>
    /// <param name="obj">The object.</param>
    /// <param name="value">if set to <c>true</c> [value].</param>
    public static void SetDisableByOpacity(DependencyObject obj, bool value)
    {
        obj.SetValue(DisableByOpacityProperty, value);
    }



    /// <summary>
    /// Called when the DisableByOpacity value changes.
    /// </summary>
    /// <param name="d">The d.</param>
    /// <param name="e">The <see cref="DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
    private static void OnAttached(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        // Targets that are not a FrameworkElement are silently ignored.
        FrameworkElement uiElement = d as FrameworkElement;

        if (uiElement == null)
        {
            return;
        }

        bool value = (bool)e.NewValue;

        // Only opacity changes, so IsEnabled is untouched. Setting true resets opacity to 1 and
        // overwrites any other value.
        uiElement.Opacity = value ? 1 : 0.5;
    }

    #endregion
}
