using BellaLin.Framework.WinUI.Extensions;

using Windows.Foundation.Metadata;
using Windows.UI.Core;

#if NET10_0_WINDOWS10_0_26100_0
using System.Linq.Expressions;

using WinRT;
#endif

namespace BridgeTimerControls;

public sealed partial class WinUIColorPickerControl : UserControl
    {
    #region DependencyProperty SelectedColor
    /// <summary>
    /// The dependency property for the SelectedColor property.
    /// </summary>
    public static readonly DependencyProperty SelectedColorProperty =
        DependencyProperty.Register(nameof(SelectedColor),
                                    typeof(Windows.UI.Color),
                                    typeof(WinUIColorPickerControl),
                                    new PropertyMetadata(Colors.White, OnSelectedColorChanged));

    /// <summary>
    /// The property changed handler for the SelectedColorProperty. The color of the picker is
    /// updated when it differs from the new value.
    /// </summary>
    /// <param name="d"></param>
    /// <param name="e"></param>
    static void OnSelectedColorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        WinUIColorPickerControl colorControl = (WinUIColorPickerControl)d;
        Windows.UI.Color newColor = (Windows.UI.Color)e.NewValue;

        if (colorControl.cpPicker.Color != newColor)
            colorControl.cpPicker.Color = newColor;
        }
    #endregion

    #region Selected color

    /// <summary>
    /// The color selected within the control by default is white.
    /// </summary>
    public Windows.UI.Color SelectedColor
        {
        get => (Windows.UI.Color)GetValue(SelectedColorProperty);
        set => SetValue(SelectedColorProperty, value);
        }

    #endregion

    /// <summary>
    /// Occurs when the color control is instantiated.
    /// </summary>
    public WinUIColorPickerControl()
        {
        InitializeComponent();
        }
    /// <summary>
    /// Occurs when the color control value changes.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="args"></param>
    void cpPicker_ColorChanged(ColorPicker sender, ColorChangedEventArgs args)
        {
        if (SelectedColor != sender.Color)
            SelectedColor = sender.Color;
        }

    void RadioButton_Checked(object sender, RoutedEventArgs e)
        {
        (sender as RadioButton)?.ShowAttachedFlyout();
        }

    void RadioButton_Unchecked(object sender, RoutedEventArgs e)
        {
        if (sender is RadioButton radioButton)
            CloseColorpickerFlyout(radioButton);
        }

    /// <summary>
    /// Given a RadioButton, closes the flyout it's attached to.
    /// </summary>
    /// <param name="radioButton"></param>
    void CloseColorpickerFlyout(RadioButton radioButton)
        {
        (radioButton.GetAttachedFlyout() as Flyout)?.Hide();
        }

    private void btnClose_Click(object sender, RoutedEventArgs e)
        {
        CloseColorpickerFlyout(tbColorPicker);
        }

    private void rEx_PointerPressed(object sender, Microsoft.UI.Xaml.Input.PointerRoutedEventArgs e)
        {
        tbColorPicker.ShowAttachedFlyout();
        }
    }
