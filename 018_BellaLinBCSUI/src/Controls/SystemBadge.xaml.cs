/*
 * Shows a small badge whose text and colors follow the ServerType dependency property;
 * construction and each change of ServerType run Apply, which picks a label and two brush resource
 * keys, or collapses the badge for any other type.
 */
using BellaLin.Bridgemate3.Infrastructure.ValueTypes;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;

namespace BellaLin.BCS.UI.Controls;

public sealed partial class SystemBadge : UserControl
{
    public SystemBadge()
    {
        InitializeComponent();
        // The property still holds its Unknown default here, so a new badge starts collapsed until
        // ServerType is set; this call must follow InitializeComponent because Apply uses the
        // named label and badge elements.
        Apply(ServerType);
    }

    public static readonly DependencyProperty ServerTypeProperty =
        DependencyProperty.Register(nameof(ServerType),
            typeof(ServerInfo.BridgemateServerType),
            typeof(SystemBadge),
            new PropertyMetadata(ServerInfo.BridgemateServerType.Unknown, OnServerTypeChanged));

    public ServerInfo.BridgemateServerType ServerType
    {
        get => (ServerInfo.BridgemateServerType)GetValue(ServerTypeProperty);
        set => SetValue(ServerTypeProperty, value);
    }

    private static void OnServerTypeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) =>
        ((SystemBadge)d).Apply((ServerInfo.BridgemateServerType)e.NewValue);

    private void Apply(ServerInfo.BridgemateServerType serverType)
    {
        var theme = serverType switch
        {
            ServerInfo.BridgemateServerType.Bm3 => ("BM3", "BcsBm3BadgeBackgroundBrush", "BcsBm3BadgeTextBrush"),
            ServerInfo.BridgemateServerType.Bm2 => ("BM2", "BcsBm2BadgeBackgroundBrush", "BcsBm2BadgeTextBrush"),
            ServerInfo.BridgemateServerType.BmO => ("BMO", "BcsBmoBadgeBackgroundBrush", "BcsBmoBadgeTextBrush"),
            _ => ((string?)null, (string?)null, (string?)null),
        };

        if (theme.Item1 == null)
        {
            Visibility = Visibility.Collapsed;
            return;
        }

        Visibility = Visibility.Visible;
        label.Text = theme.Item1;

        var res = Application.Current.Resources;
        // A missing key or a non-brush resource is skipped, keeping whatever brush was there
        // before.
        if (res.TryGetValue(theme.Item2!, out var bg) && bg is Microsoft.UI.Xaml.Media.Brush bgBrush)
            badge.Background = bgBrush;
        if (res.TryGetValue(theme.Item3!, out var fg) && fg is Microsoft.UI.Xaml.Media.Brush fgBrush)
            label.Foreground = fgBrush;
    }
}
