/*
 * Hosts a board detail view that forwards its view model's close request as its own CloseRequested
 * event. When the view model is replaced, the handler moves from the old instance to the new one,
 * so only the current view model can raise the event. Each resize of the left column caps the
 * scoresheet list to the new height, and on the first resize with a nonzero height the control
 * queues one scroll to the selected entry.
 */
using BellaLin.Bridge.Net5.Domain;
using BellaLin.FENRATRA.UI.Controls;
using BellaLin.BCS.UI.Viewmodels;
using static BellaLin.Framework.WinUI.Viewmodels.NotifyingObject;

using Microsoft.UI.Dispatching;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;

using System;

namespace BellaLin.BCS.UI.Controls
{
  public sealed partial class BoardDetailControl : UserControl
  {
    public BoardDetailControl()
    {
      InitializeComponent();
    }

    public static readonly DependencyProperty ViewmodelProperty =
        DependencyProperty.Register(
            nameof(Viewmodel),
            typeof(BoardDetailViewModel),
            typeof(BoardDetailControl),
            new PropertyMetadata(null, OnViewmodelChanged));

    public static readonly DependencyProperty IsReadOnlyProperty =
        DependencyProperty.Register(
            nameof(IsReadOnly),
            typeof(bool),
            typeof(BoardDetailControl),
            new PropertyMetadata(false));

    public BoardDetailViewModel Viewmodel
    {
      get => (BoardDetailViewModel)GetValue(ViewmodelProperty);
      set => SetValue(ViewmodelProperty, value);
    }
    public bool IsReadOnly
    {
      get => (bool)GetValue(IsReadOnlyProperty);
      set => SetValue(IsReadOnlyProperty, value);
    }

    /// <summary>
    /// Set once and never cleared, so the scroll runs only once per control instance.
    /// </summary>
    private bool _scrolledSelectedIntoView;

    private static void OnViewmodelChanged(
            DependencyObject d,
            DependencyPropertyChangedEventArgs e)
    {
      if (d is not BoardDetailControl control)
        return;

      // Detaching first keeps a replaced view model from still raising this control's event.
      if (e.OldValue is BoardDetailViewModel oldVm)
        oldVm.CloseRequested -= control.RaiseCloseRequested;

      // A null view model leaves nothing subscribed.
      if (control.Viewmodel is not null)
        control.Viewmodel.CloseRequested += control.RaiseCloseRequested;
    }

    public event EventHandler<EventArgs>? CloseRequested;

    /// <summary>
    /// Passes the view model's sender and args through unchanged.
    /// </summary>
    private void RaiseCloseRequested(object? sender, EventArgs e)
    {
      CloseRequested?.Invoke(sender, e);
    }

    private void LeftColumn_SizeChanged(object sender, SizeChangedEventArgs e)
    {
      if (scoresheet is null)
        return;

      // Applied on every resize, even when the height is zero.
      scoresheet.CapListHeight(e.NewSize.Height);

      if (!_scrolledSelectedIntoView && e.NewSize.Height > 0)
      {
        _scrolledSelectedIntoView = true;
        // Queued at low priority so the scroll runs after this handler returns, not during the
        // size change.
        scoresheet.DispatcherQueue.TryEnqueue(DispatcherQueuePriority.Low, () =>
        {
          scoresheet.ScrollSelectedIntoView();
        });
      }
    }

  }
}
