/*
 * Handles the main control's filtering, cell-edit, keyboard, update-notification and flyout
 * events. The player, BM3 player and ranking grids are filtered in place: each handler builds a
 * predicate from the current search text (and, for seats, the section pills and round), assigns it
 * to the grid view's Filter, then calls RefreshFilter. All predicates share the static
 * case-insensitive Contains helper. Root and grdMain key handlers share one Ctrl-pressed flag.
 * Loading the root subscribes to view-model changes so update flyouts are offered, with two flags
 * recording which kinds have already been offered.
 */
using BellaLin.BCS.UI.Viewmodels;
using BridgeTimerControls;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using System;
using System.Collections.Generic;
using System.Linq;
using Windows.System;
using DispatcherQueuePriority = Microsoft.UI.Dispatching.DispatcherQueuePriority;
using Syncfusion.UI.Xaml.Grids.ScrollAxis;
using Syncfusion.UI.Xaml.Data;
using Syncfusion.UI.Xaml.DataGrid;
using Syncfusion.UI.Xaml.Grids;
using Point = Windows.Foundation.Point;

namespace BellaLin.BCS.UI.Controls
{
    public sealed partial class MainUI : UserControl
    {
        /// <summary>
        /// Does nothing until both the busy indicator and the seat collection exist.
        /// </summary>
        private void ShowPlayersGridDeferred()
        {
            if (pbPlayersBusy is null || Viewmodel?.Seats is null)
            {
                return;
            }

            // Surface the busy spinner and hide the player grid, wait for that frame to paint,
            // then switch to the player grid inside the busy window.
            pbPlayersBusy.Visibility = Visibility.Visible;
            dgEventPlayers?.Visibility = Visibility.Collapsed;
            RunAfterPaint(() =>
            {
                // Assigned only when false, so an already-shown grid gets no repeated assignment.
                if (!ShowPlayersGrid)
                {
                    ShowPlayersGrid = true;
                }

                // Reveal the grid first, then drop the spinner on a low-priority pass.
                dgEventPlayers?.Visibility = Visibility.Visible;
                DispatcherQueue.TryEnqueue(DispatcherQueuePriority.Low, () =>
                {
                    pbPlayersBusy.Visibility = Visibility.Collapsed;
                });
            });
        }
        /// <summary>
        /// ItemsSource is set before filtering because ApplyPlayerFilter returns early while the
        /// grid has no View.
        /// </summary>
        private void PlayersGrid_Loaded(object sender, RoutedEventArgs e)
        {
            dgEventPlayers.ItemsSource = Viewmodel?.Seats;
            ApplyPlayerFilter();
            // Drop the busy spinner on the next (low-priority) dispatcher pass.
            DispatcherQueue.TryEnqueue(DispatcherQueuePriority.Low, () =>
            {
                pbPlayersBusy.Visibility = Visibility.Collapsed;
            });
        }
        // Pills filter the already-loaded grid in place, so switching sections is one view update.
        private void PlayerSection_SelectionChanged(object sender, PillItem item)
        {
            if (Viewmodel is null)
            {
                return;
            }
            // A null item or a Tag that is not an ObservableSeatSection clears the selected
            // section.
            Viewmodel.SelectedPlayerSection = item?.Tag as ObservableSeatSection;
            ApplyPlayerFilter();
        }
        // Tolerant matching over name and player number.
        private void PlayerSearch_Changed(object sender, string text)
        {
            // The text argument is ignored; ApplyPlayerFilter reads sbPlayers.Text itself, so the
            // search box and the pills always filter together.
            ApplyPlayerFilter();
        }
        /// <summary>
        /// Combines three conditions: exact round, section and search. Returns silently if the grid
        /// has no View or there is no view-model. Example: round 2, pills A and B on, search "smi"
        /// keeps a round-2 seat in section "a" whose last name is "Smith", and drops the same seat
        /// in round 1.
        /// </summary>
        private void ApplyPlayerFilter()
        {
            var view = dgEventPlayers?.View;
            if (view is null || Viewmodel is null)
            {
                return;
            }
            // "All" is selected when no section pill is on, or when it is the one on.
            var pills = pbPlayerSections?.ItemsSource;
            // All sections show when there are no pills, when none is selected, or when the All
            // pill is selected, even alongside others.
            bool showAllSections = pills is null || !pills.Any(p => p.IsSelected) ||
                pills.Any(p => p.IsAll && p.IsSelected);
            // Letters from selected non-All pills, skipping empty ones; the set compares ignoring
            // case, so "a" matches "A", and duplicates collapse. With no pills it is empty, but
            // showAllSections is then true.
            HashSet<string> letters = pills?.Where(p => p.IsSelected && !p.IsAll)
                .Select(p => (p.Tag as ObservableSeatSection)?.SectionLetters)
                .Where(l => !string.IsNullOrEmpty(l))
                .ToHashSet(StringComparer.OrdinalIgnoreCase) ?? [];
            string? search = sbPlayers?.Text?.Trim();
            bool hasSearch = !string.IsNullOrWhiteSpace(search);
            // Round, letters and search are captured now, so later changes to them take effect
            // only after another call to this method.
            int round = Viewmodel.SelectedPlayerRound;
            view.Filter = o => o is ObservableSeat seat &&
                seat.RoundNumber == round &&
                (showAllSections || letters.Contains(seat.SectionLetters)) &&
                (!hasSearch ||
                 Contains(seat.LastName, search!) ||
                 Contains(seat.FirstName, search!) ||
                 Contains(seat.PlayerNumber, search!));
            // Assigning Filter alone does not re-evaluate the rows; RefreshFilter applies it.
            view.RefreshFilter();
        }
        /// <summary>
        /// Blocks editing of seats whose IsEditable is false.
        /// </summary>
        private void EventPlayersGrid_CurrentCellBeginEdit(object sender, Syncfusion.UI.Xaml.DataGrid.CurrentCellBeginEditEventArgs e)
        {
            if (sender is not SfDataGrid dataGrid || dataGrid.View is null)
            {
                return;
            }
            // The grid row index is converted to a record index; any index outside the records
            // leaves the edit alone.
            int index = dataGrid.ResolveToRecordIndex(e.RowColumnIndex.RowIndex);
            if (index < 0 || index >= dataGrid.View.Records.Count)
            {
                return;
            }
            // Only an ObservableSeat with IsEditable false is cancelled; other data edits
            // normally.
            if (dataGrid.View.Records[index].Data is ObservableSeat { IsEditable: false })
            {
                e.Cancel = true;
            }
        }
        // Players grid: same tolerant matching over name and player number.
        private void Bm3PlayerSearch_Changed(object sender, string text)
        {
            // Unlike the seat grid, this uses the text argument directly and applies no section or
            // round condition.
            var view = dgPlayers?.View;
            if (view is null)
            {
                return;
            }
            string? search = text?.Trim();
            if (string.IsNullOrWhiteSpace(search))
            {
                // Blank or whitespace text removes the filter, so every player shows.
                view.Filter = null;
            }
            else
            {
                view.Filter = o => o is ObservablePlayer player &&
                    (Contains(player.LastName, search!) ||
                     Contains(player.FirstName, search!) ||
                     Contains(player.PlayerNumber, search!));
            }
            view.RefreshFilter();
        }
        private void ScoringGroupPill_SelectionChanged(object sender, PillItem item)
        {
            // Defer the actual group switch until the pill's selection feedback has been shown.
            ObservableSession? session = (sender as FrameworkElement)?.DataContext as ObservableSession;
            // The session comes from the sender's DataContext; without one the pill change is
            // ignored. A null item sets the group to null.
            if (session is not null)
            {
                DeferAfterPillFeedback(session, () => session.SelectedScoringGroup = item?.Tag as ObservableScoringGroup);
            }
        }
        private void RankingSearch_Changed(object sender, string text)
        {
            // The text is kept in _rankingSearchText and applied to every grid in _rankingGrids;
            // null becomes empty, which clears their filters.
            _rankingSearchText = text ?? string.Empty;
            foreach (SfDataGrid grid in _rankingGrids)
            {
                ApplyRankingSearch(grid, _rankingSearchText);
            }
        }
        private void ApplyRankingSearch(SfDataGrid grid, string? text)
        {
            var view = grid?.View;
            if (view is null)
            {
                return;
            }
            if (string.IsNullOrWhiteSpace(text))
            {
                view.Filter = null;
            }
            else
            {
                // Trimmed, so "  12 " searches for "12" and matches pair numbers 12 and 112 alike,
                // since matching is by substring.
                string search = text.Trim();
                // Tolerant matching: any search text found in the number / names / section.
                view.Filter = o => o is ObservablePair row &&
                    (Contains(row.Pairname, search) ||
                     Contains(row.PairNumber, search) ||
                     Contains(row.SectionLetters, search));
            }
            view.RefreshFilter();
        }
        // Tolerant matching helper: case-insensitive substring over any value.
        private static bool Contains(object? source, string text) =>
            (source?.ToString()?.IndexOf(text, StringComparison.OrdinalIgnoreCase) ?? -1) >= 0;
        // Track Ctrl-key press/release and disarm pending confirmations on Esc.
        private void grdMain_KeyDown(object sender, Microsoft.UI.Xaml.Input.KeyRoutedEventArgs e)
        {
            // Only the Ctrl key sets the flag; other keys leave it unchanged.
            if (e.Key == Windows.System.VirtualKey.Control)
            {
                _isControlKeyPressed = true;
            }
            else if (e.Key == Windows.System.VirtualKey.Escape)
            {
                // Esc disarms any pending two-step confirmation without waiting for it to time out.
                Viewmodel.ResetPendingCommandConfirmations();
            }
        }
        private void grdMain_KeyUp(object sender, KeyRoutedEventArgs e)
        {
            // Any key release clears the flag, not only Ctrl.
            _isControlKeyPressed = false;
        }
        /// <summary>
        /// The root forwards to the grdMain handlers so both share the same Ctrl flag and Esc
        /// handling.
        /// </summary>
        private void MainRoot_KeyDown(object sender, KeyRoutedEventArgs e)
        {
            grdMain_KeyDown(sender, e);
        }
        private void MainRoot_KeyUp(object sender, KeyRoutedEventArgs e)
        {
            grdMain_KeyUp(sender, e);
        }
        private void MainRoot_GotFocus(object sender, RoutedEventArgs e)
        {
        }
        /// <summary>
        /// Focus comes first so key events reach the root's handlers.
        /// </summary>
        private void MainRoot_Loaded(object sender, RoutedEventArgs e)
        {
            // Focus the root so its key handlers receive keyboard input.
            Focus(FocusState.Programmatic);
            // Show the update notification flyout whenever the update state changes.
            Viewmodel.PropertyChanged += OnViewmodelPropertyChanged;
            // Checked immediately as well, because the update state may already be set before the
            // handler was attached.
            TryShowUpdateNotificationFlyout();
        }
        // Warm up the Syncfusion data-grid at idle with a hidden throwaway grid in an off-screen popup.
        private void WarmUpSyncfusionGrid()
        {
            // The flag is set before queuing, so a second call never queues another warm-up.
            if (_syncfusionWarmedUp)
            {
                return;
            }
            _syncfusionWarmedUp = true;
            DispatcherQueue.TryEnqueue(DispatcherQueuePriority.Low, () =>
            {
                try
                {
                    // The popup needs the control's XamlRoot to be placed; without it nothing is
                    // built.
                    if (XamlRoot is null)
                    {
                        return;
                    }
                    // Grouping, filtering and the group drop area are turned on so those parts are
                    // built too, over one row with two mapped columns.
                    var warmUpGrid = new SfDataGrid
                    {
                        AutoGenerateColumns = false,
                        AllowGrouping = true,
                        AllowFiltering = true,
                        ShowGroupDropArea = true,
                        Width = 240,
                        Height = 160,
                        ItemsSource = new List<WarmUpRow> { new() { Text = "warmup", Number = 0 } }
                    };
                    warmUpGrid.Columns.Add(new GridTextColumn { MappingName = nameof(WarmUpRow.Text) });
                    warmUpGrid.Columns.Add(new GridTextColumn { MappingName = nameof(WarmUpRow.Number) });
                    // The large negative offsets keep the open popup off screen while IsOpen puts
                    // the grid into the visual tree so it loads.
                    var warmUpPopup = new Popup
                    {
                        XamlRoot = XamlRoot,
                        HorizontalOffset = -100000,
                        VerticalOffset = -100000,
                        Child = warmUpGrid,
                        IsOpen = true
                    };
                    // Once the grid has loaded, the popup is closed and its child released on a
                    // later low-priority pass.
                    warmUpGrid.Loaded += (_, _) => DispatcherQueue.TryEnqueue(DispatcherQueuePriority.Low, () =>
                    {
                        warmUpPopup.IsOpen = false;
                        warmUpPopup.Child = null;
                    });
                }
                catch
                {
                }
            });
        }

        private void OnViewmodelPropertyChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only the three update-related properties trigger a check; other changes are ignored.
            if (e.PropertyName == nameof(Viewmodel.IsUpdateRequired) ||
                e.PropertyName == nameof(Viewmodel.IsUpdateNotificationVisible) ||
                e.PropertyName == nameof(Viewmodel.UpdateHasDownloaded))
            {
                TryShowUpdateNotificationFlyout();
            }
        }

        private void TryShowUpdateNotificationFlyout()
        {
            // A required update is offered only when it is also marked visible; a downloaded
            // update needs only UpdateHasDownloaded. Each kind is offered only while its shown
            // flag is false.
            bool shouldShowRequired = !_requiredUpdateFlyoutShown && Viewmodel.IsUpdateRequired && Viewmodel.IsUpdateNotificationVisible;
            bool shouldShowDownloaded = !_downloadedFlyoutShown && Viewmodel.UpdateHasDownloaded;
            if (!shouldShowRequired && !shouldShowDownloaded)
            {
                return;
            }
            // The flags are set before the flyout is queued, so a kind is marked as offered even
            // if the button is not loaded then. If both kinds apply at once, both flags are set
            // and the flyout is shown once.
            if (shouldShowRequired)
            {
                _requiredUpdateFlyoutShown = true;
            }
            if (shouldShowDownloaded)
            {
                _downloadedFlyoutShown = true;
            }

            // Show the flyout on a later dispatcher pass, once the button has been loaded.
            DispatcherQueue.TryEnqueue(() =>
            {
                // Without a loaded button nothing is shown.
                if (UpdateNotificationButton is not null && UpdateNotificationButton.IsLoaded)
                {
                    UpdateNotificationFlyout.ShowAt(UpdateNotificationButton);
                }
            });
        }
        /// <summary>
        /// Scrolls the log grid to the selected row, shifting SelectedIndex by one row before
        /// building the row index. Any exception, including a sender that is not an SfDataGrid, is
        /// caught and discarded.
        /// </summary>
        private void dgLogs_SelectionChanged(object sender, Syncfusion.UI.Xaml.Grids.GridSelectionChangedEventArgs e)
        {
            try
            {
                var datagrid = sender as SfDataGrid;
                datagrid.ScrollInView(new RowColumnIndex(datagrid.SelectedIndex + 1, 0));
            }
            catch (Exception x)
            {
                _ = x.Message;
            }
        }
        /// <summary>
        /// Same scroll for the results grid, with the same shift and exception handling.
        /// </summary>
        private void grResults_SelectionChanged(object sender, Syncfusion.UI.Xaml.Grids.GridSelectionChangedEventArgs e)
        {
            try
            {
                var datagrid = sender as SfDataGrid;
                datagrid.ScrollInView(new RowColumnIndex(datagrid.SelectedIndex + 1, 0));
            }
            catch (Exception x)
            {
                _ = x.Message;
            }
        }

        // Scroll the selected item into view.
        private static void ScrollSelectedItemIntoView(object sender)
        {
            try
            {
                var datagrid = sender as SfDataGrid;
                datagrid!.ScrollInView(new RowColumnIndex(datagrid.SelectedIndex + 1, 0));
            }
            catch (Exception x)
            {
                _ = x.Message;
            }
        }

        private void DisplayControl_SettingsRequested(object? sender, EventArgs e)
        {
            // A sender that is not a DisplayControl is ignored; otherwise its attached flyout
            // opens.
            var displayControl = sender as DisplayControl;
            if (displayControl is not null)
            {
                FlyoutBase.ShowAttachedFlyout(displayControl);
            }
        }
        private void SettingsControl_SettingsConfirmed(object? sender, EventArgs e)
        {
            var settingsControl = sender as SettingsControl;
            // Hides the flyout attached to the settings control; if none is attached nothing
            // happens.
            if (FlyoutBase.GetAttachedFlyout(settingsControl!) is Flyout flyout)
            {
                flyout.Hide();
            }
        }
        private void chkAll_Checked(object sender, RoutedEventArgs e)
        {
            // Selects every player through Bridgemate3Server; a missing view-model or server makes
            // this do nothing.
            Viewmodel?.Bridgemate3Server?.SelectAllPlayers();
        }
        private void chkAll_Unchecked(object sender, RoutedEventArgs e)
        {
            // Clears the player selection the same way, with the same null tolerance.
            Viewmodel?.Bridgemate3Server?.ClearPlayerSelection();
        }
    }
}
