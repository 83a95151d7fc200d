/*
 * Code-behind for a WinUI control that keeps its view model in a dependency property, so the view
 * model can be assigned or bound from XAML and then read back by the control.
 */
using BellaLin.BCS.Net.WinUI.Viewmodels;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;

namespace BellaLin.BCS.UI.Controls;

/// <summary>
/// ServerRegistrationControl.
/// </summary>
public sealed partial class ServerRegistrationControl 
{
    /// <summary>
    /// Constructor.
    /// </summary>
    public ServerRegistrationControl()
    {
        // Loads the control's XAML markup and builds its element tree, which must happen before
        // any named element is used.
        InitializeComponent();
    }

    /// <summary>
    /// Viewmodel for ServerRegistrationControl.
    /// </summary>
    public ServerRegistrationViewmodel Viewmodel
    {
        // Returns the metadata default until a value is set.
        get => (ServerRegistrationViewmodel)GetValue(ViewmodelProperty);
        // Storing through SetValue rather than a field lets XAML bindings and styles set the view
        // model.
        set => SetValue(ViewmodelProperty, value);
    }

    /// <summary>
    /// Identified the <see cref="Viewmodel"/> property.
    /// </summary>
    public static readonly DependencyProperty ViewmodelProperty = DependencyProperty.Register(
        nameof(Viewmodel), typeof(ServerRegistrationViewmodel), typeof(ServerRegistrationControl), new PropertyMetadata(default(ServerRegistrationViewmodel)));
}
