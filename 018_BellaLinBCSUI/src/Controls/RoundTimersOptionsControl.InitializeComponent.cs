// Stands in for the WinUI XAML compiler's output, which is not in the repo (see XamlComponent.cs).
using Microsoft.UI.Xaml.Controls;

namespace BellaLin.BCS.UI.Controls;

public sealed partial class RoundTimersOptionsControl
{
    Image TimerPageQrImage;

    void InitializeComponent()
    {
        XamlComponent.Load(this, nameof(RoundTimersOptionsControl));
        TimerPageQrImage = (Image)FindName(nameof(TimerPageQrImage));
        ((Button)FindName("CopyTimerPageUrlButton")).Click += CopyTimerPageUrl_Click;
        ((Button)FindName("CopyEndpointButton")).Click += CopyEndpoint_Click;
    }
}
