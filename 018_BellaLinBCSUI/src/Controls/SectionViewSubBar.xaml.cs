/*
 * A WinUI control that passes taps on its section pills and segment buttons to a bound viewmodel
 * and shades segments on hover. A pill tap sends the tapped item with the current Ctrl and Shift
 * key state to the viewmodel's section filter selection. Segment taps switch between list and
 * matrix mode or pick the list variant. Every tap handler does nothing while no viewmodel is
 * bound. Hover shading reads a bool selection flag from each segment Border's Tag.
 */
using BellaLin.BCS.UI.Viewmodels;
using Microsoft.UI.Input;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Windows.System;

namespace BellaLin.BCS.UI.Controls;

public sealed partial class SectionViewSubBar : UserControl
{
    private static readonly Brush TransparentBrush = new SolidColorBrush(Microsoft.UI.Colors.Transparent);
    private readonly Brush _hoverBrush;
    private readonly Brush _selectedBrush;

    public SectionViewSubBar()
    {
        this.InitializeComponent();
        // Resources are read after InitializeComponent, which loads the control's XAML resources;
        // a missing key makes this lookup throw.
        _hoverBrush    = (Brush)Resources["SegmentHoverBrush"];
        _selectedBrush = (Brush)Resources["SegmentSelectedBrush"];
    }

    public static readonly DependencyProperty ViewmodelProperty =
        DependencyProperty.Register(nameof(Viewmodel),
            typeof(BoardResultsOverviewViewmodel),
            typeof(SectionViewSubBar),
            new PropertyMetadata(null));

    public BoardResultsOverviewViewmodel? Viewmodel
    {
        get => (BoardResultsOverviewViewmodel?)GetValue(ViewmodelProperty);
        set => SetValue(ViewmodelProperty, value);
    }

    private void Pill_Tapped(object sender, TappedRoutedEventArgs e)
    {
        // Taps whose sender is not an element with a SectionFilterItem as its DataContext are
        // ignored.
        if (sender is not FrameworkElement element || element.DataContext is not SectionFilterItem item) return;
        Viewmodel?.SelectSectionFilter(item, IsKeyDown(VirtualKey.Control), IsKeyDown(VirtualKey.Shift));
    }

    private static bool IsKeyDown(VirtualKey key)
    {
        var state = InputKeyboardSource.GetKeyStateForCurrentThread(key);
        // The key state is a set of flags, so Down is tested with a bitwise AND and a Locked bit
        // set at the same time does not hide it.
        return (state & Windows.UI.Core.CoreVirtualKeyStates.Down) != 0;
    }

    private void ListSegment_Tapped(object sender, TappedRoutedEventArgs e)
    {
        if (Viewmodel is null) return;
        Viewmodel.BoardResultsListMode = true;
    }

    private void MatrixSegment_Tapped(object sender, TappedRoutedEventArgs e)
    {
        if (Viewmodel is null) return;
        Viewmodel.BoardResultsListMode = false;
    }

    private void PerTable_Tapped(object sender, TappedRoutedEventArgs e)
    {
        if (Viewmodel is null) return;
        Viewmodel.ListVariant = BoardResultsListVariant.PerTable;
    }

    private void PerPair_Tapped(object sender, TappedRoutedEventArgs e)
    {
        if (Viewmodel is null) return;
        Viewmodel.ListVariant = BoardResultsListVariant.PerPair;
    }

    private void PerBoard_Tapped(object sender, TappedRoutedEventArgs e)
    {
        if (Viewmodel is null) return;
        Viewmodel.ListVariant = BoardResultsListVariant.PerBoard;
    }

    private void Segment_PointerEntered(object sender, PointerRoutedEventArgs e)
    {
        if (sender is not Border b) return;
        // Only a Tag holding false gets the hover brush; a selected or untagged segment keeps its
        // background.
        if (b.Tag is bool isSel && !isSel)
            b.Background = _hoverBrush;
    }

    private void Segment_PointerExited(object sender, PointerRoutedEventArgs e)
    {
        if (sender is not Border b) return;
        // A missing or non-bool Tag counts as unselected, so leaving such a segment resets it to
        // transparent.
        bool isSel = b.Tag is bool s && s;
        b.Background = isSel ? _selectedBrush : TransparentBrush;
    }
}
