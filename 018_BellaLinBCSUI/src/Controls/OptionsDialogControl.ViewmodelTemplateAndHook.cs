using BellaLin.BCS.UI.Viewmodels;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Markup;

namespace BellaLin.BCS.UI.Controls;

/// <summary>
/// Represents a user control that provides a dialog interface for configuring the application's options.
/// </summary>
/// <remarks>The OptionsDialogControl hosts the individual option panels (device app, general, data connector,
/// round timers, live results, application settings, suspicious contracts and pagers), all sharing the same
/// viewmodel.</remarks>
public sealed partial class OptionsDialogControl : UserControl
{
#if false // repeats Viewmodel of OptionsDialogControl.xaml.cs
    public Viewmodel Viewmodel { get => (Viewmodel)GetValue(ViewmodelProperty); set => SetValue(ViewmodelProperty, value); }
#endif

    public static readonly DependencyProperty ViewmodelProperty = DependencyProperty.Register(nameof(Viewmodel), typeof(Viewmodel), typeof(OptionsDialogControl),
        new PropertyMetadata(null, OnViewmodelChanged));

    // Item layout for a round timer: its title, an icon shown while the host confirms the timer is running
    // and an icon shown while the timer is in use.
    private static DataTemplate CreateRoundTimerItemTemplate()
    {
        // The default XAML namespace on the root element is needed for XamlReader.Load to parse
        // the string.
        const string templateXaml =
            "<DataTemplate xmlns=\"http://schemas.microsoft.com/winfx/2006/xaml/presentation\">" +
            "<Grid>" +
            "<TextBlock Text=\"{Binding Title}\"/>" +
            "<FontIcon Visibility=\"{Binding BridgeTimerViewmodel.IsHostConfirmedRunning, Converter={StaticResource BoolToVisConverter}}\"/>" +
            "<FontIcon Visibility=\"{Binding IsInUse, Converter={StaticResource BoolToVisConverter}}\"/>" +
            "</Grid>" +
            "</DataTemplate>";
        return (DataTemplate)XamlReader.Load(templateXaml);
    }

    // Server hooking helper
    private void Hook(ObservableServer? current, ref ObservableServer? hooked)
    {
        // Returns early when the same server (or null twice) is passed, so a handler is never
        // detached and attached again or added twice.
        if (ReferenceEquals(current, hooked)) return;
        // Detaches from the previous server first, so it no longer raises changes into this
        // control once another server is selected.
        if (hooked != null) hooked.PropertyChanged -= Server_PropertyChanged;
        // Assigning through the ref parameter updates the caller's field, which becomes the
        // reference the next call compares against.
        hooked = current;
        if (hooked != null) hooked.PropertyChanged += Server_PropertyChanged;
    }
}
