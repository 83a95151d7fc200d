// Stands in for the WinUI XAML compiler's output (base class, InitializeComponent), which is not in the repo
// (see Controls/XamlComponent.cs).
using Microsoft.UI.Xaml.Controls;

namespace BellaLin.BCS.UI.Controls;

public sealed partial class ServerRegistrationControl : UserControl
{
    void InitializeComponent() => XamlComponent.Load(this, nameof(ServerRegistrationControl));
}
