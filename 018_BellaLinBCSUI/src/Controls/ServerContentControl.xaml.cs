/*
 * Connects a set of list views to one collection of sessions: a section list for tables and one
 * for pairs, a multi-select table list with a select-all checkbox, scoring groups with a board
 * selector, and pair printing. When OnEventsChanged runs or a section list loads, the collection
 * becomes the source of a grouped CollectionViewSource, session headers appear only when there is
 * more than one session, and a section is selected again. Table selection is mirrored both ways
 * between the table list and each table's IsSelected flag, and guard flags stop each mirrored
 * update from echoing back. Many steps go through the DispatcherQueue so they run after the lists
 * have refreshed their items.
 */
using BellaLin.BCS.UI.Reporting;
using BellaLin.BCS.UI.Viewmodels;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Xaml.Input;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BellaLin.BCS.UI.Controls;


public sealed partial class ServerContentControl : UserControl
{
    public ServerContentControl()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Loaded can fire more than once, so the flag makes sure the VectorChanged handler is attached
    /// only once; after that, every change to the items runs the selection restore again.
    /// </summary>
    private void TableSectionList_Loaded(object sender, RoutedEventArgs e)
    {
        if (!_tableSectionItemsHooked)
        {
            _tableSectionItemsHooked = true;
            tableSectionList.Items.VectorChanged += (_, _) => SelectFirstTableSection();
        }

        ApplyTableSectionsSource();
    }

    private void ApplyTableSectionsSource()
    {
        if (tableSectionList is null)
        {
            return;
        }

        // Source is assigned only when the collection differs, so applying the same collection
        // again on each Loaded does not rebuild the view.
        var cvs = (CollectionViewSource)Resources["TableSectionsGroupedSource"];
        if (cvs.Source != Events)
        {
            cvs.Source = Events;
        }

        ApplyTableSessionGrouping();
        SelectFirstTableSection();
    }

    private void ApplyTableSessionGrouping()
    {
        // The GroupStyle declared in markup is cached before the first Clear, since after that the
        // list has none left to re-add.
        if (_tableSessionGroupStyle is null && tableSectionList.GroupStyle.Count > 0)
        {
            _tableSessionGroupStyle = tableSectionList.GroupStyle[0];
        }

        tableSectionList.GroupStyle.Clear();
        // Headers are shown only for two or more sessions; with one session or none, the list
        // stays flat.
        if (Events is not null && Events.Count > 1 && _tableSessionGroupStyle is not null)
        {
            tableSectionList.GroupStyle.Add(_tableSessionGroupStyle);
        }
    }

    private void SelectFirstTableSection()
    {
        RestoreSectionSelection(tableSectionList, _lastTableSection);
    }

    /// <summary>
    /// Both section lists use this, queued so the items are in place first. The remembered session
    /// and letter are looked up, and if they are missing, an existing selection is kept. Otherwise
    /// index 0 is used. For example, a remembered pair found at index 2 selects 2, while a missing
    /// one with nothing selected selects 0.
    /// </summary>
    private void RestoreSectionSelection(ListView list, (string Session, string Letter)? remembered)
    {
        DispatcherQueue.TryEnqueue(() =>
        {
            if (list.Items.Count == 0)
            {
                return;
            }

            var sections = list.Items.OfType<ObservableSection>().ToList();
            var index = remembered is { } last
                ? sections.FindIndex(s => s.SessionGuid == last.Session && s.Letter == last.Letter)
                : -1;

            if (index < 0 && list.SelectedItem is not null)
            {
                return;
            }

            if (index < 0)
            {
                index = 0;
            }

            // Selecting the item that is already selected would only raise a redundant
            // SelectionChanged.
            if (ReferenceEquals(list.SelectedItem, sections[index]))
            {
                return;
            }

            // The flag is set only for the assignment, so the selection handlers do not record an
            // automatic pick as the user's remembered section.
            _restoringSectionSelection = true;
            list.SelectedIndex = index;
            _restoringSectionSelection = false;
        });
    }

    /// <summary>
    /// Only one section across all sessions is flagged as selected in the overview. The table
    /// events are then hooked to the new section, and RestoreTableSelection is queued so it
    /// rebuilds the table selection after the table list has switched items.
    /// </summary>
    private void TableSectionList_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        var selected = tableSectionList.SelectedItem as ObservableSection;
        if (selected is not null && !_restoringSectionSelection)
        {
            _lastTableSection = (selected.SessionGuid, selected.Letter);
        }

        foreach (var section in AllSections)
        {
            section.IsOverviewSelected = ReferenceEquals(section, selected);
        }

        HookTableSelectionEvents(selected);
        DispatcherQueue.TryEnqueue(RestoreTableSelection);
    }

    /// <summary>
    /// The Table_SelectionChanged subscriptions move from the previous section's tables to the new
    /// ones. If the section is the same, the method returns early so handlers are not attached
    /// twice.
    /// </summary>
    private void HookTableSelectionEvents(ObservableSection? section)
    {
        if (ReferenceEquals(_hookedTableSection, section))
        {
            return;
        }

        if (_hookedTableSection is not null)
        {
            foreach (var table in _hookedTableSection.Tables)
            {
                table.SelectionChanged -= Table_SelectionChanged;
            }
        }

        _hookedTableSection = section;
        if (section is not null)
        {
            foreach (var table in section.Tables)
            {
                table.SelectionChanged += Table_SelectionChanged;
            }
        }
    }

    /// <summary>
    /// When many tables change their IsSelected flag in a row, only one resync is queued until that
    /// resync runs.
    /// </summary>
    private void Table_SelectionChanged(object? sender, EventArgs e)
    {
        if (_tableResyncQueued)
        {
            return;
        }

        _tableResyncQueued = true;
        DispatcherQueue.TryEnqueue(() =>
        {
            _tableResyncQueued = false;
            SyncTableListFromViewmodel();
        });
    }

    /// <summary>
    /// Selected list items whose flag is false are removed, then flagged tables that are missing
    /// are added, while _syncingTableSelection keeps TableList_SelectionChanged from writing back.
    /// If the current table was dropped, the last selected table takes its place and the rounds
    /// list follows.
    /// </summary>
    private void SyncTableListFromViewmodel()
    {
        if (tableList is null || _hookedTableSection is null)
        {
            return;
        }

        _syncingTableSelection = true;
        foreach (var table in tableList.SelectedItems.OfType<ObservableTable>().Where(t => !t.IsSelected).ToList())
        {
            tableList.SelectedItems.Remove(table);
        }

        foreach (var table in _hookedTableSection.Tables.Where(t => t.IsSelected && !tableList.SelectedItems.Contains(t)))
        {
            tableList.SelectedItems.Add(table);
        }

        _syncingTableSelection = false;

        if (_currentTable is not null && !tableList.SelectedItems.Contains(_currentTable))
        {
            _currentTable = tableList.SelectedItems.OfType<ObservableTable>().LastOrDefault();
            tableRoundList.ItemsSource = _currentTable?.Rounds;
        }

        UpdateSelectAllState();
    }

    /// <summary>
    /// The list selection is rebuilt from scratch from the flags of the selected section's tables,
    /// and the first selected table becomes the current one.
    /// </summary>
    private void RestoreTableSelection()
    {
        if (tableList is null)
        {
            return;
        }

        _syncingTableSelection = true;
        tableList.SelectedItems.Clear();
        var section = tableSectionList.SelectedItem as ObservableSection;
        if (section is not null)
        {
            foreach (var table in section.Tables.Where(t => t.IsSelected))
            {
                tableList.SelectedItems.Add(table);
            }
        }

        _syncingTableSelection = false;
        _currentTable = tableList.SelectedItems.OfType<ObservableTable>().FirstOrDefault();
        tableRoundList.ItemsSource = _currentTable?.Rounds;
        UpdateSelectAllState();
    }

    /// <summary>
    /// This path is driven by the user, so the list changes are written into the IsSelected flags.
    /// The last added table becomes current. If there were only removals, the current table is kept
    /// unless it was removed, in which case the last remaining table, or null, takes over. For
    /// example, selecting A then B makes B current, and deselecting B makes A current.
    /// </summary>
    private void TableList_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        if (_syncingTableSelection)
        {
            return;
        }

        foreach (var removed in e.RemovedItems.OfType<ObservableTable>())
        {
            removed.IsSelected = false;
        }

        foreach (var added in e.AddedItems.OfType<ObservableTable>())
        {
            added.IsSelected = true;
        }

        var latestAdded = e.AddedItems.OfType<ObservableTable>().LastOrDefault();
        if (latestAdded is not null)
        {
            _currentTable = latestAdded;
            tableRoundList.ItemsSource = latestAdded.Rounds;
        }
        else if (_currentTable is null || !tableList.SelectedItems.Contains(_currentTable))
        {
            _currentTable = tableList.SelectedItems.OfType<ObservableTable>().LastOrDefault();
            tableRoundList.ItemsSource = _currentTable?.Rounds;
        }

        UpdateSelectAllState();
    }

    /// <summary>
    /// _suppressSelectAll ignores toggles caused by UpdateSelectAllState setting IsChecked.
    /// Clearing the selection here raises TableList_SelectionChanged, which clears the flags.
    /// </summary>
    private void SelectAllTables_Toggle(object sender, RoutedEventArgs e)
    {
        if (_suppressSelectAll || tableList is null)
        {
            return;
        }

        if (selectAllTables.IsChecked == true)
        {
            tableList.SelectAll();
        }
        else
        {
            tableList.SelectedItems.Clear();
        }
    }

    private void UpdateSelectAllState()
    {
        if (selectAllTables is null || tableList is null)
        {
            return;
        }

        _suppressSelectAll = true;
        var total = tableList.Items.Count;
        // The box is checked only when the list is not empty and every item is selected: 4 of 4
        // checks it, while 3 of 4, or an empty list, unchecks it.
        selectAllTables.IsChecked = total > 0 && tableList.SelectedItems.Count == total;
        _suppressSelectAll = false;
    }

    /// <summary>
    /// The board details are loaded first, and the flyout attached to the row opens only if a
    /// detail came back.
    /// </summary>
    private async void BoardRow_DoubleTapped(object sender, DoubleTappedRoutedEventArgs e)
    {
        if (sender is not FrameworkElement { DataContext: ObservableBoardInRound boardInRound } row)
        {
            return;
        }

        await boardInRound.GetBoardDetailsCommand.ExecuteAsync();
        if (boardInRound.SelectedBoardDetail is not null)
        {
            FlyoutBase.ShowAttachedFlyout(row);
        }
    }

    private void ScoringGroupList_Loaded(object sender, RoutedEventArgs e)
    {
        SelectFirstScoringGroup();
    }

    /// <summary>
    /// The first group is selected only when nothing is selected yet, so an existing choice
    /// survives a reload.
    /// </summary>
    private void SelectFirstScoringGroup()
    {
        DispatcherQueue.TryEnqueue(() =>
        {
            if (scoringGroupList is not null && scoringGroupList.SelectedItem is null && scoringGroupList.Items.Count > 0)
            {
                scoringGroupList.SelectedIndex = 0;
            }
        });
    }

    /// <summary>
    /// The selected group is flagged and its boards feed the board selector. After the selector
    /// refreshes, the first board is selected, or, with no boards, SelectBoard clears the result
    /// host.
    /// </summary>
    private void ScoringGroupList_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        var group = scoringGroupList.SelectedItem as ObservableScoringGroup;

        foreach (var sg in ScoringGroups)
        {
            sg.IsSelectedGroup = ReferenceEquals(sg, group);
        }

        boardSelector.ItemsSource = group?.Boards;

        DispatcherQueue.TryEnqueue(() =>
        {
            if (boardSelector.Items.Count > 0)
            {
                boardSelector.SelectedIndex = 0;
            }
            else
            {
                SelectBoard(null, group);
            }
        });
    }

    private void BoardSelector_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        var group = scoringGroupList.SelectedItem as ObservableScoringGroup;
        SelectBoard(boardSelector.SelectedItem as ObservableBoardInScoringGroup, group);
    }

    /// <summary>
    /// Only the matching board in the group is flagged. A null board leaves none flagged and
    /// empties the host.
    /// </summary>
    private void SelectBoard(ObservableBoardInScoringGroup? board, ObservableScoringGroup? group)
    {
        if (group is not null)
        {
            foreach (var b in group.Boards)
            {
                b.IsSelectedBoard = ReferenceEquals(b, board);
            }
        }

        boardResultHost.Content = board;
    }

    public string ServerDescription
    {
        get => (string)GetValue(ServerDescriptionProperty);
        set => SetValue(ServerDescriptionProperty, value);
    }

    public bool ShowResultsPerTable
    {
        get => (bool)GetValue(ShowResultsPerTableProperty);
        set => SetValue(ShowResultsPerTableProperty, value);
    }

    public RangeObservableCollection<ObservableSession> Events
    {
        get => (RangeObservableCollection<ObservableSession>)GetValue(EventsProperty);
        set => SetValue(EventsProperty, value);
    }

    /// <summary>
    /// _currentTable is the table whose rounds are shown in tableRoundList.
    /// </summary>
    ObservableTable? _currentTable;

    /// <summary>
    /// While set, TableList_SelectionChanged ignores list changes made by code.
    /// </summary>
    bool _syncingTableSelection;
    bool _suppressSelectAll;
    GroupStyle? _tableSessionGroupStyle;
    (string Session, string Letter)? _lastTableSection;
    (string Session, string Letter)? _lastPairSection;
    /// <summary>
    /// This flag is shared by both section lists while RestoreSectionSelection sets an index.
    /// </summary>
    bool _restoringSectionSelection;
    bool _tableSectionItemsHooked;
    bool _pairSectionItemsHooked;
    ObservableSection? _hookedTableSection;
    /// <summary>
    /// _tableResyncQueued is true while a table resync is waiting in the dispatcher queue.
    /// </summary>
    bool _tableResyncQueued;

    /// <summary>
    /// Both lists are applied again. Each one returns early if its list does not exist yet, and its
    /// Loaded handler applies the source later.
    /// </summary>
    static void OnEventsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        var control = (ServerContentControl)d;
        control.ApplySectionsSource();
        control.ApplyTableSectionsSource();
    }

    void ApplySectionsSource()
    {
        if (sectionList is null)
        {
            return;
        }

        var cvs = (CollectionViewSource)Resources["SectionsGroupedSource"];
        if (cvs.Source != Events)
        {
            cvs.Source = Events;
        }

        ApplySessionGrouping();
        SelectFirstSection();
    }

    /// <summary>
    /// This flattens the sections of every session, and it is empty when Events is null.
    /// </summary>
    IEnumerable<ObservableSection> AllSections =>
        Events?.SelectMany(session => session.Sections) ?? Enumerable.Empty<ObservableSection>();

    void SelectFirstSection()
    {
        RestoreSectionSelection(sectionList, _lastPairSection);
    }

    void ApplySessionGrouping()
    {
        if (_sessionGroupStyle is null && sectionList.GroupStyle.Count > 0)
        {
            _sessionGroupStyle = sectionList.GroupStyle[0];
        }

        sectionList.GroupStyle.Clear();
        if (Events is not null && Events.Count > 1 && _sessionGroupStyle is not null)
        {
            sectionList.GroupStyle.Add(_sessionGroupStyle);
        }
    }

    GroupStyle? _sessionGroupStyle;

    /// <summary>
    /// This does the same as TableSectionList_Loaded for the pair section list, with its own hook
    /// flag.
    /// </summary>
    void SectionList_Loaded(object sender, RoutedEventArgs e)
    {
        if (!_pairSectionItemsHooked)
        {
            _pairSectionItemsHooked = true;
            sectionList.Items.VectorChanged += (_, _) => SelectFirstSection();
        }

        ApplySectionsSource();
    }

    /// <summary>
    /// This records the user's pair section and flags it. After the pair list has refreshed, its
    /// first pair is selected, or -1 when it is empty.
    /// </summary>
    void SectionList_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        var selected = sectionList.SelectedItem as ObservableSection;
        if (selected is not null && !_restoringSectionSelection)
        {
            _lastPairSection = (selected.SessionGuid, selected.Letter);
        }

        foreach (var section in AllSections)
        {
            section.IsParticipantSectionSelected = ReferenceEquals(section, selected);
        }

        DispatcherQueue.TryEnqueue(() =>
        {
            if (pairList is not null)
            {
                pairList.SelectedIndex = pairList.Items.Count > 0 ? 0 : -1;
            }
        });
    }

    /// <summary>
    /// This uses the same rule as the table list: the last added pair is shown, and otherwise the
    /// shown pair is kept unless it was deselected.
    /// </summary>
    void PairList_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        var latestAdded = e.AddedItems.OfType<ObservablePair>().LastOrDefault();
        if (latestAdded is not null)
        {
            pairResultsOverview.Pair = latestAdded;
        }
        else if (pairResultsOverview.Pair is null || !pairList.SelectedItems.Contains(pairResultsOverview.Pair))
        {
            pairResultsOverview.Pair = pairList.SelectedItems.OfType<ObservablePair>().LastOrDefault();
        }
    }

    void PrintSelectedPairs_Click(object sender, RoutedEventArgs e)
    {
        if (pairList is null)
        {
            return;
        }

        // Items are filtered by the selection, so the pairs print in list order rather than in the
        // order they were selected.
        var pairs = pairList.Items.OfType<ObservablePair>().Where(pairList.SelectedItems.Contains).ToList();
        if (ReportPrinter.PrintPairsCommand?.CanExecute(pairs) != true)
        {
            return;
        }

        // The selection is cleared only after the command has accepted and run the print.
        ReportPrinter.PrintPairsCommand.Execute(pairs);
        pairList.SelectedItems.Clear();
    }
}
