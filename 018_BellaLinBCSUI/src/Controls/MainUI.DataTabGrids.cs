using BellaLin.BCS.UI.Viewmodels;
using BellaLin.Framework.WinUI.Extensions;
using BellaLin.Framework.WinUI.Helpers;
using BellaLin.Framework.WinUI.Interfaces;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Input;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using System;
using System.Collections.Generic;
using System.Linq;
using Syncfusion.UI.Xaml.DataGrid;
using Syncfusion.UI.Xaml.Grids;
using Syncfusion.UI.Xaml.Grids.ScrollAxis;
using Windows.ApplicationModel.DataTransfer;
using Windows.System;
using DispatcherQueuePriority = Microsoft.UI.Dispatching.DispatcherQueuePriority;
using Windows.UI.Core;
using System.Text;
using Syncfusion.UI.Xaml.Data;

namespace BellaLin.BCS.UI.Controls;

public sealed partial class MainUI : Microsoft.UI.Xaml.Controls.UserControl
{
    #region Players grid

    /// <summary>
    /// The index of the given seat in the grid's record list, or -1.
    /// </summary>
    static int DisplayIndexOf(SfDataGrid grid, ObservableSeat record)
    {
        var records = grid.View?.Records;
        if (records is null)
            return -1;
        for (var i = 0; i < records.Count; i++)
        {
            // Matches by reference, so an equal but different seat object is not found.
            if (ReferenceEquals(records[i].Data, record))
                return i;
        }
        return -1;
    }

    static bool IsShiftDown()
    {
        var state = InputKeyboardSource.GetKeyStateForCurrentThread(VirtualKey.Shift);
        return state.HasFlag(CoreVirtualKeyStates.Down);
    }

    async void EditPlayerNumber_Click(object sender, Microsoft.UI.Xaml.RoutedEventArgs e)
    {
        if (Viewmodel is null ||
            sender is not FrameworkElement { Tag: ObservableSeat start })
            return;

        var grid = (sender as FrameworkElement)?.GetParent<SfDataGrid>();

        var current = start;
        while (current is not null)
        {
            // The neighbour is captured before the dialog opens, so edits that re-sort the grid
            // don't change which seat comes next.
            var next = grid is null ? null : AdjacentRecord(grid, current, true);
            var keepGoing = await ShowPlayerNumberDialogAsync(current);
            // The loop stops on cancel or after the last record; with no parent grid it runs for
            // the starting seat only.
            if (!keepGoing || next is null)
                break;

            // The cell is moved only when it can be found; the selection still advances when it
            // can't, so the next dialog always matches the selected row.
            if (TryGetCell(grid!, next, nameof(ObservableSeat.PlayerNumber), out var target))
            {
                grid!.MoveCurrentCell(target);
                grid.ScrollInView(target);
            }
            grid!.SelectedItem = next;
            current = next;
        }
    }
    #endregion

    #region Rankings grid
    void RankingGrid_Loaded(object sender, Microsoft.UI.Xaml.RoutedEventArgs e)
    {
        if (sender is not SfDataGrid grid)
            return;
        // Guarded so a grid that loads again is not added twice.
        if (!_rankingGrids.Contains(grid))
            _rankingGrids.Add(grid);
        // Sort and search are applied again on every load, since the grid may have been rebuilt.
        ApplyRankingSort(grid);
        ApplyRankingSearch(grid, _rankingSearchText);
    }

    void RankingGrid_Unloaded(object sender, Microsoft.UI.Xaml.RoutedEventArgs e)
    {
        if (sender is SfDataGrid grid)
            _rankingGrids.Remove(grid);
    }

    void ApplyRankingSort(SfDataGrid grid)
    {
        // The rank column is sorted with RankComparer rather than the default comparison.
        grid.SortComparers.Clear();
        grid.SortComparers.Add(new SortComparer
        {
            Comparer = RankComparer.Instance,
            PropertyName = nameof(ObservablePair.Rank),
        });
        grid.SortColumnDescriptions.Clear();
        grid.SortColumnDescriptions.Add(new SortColumnDescription
        {
            ColumnName = nameof(ObservablePair.Rank),
            SortDirection = Syncfusion.UI.Xaml.Data.SortDirection.Ascending,
        });

        // Groups are cleared on every call, so a scoring group that is no longer mixed loses its
        // grouping.
        grid.GroupColumnDescriptions.Clear();
        // Only mixed scoring groups are grouped by contestant kind.
        if (grid.DataContext is ObservableScoringGroup { IsMixed: true })
        {
            grid.GroupColumnDescriptions.Add(new GroupColumnDescription
            {
                ColumnName = nameof(ObservablePair.ContestantKind),
            });
        }
    }

    /// <summary>
    /// Copies <see cref="ObservableSession.LiveRankingsUrl"/> to the clipboard.
    /// </summary>
    void CopyLiveUrl_Click(object sender, Microsoft.UI.Xaml.RoutedEventArgs e)
    {
        var url = Viewmodel?.LiveRankingsUrl;
        if (string.IsNullOrEmpty(url))
            return;
        var package = new DataPackage();
        package.SetText(url);
        Clipboard.SetContent(package);
    }

    /// <summary>
    /// Opens <see cref="ObservableSession.LiveRankingsUrl"/> in the default browser.
    /// </summary>
    void OpenLiveUrl_Click(object sender, Microsoft.UI.Xaml.RoutedEventArgs e) => Viewmodel?.OpenLiveRankingsInBrowser();
    #endregion

    #region Results grid

    #region ShowResultsGrid DP

    /// <summary>
    /// Gets or sets whether to show the results grid.<br/>
    /// Loading the grid data is deferred until the Results tab is first opened
    /// (mirrors <see cref="ShowPlayersGridDeferred"/>), so opening the Data page
    /// stays fast and shows a spinner instead of a blank page.
    /// </summary>
    public bool ShowResultsGrid
    {
        get { return (bool)GetValue(ShowResultsGridProperty); }
        set { SetValue(ShowResultsGridProperty, value); }
    }
    #endregion

    #region ShowRankingsGrids DP

    /// <summary>
    /// Gets or sets whether to show the rankings grids.<br/>
    /// Loading is deferred until the Rankings tab is first opened.
    /// </summary>
    public bool ShowRankingsGrids
    {
        get { return (bool)GetValue(ShowRankingsGridsProperty); }
        set { SetValue(ShowRankingsGridsProperty, value); }
    }

    /// <summary>
    /// Builds the rankings grids for the first time once the Rankings tab is shown.
    /// </summary>
    void EnsureRankingsGridShown()
    {
        if (_rankingsGridShown || pbRankingsBusy is null)
            return;
        // Set before the deferred work so repeated tab selections during the 50 ms wait don't
        // queue a second build.
        _rankingsGridShown = true;
        pbRankingsBusy.Visibility = Visibility.Visible;
        // The busy bar is made visible first, then the wait lets it paint before building the
        // grids blocks the thread; it is collapsed one low-priority tick after the build.
        RunAfterPaint(() =>
        {
            ShowRankingsGrids = true;
            DispatcherQueue.TryEnqueue(DispatcherQueuePriority.Low, () =>
            {
                pbRankingsBusy.Visibility = Visibility.Collapsed;
            });
        });
    }

    /// <summary>
    /// Builds the results grid for the first time once the Results tab is shown.
    /// </summary>
    void EnsureResultsGridShown()
    {
        if (_resultsGridPopulated || pbResultsBusy is null)
            return;
        // Set up front so the grid is built only once; the busy bar is collapsed later in
        // grdResults_Loaded, not here.
        _resultsGridPopulated = true;
        pbResultsBusy.Visibility = Visibility.Visible;
        RunAfterPaint(() => ShowResultsGrid = true);
    }
    #endregion

    void grdResults_Loaded(object sender, Microsoft.UI.Xaml.RoutedEventArgs e)
    {
        grdResults.ItemsSource = Viewmodel?.EventQueueLog;
        // Each load gives the grid a new view, which has no filter, so the current pill selection
        // has to be applied again.
        ApplyResultsSectionFilter(); // fresh view — carry the section selection over
        // Low priority keeps the busy bar up until the grid has laid out its rows.
        DispatcherQueue.TryEnqueue(DispatcherQueuePriority.Low, () => { pbResultsBusy.Visibility = Visibility.Collapsed; });
    }
    void grdResults_CellDoubleTapped(object sender, GridCellDoubleTappedEventArgs e)
    {
        if (Viewmodel is null)
            return;

        if (e.Record is ObservableEventQueueLogItem item)
            Viewmodel.OpenResultBoardDetail(item);
    }

    void ResultBoardDetailClose_Click(object sender, Microsoft.UI.Xaml.RoutedEventArgs e)
    {
        if (Viewmodel is not null)
            Viewmodel.ShowResultBoardDetail = false;
    }
    void ResultBoardDetail_CloseRequested(object sender, EventArgs e)
    {
        if (Viewmodel is not null)
            Viewmodel.ShowResultBoardDetail = false;
    }
    void PanelClose_Click(object sender, Microsoft.UI.Xaml.RoutedEventArgs e)
    {
        if (Viewmodel is null)
            return;
        switch ((sender as FrameworkElement)?.Tag as string)
        {
            case "BridgematePlay":
                if (Viewmodel.AppServer is not null)
                    Viewmodel.AppServer.ShowBridgematePlayControl = false;
                break;
            case "Handrecords":
                Viewmodel.ImportHandrecordsVisible = false;
                Viewmodel.ExportHandrecordsVisible = false;
                break;
        }
    }
    void tvData_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        // Each branch builds its pills when the tab is selected, so they pick up data that changed
        // while another tab was shown.
        var playersSelected = tvData.SelectedItem == tviPlayers;
        var tableMonitorSelected = tvData.SelectedItem == tvTableMonitor;
        if (tvData.SelectedItem == tviResults)
        {
            BuildResultsSectionPills();
        }
        else if (playersSelected)
        {
            BuildPlayerSectionPills();
            ShowPlayersGridDeferred();
        }
        else if (tvData.SelectedItem == tviRankings)
        {
            BuildRankingSessionPills();
            EnsureRankingsGridShown();
        }
        else if (tableMonitorSelected)
        {
            ctBoardResultsOverview?.ShowDeferred();
        }

        // Collapse the players grid when leaving Players.
        if (!playersSelected && dgEventPlayers is not null)
            dgEventPlayers.Visibility = Visibility.Collapsed;

        // The overview body is collapsed on any other tab so it doesn't keep rendering while
        // hidden.
        if (!tableMonitorSelected)
            ctBoardResultsOverview?.CollapseBody();
    }
    
    void RankingSessionsPillBar_Loaded(object sender, Microsoft.UI.Xaml.RoutedEventArgs e) => BuildRankingSessionPills();

    /// <summary>
    /// Populates the session picker and reveals one session's tables at a time.
    /// </summary>
    void BuildRankingSessionPills()
    {
        if (pbRankingSessions is null || Viewmodel?.DatabaseSessions is null)
            return;
        var sessions = Viewmodel.DatabaseSessions;
        // With one or zero sessions the picker is hidden; with zero nothing is made visible.
        if (sessions.Count <= 1)
        {
            // Nothing to switch between — keep the strip collapsed and show that one session.
            pbRankingSessions.ItemsSource = null;
            pbRankingSessions.Visibility = Visibility.Collapsed;
            if (sessions.Count == 1)
                SetVisibleRankingSession(sessions[0]);
            return;
        }
        var pills = sessions.Select(s => new PillItem(s.Name, s)).ToList();
        // The session already marked visible stays selected across rebuilds; otherwise the first
        // session is picked.
        var currentlyVisible = sessions.FirstOrDefault(s => s.IsSessionVisible) ?? sessions.FirstOrDefault();
        var selectedPill = pills.FirstOrDefault(p => ReferenceEquals(p.Tag, currentlyVisible)) ?? pills.FirstOrDefault();
        if (selectedPill is not null)
            selectedPill.IsSelected = true;

        pbRankingSessions.ItemsSource = pills;
        pbRankingSessions.Visibility = Visibility.Visible;
        // Visibility is set after ItemsSource, so exactly one session's grids are shown, matching
        // the selected pill.
        SetVisibleRankingSession(selectedPill?.Tag as ObservableSession);
    }

    void RankingSession_SelectionChanged(object sender, PillItem item)
    {
        DeferAfterPillFeedback(
            busy: item?.Tag as ObservableSession,
            switchAction: () => SetVisibleRankingSession(item?.Tag as ObservableSession)
        );
    }

    /// <summary>
    /// Runs <paramref name="switchAction"/> one tick later so the pressed-state renders first.
    /// </summary>
    void DeferAfterPillFeedback(Action switchAction)
    {
        DispatcherQueue.TryEnqueue(DispatcherQueuePriority.Low, () => switchAction());
    }

    /// <summary>
    /// Shows the busy indicator, waits for it to hit the screen, then runs
    /// <paramref name="switchAction"/> and clears the indicator once the new
    /// content has been laid out — so the spinner spans the whole switch, not
    /// just the first bindable moment.
    /// </summary>
    void DeferAfterPillFeedback(IBusyContext? busy, Action switchAction)
    {
        if (busy is null)
        {
            DeferAfterPillFeedback(switchAction);
            return;
        }
        busy.IsRefreshing = true;
        // The flag is set before the wait so the indicator is painted before the switch blocks the
        // UI thread.
        RunAfterPaint(() =>
        {
            switchAction();
            // Low priority lets layout of the new content run first, so the indicator is cleared
            // only after the switch has rendered.
            DispatcherQueue.TryEnqueue(DispatcherQueuePriority.Low, () => busy.IsRefreshing = false);
        });
    }

    /// <summary>
    /// Runs an action a short frame later so the pressed-state render and the
    /// busy indicator show before the switch blocks the UI thread.
    /// </summary>
    void RunAfterPaint(Action action)
    {
        // The timer stops on its first tick, so the action runs exactly once, about 50 ms later on
        // the UI thread.
        var timer = new Microsoft.UI.Xaml.DispatcherTimer { Interval = TimeSpan.FromMilliseconds(50) };
        timer.Tick += (_, _) =>
        {
            timer.Stop();
            action();
        };
        timer.Start();
    }

    /// <summary>
    /// Shows <paramref name="session"/>'s rankings grids and hides every other
    /// session's.
    /// </summary>
    void SetVisibleRankingSession(ObservableSession? session)
    {
        if (Viewmodel?.DatabaseSessions is null || session is null)
            return;
        // Marks the given session visible and every other one hidden, so at most one session's
        // tables are visible.
        foreach (var s in Viewmodel.DatabaseSessions)
            s.IsSessionVisible = ReferenceEquals(s, session);
    }

    void ResultsSectionsPillBar_Loaded(object sender, Microsoft.UI.Xaml.RoutedEventArgs e)
    {
        BuildResultsSectionPills();
    }

    /// <summary>
    /// Builds the section filter from the sections known to the board results overview,
    /// then applies it and makes sure the results grid is shown.
    /// </summary>
    void BuildResultsSectionPills()
    {
        if (pbResultsSections is null)
            return;
        // Only the sections listed by the board results overview are offered; with no overview
        // there is only the "All" pill.
        List<string> letters = Viewmodel?.BoardResultsOverview?.SectionFilters
            ?.Where(f => !f.IsAll)
            .Select(f => f.Letter)
            .Where(l => !string.IsNullOrEmpty(l))
            .Distinct()
            .ToList()
            ?? [];
        // "All" is always the first pill and starts selected, so every rebuild resets the filter
        // to all sections.
        var pills = new List<PillItem> { new(SafeResourceLoader.Instance.GetString("Common_All"), null, isAll: true) { IsSelected = true } };
        pills.AddRange(letters.Select(l => new PillItem(l, l)));
        pbResultsSections.ItemsSource = pills;
        ApplyResultsSectionFilter();
        EnsureResultsGridShown();
    }

    void ResultsSection_SelectionChanged(object sender, PillItem item) => ApplyResultsSectionFilter();
    void ResultsTypesPillBar_Loaded(object sender, Microsoft.UI.Xaml.RoutedEventArgs e)
    {
        // The type pills are built only once; a later load keeps the user's selection.
        if (pbResultsTypes is null || pbResultsTypes.ItemsSource is { } i && i.Any()) return;
        // Build the Results/Players/All rows once; then the changed handler refreshes the filter.
        pbResultsTypes.ItemsSource = new List<PillItem>
            {
                new(SafeResourceLoader.Instance.GetString("Common_All"), RawDataRows.All, isAll: true) { IsSelected = true },
                new(SafeResourceLoader.Instance.GetString("RawData_Pill_Results"), RawDataRows.Results),
                new(SafeResourceLoader.Instance.GetString("RawData_Pill_Players"), RawDataRows.Players),
            };
        ApplyResultsSectionFilter();
    }

    /// <summary>
    /// Applies the section and row-type pill selections to the results grid view.<br/>
    /// Columns that don't belong to the selected row type are hidden, and the view's
    /// <see cref="ICollectionViewAdv.Filter"/> keeps only rows of the selected sections
    /// and type (<see cref="ObservableEventQueueLogItem.IsBoardResult"/>).
    /// </summary>
    void ApplyResultsSectionFilter()
    {
        if (grdResults?.View is not { } view)
            return;
        // All sections count as selected when there are no pills, when nothing is selected, or
        // when the "All" pill is selected.
        bool allSections = pbResultsSections?.ItemsSource is not { } sec || !sec.Any(p => p.IsSelected) || sec.Any(p => p.IsSelected && p.IsAll);
        // Letters compare case-insensitively, and pills with a null or empty tag are left out.
        var letters = pbResultsSections?.ItemsSource?.Where(p => p.IsSelected && !p.IsAll)
            .Select(p => p.Tag as string)
            .Where(l => !string.IsNullOrEmpty(l))
            .ToHashSet(StringComparer.OrdinalIgnoreCase)
            ?? [];
        // With no row-type pill selected, every row type is shown.
        var rows = pbResultsTypes?.ItemsSource?.FirstOrDefault(p => p.IsSelected)?.Tag is RawDataRows r ? r : RawDataRows.All;
        // Columns are hidden by row type even when no filter is set, so choosing "All" shows every
        // column again.
        foreach (var col in grdResults.Columns)
            col.IsHidden = (rows == RawDataRows.Results && PlayerColumns.Contains(col.MappingName))
                        || (rows == RawDataRows.Players && BoardResultColumns.Contains(col.MappingName));

        // With no restriction the filter is cleared instead of set to one that always passes.
        if (allSections && rows == RawDataRows.All)
        {
            view.Filter = null;
        }
        else
        {
            // An item passes only when it matches both the section letters and the row type; with
            // Results chosen only board results pass, with Players only rows that aren't board
            // results.
            view.Filter = o => o is ObservableEventQueueLogItem q
                && (allSections || letters.Contains(q.SectionLetters))
                && (rows == RawDataRows.All || q.IsBoardResult == (rows == RawDataRows.Results));
        }
        // Assigning Filter alone does not re-evaluate existing records; this refresh applies it.
        view.RefreshFilter(); 
    }
    #endregion

    #region Player details grid

    #region ShowPlayersGrid DP

    /// <summary>
    /// Gets or sets whether to show the players grid; can't bind directly to a control visibility as visibility can't handle any visual state managers.
    /// </summary>
    public bool ShowPlayersGrid
    {
        get
        {
            return (bool)GetValue(ShowPlayersGridProperty);
        }

        set
        {
            SetValue(ShowPlayersGridProperty, value);
        }
    }
    #endregion
    void PlayerSectionsPillBar_Loaded(object sender, Microsoft.UI.Xaml.RoutedEventArgs e)
    {
        BuildPlayerSectionPills();
        ShowPlayersGridDeferred();
    }

    /// <summary>
    /// Builds one pill per seat section and selects the viewmodel's current player
    /// section, or the first one.
    /// </summary>
    void BuildPlayerSectionPills()
    {
        if (pbPlayerSections is null || Viewmodel is null)
            return;
        var sections = Viewmodel.SeatSections;
        // With no sections the busy bar is collapsed here, because no grid will load to clear it.
        if (sections is null || sections.Count == 0)
        {
            pbPlayerSections.ItemsSource = null;
            if (pbPlayersBusy is not null)
                pbPlayersBusy.Visibility = Visibility.Collapsed;
            return;
        }
        var pills = sections.Select(s => new PillItem(s.SectionLetters, s, isAll: s.IsAllSection)).ToList();
        // The viewmodel's current section stays selected if it is still listed; otherwise the
        // first section is used.
        var selectedPill = pills.FirstOrDefault(p => ReferenceEquals(p.Tag, Viewmodel.SelectedPlayerSection)) ?? pills.FirstOrDefault();
        if (selectedPill is not null)
            selectedPill.IsSelected = true;
        pbPlayerSections.ItemsSource = pills;
        // Written back so the viewmodel matches the selected pill, including when it fell back to
        // the first section.
        Viewmodel.SelectedPlayerSection = selectedPill?.Tag as ObservableSeatSection;
    }

    #endregion
}
