/*
 * WinUI user control showing a pair's results round by round, with an optional print button and a
 * board-detail flyout. Setting Pair binds the rounds list to that pair's OpponentRounds, and
 * ShowPrintButton toggles the print button's visibility. Both property callbacks return early if
 * the named XAML element is still null. Double-tapping a board row loads that board's details and
 * then opens the row's attached flyout.
 */
using BellaLin.BCS.UI.Reporting;
using BellaLin.BCS.UI.Viewmodels;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Input;

namespace BellaLin.BCS.UI.Controls;

public sealed partial class PairResultsOverviewControl : UserControl
{
    // ── Dependency properties ────────────────────────────────────────────────

    public static readonly DependencyProperty PairProperty =
        DependencyProperty.Register(
            nameof(Pair),
            typeof(ObservablePair),
            typeof(PairResultsOverviewControl),
            new PropertyMetadata(null, OnPairChanged));

    public static readonly DependencyProperty ShowPrintButtonProperty =
        DependencyProperty.Register(
            nameof(ShowPrintButton),
            typeof(bool),
            typeof(PairResultsOverviewControl),
            new PropertyMetadata(false, OnShowPrintButtonChanged));

    private static void OnShowPrintButtonChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        var control = (PairResultsOverviewControl)d;
        if (control.printButton == null) return;
        // Visible only when both the property is true and ReportPrinter.CanPrint holds; for
        // example, true with CanPrint false still gives Collapsed.
        control.printButton.Visibility =
            (bool)e.NewValue && ReportPrinter.CanPrint
                ? Visibility.Visible
                : Visibility.Collapsed;
    }

    private void PrintButton_Click(object sender, RoutedEventArgs e)
    {
        if (Pair == null) return;
        // Comparing with true treats a null command the same as one that refuses, so nothing is
        // printed.
        if (ReportPrinter.PrintPairCommand?.CanExecute(Pair) == true)
            ReportPrinter.PrintPairCommand.Execute(Pair);
    }

    public PairResultsOverviewControl()
    {
        InitializeComponent();
    }

    // ── Pair ────────────────────────────────────────────────────────────────

    public ObservablePair? Pair
    {
        get => (ObservablePair?)GetValue(PairProperty);
        set => SetValue(PairProperty, value);
    }

    public bool ShowPrintButton
    {
        get => (bool)GetValue(ShowPrintButtonProperty);
        set => SetValue(ShowPrintButtonProperty, value);
    }

    // Shows one ItemsControl section for every round the pair has played.
    private static void OnPairChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        var control = (PairResultsOverviewControl)d;
        if (control.roundsList == null) return;
        // A null or non-ObservablePair new value sets ItemsSource to null, which empties the list.
        control.roundsList.ItemsSource =
            (e.NewValue as ObservablePair)?.OpponentRounds;
    }

    // ─── Board row double-tap — load + open flyout ───────────────────────────────
    private async void BoardRow_DoubleTapped(object sender, DoubleTappedRoutedEventArgs e)
    {
        // Rows whose DataContext is not a PairBoardResult are ignored.
        if (sender is not FrameworkElement row || row.DataContext is not PairBoardResult result) return;
            
        // The load is awaited so that SelectedBoardDetail is checked only after the command
        // finishes.
        await result.Board.GetBoardDetailsCommand.ExecuteAsync();
            
        // The flyout opens only if details were loaded, so a failed or empty load shows nothing.
        if(result.Board.SelectedBoardDetail != null)
            FlyoutBase.ShowAttachedFlyout(row);
    }
}
