// Stands in for the WinUI XAML compiler's output, which is not in the repo (see XamlComponent.cs).
using BridgeTimerControls;
using Microsoft.UI.Xaml.Controls;

namespace BellaLin.BCS.UI.Controls;

public sealed partial class BridgeTimerEditControl : UserControl
{
    DisplayControl ctlBridgeTimerDisplay;

    void InitializeComponent()
    {
        XamlComponent.Load(this, nameof(BridgeTimerEditControl));
        ctlBridgeTimerDisplay = (DisplayControl)FindName(nameof(ctlBridgeTimerDisplay));
        ctlBridgeTimerDisplay.SettingsRequested += DisplayControl_SettingsRequested;
    }
}
