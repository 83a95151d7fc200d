/*
 * Exposes a player export viewmodel through a dependency property, so it can be set by binding
 * from markup.
 */
using BellaLin.BCS.UI.Viewmodels;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;

namespace BellaLin.BCS.UI.Controls;

public sealed partial class PlayerExportControl : UserControl
{
    public static readonly DependencyProperty ViewmodelProperty = DependencyProperty.Register(
        nameof(Viewmodel), typeof(PlayerExportViewmodel), typeof(PlayerExportControl), new PropertyMetadata(null));

    public PlayerExportControl()
    {
        InitializeComponent();
    }

    public PlayerExportViewmodel Viewmodel
    {
        // The cast yields null until a viewmodel is assigned, because the registered default is
        // null.
        get => (PlayerExportViewmodel)GetValue(ViewmodelProperty);
        set => SetValue(ViewmodelProperty, value);
    }
}
