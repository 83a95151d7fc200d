namespace BridgeTimerControls;

// The XAML compiler's output is not in the repo: InitializeComponent loads the .xaml and finds the x:Name elements the code uses.
public sealed partial class WinUIColorPickerControl
{
    ColorPicker cpPicker = null!;
    RadioButton tbColorPicker = null!;

    void InitializeComponent()
    {
        Application.LoadComponent(this, new Uri("ms-appx:///BridgeTimerControls/src/BridgeTimerControls/WinUIColorPickerControl.xaml"));
        cpPicker = (ColorPicker)FindName(nameof(cpPicker));
        tbColorPicker = (RadioButton)FindName(nameof(tbColorPicker));
    }
}
