/*
 * Wraps one bridge session model for the UI: it builds one observable section per section of the
 * session, groups those sections into observable scoring groups, and keeps the session-level
 * display flags in step with them. The static factory makes one instance per session in the event
 * data, and the constructors pass shared services and capability flags down to each section. After
 * construction, the Update methods feed in live data: connect and disconnect events, participant
 * names, board results and rankings. These locate their targets through FindSection, FindTable and
 * FindTableInRound, which match on section letters and table and round numbers. Notifier and
 * ShowCompact are pushed down to every section whenever they change.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading.Tasks;
using BellaLin.BCS.Net.Application.Common;
using static BellaLin.BCS.UI.Controls.LED;
using BellaLin.Bridge.Net5.Domain;
using BellaLin.Bridgemate3.Infrastructure.Models;
using BellaLin.Framework.WinUI.Commands;
using BellaLin.Framework.WinUI.Interfaces;
using BellaLin.Bridgemate.DataConnector.ScoringProgramClient;
using BellaLin.BCS.Net.Application.Common.Interfaces;
using BellaLin.Bridgemate3.Infrastructure;
using BellaLin.Bridgemate3.Infrastructure.Models.EventQueue;
using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using BellaLin.Framework.WinUI.Extensions;
using BellaLin.Bridge.Net5.Extensions;
using BellaLin.Bridge.Net5.Interfaces;
using BellaLin.Framework.WinUI.Helpers;
using BellaLin.Framework.Net5.Extensions;
using BellaLin.Framework.Net5.Interfaces;
using BellaLin.Framework.Net5.Services;
using BellaLin.Framework.WinUI.Viewmodels;

namespace BellaLin.BCS.UI.Viewmodels;

/// <summary>
/// Session-level viewmodel; its sections and scoring groups are built once in the constructor, and
/// the Update methods change them in place.
/// </summary>
public class ObservableSession : NotifyingObjectWithLogging, IBusyContext
{
    private bool _isRefreshing;
    public bool IsRefreshing
    {
        get => _isRefreshing;
        set
        {
            if (_isRefreshing == value)
            {
                return;
            }

            _isRefreshing = value;
            OnPropertyChanged();
        }
    }

    /// <summary>
    /// Creates one ObservableSession per session in data, each given only the participants of its
    /// own section letters. The Select runs lazily, so every enumeration of the result builds new
    /// instances and new section objects.
    /// </summary>
    public static IEnumerable<ObservableSession> GetObservableSessions
    (
        ModelBasedEventData data,
        BM3Infrastructure.Enums.B3I_Source source,
        Func<Task> refreshAction,
        bool supportsPairnames,
        ILoggingService debugLogger,
        ILoggingService errorLogger,
        ILoggingService performanceLogger,
        IGetScore scoreReader,
        Func<IGetHandrecord> getHandRecordReader,
        IStoreBoardResultInDatabase storeBoardResultInDatabase,
        ITableManagement tableManager,
        bool supportsDownloadOfData,
        bool supportsDeletionOfTables,
        bool supportsLoggingOffOfTables,
        bool supportsResets,
        bool supportsClosingCurrentRound,
        bool supportsResetOfProcessedResults
    ) =>
        data.Sessions
            .Select
            (
                session => new ObservableSession
                (
                    session,
                    source,
                    data.ScoringGroups,
                    data.GetParticipants(session.GetSectionLetters()),
                    refreshAction,
                    supportsPairnames,
                    debugLogger,
                    errorLogger,
                    performanceLogger,
                    scoreReader,
                    getHandRecordReader,
                    storeBoardResultInDatabase,
                    tableManager,
                    supportsDownloadOfData,
                    supportsDeletionOfTables,
                    supportsLoggingOffOfTables,
                    supportsResets,
                    supportsClosingCurrentRound,
                    supportsResetOfProcessedResults
                )
            );

    /// <summary>
    /// The source model; Guid, Name, Date and the section lookups read from it.
    /// </summary>
    private readonly SessionModel _session;
    /// <summary>
    /// Shared by RefreshCommand, every section's TablesDeleted handler and every scoring group, so
    /// all of them trigger the same refresh.
    /// </summary>
    private readonly Func<Task> _refreshAction;
    protected INotify _notifier;

    /// <summary>
    /// Public entry point for callers without participants or a hand record source: it passes an
    /// empty participant list and a reader factory that returns NullGetHandrecord.
    /// </summary>
    public ObservableSession
    (
        SessionModel fullSession,
        BM3Infrastructure.Enums.B3I_Source source,
        ScoringGroupListModel scoringGroups,
        IStoreBoardResultInDatabase storeBoardResultInDatabase,
        Func<Task> refreshAction,
        bool supportsPairnames,
        ILoggingService debugLogger,
        ILoggingService errorLogger,
        ILoggingService performanceLogger,
        IGetScore scoreReader,
        ITableManagement tableManager,
        bool supportsDownloadOfData,
        bool supportsDeletionOfTables,
        bool supportsLoggingOffOfTables,
        bool supportsResets,
        bool supportsClosingCurrentRound,
        bool supportsResetOfProcessedResults
    )
        : this
        (
            fullSession,
            source,
            scoringGroups,
            new ParticipantListModel(),
            refreshAction,
            supportsPairnames,
            debugLogger,
            errorLogger,
            performanceLogger,
            scoreReader,
            () => new NullGetHandrecord(),
            storeBoardResultInDatabase,
            tableManager,
            supportsDownloadOfData,
            supportsDeletionOfTables,
            supportsLoggingOffOfTables,
            supportsResets,
            supportsClosingCurrentRound,
            supportsResetOfProcessedResults)
    {
    }

    /// <summary>
    /// Builds the whole section and scoring-group tree. Sections must exist before scoring groups,
    /// because each group is given a filtered view of Sections. Any exception is logged through
    /// CompositeErrorLogger and rethrown, so a half-built session never reaches the caller.
    /// </summary>
    protected ObservableSession
    (
        SessionModel fullSession,
        BM3Infrastructure.Enums.B3I_Source source,
        ScoringGroupListModel scoringGroups,
        ParticipantListModel participants,
        Func<Task> refreshAction,
        bool supportsPairNames,
        ILoggingService debugLogger,
        ILoggingService errorLogger,
        ILoggingService performanceLogger,
        IGetScore scoreReader,
        Func<IGetHandrecord> getHandRecordReader,
        IStoreBoardResultInDatabase storeBoardResultInDatabase,
        ITableManagement tableManager,
        bool supportsDownloadOfData,
        bool supportsDeletionOfTables,
        bool supportsLoggingOffOfTables,
        bool supportsResets,
        bool supportsClosingCurrentRound,
        bool supportsResetOfProcessedResults
    ) : base(debugLogger, errorLogger, performanceLogger)
    {
        try
        {
            _session = fullSession
                       ?? throw new ArgumentNullException(nameof(fullSession));
            _refreshAction = refreshAction
                             ?? throw new ArgumentNullException(nameof(refreshAction));
            // The command can always run; errors from the refresh delegate go to this object's
            // ErrorLogger.
            RefreshCommand = CommandManager.CreateAsyncCommand
            (
                _refreshAction,
                () => true,
                new ErrorLogger(this.ErrorLogger)
            );
            // Finds the smallest section letter by default string comparison, so only that section
            // starts expanded. With sections "C", "A", "B" it is "A". DefaultIfEmpty keeps Min
            // from throwing when the session has no sections.
            string lowestSectionLetters = fullSession.Sections.Select(s => s.SectionLetterId).DefaultIfEmpty(string.Empty).Min();
            // Sections are sorted by letter, and each one gets only the participants whose
            // SectionLetterId matches its own letter.
            this.Sections = fullSession.Sections
                .OrderBy(section => section.SectionLetterId)
                .Select(section => new ObservableSection
                (
                    section,
                    source,
                    this._session.SessionGuid,
                    participants.Where(p => p.SectionLetterId == section.SectionLetterId),
                    DebugLogger,
                    ErrorLogger,
                    PerformanceLogger,
                    scoreReader,
                    tableManager: tableManager,
                    supportsDownloadOfData: supportsDownloadOfData,
                    supportsDeletionOfTables: supportsDeletionOfTables,
                    supportsLoggingOffOfTables: supportsLoggingOffOfTables,
                    supportsResets: supportsResets,
                    supportsClosingCurrentRound: supportsClosingCurrentRound,
                    supportsResetOfProcessedResults: supportsResetOfProcessedResults,
                    getHandrecordReader: getHandRecordReader,
                    storeBoardResultInDatabase: storeBoardResultInDatabase
                )
                {
                    Notifier = this.Notifier,
                    ShowExpanded = section.SectionLetterId == lowestSectionLetters
                })
                .ToRangeObservableCollection();
            // A table deletion in any section reloads everything through the shared refresh.
            // Expanding one section collapses the others, so at most one stays expanded after each
            // expand event.
            foreach (ObservableSection tableGroup in Sections)
            {
                tableGroup.TablesDeleted += async (s, e) => await _refreshAction();
                tableGroup.HasExpanded += OnSectionExpanded;
            }

            // A scoring group that has no matching entry in scoringGroups still gets a group, with
            // no hand records and the default scoring method.
            IEnumerable<(int Id, IEnumerable<SectionModel> Sections)> sectionsPerScoringGroup = fullSession.GetSectionsPerScoringGroup();
            List<ObservableScoringGroup> newRankingGroups = [];
            foreach ((int scoringGroupId, IEnumerable<SectionModel> sections) in sectionsPerScoringGroup)
            {
                List<string> sectionLetters = sections.Select(s => s.SectionLetterId)
                                                      .OrderBy(letter => letter)
                                                      .ToList();
                HandRecordListModel handRecordModels = scoringGroups.GetById(scoringGroupId)?.HandRecords
                                                       ?? new HandRecordListModel();
                IEnumerable<BridgeHandrecord> handRecords = handRecordModels
                    .Select(m => m.GetHandrecord());

                // The group is given the already-built ObservableSection objects whose letter is
                // in its letter list, not copies, so changes to sections show in both collections.
                ObservableScoringGroup newRankingGroup = new(scoringGroupId,
                                                             scoringGroups.GetById(scoringGroupId)?.ScoringGroupMethod ?? default,
                                                             Sections.Where(s => sectionLetters.Contains(s.Letter)),
                                                             handRecords,
                                                             supportsPairNames,
                                                             _refreshAction,
                                                             DebugLogger,
                                                             ErrorLogger,
                                                             PerformanceLogger);
                newRankingGroups.Add(newRankingGroup);
            }

            ScoringGroups = new RangeObservableCollection<ObservableScoringGroup>(newRankingGroups);
            // Must come after ScoringGroups is assigned, because the setter walks ScoringGroups to
            // set IsRankingVisible. With no groups it stays null and nothing changes.
            SelectedScoringGroup = ScoringGroups.FirstOrDefault();
            // _showCompact starts false, so this assignment passes the change check and pushes
            // compact mode to every section.
            ShowCompact = true;
            // Maps each section letter to its scoring group id. ToDictionary throws on a repeated
            // letter, which the catch below logs and rethrows.
            this.ScoringGroupMapping = this.Sections.ToDictionary(s => s.Letter, s => s.ScoringGroupId);
        }
        catch (Exception ex)
        {
            this.CompositeErrorLogger.Error(ex);
            throw;
        }
    }

    /// <summary>
    /// Handler for a section's HasExpanded event; letter is the letter of the section that just
    /// expanded.
    /// </summary>
    private void OnSectionExpanded(object? sender, string letter)
    {
        foreach (ObservableSection section in Sections.Where(s => s.Letter != letter))
        {
            section.ShowExpanded = false;
        }
    }

    /// <summary>
    /// Makes the sending section the selected one; a sender that is not an ObservableSection is
    /// ignored.
    /// </summary>
    private void Section_SectionSelected(object? sender, EventArgs e)
    {
        if (sender is not ObservableSection section)
        {
            return;
        }

        SelectedSection = section;
    }
        
    private async void Section_TablesDeleted(object? sender, ObservableSection.TablesDeleteEventArgs e) =>
        await _refreshAction();

    public SessionModel Session => _session;
    /// <summary>
    /// True when every section is finished, and also true for a session with no sections.
    /// </summary>
    public bool IsFinished => Sections.All(section => section.IsFinished);

    /// <summary>
    /// True as soon as any one section keeps its Bridgemates alive; false when there are no
    /// sections.
    /// </summary>
    public bool KeepsBridgematesAlive => this.Sections.Any(section => section.KeepsBridgematesAlive);
    public Dictionary<string, int> ScoringGroupMapping { get; }

    /// <summary>
    /// Reads return _notifier when it is set, otherwise the base notifier. Writes replace null with
    /// a NullNotifier and hand the same instance to every section.
    /// </summary>
    public override INotify Notifier
    {
        get => _notifier ?? base.Notifier;
        set
        {
            base.Notifier = value ?? new NullNotifier();
            foreach (ObservableSection section in this.Sections)
            {
                section.Notifier = base.Notifier;
            }
        }
    }

    private bool _showCompact;

    /// <summary>
    /// Compact mode is set for all sections together, and only on a real change, so setting the
    /// same value again does not touch the sections.
    /// </summary>
    public bool ShowCompact
    {
        get => _showCompact;
        set
        {
            if (value == _showCompact)
            {
                return;
            }

            _showCompact = value;
            foreach (ObservableSection section in this.Sections)
            {
                section.ShowCompact = value;
            }

            OnPropertyChanged();
        }
    }

    public AsyncCommand RefreshCommand { get; set; }
    public string Guid => this._session.SessionGuid;
    public string Name => this._session.Name;
    public DateTime Date => this._session.EventDate;
    public string FormattedDate => this.Date.ToLongDateString();

    public RangeObservableCollection<ObservableSection> Sections { get; set; }


    public RangeObservableCollection<ObservableScoringGroup> ScoringGroups { get; set; }

    private bool _isSessionVisible;

    public bool IsSessionVisible
    {
        get => _isSessionVisible;
        set
        {
            if (_isSessionVisible == value)
            {
                return;
            }

            _isSessionVisible = value;
            OnPropertyChanged();
        }
    }

    private bool _showSessionHeader;

    public bool ShowSessionHeader
    {
        get => _showSessionHeader;
        set
        {
            if (_showSessionHeader == value)
            {
                return;
            }

            _showSessionHeader = value;
            OnPropertyChanged();
        }
    }

    private ObservableScoringGroup? _selectedScoringGroup;

    /// <summary>
    /// Selecting a group by reference makes only that group's ranking visible. Setting null hides
    /// every ranking.
    /// </summary>
    public ObservableScoringGroup? SelectedScoringGroup
    {
        get => this._selectedScoringGroup;
        set
        {
            if (ReferenceEquals(this._selectedScoringGroup, value))
            {
                return;
            }

            this._selectedScoringGroup = value;
            foreach (ObservableScoringGroup group in ScoringGroups)
            {
                group.IsRankingVisible = ReferenceEquals(group, value);
            }

            OnPropertyChanged();
        }
    }

    /// <summary>
    /// A pill switcher is only worth showing when there is more than one scoring group to choose
    /// from.
    /// </summary>
    public bool ShowScoringGroupPills => ScoringGroups.Count > 1;

    private List<PillItem>? _scoringGroupPills;
    /// <summary>
    /// Built on first read and then reused. Each pill shows the resource format string with the
    /// group name as {0}, and keeps the group itself in Tag.
    /// </summary>
    public List<PillItem> ScoringGroupPills
    {
        get
        {
            if (_scoringGroupPills == null)
            {
                string pillFormat = SafeResourceLoader.Instance.GetString("Rankings_Pill_ScoringGroup");
                _scoringGroupPills = ScoringGroups
                    .Select(g => new PillItem(
                        string.Format(pillFormat, g.Name), g))
                    .ToList();

                // Select the pill of the selected scoring group, or else the first pill
                var selected = _scoringGroupPills
                    .FirstOrDefault(p => ReferenceEquals(p.Tag, SelectedScoringGroup))
                    ?? _scoringGroupPills.FirstOrDefault();
                if (selected != null)
                {
                    selected.IsSelected = true;
                }
            }
            return _scoringGroupPills;
        }
    }

    private ObservableSection? _selectedSection;

    /// <summary>
    /// Raises PropertyChanged on every set, even when the same section is set again.
    /// </summary>
    public ObservableSection? SelectedSection
    {
        get => _selectedSection;
        set
        {
            _selectedSection = value;
            OnPropertyChanged();
        }
    }

    /// <summary>
    /// Marks tables from connection events: a connect sets Ready and a disconnect sets Error.
    /// Events for section letters not in this session are dropped. Only the round 1 table-in-round
    /// is updated, together with the section-level table.
    /// </summary>
    public void UpdateBridgemateConnections(IEnumerable<ConnectionEventQueueItem> connectionEventQueueItems)
    {
        List<string> presentSectionLetters = this.Sections.Select(s => s.Letter).ToList();
        IEnumerable<(string, int, BM3Infrastructure.Enums.B3I_Source)> ready =
            connectionEventQueueItems
               .OfType<ConnectEventQueueItem>()
               .Where(bme => presentSectionLetters.Contains(bme.SectionLetters))
               .Select(bme => (bme.SectionLetters, bme.TableNumber, bme.Source));
        IEnumerable<(string, int, BM3Infrastructure.Enums.B3I_Source)> disconnected =
            connectionEventQueueItems
               .OfType<DisconnectEventQueueItem>()
               .Where(bme => presentSectionLetters.Contains(bme.SectionLetters))
               .Select(bme => (bme.SectionLetters, bme.TableNumber, bme.Source));
        // All connects are applied before any disconnects, so a table that has both in one batch
        // ends in Error.
        foreach ((string sectionLetters, int tableNumber, BM3Infrastructure.Enums.B3I_Source source) in ready)
        {
            ObservableTableInRound? tableInRound = FindTableInRound(sectionLetters, tableNumber, 1);
            if (tableInRound is not null)
            {
                tableInRound.Status = LEDStatus.Ready;
            }

            ObservableTable? table = FindTable(sectionLetters, tableNumber);
            if (table is not null)
            {
                table.Status = LEDStatus.Ready;
            }
        }

        foreach ((string sectionLetters, int tableNumber, BM3Infrastructure.Enums.B3I_Source source) in disconnected)
        {
            ObservableTableInRound? tableInRound = FindTableInRound(sectionLetters, tableNumber, 1);
            if (tableInRound is not null)
            {
                tableInRound.Status = LEDStatus.Error;
            }

            ObservableTable? table = FindTable(sectionLetters, tableNumber);
            if (table is not null)
            {
                table.Status = LEDStatus.Error;
            }
        }
    }

    /// <summary>
    /// Participants whose number is not positive are skipped. Participants are then grouped by
    /// section letter. The lookup gives an empty sequence for a letter with no entries, so every
    /// section is still updated, possibly with no names.
    /// </summary>
    public void UpdateNames(IEnumerable<ParticipantModel> participants)
    {
        ILookup<string, ParticipantModel> participantDictionary = participants
                                                                  .Where(p => p.ParticipantNumber > 0)
                                                                  .ToLookup(p => p.SectionLetterId);
        foreach (ObservableSection section in this.Sections)
        {
            section.UpdateNames(participantDictionary[section.Letter]);
        }
    }

    /// <summary>
    /// Rankings are applied only when topsPerScoringGroup has at least one entry. Board results are
    /// applied in any case, through their North-South half.
    /// </summary>
    public void UpdateBoardResultsAndRankings(
        IEnumerable<TwinnedBoardResult> boardResults,
        ParticipantListModel? rankings,
        Dictionary<int, int?>? topsPerScoringGroup,
        ParticipantListModel? playerRankings = null)
    {
        DebugLogger.Debug($"{nameof(ObservableSession)}.{nameof(UpdateBoardResultsAndRankings)}: {boardResults.Count()} results");

        if (topsPerScoringGroup is not null && topsPerScoringGroup.Any())
        {
            foreach (ObservableScoringGroup group in ScoringGroups)
            {
                // A group with individual sections gets the player rankings, or an empty list when
                // there are none. Any other group gets the pair rankings, which may be null.
                ParticipantListModel rankingsForGroup = group.HasIndividualSections
                    ? playerRankings ?? []
                    : rankings;
                int? top = topsPerScoringGroup.SafeGet(group.Id);
                group.UpdateRankings(rankingsForGroup, top);
            }
        }

        BoardResultListModel boardResultModels = [];
        // Each twinned result contributes only its NorthSouthResult; the other half is not read
        // here.
        foreach (TwinnedBoardResult twinnedBoardResult in boardResults)
        {
            boardResultModels.Add(twinnedBoardResult.NorthSouthResult);
        }

        // A result whose section, round, table or board cannot be found is skipped. For example,
        // section "A", table 3, round 2, board 5 updates only that board and then refreshes all
        // bindings of that table-in-round.
        foreach (BoardResultModel boardResult in boardResultModels)
        {
            ObservableTableInRound? tableInRound =
                FindTableInRound(boardResult.SectionLetterId,
                                 boardResult.TableNumberId,
                                 boardResult.RoundId);
            if (tableInRound != null)
            {
                ObservableBoardInRound? board = tableInRound.FindBoard(boardResult.BoardId);
                if (board is not null)
                {
                    var domainResult = new BellaLin.BCS.Net.Application.Common.TableDomainData.BoardResultOnTableInRound(boardResult);
                    board.Update(domainResult);
                    tableInRound.RaiseAllPropertiesChanged();
                }
            }
        }
    }

    /// <summary>
    /// Returns null when the section letter is unknown; the warning has already been logged by
    /// FindSection.
    /// </summary>
    private ObservableTable? FindTable(string sectionLetters, int tableNumber)
    {
        ObservableSection section = FindSection(sectionLetters);
        if (section == null)
        {
            return null;
        }

        ObservableTable table = section.FindTable(tableNumber);

        return table;
    }

    /// <summary>
    /// Walks from section to round to table, and returns null at the first level that is missing.
    /// </summary>
    private ObservableTableInRound? FindTableInRound(string sectionLetters, int tableNumber, int roundNumber)
    {
        ObservableSection section = FindSection(sectionLetters);
        if (section == null)
        {
            return null;
        }

        ObservableRound round = section.FindRound(roundNumber);
        if (round == null)
        {
            return null;
        }

        ObservableTableInRound? table = round.FindTable(tableNumber);

        return table;
    }

    /// <summary>
    /// Matches the letter exactly. SingleOrDefault throws if two sections share a letter, and a
    /// missing section is logged as a warning to both the debug and error loggers before null is
    /// returned.
    /// </summary>
    private ObservableSection? FindSection(string sectionLetters)
    {
        ObservableSection? section = this.Sections.SingleOrDefault(section => section.Letter == sectionLetters);
        if (section is null)
        {
            string errorMessage = "No section '" + sectionLetters + "' present.";
            DebugLogger.Warn(errorMessage);
            ErrorLogger.Warn(errorMessage);
        }

        return section;
    }
}
