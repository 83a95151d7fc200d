// Stands in for the WinUI XAML compiler's output, which is not in the repo: InitializeComponent loads each
// control's .xaml at run time, and the x:Name elements and event hookups the code uses are taken from it.
using Microsoft.UI.Xaml;

namespace BellaLin.BCS.UI.Controls;

internal static class XamlComponent
{
    internal static void Load(object component, string name) =>
        Application.LoadComponent(component, new Uri($"ms-appx:///Controls/{name}.xaml"));
}
