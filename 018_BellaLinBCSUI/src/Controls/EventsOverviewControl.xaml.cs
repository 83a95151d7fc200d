/*
 * Shows the selectable events of an EventSelectionViewmodel and copies the control's
 * ShowFilenameColumn flag into every event item. Both dependency properties send their change
 * callbacks to the same method, so setting either the viewmodel or the flag applies the flag again
 * to the current items.
 */
using System;
using BellaLin.BCS.UI.Viewmodels;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;

namespace BellaLin.BCS.UI.Controls;

/// <summary>
/// Overview of the selectable events of an event selection viewmodel.
/// Double-tapping the list while an event is selected raises EventLoadingRequested.
/// </summary>
public sealed partial class EventsOverviewControl : UserControl
{
    public event EventHandler? EventLoadingRequested;


    /// <summary>
    /// When the viewmodel changes, the filename flag is applied again, because the new viewmodel's
    /// items hold their own ShowFilename values.
    /// </summary>
    public static readonly DependencyProperty ViewmodelProperty =
        DependencyProperty.Register(nameof(Viewmodel), typeof(EventSelectionViewmodel), typeof(EventsOverviewControl),
            new PropertyMetadata(null, OnViewmodelChanged));


    /// <summary>
    /// Defaults to true, so filenames show unless the host turns them off.
    /// </summary>
    public static readonly DependencyProperty ShowFilenameColumnProperty =
        DependencyProperty.Register(nameof(ShowFilenameColumn), typeof(bool), typeof(EventsOverviewControl),
            new PropertyMetadata(true, OnShowFilenameColumnChanged));

    public EventsOverviewControl()
    {
        InitializeComponent();
    }

    public EventSelectionViewmodel? Viewmodel
    {
        get => (EventSelectionViewmodel?)GetValue(ViewmodelProperty);
        set => SetValue(ViewmodelProperty, value);
    }

    private static void OnViewmodelChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        ((EventsOverviewControl)d).ApplyFilenameVisibility();
    }


    public bool ShowFilenameColumn
    {
        get => (bool)GetValue(ShowFilenameColumnProperty);
        set => SetValue(ShowFilenameColumnProperty, value);
    }


    private static void OnShowFilenameColumnChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        ((EventsOverviewControl)d).ApplyFilenameVisibility();
    }

    /// <summary>
    /// Sets the flag on each item instead of hiding a column here. Does nothing when there is no
    /// viewmodel or no event collection.
    /// </summary>
    private void ApplyFilenameVisibility()
    {
        RangeObservableCollection<SelectableEventViewmodel>? events = Viewmodel?.SelectableEvents;
        if (events == null)
        {
            return;
        }

        foreach (SelectableEventViewmodel item in events)
        {
            item.ShowFilename = ShowFilenameColumn;
        }
    }

    /// <summary>
    /// The raised event carries EventArgs.Empty, so the chosen event has to be read from
    /// Viewmodel.SelectedEvent.
    /// </summary>
    private void EventsList_DoubleTapped(object sender, DoubleTappedRoutedEventArgs e)
    {
        if (Viewmodel?.SelectedEvent == null)
        {
            return;
        }

        EventLoadingRequested?.Invoke(this, EventArgs.Empty);
    }
}
