using Microsoft.UI.Xaml;
using WinUIEx;

namespace BellaLin.BridgeTimer;

// The XAML compiler's output is not in the repo: the window's base (WindowEx, as MainWindow.xaml declares) and InitializeComponent.
public sealed partial class MainWindow : WindowEx
{
    void InitializeComponent() => Application.LoadComponent(this, new Uri("ms-appx:///BellaLin/BridgeTimer/MainWindow.xaml"));
}
