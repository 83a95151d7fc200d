/*
 * A WinUI options dialog that lets the user switch between setting panes from a rail list, then
 * raises CloseRequested with true for Apply and false for Cancel or Escape. Rail selection decides
 * which extra panels are visible: the profile lists for the two servers, the round timer list and
 * the advanced topic list. The profile lists support selecting, tap-to-rename, a context menu,
 * keyboard accelerators and a delete confirmation flyout. Right-tap records the profile and list
 * that the menu handlers then act on, and one profile at a time is watched so that its text box
 * gets focus when renaming starts. Unloading detaches the server and rename-watch handlers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using BellaLin.BCS.UI.Viewmodels;
using BellaLin.Framework.WinUI.Commands;
using BellaLin.Framework.WinUI.Extensions;
using BellaLin.Framework.WinUI.Helpers;
using BellaLin.Framework.WinUI.Viewmodels;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Input;
using Windows.System;
using Windows.UI;

namespace BellaLin.BCS.UI.Controls;

public sealed partial class OptionsDialogControl : UserControl
{
    public OptionsDialogControl()
    {
        InitializeComponent();
        // The page bindings start when the control loads (OptionsDialogControl.PageBindings.cs).
        Loading += (_, _) => InitializeBindings();
        // Detaching here stops the servers and the watched profile from calling back into this
        // control once it leaves the tree.
        Unloaded += (_, _) => UnhookServers();
    }

    /// <summary>
    /// The argument is true for Apply and false for Cancel or Escape.
    /// </summary>
    public event EventHandler<bool>? CloseRequested;

    private void ApplyButton_Click(object sender, RoutedEventArgs e) => CloseRequested?.Invoke(this, true);

    private void CancelButton_Click(object sender, RoutedEventArgs e) => CloseRequested?.Invoke(this, false);

    private void Root_KeyDown(object sender, KeyRoutedEventArgs e)
    {
        // Skips keys that an inner control already handled; marking the key handled stops it from
        // bubbling further.
        if (e.Key == VirtualKey.Escape && !e.Handled)
        {
            CloseRequested?.Invoke(this, false);
            e.Handled = true;
        }
    }

    public Viewmodel Viewmodel
    {
        get => (Viewmodel)GetValue(ViewmodelProperty);
        set => SetValue(ViewmodelProperty, value);
    }

    /// <summary>
    /// Every new Viewmodel assignment takes a fresh snapshot through CaptureImmediateSnapshot.
    /// </summary>
    private static void OnViewmodelChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        ((OptionsDialogControl)d).CaptureImmediateSnapshot();
    }

    /// <summary>
    /// Per target object, property values keyed by PropertyInfo.
    /// </summary>
    private readonly List<(object Target, Dictionary<PropertyInfo, object?> Values)> _immediateSnapshot = new();
    /// <summary>
    /// Round timer values keyed by Guid, with the remote-control values grouped in a nested tuple.
    /// </summary>
    private readonly Dictionary<Guid, (string Title, string Sections, int Hours, int Minutes,
        int WarningMinutes, int ChangeMinutes, int Rounds,
        (bool StartAuto, BridgeTimerControls.Settings.BridgeTimerSettings.RemoteControlMode RemoteMode,
            int PortNumber, bool ServeWebPage) Remote)> _roundTimerSnapshots = new();

    /// <summary>
    /// Only UseApplicationSettings changes affect which profile panel is shown.
    /// </summary>
    private void Server_PropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName == nameof(ObservableServer.UseApplicationSettings))
            UpdateProfilePanels();
    }

    private ObservableServer? _hookedBm2, _hookedBm3;

    /// <summary>
    /// Runs on every rail selection and on load, so Hook gets the current servers along with the
    /// field that holds the previously hooked one.
    /// </summary>
    private void HookServers()
    {
        Hook(Viewmodel?.Bridgemate2Server, ref _hookedBm2);
        Hook(Viewmodel?.Bridgemate3Server, ref _hookedBm3);
    }

    private void UnhookServers()
    {
        if (_hookedBm2 != null) _hookedBm2.PropertyChanged -= Server_PropertyChanged;
        if (_hookedBm3 != null) _hookedBm3.PropertyChanged -= Server_PropertyChanged;
        // Clearing both fields lets a later HookServers start from nothing.
        _hookedBm2 = _hookedBm3 = null;
        UnhookRenameWatch();
    }

    private void RailList_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        // Guards against SelectionChanged firing before the named elements exist.
        if (Bm3Pane == null) return;
        ShowPane((RailList.SelectedItem as FrameworkElement)?.Tag as string);
        HookServers();
        UpdateProfilePanels();
        UpdateRoundTimerPanel();
        UpdateAdvancedPanel();
    }

    private void RailList_Loaded(object sender, RoutedEventArgs e)
    {
        // Picks the first visible ListViewItem, so hidden rail entries are never the default; the
        // updates below run even when a selection already existed.
        if (RailList.SelectedItem == null)
            foreach (var item in RailList.Items)
            {
                if (item is not ListViewItem lvi) continue;
                if (lvi.Visibility != Visibility.Visible) continue;
                RailList.SelectedItem = lvi;
                break;
            }
        HookServers();
        UpdateProfilePanels();
        UpdateRoundTimerPanel();
        UpdateAdvancedPanel();
    }

    private void UpdateProfilePanels()
    {
        if (Bm2ProfilesPanel == null || Bm3ProfilesPanel == null) return;
        var tag = (RailList.SelectedItem as FrameworkElement)?.Tag as string;
        // A panel shows only when its rail entry is selected and its server uses application
        // settings. For example, tag "Bm2" with UseApplicationSettings false hides both panels,
        // and a null server counts as false.
        Bm2ProfilesPanel.Visibility = Vis(tag == "Bm2" && Viewmodel?.Bridgemate2Server?.UseApplicationSettings == true);
        Bm3ProfilesPanel.Visibility = Vis(tag == "Bm3" && Viewmodel?.Bridgemate3Server?.UseApplicationSettings == true);
    }
    private void UpdateRoundTimerPanel()
    {
        if (RoundTimerListPanel == null) return;
        var tag = (RailList.SelectedItem as FrameworkElement)?.Tag as string;
        RoundTimerListPanel.Visibility = Vis(tag == RoundTimerTopicTag);
        var vm = Viewmodel;
        // When nothing is selected and timers exist, the first timer is selected.
        if (vm != null && vm.SelectedRoundTimer == null && vm.BridgeTimerWrapperViewmodels.Any())
            vm.SelectedRoundTimer = vm.BridgeTimerWrapperViewmodels.First();
        RefreshHostConfirmationIfStale(Viewmodel?.SelectedRoundTimer);
    }

    /// <summary>
    /// A timer set to remote control whose host is not confirmed running re-checks its host;
    /// afterwards the timer host status is refreshed.
    /// </summary>
    private void RefreshHostConfirmationIfStale(BridgeTimerWrapperViewmodel? timer)
    {
        var vm = timer?.BridgeTimerViewmodel;
        // Neither call is awaited, so this method returns at once; the status refresh runs even
        // when timer is null.
        if (vm != null && vm.ServerRemoteControlSelected && !vm.IsHostConfirmedRunning)
            vm.ConfirmHostRunningAsync();
        Viewmodel?.RefreshTimerHostStatusAsync();
    }

    private const string RoundTimerTopicTag = "RoundTimer";

    private void UpdateAdvancedPanel()
    {
        if (AdvancedTopicsPanel == null) return;
        var tag = (RailList.SelectedItem as FrameworkElement)?.Tag as string;
        AdvancedTopicsPanel.Visibility = Vis(tag == "Advanced");
        // Setting SelectedIndex raises AdvancedTopicList_SelectionChanged, which shows the first
        // topic's pane.
        if (tag == "Advanced" && AdvancedTopicList.SelectedItem == null)
            AdvancedTopicList.SelectedIndex = 0;
    }
    private void AdvancedTopicList_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        var tag = (AdvancedTopicList.SelectedItem as FrameworkElement)?.Tag as string;
        if (tag != null) ShowPane(tag);
    }

    /// <summary>
    /// Queued to run after the current Checked handling rather than inside it.
    /// </summary>
    private void ProfileModeRadio_Checked(object sender, RoutedEventArgs e)
        => DispatcherQueue.TryEnqueue(UpdateProfilePanels);

    // Suppresses the first TextBlock Tapped right after a viewmodel selection change, so that click 1
    // (which selects a non-selected row) does not also trigger inline edit. Click 2+ on the same row fires Tapped normally.
    private bool _selectionJustChanged;

    private void ProfileList_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        // Only the first added item counts; removals alone and non-profile items are ignored.
        if (e.AddedItems.Count == 0) return;
        if (e.AddedItems[0] is not SettingsProfileViewmodel profile) return;
        // Set before the selection is written back, so the Tapped event that follows this click is
        // swallowed.
        _selectionJustChanged = true;
        // Any list other than Bm2ProfileList is treated as the Bm3 list.
        var server = sender == Bm2ProfileList ? Viewmodel?.Bridgemate2Server : Viewmodel?.Bridgemate3Server;
        // The reference check avoids writing the same profile back to the server.
        if (server != null && !ReferenceEquals(server.SelectedProfile, profile))
            server.SelectedProfile = profile;
        HookRenameWatch(profile, sender as ListView);
    }

    private SettingsProfileViewmodel? _contextProfile;
    private ListView? _contextList;

    private void ProfileList_RightTapped(object sender, RightTappedRoutedEventArgs e)
    {
        // Right-tap also selects the profile and records it with its list for the menu handlers
        // below.
        if ((e.OriginalSource as FrameworkElement)?.DataContext is not SettingsProfileViewmodel profile) return;
        _contextProfile = profile;
        _contextList = sender as ListView;
        var server = sender == Bm2ProfileList ? Viewmodel?.Bridgemate2Server : Viewmodel?.Bridgemate3Server;
        if (server != null) server.SelectedProfile = profile;
        HookRenameWatch(profile, sender as ListView);
    }

    private void ProfileMenu_Opening(object sender, object e)
    {
        if (sender is not MenuFlyout menu) return;
        foreach (var item in menu.Items)
        {
            if (item is not MenuFlyoutItem mfi) continue;
            // MakeDefault and Delete are disabled for the default profile, and also when no
            // profile was recorded, since the pattern fails on null.
            if (mfi.Tag is "MakeDefault" or "Delete") mfi.IsEnabled = _contextProfile is { IsDefault: false };
        }
    }

    private void ProfileList_Tapped(object sender, TappedRoutedEventArgs e)
    {
        if ((e.OriginalSource as FrameworkElement)?.DataContext is not SettingsProfileViewmodel profile) return;
        var server = sender == Bm2ProfileList ? Viewmodel?.Bridgemate2Server : Viewmodel?.Bridgemate3Server;
        // Taps on rows that are not selected are ignored; the selection handler deals with those.
        if (server == null || !ReferenceEquals(profile, server.SelectedProfile)) return;
        // Example: the first click on row B sets the flag in SelectionChanged, and this handler
        // clears it and returns. A second click finds the flag false and starts editing.
        if (_selectionJustChanged) { _selectionJustChanged = false; return; }
        if (!profile.NameEditingInProgress) profile.NameEditingInProgress = true;
    }

    private void CopyAccelerator_Invoked(KeyboardAccelerator sender, KeyboardAcceleratorInvokedEventArgs args)
    {
        var server = ActiveProfileServer();
        var profile = server?.SelectedProfile;
        // While renaming, the key is left unhandled so it reaches the text box.
        if (profile != null && !profile.NameEditingInProgress)
        {
            RunCommand(server!.CopyProfileCommand);
            args.Handled = true;
        }
    }

    private void DeleteAccelerator_Invoked(KeyboardAccelerator sender, KeyboardAcceleratorInvokedEventArgs args)
    {
        var server = ActiveProfileServer();
        var list = ActiveProfileList();
        var profile = server?.SelectedProfile;
        // Needs a visible list and a non-default profile. The key is marked handled even if the
        // row has no container and no flyout appears.
        if (profile != null && !profile.NameEditingInProgress && profile.IsDefault == false && list != null)
        {
            ShowDeleteConfirmation(server!, profile, list.ContainerFromItem(profile) as FrameworkElement);
            args.Handled = true;
        }
    }

    private void DeleteProfile_Click(object sender, RoutedEventArgs e)
    {
        var profile = _contextProfile;
        if (profile == null || profile.IsDefault || _contextList == null) return;
        var server = _contextList == Bm2ProfileList ? Viewmodel?.Bridgemate2Server : Viewmodel?.Bridgemate3Server;
        ShowDeleteConfirmation(server!, profile, _contextList.ContainerFromItem(profile) as FrameworkElement);
    }

    private void ShowDeleteConfirmation(ObservableServer server, SettingsProfileViewmodel profile, FrameworkElement? anchor)
    {
        // Returns silently without an anchor, for example when the row's container is not
        // realized.
        if (server == null || profile == null || anchor == null) return;
        server.SelectedProfile = profile;

        var yesButton = new Button { Content = SafeResourceLoader.Instance.GetString("OptionsDialog_Button_ConfirmDelete") };
        var noButton = new Button { Content = SafeResourceLoader.Instance.GetString("Common_Cancel") };
        var buttonRow = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 8, HorizontalAlignment = HorizontalAlignment.Right };
        buttonRow.Children.Add(yesButton);
        buttonRow.Children.Add(noButton);

        var content = new StackPanel { Spacing = 8, MinWidth = 220 };
        content.Children.Add(new TextBlock { Text = string.Format(SafeResourceLoader.Instance.GetString("OptionsDialog_Text_DeleteProfile"), profile.Name), TextWrapping = TextWrapping.Wrap });
        content.Children.Add(buttonRow);

        var flyout = new Flyout { Content = content };
        // Yes hides the flyout before running the delete command.
        yesButton.Click += (_, _) => { flyout.Hide(); RunCommand(server.DeleteProfileCommand); };
        noButton.Click += (_, _) => flyout.Hide();
        // Deferred so the flyout opens after the current input event has finished.
        DispatcherQueue.TryEnqueue(() => flyout.ShowAt(anchor));
    }

    private void RoundTimerList_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        if (e.AddedItems.Count == 0) return;
        if (e.AddedItems[0] is not BridgeTimerWrapperViewmodel wrapper) return;
        // The reference check avoids writing the same timer back to the viewmodel.
        if (Viewmodel != null && !ReferenceEquals(Viewmodel.SelectedRoundTimer, wrapper))
            Viewmodel.SelectedRoundTimer = wrapper;
        RefreshHostConfirmationIfStale(wrapper);
    }

    private ObservableServer? ActiveProfileServer()
        => Bm2ProfilesPanel?.Visibility == Visibility.Visible ? Viewmodel?.Bridgemate2Server
         : Bm3ProfilesPanel?.Visibility == Visibility.Visible ? Viewmodel?.Bridgemate3Server
         : null;

    private ListView? ActiveProfileList()
        => Bm2ProfilesPanel?.Visibility == Visibility.Visible ? Bm2ProfileList
         : Bm3ProfilesPanel?.Visibility == Visibility.Visible ? Bm3ProfileList
         : null;

    private static void RunCommand(AsyncCommand? command)
    {
        // A null command or a false CanExecute does nothing; otherwise the command runs without
        // being awaited and its errors go to Viewmodel.CommandErrorLogger.
        if (command?.CanExecute() == true)
            TaskUtilities.FireAndForgetSafeAsync(command.ExecuteAsync(), Viewmodel.CommandErrorLogger, null);
    }

    private SettingsProfileViewmodel? _renameWatchProfile;
    private ListView? _renameWatchList;

    private void HookRenameWatch(SettingsProfileViewmodel profile, ListView? list)
    {
        // Only one profile is watched at a time; hooking the same profile again returns early so
        // it is never subscribed twice.
        if (ReferenceEquals(_renameWatchProfile, profile)) return;
        UnhookRenameWatch();
        _renameWatchProfile = profile;
        _renameWatchList = list;
        profile.PropertyChanged += RenameWatch_PropertyChanged;
    }

    private void UnhookRenameWatch()
    {
        if (_renameWatchProfile != null) _renameWatchProfile.PropertyChanged -= RenameWatch_PropertyChanged;
        _renameWatchProfile = null;
        _renameWatchList = null;
    }

    private void RenameWatch_PropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        // Only a switch into editing moves focus; ending an edit does nothing here.
        if (e.PropertyName != nameof(SettingsProfileViewmodel.NameEditingInProgress)) return;
        if (sender is SettingsProfileViewmodel profile && profile.NameEditingInProgress)
            FocusProfileTextBox(profile, _renameWatchList);
    }

    private void FocusProfileTextBox(SettingsProfileViewmodel profile, ListView? list)
    {
        // Queued so the search runs after the property change has been handled by the UI. If there
        // is no container or no TextBox, nothing happens.
        DispatcherQueue.TryEnqueue(() =>
        {
            var container = list?.ContainerFromItem(profile) as ListViewItem;
            if (container == null) return;
            var textBox = FindDescendant<TextBox>(container);
            if (textBox == null) return;
            textBox.Focus(FocusState.Programmatic);
            textBox.SelectAll();
        });
    }

    private void RenameProfile_Click(object sender, RoutedEventArgs e)
    {
        if (_contextProfile == null) return;
        // Right-tap has already hooked the rename watch on this profile, so setting the flag also
        // focuses and selects its text box.
        _contextProfile.NameEditingInProgress = true;
    }

    private void MakeDefaultProfile_Click(object sender, RoutedEventArgs e)
    {
        // Only a non-default profile can be promoted; this handler does not touch the previous
        // default.
        if (_contextProfile is { IsDefault: false })
            _contextProfile.IsDefault = true;
    }
}
