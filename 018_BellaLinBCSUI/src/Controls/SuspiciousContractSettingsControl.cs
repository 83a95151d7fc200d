/*
 * A WinUI user control that receives its SuspicousContractSettingsViewmodel through a bindable
 * Viewmodel dependency property, so hosting XAML can bind the settings viewmodel in.
 */
using BellaLin.BCS.Net.WinUI.Viewmodels;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;

namespace BellaLin.BCS.UI.Controls;

public sealed partial class SuspiciousContractSettingsControl : UserControl
{
    public SuspiciousContractSettingsControl()
    {
        this.InitializeComponent();
    }

    /// <summary>
    /// The default is null and no change callback is registered, so assigning a viewmodel only
    /// stores it.
    /// </summary>
    public static readonly DependencyProperty ViewmodelProperty = DependencyProperty.Register(nameof(Viewmodel), typeof(SuspicousContractSettingsViewmodel), typeof(SuspiciousContractSettingsControl), new PropertyMetadata(default(SuspicousContractSettingsViewmodel)));
    public SuspicousContractSettingsViewmodel Viewmodel
    {
        // Reads and writes go through GetValue and SetValue so that bindings, styles and code all
        // share one stored value.
        get => (SuspicousContractSettingsViewmodel)this.GetValue(ViewmodelProperty);
        set => this.SetValue(ViewmodelProperty, value);
    }
}
