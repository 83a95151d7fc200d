using BridgeTimerControls;
using BridgeTimerControls.Viewmodels;
using Microsoft.UI.Xaml;

namespace BellaLin.BridgeTimer;

/// <summary>The window that shows a timer's settings; confirming them closes it.</summary>
public sealed class SettingsWindow : Window
{
    readonly SettingsControl _settingsControl = new();

    public SettingsWindow()
    {
        Content = _settingsControl;
        _settingsControl.SettingsConfirmed += (s, e) => Close();
    }

    public BridgeTimerViewmodel? Viewmodel
    {
        get => _settingsControl.Viewmodel;
        set => _settingsControl.Viewmodel = value!;
    }
}
