// Stands in for the WinUI XAML compiler's output, which is not in the repo: InitializeComponent loads App.xaml
// (its resources) at run time, as the controls' stand-ins load theirs (Controls/XamlComponent.cs).
using System;

namespace BellaLin.BCS.UI;

public partial class App
{
    void InitializeComponent() => LoadComponent(this, new Uri("ms-appx:///App.xaml"));
}
