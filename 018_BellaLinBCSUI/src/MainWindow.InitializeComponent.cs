// Stands in for the WinUI XAML compiler's output, which is not in the repo: InitializeComponent loads MainWindow.xaml
// at run time and takes the named elements the code uses.
using System;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;

namespace BellaLin.BCS.UI;

public sealed partial class MainWindow
{
    private Grid AppTitleBar;
    private Controls.MainUI mainUI;
    private TextBlock txtEventName;

    void InitializeComponent()
    {
        Application.LoadComponent(this, new Uri("ms-appx:///MainWindow.xaml"));
        var root = (FrameworkElement)Content;
        AppTitleBar = (Grid)root.FindName(nameof(AppTitleBar));
        mainUI = (Controls.MainUI)root.FindName(nameof(mainUI));
        txtEventName = (TextBlock)root.FindName(nameof(txtEventName));
    }
}
