using System.ComponentModel;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Syncfusion.UI.Xaml.DataGrid;

namespace BellaLin.Bridge.WinUI.Controls;

/// <summary>
/// Shows the double-dummy table of its <see cref="Viewmodel"/>: one grid row per denomination
/// (<see cref="DDSViewModel.ResultsByDenomination"/>).
/// </summary>
public sealed class OptimalContractsControl : UserControl
{
    public static readonly DependencyProperty ViewmodelProperty =
        DependencyProperty.Register(nameof(Viewmodel), typeof(DDSViewModel), typeof(OptimalContractsControl),
            new PropertyMetadata(null, (d, e) => ((OptimalContractsControl)d).OnViewmodelChanged((DDSViewModel)e.OldValue, (DDSViewModel)e.NewValue)));

    private readonly SfDataGrid _grid = new() { AutoGenerateColumns = true };

    public OptimalContractsControl()
    {
        Content = _grid;
    }

    public DDSViewModel Viewmodel
    {
        get => (DDSViewModel)GetValue(ViewmodelProperty);
        set => SetValue(ViewmodelProperty, value);
    }

    private void OnViewmodelChanged(DDSViewModel oldViewmodel, DDSViewModel newViewmodel)
    {
        if (oldViewmodel != null)
            oldViewmodel.PropertyChanged -= Viewmodel_PropertyChanged;
        if (newViewmodel != null)
            newViewmodel.PropertyChanged += Viewmodel_PropertyChanged;
        _grid.ItemsSource = newViewmodel?.ResultsByDenomination;
    }

    // SetResultsByDenomination with notify replaces the rows and raises ResultsByDenomination.
    private void Viewmodel_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName == nameof(DDSViewModel.ResultsByDenomination))
            _grid.ItemsSource = Viewmodel?.ResultsByDenomination;
    }
}
