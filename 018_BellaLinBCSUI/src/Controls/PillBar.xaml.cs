/*
 * Shows a bar of pill items from a bindable collection and keeps their selection in step with the
 * user's taps. Single mode keeps just one pill selected. Other modes read the Ctrl and Shift keys
 * and pass the choice to FilterPillSelection.Apply, which also moves a shared anchor index. Both
 * paths then raise SelectionChanged with the tapped pill.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using System;
using System.Collections.Generic;
using System.Linq;
using Windows.System;
using BellaLin.BCS.UI.Viewmodels;

namespace BellaLin.BCS.UI.Controls;

public sealed partial class PillBar : UserControl
{
    public static readonly DependencyProperty ItemsSourceProperty =
        DependencyProperty.Register(nameof(ItemsSource), typeof(IEnumerable<PillItem>),
            typeof(PillBar), new PropertyMetadata(null));

    public IEnumerable<PillItem>? ItemsSource
    {
        get => (IEnumerable<PillItem>?)GetValue(ItemsSourceProperty);
        set => SetValue(ItemsSourceProperty, value);
    }

    public PillSelectionMode SelectionMode { get; set; }

    public PillItem? SelectedItem { get; private set; }
    /// <summary>
    /// A lazy query, so each enumeration reads the pills' current IsSelected flags; it is empty
    /// while ItemsSource is null.
    /// </summary>
    public IEnumerable<PillItem> SelectedItems =>
        ItemsSource?.Where(p => p.IsSelected) ?? Enumerable.Empty<PillItem>();

    public event EventHandler<PillItem>? SelectionChanged;

    /// <summary>
    /// Position of the pill that range selection starts from; -1 means none.
    /// </summary>
    private int _anchorIndex = -1;

    public PillBar()
    {
        InitializeComponent();
    }

    public void Select(PillItem item)
    {
        if (item is null || ItemsSource is null) return;
        foreach (var p in ItemsSource)
            p.IsSelected = ReferenceEquals(p, item);
        SelectedItem = item;
        // Resets the range anchor to the chosen pill, so a later Shift-tap extends from it.
        _anchorIndex = IndexOf(item);
        SelectionChanged?.Invoke(this, item);
    }

    private void Pill_Tapped(object sender, TappedRoutedEventArgs e)
    {
        if ((sender as FrameworkElement)?.DataContext is not PillItem tapped)
            return;
        if (SelectionMode == PillSelectionMode.Single)
        {
            Select(tapped);
            return;
        }

        // Copies the pills to a list, giving Apply indexes to work with.
        var items = ItemsSource?.Cast<IFilterPill>().ToList();
        if (items is null || items.Count == 0) return;
        bool ctrl = IsKeyDown(VirtualKey.Control);
        bool shift = IsKeyDown(VirtualKey.Shift);
        // Apply updates the pills and may move _anchorIndex, which is passed by reference.
        FilterPillSelection.Apply(items, tapped, ctrl, shift, ref _anchorIndex);
        SelectedItem = tapped;
        SelectionChanged?.Invoke(this, tapped);
    }

    /// <summary>
    /// Uses reference equality and returns -1 when the item is absent or ItemsSource is null.
    /// </summary>
    private int IndexOf(PillItem item)
    {
        if (ItemsSource is null) return -1;
        int i = 0;
        foreach (var p in ItemsSource)
        {
            if (ReferenceEquals(p, item)) return i;
            i++;
        }
        return -1;
    }

    private static bool IsKeyDown(VirtualKey key)
        => (Microsoft.UI.Input.InputKeyboardSource.GetKeyStateForCurrentThread(key)
              & Windows.UI.Core.CoreVirtualKeyStates.Down) != 0;
}
