/*
 * Adds an attached bool property for a ListView. Setting it true hooks ContainerContentChanging so
 * odd-indexed rows get a brush from application resources and even rows are cleared. Setting it
 * false unhooks the handler.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;

namespace BellaLin.FENRATRA.UI.Controls;

public static class FenratraListView
{
    public static readonly DependencyProperty AlternateRowsProperty =
        DependencyProperty.RegisterAttached(
            "AlternateRows",
            typeof(bool),
            typeof(FenratraListView),
            new PropertyMetadata(false, OnAlternateRowsChanged));

    public static bool GetAlternateRows(DependencyObject obj) =>
        (bool)obj.GetValue(AlternateRowsProperty);

    public static void SetAlternateRows(DependencyObject obj, bool value) =>
        obj.SetValue(AlternateRowsProperty, value);

    private static void OnAlternateRowsChanged(
        DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        // On anything other than a ListView, the value is still stored but has no effect.
        if (d is not ListView list)
            return;

        // Drop any prior subscription so the property can be toggled without piling up handlers.
        list.ContainerContentChanging -= OnContainerContentChanging;

        // Because the handler is always removed first, setting true twice still leaves one
        // subscription.
        if (e.NewValue is bool on && on)
            list.ContainerContentChanging += OnContainerContentChanging;
    }

    // Zebra striping: alternate rows carry the alt fill; the rest are cleared so the ListView shows through.
    private static void OnContainerContentChanging(
        ListViewBase sender, ContainerContentChangingEventArgs args)
    {
        if (args.ItemContainer is not ListViewItem container)
            return;

        // For example, index 0 gives null, 1 gives the brush and 2 gives null. Clearing matters
        // because recycled containers may keep an earlier brush.
        container.Background = args.ItemIndex % 2 == 1 ? ZebraBrush() : null;
    }

    private static Brush ZebraBrush()
    {
        // This lookup runs for every row. If the key is missing or its value is not a Brush, rows
        // stay unstriped.
        return Application.Current.Resources.TryGetValue("FenratraGridRowAltBrush", out var r)
            ? r as Brush
            : null;
    }
}
