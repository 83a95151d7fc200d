// Stands in for the WinUI XAML compiler's output, which is not in the repo: InitializeComponent loads SplashWindow.xaml
// at run time and takes the named elements the code uses.
using System;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;

namespace BellaLin.FENRATRA.UI;

public sealed partial class SplashWindow
{
    private Grid RootGrid;
    private Image SplashImage;
    private TextBlock VersionText;
    private TextBlock StatusText;

    void InitializeComponent()
    {
        Application.LoadComponent(this, new Uri("ms-appx:///BellaLin/FENRATRA/UI/SplashWindow.xaml"));
        RootGrid = (Grid)Content;
        SplashImage = (Image)RootGrid.FindName(nameof(SplashImage));
        VersionText = (TextBlock)RootGrid.FindName(nameof(VersionText));
        StatusText = (TextBlock)RootGrid.FindName(nameof(StatusText));
    }
}
