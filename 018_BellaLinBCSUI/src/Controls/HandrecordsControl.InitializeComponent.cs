// Stands in for the WinUI XAML compiler's output, which is not in the repo (see XamlComponent.cs).
using Microsoft.UI.Xaml.Controls;

namespace BellaLin.BCS.UI.Controls;

public sealed partial class HandrecordsControl
{
    Border eyeRevealPill;
    ProgressBar pbBusy;
    GridView gvHandrecords;

    void InitializeComponent()
    {
        XamlComponent.Load(this, nameof(HandrecordsControl));
        eyeRevealPill = (Border)FindName(nameof(eyeRevealPill));
        pbBusy = (ProgressBar)FindName(nameof(pbBusy));
        gvHandrecords = (GridView)FindName(nameof(gvHandrecords));
        eyeRevealPill.Tapped += RevealAllPill_Tapped;
    }
}
