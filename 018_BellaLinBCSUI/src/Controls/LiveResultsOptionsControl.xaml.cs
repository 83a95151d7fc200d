/*
 * Shows and edits a viewmodel's LiveRankingsPort through a NumberBox: the port is copied into the
 * box when the control loads, and each later edit is written back as an int. Viewmodel is a
 * dependency property, so XAML can bind it.
 */
using BellaLin.BCS.UI.Viewmodels;
using Microsoft.UI.Xaml;

namespace BellaLin.BCS.UI.Controls;

public sealed partial class LiveResultsOptionsControl
{
    public static readonly DependencyProperty ViewmodelProperty = DependencyProperty.Register
        (nameof(Viewmodel), typeof(Viewmodel), typeof(LiveResultsOptionsControl), new PropertyMetadata(null));

    public LiveResultsOptionsControl()
    {
        this.InitializeComponent();
    }

    public Viewmodel Viewmodel
    {
        get => (Viewmodel)GetValue(ViewmodelProperty);
        set => SetValue(ViewmodelProperty, value);
    }

    private void Control_Loaded(object sender, RoutedEventArgs e)
    {
        if (Viewmodel != null)
        {
            this.portBox.Value = Viewmodel.LiveRankingsPort;
        }
    }

    private void PortBox_ValueChanged(Microsoft.UI.Xaml.Controls.NumberBox sender, Microsoft.UI.Xaml.Controls.NumberBoxValueChangedEventArgs args)
    {
        // A NumberBox reports NaN when its text is cleared, so the last valid port is kept.
        if (Viewmodel is null || double.IsNaN(args.NewValue)) return;
        // The cast truncates, so 8080.7 is stored as 8080.
        Viewmodel.LiveRankingsPort = (int)args.NewValue;
    }
}
