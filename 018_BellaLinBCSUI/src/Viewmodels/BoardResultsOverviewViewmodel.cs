using System;
using System.Collections.Generic;
using System.Linq;
using BellaLin.Framework.WinUI.Viewmodels;

namespace BellaLin.BCS.UI.Viewmodels;

/// <summary>
/// Overview of board results per session and scoring group, shown either as a matrix or as a list,
/// with section pills deciding which sections are visible and expanded.
/// </summary>
public sealed class BoardResultsOverviewViewmodel : NotifyingObject
{
    private RangeObservableCollection<ObservableSession> _sessions = new();
    private RangeObservableCollection<ObservableScoringGroup> _scoringGroups = new();
    private bool _boardResultsListMode;
    private BoardResultsListVariant _listVariant;
    private RangeObservableCollection<SectionFilterItem> _sectionFilters = new();
    private int _sectionFilterAnchorIndex;

    public BoardResultsOverviewViewmodel(bool isReadOnly = false, bool listModeDefault = false)
    {
        IsReadOnly = isReadOnly;
        _boardResultsListMode = listModeDefault;
    }

    public bool IsReadOnly { get; }

    /// <summary>The board results under investigation, kept between refreshes.</summary>
    public SuspiciousResultCache SuspiciousResultCache { get; } = new();

    /// <summary>
    /// Backing rows for the UI.
    /// </summary>
    public RangeObservableCollection<ObservableSession> Sessions
    {
        get => _sessions;
        set
        {
            // A null assignment is replaced by an empty collection, so the filter and read-only
            // passes can iterate Sessions without null checks.
            _sessions = value ?? new RangeObservableCollection<ObservableSession>();
            OnPropertyChanged(nameof(Sessions));
        }
    }

    /// <summary>
    /// Backing scoring-group strips for the UI.
    /// </summary>
    public RangeObservableCollection<ObservableScoringGroup> ScoringGroups
    {
        get => _scoringGroups;
        set
        {
            _scoringGroups = value ?? new RangeObservableCollection<ObservableScoringGroup>();
            OnPropertyChanged(nameof(ScoringGroups));
        }
    }

    /// <summary>
    /// Whether the overview is in list-mode.
    /// </summary>
    public bool BoardResultsListMode
    {
        get => _boardResultsListMode;
        set
        {
            // Returning early on an unchanged value keeps a repeated switch into list mode from
            // resetting a scope the user has already picked.
            if (_boardResultsListMode == value) return;
            _boardResultsListMode = value;
            OnPropertyChanged(nameof(BoardResultsListMode));
            OnPropertyChanged(nameof(BoardResultsMatrixMode));
            // Turning list-mode on resets the scope to PerTable. Turning it off leaves the last scope.
            if (_boardResultsListMode)
            {
                ListVariant = BoardResultsListVariant.PerTable;
            }
        }
    }

    public bool BoardResultsMatrixMode => !_boardResultsListMode;

    /// <summary>
    /// PerTable / PerPair / PerBoard scope for the board results in list mode.
    /// </summary>
    public BoardResultsListVariant ListVariant
    {
        get => _listVariant;
        set
        {
            // The three scope flags are derived from the variant, so every change of the variant
            // has to notify all of them, not only ListVariant.
            if (_listVariant == value) return;
            _listVariant = value;
            OnPropertyChanged(nameof(ListVariant));
            OnPropertyChanged(nameof(ListResultsPerTable));
            OnPropertyChanged(nameof(ListResultsPerPair));
            OnPropertyChanged(nameof(ListResultsPerBoard));
        }
    }

    public bool ListResultsPerTable => _listVariant == BoardResultsListVariant.PerTable;

    public bool ListResultsPerPair => _listVariant == BoardResultsListVariant.PerPair;

    public bool ListResultsPerBoard => _listVariant == BoardResultsListVariant.PerBoard;

    /// <summary>
    /// Multi-select section pills. Rebuilt via <see cref="RebuildSectionFilters"/>.
    /// </summary>
    public RangeObservableCollection<SectionFilterItem> SectionFilters
    {
        get => _sectionFilters;
        private set
        {
            _sectionFilters = value;
            OnPropertyChanged(nameof(SectionFilters));
        }
    }

    /// <summary>
    /// Letters may repeat across sessions, because each session has its own sections; deduplication
    /// is left to the caller.
    /// </summary>
    private List<string> SectionLetters() =>
        Sessions.SelectMany(ses => ses.Sections.Select(sct => sct.Letter)).ToList();

    // Distinct section letters, wrapped in an 'All' pill at index 0.
    public void RebuildSectionFilters()
    {
        // Sorting ignores case and Distinct does not, so letters differing only in case both
        // become pills; the filter set then treats them as one letter.
        List<string> kSorted = SectionLetters()
            .Distinct()
            .OrderBy(l => l, StringComparer.OrdinalIgnoreCase)
            .ToList();

        List<SectionFilterItem> kItems = new() { new SectionFilterItem { Label = "All", IsAll = true, IsSelected = true } };
        kItems.AddRange(kSorted.Select(l => new SectionFilterItem { Label = l, Letter = l }));

        SectionFilters = new RangeObservableCollection<SectionFilterItem>(kItems);
        // The anchor for shift-range selection goes back to the All pill, because the earlier
        // indices point into a pill list that no longer exists.
        _sectionFilterAnchorIndex = 0;
        // Runs before the read-only stamp, so visibility and expansion are already set on the new
        // pills when the boards are locked.
        ApplySectionFilter();

        if (IsReadOnly)
        {
            // Read-only is stamped on each board and not checked at bind time, so it has to be
            // applied again after Sessions is replaced and the filters are rebuilt.
            StampReadOnly();
        }
    }

    private void StampReadOnly()
    {
        foreach (ObservableSession ses in Sessions)
        {
            foreach (ObservableSection sct in ses.Sections)
            {
                foreach (ObservableRound rnd in sct.Rounds)
                {
                    foreach (ObservableTableInRound tbl in rnd.Tables)
                    {
                        foreach (ObservableBoardInRound brd in tbl.Boards)
                        {
                            brd.IsReadOnly = true;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Toggle or extend pill selection after a click.
    /// </summary>
    public void SelectSectionFilter(SectionFilterItem item, bool ctrl, bool shift)
    {
        // Apply works on a list copy through the IFilterPill interface; the ref parameter lets it
        // move the shift anchor to the clicked pill.
        List<IFilterPill> kList = SectionFilters.Cast<IFilterPill>().ToList();
        FilterPillSelection.Apply(kList, item, ctrl, shift, ref _sectionFilterAnchorIndex);
        ApplySectionFilter();
    }

    // Sections whose Letter is in the selection (or all sections, when the All pill is on)
    // get IsVisibleInFilter = true. Scoring groups are shown if at least one of their sections passes.
    private void ApplySectionFilter()
    {
        SectionFilterItem? kAll = SectionFilters.FirstOrDefault(f => f.IsAll);
        // With no All pill at all, everything is treated as selected, so an empty filter list
        // never hides every section.
        bool kAllOn = kAll?.IsSelected ?? true;

        HashSet<string> kSelected = SectionFilters
            .Where(f => !f.IsAll && f.IsSelected)
            .Select(f => f.Letter)
            .ToHashSet(StringComparer.OrdinalIgnoreCase);

        foreach (ObservableSession ses in Sessions)
        {
            // First section of the session in letter order.
            string? kOnly = ses.Sections
                .OrderBy(s => s.Letter, StringComparer.OrdinalIgnoreCase)
                .FirstOrDefault()?.Letter;

            foreach (ObservableSection sct in ses.Sections)
            {
                bool kShow = kAllOn || kSelected.Contains(sct.Letter);
                sct.IsVisibleInFilter = kShow;
                // With All on only the first section expands; otherwise every shown section expands.
                bool kExpand = kAllOn ? sct.Letter == kOnly : kShow;
                // The second argument is passed as false on every call in this pass.
                sct.SetExpanded(kExpand, false);
            }
        }

        foreach (ObservableScoringGroup grp in ScoringGroups)
        {
            // A group with no sections is shown only while All is on.
            grp.IsVisibleInFilter = kAllOn || grp.Sections.Any(s => kSelected.Contains(s.Letter));
        }
    }
}
