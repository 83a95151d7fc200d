/*
 * Wraps content in a busy indicator with a tinted overlay whose text defaults to a localized
 * resource string. Changing UseRadialBackground or OverlayColor, and constructing the control, all
 * run UpdateOverlayBrush, which rebuilds the read-only OverlayBrush. That brush is either a solid
 * fill or a radial gradient that fades the color's alpha outward. MainContent is the XAML content
 * property, so child markup lands there.
 */
using BellaLin.Framework.WinUI.Helpers;
using Microsoft.UI;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Markup;
using Microsoft.UI.Xaml.Media;
using Windows.Foundation;
using Windows.UI;

namespace BellaLin.Framework.WinUI.Controls;

[ContentProperty(Name = "MainContent")]
public sealed partial class IsBusyControl
{
    public static readonly DependencyProperty IsBusyProperty = DependencyProperty.Register(
        "IsBusy", typeof(bool), typeof(IsBusyControl), new PropertyMetadata(false)
    );
    public static readonly DependencyProperty BusyTextProperty = DependencyProperty.Register(
        "BusyText", typeof(string), typeof(IsBusyControl), new PropertyMetadata(SafeResourceLoader.Instance.GetString("Common_OneMomentPlease"))
    );
    public static readonly DependencyProperty MainContentProperty = DependencyProperty.Register(
        "MainContent", typeof(object), typeof(IsBusyControl), new PropertyMetadata(null)
    );
    
    public static readonly DependencyProperty UseRadialBackgroundProperty = DependencyProperty.Register(
        "UseRadialBackground",typeof(bool),typeof(IsBusyControl),new PropertyMetadata(false,
        (d, _) => ((IsBusyControl)d).UpdateOverlayBrush())
    );
    
    public static readonly DependencyProperty OverlayColorProperty = DependencyProperty.Register(
        "OverlayColor",typeof(Color),typeof(IsBusyControl),new PropertyMetadata(Colors.LightGray,
            (d, _) => ((IsBusyControl)d).UpdateOverlayBrush())
    );
    
    /// <summary>
    /// No change callback here: OverlayBrush is an output, written only by UpdateOverlayBrush
    /// through the private setter.
    /// </summary>
    public static readonly DependencyProperty OverlayBrushProperty = DependencyProperty.Register(
        nameof(OverlayBrush),typeof(Brush),typeof(IsBusyControl),new PropertyMetadata(null)
    );
    
    public bool IsBusy
    {
        get => (bool)GetValue(IsBusyProperty);
        set => SetValue(IsBusyProperty, value);
    }

    public string BusyText
    {
        get => (string)GetValue(BusyTextProperty);
        set => SetValue(BusyTextProperty, value);
    }

    public object MainContent
    {
        get => GetValue(MainContentProperty);
        set => SetValue(MainContentProperty, value);
    }

    public bool UseRadialBackground
    {
        get => (bool)GetValue(UseRadialBackgroundProperty);
        set => SetValue(UseRadialBackgroundProperty, value);
    }

    public Color OverlayColor
    {
        get => (Color)GetValue(OverlayColorProperty);
        set => SetValue(OverlayColorProperty, value);
    }
    
    public Brush OverlayBrush
    {
        get => (Brush)GetValue(OverlayBrushProperty);
        private set => SetValue(OverlayBrushProperty, value);
    }

    public IsBusyControl()
    {
        InitializeComponent();
        // Change callbacks fire only on changes, not for default values, so without this call
        // OverlayBrush would stay null until OverlayColor or UseRadialBackground changed.
        UpdateOverlayBrush();
    }

    private void UpdateOverlayBrush()
    {
        var color = OverlayColor;
        
        if (!UseRadialBackground)
        {
            OverlayBrush = new SolidColorBrush(color);
            return;
        }
        
        // The gradient is centered with its origin on the center, and the 0.75 radii push the
        // fully transparent edge past the sides of the area.
        var brush = new RadialGradientBrush
        {
            Center = new Point(0.5, 0.5),
            GradientOrigin = new Point(0.5, 0.5),
            RadiusX = 0.75,
            RadiusY = 0.75
        };
        // Alpha scales down from the center outward; for an opaque color (A = 255) the stops get
        // 255, 216, 140, 56 and 0.
        AddStop(brush, 0.0, 1.0, color);
        AddStop(brush, 0.25, 0.85, color);
        AddStop(brush, 0.50, 0.55, color);
        AddStop(brush, 0.75, 0.22, color);
        AddStop(brush, 1.0, 0.0, color);
        OverlayBrush = brush;
    }
    
    /// <summary>
    /// Keeps the color's RGB and multiplies only its alpha by opacity, truncating toward zero, so
    /// 255 × 0.55 = 140.25 becomes 140.
    /// </summary>
    private static void AddStop(RadialGradientBrush brush, double offset, double opacity, Color color)
    {
        brush.GradientStops.Add(new GradientStop
        {
            Offset = offset,
            Color = Color.FromArgb((byte)(color.A * opacity), color.R, color.G, color.B)
        });
    }
}
