/*
 * A WinUI control's code-behind that exposes an ObservablePager as a bindable dependency property.
 */
using Microsoft.UI.Xaml;

namespace BellaLin.BCS.UI.Controls;

public sealed partial class USBClientControl
{
    public USBClientControl()
    {
        InitializeComponent();
    }

    public Viewmodels.ObservablePager Viewmodel
    {
        get => (Viewmodels.ObservablePager) GetValue(ViewmodelProperty);
        set => SetValue(ViewmodelProperty, value);
    }

    /// <summary>
    /// Default is null, so Viewmodel reads null until a value is set or bound.
    /// </summary>
    public static readonly DependencyProperty ViewmodelProperty = DependencyProperty.Register(
        nameof(Viewmodel),
        typeof(Viewmodels.ObservablePager),
        typeof(USBClientControl),
        new PropertyMetadata(null));
}
