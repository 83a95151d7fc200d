/*
 * Mirrors the control's data context into a typed ObservableServer and refreshes its compiled
 * bindings on each change.
 */
using BellaLin.BCS.UI.Viewmodels;
using Microsoft.UI.Xaml.Controls;

namespace BellaLin.BCS.UI.Controls;

public sealed partial class ServerControl : UserControl
{
    public ServerControl()
    {
        InitializeComponent();
    }

    public ObservableServer Viewmodel { get; set; }

    private void UserControl_DataContextChanged(Microsoft.UI.Xaml.FrameworkElement sender, Microsoft.UI.Xaml.DataContextChangedEventArgs args)
    {
        // A null context casts to null, while a context of any other type throws
        // InvalidCastException.
        Viewmodel = (ObservableServer)args.NewValue;
        // Viewmodel raises no change notification, so compiled bindings only pick up the new value
        // after this Update.
        Bindings?.Update();
    }
}
