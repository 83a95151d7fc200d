/*
 * Handles the options dialog's in-place profile renaming, deep-link navigation, pane switching,
 * Apply and Revert. Navigation selects a row in the rail list or in the Advanced sub-topic list,
 * and ShowPane turns a tag into exactly one visible pane. Apply runs each enabled save command
 * without awaiting it. Revert works from two snapshots filled by CaptureImmediateSnapshot: the
 * simple properties of the immediate-apply objects, taken by reflection, and one tuple per round
 * timer keyed by its Guid. Revert can only restore what was captured, so CaptureImmediateSnapshot
 * has to run before the user starts editing.
 */
using BellaLin.BCS.UI.Settings;
using BellaLin.BCS.UI.Viewmodels;
using BellaLin.Framework.WinUI.Commands;
using BellaLin.Framework.WinUI.Extensions;
using BellaLin.Framework.WinUI.Viewmodels;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Windows.System;

namespace BellaLin.BCS.UI.Controls;

//===============================OPTIONS DIALOG CONTROL=================================
public sealed partial class OptionsDialogControl : UserControl
{
    #region Profile rename (in-place, on the left list)
    // The owning server supplies a unique profile name through GetUniqueProfileName.
    private void ProfileName_KeyDown(object sender, KeyRoutedEventArgs e)
    {
        // Only a TextBox bound to a profile is handled; any other sender is ignored.
        if (sender is not TextBox box || box.DataContext is not SettingsProfileViewmodel profile)
            return;
        if (e.Key == VirtualKey.Enter)
        {
            EndProfileRename(box, profile, commit: true);
            e.Handled = true;
        }
        else if (e.Key == VirtualKey.Escape)
        {
            // Escape discards the edit; marking the key handled keeps it from reaching the rest of
            // the dialog.
            EndProfileRename(box, profile, commit: false);
            e.Handled = true;
        }
    }

    /// <summary>
    /// Losing focus counts as accepting the edit, the same as pressing Enter.
    /// </summary>
    private void ProfileName_LostFocus(object sender, RoutedEventArgs e)
    {
        if (sender is TextBox box && box.DataContext is SettingsProfileViewmodel profile)
            EndProfileRename(box, profile, commit: true);
    }

    /// <summary>
    /// Every path ends with NameEditingInProgress cleared. On commit the text is trimmed ("  Club
    /// " becomes "Club"). Blank text puts the old name back. An unchanged name does nothing.
    /// Otherwise the owning server is asked for a unique name, and the trimmed text is used as it
    /// is if no server owns the profile.
    /// </summary>
    private void EndProfileRename(TextBox box, SettingsProfileViewmodel profile, bool commit)
    {
        if (commit)
        {
            string newName = (box.Text ?? "").Trim();
            if (newName.Length == 0)
                box.Text = profile.Name;
            else if (newName != profile.Name)
                profile.Name = ServerOf(profile)?.GetUniqueProfileName(newName, profile) ?? newName;
        }
        else
        {
            // Putting the stored name back in the box means a commit from a following LostFocus
            // finds the stored name and changes nothing.
            box.Text = profile.Name;
        }
        profile.NameEditingInProgress = false;
    }

    /// <summary>
    /// The Bridgemate 2 server is checked before Bridgemate 3. A profile found in neither list of
    /// non-deleted profiles gives null.
    /// </summary>
    private ObservableServer ServerOf(SettingsProfileViewmodel profile)
    {
        if (Viewmodel?.Bridgemate2Server?.NotDeletedSettingProfiles?.Contains(profile) ?? false)
            return Viewmodel.Bridgemate2Server;
        if (Viewmodel?.Bridgemate3Server?.NotDeletedSettingProfiles?.Contains(profile) ?? false)
            return Viewmodel.Bridgemate3Server;
        return null;
    }
    #endregion

    #region View tree helpers
    /// <summary>
    /// Depth-first search that tests each child before going into its subtree, so a shallower match
    /// earlier in child order wins. The root itself is never tested, and null means nothing
    /// matched.
    /// </summary>
    private static T FindDescendant<T>(DependencyObject root) where T : DependencyObject
    {
        int count = VisualTreeHelper.GetChildrenCount(root);
        for (int i = 0; i < count; i++)
        {
            DependencyObject child = VisualTreeHelper.GetChild(root, i);
            if (child is T found)
                return found;
            T deeper = FindDescendant<T>(child);
            if (deeper != null)
                return deeper;
        }
        return null;
    }
    #endregion

    #region Deep-link navigation (tag or Advanced sub-topic tag, works before or after load)
    /// <summary>
    /// Before load the list items may not exist yet, so selection is put off to the Loaded event.
    /// </summary>
    public void NavigateTo(string tag)
    {
        if (IsLoaded)
            ApplyNavigation(tag);
        else
            Loaded += (_, _) => ApplyNavigation(tag);
    }

    /// <summary>Selects the matching Advanced sub-topic, else the matching rail row.</summary>
    private void ApplyNavigation(string tag)
    {
        // Advanced sub-topics are searched first, so a tag found in both lists opens the
        // sub-topic.
        if (FindByTag(AdvancedTopicList, tag) is ListViewItem item)
        {
            // The Advanced rail row is selected before the sub-topic, so the rail and the
            // sub-topic list stay in step.
            SelectByTag(RailList, "Advanced");            // marks the Advanced rail row
            AdvancedTopicList.SelectedItem = item;
            return;
        }
        SelectByTag(RailList, tag);                        // plain rail page
    }

    private static ListViewItem FindByTag(ListView list, string tag)
    {
        if (list == null)
            return null;
        var items = list.Items;
        if (items == null)
            return null;
        // Only items that are ListViewItem containers with a string Tag equal to the argument can
        // match; the first match is returned.
        return items.OfType<ListViewItem>().FirstOrDefault(item => item.Tag as string == tag);
    }

    private static void SelectByTag(ListView list, string tag)
    {
        var item = FindByTag(list, tag);
        // An unknown tag leaves the current selection as it is.
        if (item != null)
            list.SelectedItem = item;
    }
    #endregion

    #region Pane switching
    private void ShowPane(string tag)
    {
        // "Advanced" resolves to the selected sub-topic's tag, falling back to "DataConnector"
        // when nothing is selected.
        if (tag == "Advanced")
            tag = (AdvancedTopicList?.SelectedItem as FrameworkElement)?.Tag as string ?? "DataConnector";

        // Each pane is set from its own comparison, so a known tag shows exactly one pane and an
        // unknown tag collapses them all.
        Bm2Pane.Visibility        = Vis(tag == "Bm2");
        Bm3Pane.Visibility        = Vis(tag == "Bm3");
        BridgemateAppPane.Visibility = Vis(tag == "BridgemateApp");
        GeneralPane.Visibility    = Vis(tag == "General");
        DataConnectorPane.Visibility = Vis(tag == "DataConnector");
        ScoringPane.Visibility    = Vis(tag == "Scoring");
        SuspiciousPane.Visibility = Vis(tag == "Suspicious");
        PagersPane.Visibility     = Vis(tag == "Pagers");
        RoundTimersPane.Visibility = Vis(tag == "RoundTimer");
        LiveResultsPane.Visibility = Vis(tag == "LiveResults");
        LoggingPane.Visibility    = Vis(tag == "Logging");
    }

    private static Visibility Vis(bool show) => show ? Visibility.Visible : Visibility.Collapsed;
    #endregion

    #region Apply
    public void Commit()
    {
        var vm = Viewmodel;
        if (vm == null)
            return;

        // Saves run in this order: Bridgemate 2 options, Bridgemate 3 options, score settings,
        // then each round timer. Each command is started without being awaited, so Commit returns
        // before the saves finish.
        Commit(vm.Bridgemate2Server?.SaveBridgemateOptionsCommand);
        Commit(vm.Bridgemate3Server?.SaveBridgemateOptionsCommand);
        Commit(vm.SaveScoreSettingsCommand);
        foreach (var timer in vm.BridgeTimerWrapperViewmodels)
        {
            // The timer's timing settings are applied before its persist command runs.
            timer.BridgeTimerViewmodel?.ApplyTimingSettings();
            Commit(timer.PersistCommand);
        }
    }

    private static void Commit(AsyncCommand command)
    {
        // Commands that are null or cannot execute right now are skipped. Failures go to the
        // command error logger and are not thrown.
        if (command != null && command.CanExecute())
            command.ExecuteAsync().FireAndForgetSafeAsync(Viewmodel.CommandErrorLogger);
    }
    #endregion

    #region Revert
    // Snapshot the immediate-apply categories and the round timers so they can be restored.
    private void CaptureImmediateSnapshot()
    {
        // Clearing first means that capturing again replaces the earlier snapshot instead of
        // adding to it.
        _immediateSnapshot.Clear();
        var vm = Viewmodel;
        if (vm == null)
            return;

        Capture(ApplicationSettingsManager.Instance);
        Capture(vm.SuspicousContractSettingsViewmodel);
        Capture(vm.PagersViewmodel);
        Capture(vm.AppSettingsViewmodel);
        CaptureRoundTimerSnapshots(vm);
    }

    private void CaptureRoundTimerSnapshots(Viewmodel vm)
    {
        _roundTimerSnapshots.Clear();
        foreach (var wrapper in vm.BridgeTimerWrapperViewmodels)
        {
            var t = wrapper.BridgeTimerViewmodel;
            // One entry per wrapper Guid, so a second wrapper with the same Guid overwrites the
            // first. The remote-control settings are nested in their own tuple.
            _roundTimerSnapshots[wrapper.Guid] = (
                wrapper.Title, wrapper.Sections,
                t.SelectedHours, t.SelectedMinutes, t.SelectedWarningMinutes,
                t.SelectedChangeMinutes, t.SelectedNumberOfRounds,
                (t.StartTimeHostAutomatically, t.SelectedRemoteControlMode,
                 t.TimeHostPortNumber, t.ServeTimerWebPage));
        }
    }

    /// <summary>Snapshots every simple readable/writable instance property declared on the object.</summary>
    private void Capture(object target)
    {
        if (target == null)
            return;

        var values = new Dictionary<PropertyInfo, object>();
        // DeclaredOnly leaves out inherited properties. Properties that are indexed, read-only,
        // write-only or of a reference type other than string are skipped, because only their
        // references would be stored.
        foreach (var property in target.GetType().GetProperties(
                     BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.Instance))
        {
            if (!property.CanRead || !property.CanWrite || property.GetIndexParameters().Length > 0 || !IsSimple(property.PropertyType))
                continue;
            try { values[property] = property.GetValue(target); }
            catch { /* unreadable property — skip rather than fail the snapshot */ }
        }
        // Targets are appended in capture order, and Revert restores them in that same order.
        _immediateSnapshot.Add((target, values));
    }

    public void Revert()
    {
        foreach (var (target, values) in _immediateSnapshot)
        {
            foreach (var (property, original) in values)
            {
                try
                {
                    object current = property.GetValue(target);
                    // Properties whose value is unchanged are not written back, so their setters
                    // do not run.
                    if (!Equals(current, original))
                        property.SetValue(target, original);
                }
                catch { /* best-effort restore — skip properties that can't be safely reverted */ }
            }
        }

        var vm = Viewmodel;
        // Timers are restored after the reflected properties. A wrapper with no snapshot entry,
        // such as one added after the capture, is left untouched.
        foreach (var wrapper in vm?.BridgeTimerWrapperViewmodels ?? Enumerable.Empty<BridgeTimerWrapperViewmodel>())
        {
            if (!_roundTimerSnapshots.TryGetValue(wrapper.Guid, out var s))
                continue;
            var t = wrapper.BridgeTimerViewmodel;
            wrapper.Title                     = s.Title;
            wrapper.Sections                  = s.Sections;
            t.SelectedHours                   = s.Hours;
            t.SelectedMinutes                 = s.Minutes;
            t.SelectedWarningMinutes          = s.WarningMinutes;
            t.SelectedChangeMinutes           = s.ChangeMinutes;
            t.SelectedNumberOfRounds          = s.Rounds;
            t.StartTimeHostAutomatically      = s.Remote.StartAuto;
            t.SelectedRemoteControlMode       = s.Remote.RemoteMode;
            t.TimeHostPortNumber              = s.Remote.PortNumber;
            t.ServeTimerWebPage               = s.Remote.ServeWebPage;
        }
    }

    /// <summary>
    /// Value types include enums, nullables and structs. String is the one reference type allowed.
    /// </summary>
    private static bool IsSimple(System.Type type)
        => type.IsValueType || type == typeof(string);
    #endregion
}
//===============================END CLASS OPTIONS DIALOG CONTROL=================================
