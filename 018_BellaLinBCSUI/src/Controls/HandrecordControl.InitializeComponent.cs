// Stands in for the WinUI XAML compiler's output, which is not in the repo (see XamlComponent.cs). Its x:Bind
// binding classes are not in the repo either: Bindings stays unset.
using Microsoft.UI.Xaml.Controls;

namespace BellaLin.BCS.UI.Controls;

public sealed partial class HandrecordControl
{
    TextBlock tbNorthHand, tbWestHand, tbEastHand, tbSouthHand;
    Grid gridDoubleDummy;

    interface IHandrecordControl_Bindings
    {
        void Update();
    }

    IHandrecordControl_Bindings Bindings;

    void InitializeComponent()
    {
        XamlComponent.Load(this, nameof(HandrecordControl));
        tbNorthHand = (TextBlock)FindName(nameof(tbNorthHand));
        tbWestHand = (TextBlock)FindName(nameof(tbWestHand));
        tbEastHand = (TextBlock)FindName(nameof(tbEastHand));
        tbSouthHand = (TextBlock)FindName(nameof(tbSouthHand));
        gridDoubleDummy = (Grid)FindName(nameof(gridDoubleDummy));
    }
}
