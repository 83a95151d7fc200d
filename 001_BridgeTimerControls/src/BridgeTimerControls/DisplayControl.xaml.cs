/*
 * Code-behind for a WinUI control that displays a timer viewmodel. Assigning Viewmodel subscribes
 * to its hide-panel and settings events, then makes it the DataContext. Pointer and key input on
 * the root or main grid asks the viewmodel to show the control panel. Loading takes focus so key
 * events reach the control without a click first.
 */
using System;
using BridgeTimerControls.Viewmodels;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Input;

namespace BridgeTimerControls;

public sealed partial class DisplayControl
{
  public DisplayControl()
  {
    InitializeComponent();
  }

  public BridgeTimerViewmodel Viewmodel
  {
    get { return (BridgeTimerViewmodel)GetValue(ViewmodelProperty); }
    set { SetValue(ViewmodelProperty, value); }
  }

  /// <summary>
  /// The change callback does all the wiring to a viewmodel, so it runs each time a new instance is
  /// assigned.
  /// </summary>
  public static readonly DependencyProperty ViewmodelProperty =
      DependencyProperty.Register(nameof(Viewmodel), typeof(BridgeTimerViewmodel), typeof(DisplayControl),
          new PropertyMetadata(null, OnViewmodelChanged));

  private static void OnViewmodelChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
  {
    var control = d as DisplayControl;
    // A null or cleared Viewmodel returns early, leaving DataContext and any earlier handlers as
    // they were.
    if (control?.Viewmodel is null)
      return;

    control.Viewmodel.HideControlPanelRequested += (s, hide) =>
    {
      // AlwaysShowControlPanel takes priority over viewmodel requests: with it true, a request
      // with hide = true is dropped and HideControlPanel keeps its value.
      if (control.AlwaysShowControlPanel)
        return;

      control.HideControlPanel = hide;
    };

    control.Viewmodel.SettingsRequested += (s, n) =>
    {
      // Re-raises the viewmodel's request with the control as sender, so hosts can listen to the
      // control alone.
      control.SettingsRequested?.Invoke(control, n);
    };

    // Bindings in the markup resolve against the viewmodel from here on.
    control.DataContext = control.Viewmodel;
  }

  public bool AlwaysHideControlPanel
  {
    get { return (bool)GetValue(AlwaysHideControlPanelProperty); }
    set { SetValue(AlwaysHideControlPanelProperty, value); }
  }

  // Using a DependencyProperty as the backing store for AlwaysHideControlPanel.  This enables animation, styling, binding, etc...
  public static readonly DependencyProperty AlwaysHideControlPanelProperty =
      DependencyProperty.Register(nameof(AlwaysHideControlPanel), typeof(bool), typeof(DisplayControl), new PropertyMetadata(false));

  public bool AlwaysShowControlPanel
  {
    get { return (bool)GetValue(AlwaysShowControlPanelProperty); }
    set { SetValue(AlwaysShowControlPanelProperty, value); }
  }

  // Using a DependencyProperty as the backing store for AlwaysShowControlPanel.  This enables animation, styling, binding, etc...
  public static readonly DependencyProperty AlwaysShowControlPanelProperty =
      DependencyProperty.Register(nameof(AlwaysShowControlPanel), typeof(bool), typeof(DisplayControl),
          new PropertyMetadata(false));

  public event EventHandler SettingsRequested;

  public bool HideControlPanel
  {
    get { return (bool)GetValue(HideControlPanelProperty); }
    set { SetValue(HideControlPanelProperty, value); }
  }

  // Using a DependencyProperty as the backing store for HideControlPanel.  This enables animation, styling, binding, etc...
  public static readonly DependencyProperty HideControlPanelProperty =
      DependencyProperty.Register(nameof(HideControlPanel), typeof(bool), typeof(DisplayControl),
          new PropertyMetadata(false));

  public bool Not(bool value)
    => !value;

  private void Root_PointerPressed(object sender, PointerRoutedEventArgs e)
  {
    // The null-conditional makes input before a viewmodel is assigned a no-op.
    Viewmodel?.ShowControlPanel();
  }

  private void Root_KeyDown(object sender, KeyRoutedEventArgs e)
  {
    Viewmodel?.ShowControlPanel();
  }

  private void Root_Loaded(object sender, RoutedEventArgs e)
  {
    // Programmatic focus lets KeyDown and KeyUp fire without the user first clicking the control.
    this.Focus(FocusState.Programmatic);
  }

  private void Root_KeyUp(object sender, KeyRoutedEventArgs e)
  {
    Viewmodel?.ShowControlPanel();
  }

  private void Root_GotFocus(object sender, RoutedEventArgs e)
  {
  }

  private void grdMain_KeyDown(object sender, KeyRoutedEventArgs e)
  {
    // The grid's key handlers repeat the root's, so a keypress on either element shows the panel.
    Viewmodel?.ShowControlPanel();
  }

  private void grdMain_KeyUp(object sender, KeyRoutedEventArgs e)
  {
    Viewmodel?.ShowControlPanel();
  }

  private void grdMain_Loaded(object sender, RoutedEventArgs e)
  {
    this.Focus(FocusState.Programmatic);
  }

  private void grdMain_PointerPressed(object sender, PointerRoutedEventArgs e)
  {
  }
}
