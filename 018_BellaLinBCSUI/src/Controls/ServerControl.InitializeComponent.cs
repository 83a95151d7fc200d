// Stands in for the WinUI XAML compiler's output, which is not in the repo (see XamlComponent.cs). Its x:Bind
// binding classes are not in the repo either: Bindings stays unset.
namespace BellaLin.BCS.UI.Controls;

public sealed partial class ServerControl
{
    interface IServerControl_Bindings
    {
        void Update();
    }

    IServerControl_Bindings Bindings;

    void InitializeComponent()
    {
        XamlComponent.Load(this, nameof(ServerControl));
        DataContextChanged += UserControl_DataContextChanged;
    }
}
