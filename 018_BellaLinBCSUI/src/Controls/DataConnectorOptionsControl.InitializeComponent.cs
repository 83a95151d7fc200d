// Stands in for the WinUI XAML compiler's output, which is not in the repo (see XamlComponent.cs).
namespace BellaLin.BCS.UI.Controls;

public sealed partial class DataConnectorOptionsControl { void InitializeComponent() => XamlComponent.Load(this, nameof(DataConnectorOptionsControl)); }
