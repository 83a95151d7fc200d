using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Animation;

namespace BellaLin.BCS.UI.Controls;

public sealed partial class StatusDot : UserControl
{
    /// <summary>
    /// Tints the dot and its halo from a LED status: ready, busy, error,
    /// or off for anything else.
    /// </summary>
    public static readonly DependencyProperty StatusProperty =
        DependencyProperty.Register(nameof(Status), typeof(LED.LEDStatus), typeof(StatusDot),
                                    new PropertyMetadata(LED.LEDStatus.Off, OnStatusChanged));

    /// <summary>Dot diameter in pixels; the halo ring sizes itself off it.</summary>
    public static readonly DependencyProperty DiameterProperty =
        DependencyProperty.Register(nameof(Diameter), typeof(double), typeof(StatusDot),
                                    new PropertyMetadata(10.0));

    /// <summary>
    /// Animates a per-dot circular halo that grows outward from the dot and
    /// fades to transparent while active.
    /// </summary>
    public static readonly DependencyProperty IsPulsingProperty =
        DependencyProperty.Register(nameof(IsPulsing), typeof(bool), typeof(StatusDot),
                                    new PropertyMetadata(false, OnIsPulsingChanged));

    public StatusDot()
    {
        InitializeComponent();
        // The Status default is Off, and WinUI fires OnStatusChanged only when a value changes, so
        // without this call a dot left at Off would never get a fill.
        ApplyStatus(Status);
    }

    public LED.LEDStatus Status
    {
        get => (LED.LEDStatus)GetValue(StatusProperty);
        set => SetValue(StatusProperty, value);
    }

    public double Diameter
    {
        get => (double)GetValue(DiameterProperty);
        set => SetValue(DiameterProperty, value);
    }

    public bool IsPulsing
    {
        get => (bool)GetValue(IsPulsingProperty);
        set => SetValue(IsPulsingProperty, value);
    }

    /// <summary>
    /// Runs on every status change after construction; the new value drives both fills.
    /// </summary>
    private static void OnStatusChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        => ((StatusDot)d).ApplyStatus((LED.LEDStatus)e.NewValue);

    private static void OnIsPulsingChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        var dot = (StatusDot)d;

        if ((bool)e.NewValue)
        {
            // The storyboard repeats forever, scaling the halo from 1 to 2.5 times the dot while
            // fading opacity 0.6 to 0 over 1.2 seconds, so a 10 pixel dot pulses out to 25 pixels.
            dot.PulseStoryboard.Begin();
        }
        else
        {
            dot.PulseStoryboard.Stop();
            // Stopping the storyboard returns the halo to its local opacity, which is already 0;
            // setting it here keeps the halo hidden regardless.
            dot.halo.Opacity = 0;
        }
    }

    private void ApplyStatus(LED.LEDStatus status)
    {
        string key = status switch
                     {
                         LED.LEDStatus.Ready => "BcsStatusOnlineBrush",
                         LED.LEDStatus.Busy => "BcsStatusPartialBrush",
                         LED.LEDStatus.Error => "BcsRedBrush",
                         _ => "BcsStatusOfflineBrush"
                     };

        // Treat the missing-brush case as a no-op rather than throwing.
        if (!Microsoft.UI.Xaml.Application.Current.Resources.TryGetValue(key, out object? resource))
            return;

        // A resource under the key that is not a Brush is ignored too, leaving the previous fill
        // in place.
        if (resource is not Brush brush)
            return;

        dot.Fill  = brush;
        halo.Fill = brush;
    }
}
