// Stands in for the WinUI XAML compiler's output, which is not in the repo: InitializeComponent loads App.xaml
// (its resources) at run time, as the window's stand-in loads MainWindow.xaml (MainWindow.Component.cs).
namespace BellaLin.BridgeTimer;

public partial class App
{
    void InitializeComponent() => LoadComponent(this, new Uri("ms-appx:///BellaLin/BridgeTimer/App.xaml"));
}
