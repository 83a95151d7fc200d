/*
 * Hosts a firmware update view whose Bridgemate2UpdateViewmodel is kept in a dependency property,
 * so XAML bindings can supply it, and its lost-focus handler reads that viewmodel's parent.
 */
using BellaLin.BCS.UI.Viewmodels;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;

namespace BellaLin.BCS.UI.Controls;

public sealed partial class UpdateDeviceFirmwareControl : UserControl
{
    /// <summary>
    /// The default is null, so Viewmodel reads null until a binding or the setter assigns one.
    /// </summary>
    public static readonly DependencyProperty ViewmodelProperty = 
        DependencyProperty.Register("Viewmodel", typeof(Bridgemate2UpdateViewmodel), typeof(UpdateDeviceFirmwareControl), new PropertyMetadata(null));
    
    public UpdateDeviceFirmwareControl()
    {
        InitializeComponent();
    }
    
    internal Bridgemate2UpdateViewmodel Viewmodel
    {
        get => (Bridgemate2UpdateViewmodel)GetValue(ViewmodelProperty);
        set => SetValue(ViewmodelProperty, value);
    }

    private async void UserControl_LostFocus(object sender, RoutedEventArgs e)
    {
        var server = Viewmodel?.Parent;
    }
}
