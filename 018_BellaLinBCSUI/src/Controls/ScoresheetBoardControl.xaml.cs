/*
 * A WinUI user control that lists one board's results within a scoring group, taken from the view
 * model held in its Viewmodel dependency property. Once the list loads, it queues a low-priority
 * scroll that brings the selected result to the top of the list. Tapping the match score header
 * flips the view model's sort flag. Double-tapping a row, when drill-down is allowed, fetches that
 * board's details and opens the row's attached flyout if a detail came back.
 */
using BellaLin.Bridge.Net5.Domain;
using BellaLin.BCS.UI.Viewmodels;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Media;

namespace BellaLin.BCS.UI.Controls;

public sealed partial class ScoresheetBoardControl : Microsoft.UI.Xaml.Controls.UserControl
{
    public ScoresheetBoardControl()
    {
        this.InitializeComponent();
        // The header texts are set once here, and the properties have no setters, so they stay
        // fixed after construction.
        RoundColumn = "Round";
        TableColumn = "Table";
        NSColumn = "NS";
        EWColumn = "EW";
        ContractColumn = "Contract";
        PointScoreColumn = "Score";
    }

    public string RoundColumn { get; }
    public string TableColumn { get; }
    public string NSColumn { get; }
    public string EWColumn { get; }
    public string ContractColumn { get; }
    public string PointScoreColumn { get; }

    public static readonly DependencyProperty ViewmodelProperty =
        DependencyProperty.Register(
            nameof(Viewmodel),
            typeof(ObservableBoardInScoringGroup),
            typeof(ScoresheetBoardControl),
            new PropertyMetadata(null));

    public ObservableBoardInScoringGroup? Viewmodel
    {
        get => (ObservableBoardInScoringGroup?)GetValue(ViewmodelProperty);
        set => SetValue(ViewmodelProperty, value);
    }

    /// <summary>
    /// Defaults to true, so the board number is shown unless a caller turns it off.
    /// </summary>
    public static readonly DependencyProperty ShowBoardNumberProperty =
        DependencyProperty.Register(
            nameof(ShowBoardNumber),
            typeof(bool),
            typeof(ScoresheetBoardControl),
            new PropertyMetadata(true));

    public bool ShowBoardNumber
    {
        get => (bool)GetValue(ShowBoardNumberProperty);
        set => SetValue(ShowBoardNumberProperty, value);
    }

    /// <summary>
    /// Defaults to false, and Row_DoubleTapped returns at once while it stays false.
    /// </summary>
    public static readonly DependencyProperty AllowDrillDownProperty =
        DependencyProperty.Register(
            nameof(AllowDrillDown),
            typeof(bool),
            typeof(ScoresheetBoardControl),
            new PropertyMetadata(false));

    public bool AllowDrillDown
    {
        get => (bool)GetValue(AllowDrillDownProperty);
        set => SetValue(AllowDrillDownProperty, value);
    }

    public void CapListHeight(double maxHeight)
    {
        // A value of zero or less lifts the cap: 0 gives PositiveInfinity, while 300 caps the list
        // at 300.
        this.lvResults.MaxHeight = maxHeight > 0 ? maxHeight : double.PositiveInfinity;
    }

    public void ScrollSelectedIntoView()
    {
        var selected = Viewmodel?.SelectedResult;
        if (selected is null) return;

        // Forces a layout pass first, so the selected item's container and its position are up to
        // date before they are looked up.
        this.lvResults.UpdateLayout();

        var itemContainer = this.lvResults.ContainerFromItem(selected) as ListViewItem;
        var scroller = FindDescendantScrollViewer(this.lvResults);
        // If the container or the scroller is missing, the ListView's own ScrollIntoView with
        // Leading alignment is used instead.
        if (scroller == null || itemContainer == null)
        {
            this.lvResults.ScrollIntoView(selected, ScrollIntoViewAlignment.Leading);
            return;
        }

        // Gives the item's top relative to the scroller's viewport. With an offset of 120 and an
        // item 40 below the viewport top, the new offset is 160, which puts the item at the top.
        var itemTop = itemContainer.TransformToVisual(scroller).TransformPoint(default).Y;
        scroller.ChangeView(null, scroller.VerticalOffset + itemTop, null, disableAnimation: true);
    }

    /// <summary>
    /// Searches depth-first, checking the root itself first, and returns the first ScrollViewer
    /// found, or null if there is none.
    /// </summary>
    private static ScrollViewer? FindDescendantScrollViewer(DependencyObject root)
    {
        if (root is ScrollViewer sv) return sv;
        int n = VisualTreeHelper.GetChildrenCount(root);
        for (int i = 0; i < n; i++)
        {
            var found = FindDescendantScrollViewer(VisualTreeHelper.GetChild(root, i));
            if (found != null) return found;
        }
        return null;
    }

    private void ResultsList_Loaded(object sender, RoutedEventArgs e)
    {
        // Queued at low priority so the scroll runs after higher-priority work already waiting on
        // the dispatcher.
        this.lvResults.DispatcherQueue.TryEnqueue(
            DispatcherQueuePriority.Low,
            new DispatcherQueueHandler(ScrollSelectedIntoView));
    }

    private void MatchScoreHeader_Tapped(object sender, Microsoft.UI.Xaml.Input.TappedRoutedEventArgs e)
    {
        if (Viewmodel is not null)
        {
            // Each tap inverts the flag; nothing happens while no view model is set.
            Viewmodel.SortByMatchScore = !Viewmodel.SortByMatchScore;
        }
    }

    private async void Row_DoubleTapped(object sender, Microsoft.UI.Xaml.Input.DoubleTappedRoutedEventArgs e)
    {
        if (!AllowDrillDown) return;
        // Only rows whose DataContext is an ObservableBoardInRound respond.
        if (sender is not FrameworkElement { DataContext: ObservableBoardInRound boardInRound }) return;

        await boardInRound.GetBoardDetailsCommand.ExecuteAsync();
        // The flyout opens only when the command has left a selected detail; the cast holds
        // because of the pattern match above.
        if (boardInRound.SelectedBoardDetail is not null)
        {
            FlyoutBase.ShowAttachedFlyout((FrameworkElement)sender);
        }
    }
}
