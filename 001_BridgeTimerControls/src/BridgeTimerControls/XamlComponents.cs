namespace BridgeTimerControls;

// The XAML compiler's output for these controls is not in the repo: their bases and InitializeComponent,
// loading each .xaml, and the x:Name elements their code uses.

public sealed partial class DisplayControl : UserControl
{
    void InitializeComponent() => Application.LoadComponent(this, new Uri("ms-appx:///BridgeTimerControls/BridgeTimerControls/DisplayControl.xaml"));
}

public sealed partial class SettingsControl
{
    void InitializeComponent() => Application.LoadComponent(this, new Uri("ms-appx:///BridgeTimerControls/BridgeTimerControls/SettingsControl.xaml"));
}

public sealed partial class WinUIColorPickerControl
{
    ColorPicker cpPicker = null!;
    RadioButton tbColorPicker = null!;

    void InitializeComponent()
    {
        Application.LoadComponent(this, new Uri("ms-appx:///BridgeTimerControls/BridgeTimerControls/WinUIColorPickerControl.xaml"));
        cpPicker = (ColorPicker)FindName(nameof(cpPicker));
        tbColorPicker = (RadioButton)FindName(nameof(tbColorPicker));
    }
}
