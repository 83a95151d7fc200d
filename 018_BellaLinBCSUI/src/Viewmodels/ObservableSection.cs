/*
 * View model that wraps one section of an event for the UI and runs table-level commands against
 * it. The constructor turns every round of every non-ghost table into an ObservableTableInRound.
 * It then regroups those same instances by round into Rounds, by table into Tables, and by
 * participant into the Pairs rows. For individual games with explicit participations it also
 * builds per-player rows in Players. The commands act on whichever tables are currently selected,
 * through SelectedTables. They call the table manager or the board result store, and most then
 * clear the selection and reset pending confirmations. Every property change re-evaluates command
 * availability, so selection state drives which commands are enabled.
 */
using System.Runtime.CompilerServices;
using BM3Infrastructure.Enums;
using BellaLin.BCS.Net.Application.Common.Interfaces;
using static BellaLin.BCS.UI.Controls.LED;
using BellaLin.BCS.UI.Services;
using BellaLin.Bridgemate3.Infrastructure;
using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using BellaLin.Bridgemate3.Infrastructure.Models;
using BellaLin.Bridgemate3.Infrastructure.Models.EventQueue;
using BellaLin.Bridgemates.Application.TableDomainData;
using BellaLin.Framework.Net5;
using BellaLin.Framework.Net5.Extensions;
using BellaLin.Framework.Net5.Interfaces;
using BellaLin.Framework.Net5.Services;
using BellaLin.Framework.WinUI.Commands;
using BellaLin.Framework.WinUI.Helpers;
using BellaLin.Framework.WinUI.Interfaces;
using BellaLin.Framework.WinUI.Viewmodels;

namespace BellaLin.BCS.UI.Viewmodels;

/// <summary>
/// The same ObservableTableInRound objects are referenced from TablesInRound, Rounds, Tables, Pairs
/// and Players. A status or name change made on one of them is therefore visible through every
/// grouping.
/// </summary>
public class ObservableSection : NotifyingObjectWithLogging
{
    /// <summary>
    /// Backing model for the section; OnlineRoundDuration and OnlineEventGuid write straight into
    /// it rather than into local fields.
    /// </summary>
    private readonly SectionModel _section;
    private readonly IStoreBoardResultInDatabase _storeBoardResultInDatabase;
    private readonly ITableManagement _tableManager;
    /// <summary>
    /// Shared by the ShowExpanded setter and SetExpanded, which differ only in whether HasExpanded
    /// is raised.
    /// </summary>
    private bool _showExpanded;
    private bool _showCompact;
    private bool _isVisibleInFilter = true;
    private ObservableTable _selectedTable;
    private bool _isOverviewSelected;
    private bool _isParticipantSectionSelected;
    private RangeObservableCollection<ObservablePair> _pairs;
    private int? _top;

    /// <summary>
    /// Filled only by the constructor when IsIndividualWithExplicitParticipations is true;
    /// otherwise it stays empty.
    /// </summary>
    public List<ObservablePair> Players { get; } = new();
    /// <summary>
    /// Raised with null event arguments whenever SelectedTable is set to a non-null table.
    /// </summary>
    public event EventHandler SectionSelected = null!;
    /// <summary>
    /// Carries the section letter and fires only on a transition to expanded.
    /// </summary>
    public event EventHandler<string>? HasExpanded;
    /// <summary>
    /// Raised by DeleteTablesAsync after the table manager reports success, with the numbers of the
    /// deleted tables.
    /// </summary>
    public event EventHandler<TablesDeleteEventArgs>? TablesDeleted;

    /// <summary>
    /// Any exception while building is logged and rethrown, so no partly built instance is
    /// returned. The supports flags are stored unchanged for the bindings and Can... predicates.
    /// </summary>
    internal ObservableSection(SectionModel fullSection, B3I_Source source, string eventGuid, IEnumerable<ParticipantModel> participants, ILoggingService debugLogger, ILoggingService errorLogger, ILoggingService performanceLogger, BellaLin.Bridgemate3.Infrastructure.IGetScore scoreReader, Func<IGetHandrecord> getHandrecordReader, IStoreBoardResultInDatabase storeBoardResultInDatabase, ITableManagement tableManager, bool supportsDownloadOfData, bool supportsDeletionOfTables, bool supportsLoggingOffOfTables, bool supportsResets, bool supportsClosingCurrentRound, bool supportsResetOfProcessedResults)
        : base(debugLogger, errorLogger, performanceLogger)
    {
        try
        {
            _section = fullSection ?? throw new ArgumentNullException(nameof(fullSection));
            _storeBoardResultInDatabase = storeBoardResultInDatabase ?? throw new ArgumentNullException($"{nameof(_storeBoardResultInDatabase)}");
            _tableManager = tableManager ?? throw new ArgumentNullException(nameof(tableManager));
            Source = source;
            SessionGuid = eventGuid;
            ScoringGroupId = fullSection.ScoringGroupId;
            SupportsDownloadOfData = supportsDownloadOfData;
            SupportsDeletionOfTables = supportsDeletionOfTables;
            SupportsLoggingOffOfTables = supportsLoggingOffOfTables;
            SupportsResets = supportsResets;
            SupportsClosingCurrentRound = supportsClosingCurrentRound;
            SupportsResetOfProcessedBoards = supportsResetOfProcessedResults;
            // Ghost tables are skipped. Each round of each real table becomes one TableInRound,
            // using the pair names of its current movement, or a pair of empty strings when the
            // round has no current movement.
            IEnumerable<TableInRound> tableInfo = fullSection.Tables
                .Where(t => !t.IsGhostTable())
                .SelectMany(table => table.Rounds)
                .Select(round =>
                {
                    return new TableInRound(round, round.GetMovement(B3I_Moment.Current)?.GetPairNames() ?? (string.Empty, string.Empty));
                });

            // Materialised and sorted by table, then round, with a fresh BoardResultUpdateNotifier
            // per table-round. Example: tables 1 and 2 each with rounds 1 and 2 give T1R1, T1R2,
            // T2R1, T2R2.
            TablesInRound = tableInfo
                .Select(tir => new ObservableTableInRound(eventGuid, tir, DebugLogger, ErrorLogger, PerformanceLogger, new BoardResultUpdateNotifier(), scoreReader, getHandrecordReader, _storeBoardResultInDatabase))
                .OrderBy(tir => tir.TableNumber)
                .ThenBy(tir => tir.RoundNumber)
                .ToList();

            // Ordered before grouping so Rounds comes out ascending. With the example above, round
            // 1 holds T1R1 and T2R1, and round 2 holds T1R2 and T2R2.
            List<IGrouping<int, ObservableTableInRound>> roundGroups = TablesInRound
                .OrderBy(tir => tir.RoundNumber)
                .GroupBy(tir => tir.RoundNumber)
                .ToList();

            Rounds = roundGroups.Select(gbr => new ObservableRound(fullSection.SectionLetterId, gbr.Key, gbr, DebugLogger, ErrorLogger, PerformanceLogger)).ToList();

            IEnumerable<IGrouping<int, ObservableTableInRound>> tableGroups = TablesInRound
                .OrderBy(tir => tir.TableNumber)
                .GroupBy(tir => tir.TableNumber);
            // A table whose model has no rounds produces no TableInRound and so gets no
            // ObservableTable here. Tables can therefore be shorter than the model's table list.
            Tables = tableGroups
                .Select(gbt => new ObservableTable(_section.SessionGuid, _section.SectionLetterId, gbt.Key, gbt, storeBoardResultInDatabase)).ToList();
            foreach (ObservableTable table in Tables)
            {
                // Re-evaluating CanExecute on each selection change is what enables or disables
                // the table commands as the user picks tables.
                table.SelectionChanged += (s, e) =>
                {
                    CommandManager.RaiseCanExecuteChanged();
                };
            }

            // With no participants supplied, they are derived from the seatings. Under BothScores,
            // North-South and East-West are scored apart, so the same number on each side is a
            // separate participant. Otherwise the side is None and the number alone identifies the
            // pair. Example: pair 3 sitting North-South becomes key (3, NorthSouth) under
            // BothScores and (3, None) otherwise.
            if (participants.Any() is false)
            {
                bool includeNorthSouthAsParticipants = _section.Winners == WinnersType.BothScores;
                Dictionary<(int, B3I_ScoringSide), string> participantsOnTables = [];
                foreach (ObservableTableInRound tableRound in TablesInRound)
                {
                    // Keying on number plus side means a pair that sits in several rounds
                    // collapses to one dictionary key rather than one entry per round.
                    participantsOnTables.SafeAdd((tableRound.NorthSouthPairNumber, includeNorthSouthAsParticipants ? B3I_ScoringSide.NorthSouth : B3I_ScoringSide.None), tableRound.NorthSouthPairNames);
                    participantsOnTables.SafeAdd((tableRound.EastWestPairNumber, includeNorthSouthAsParticipants ? B3I_ScoringSide.EastWest : B3I_ScoringSide.None), tableRound.EastWestPairNames);
                }
                // This Select is lazy, so each later enumeration of participants creates new
                // ParticipantModel objects from the dictionary.
                participants = participantsOnTables.Select(kvp => new ParticipantModel(_section.SectionLetterId, kvp.Key.Item1, kvp.Key.Item2) { Pairname = kvp.Value });
            }
            // Maps each participant key to the table-rounds it plays, ordered by round; the pair
            // rows below read from it.
            Dictionary<(int PairNumber, B3I_ScoringSide Side), List<ObservableTableInRound>> tablesForParticipants = new();
            foreach (ParticipantModel participant in participants)
            {
                // Participant number 0 gets no table list; the pair-row query below also drops it
                // along with negative numbers.
                if (participant.ParticipantNumber == 0) continue;

                (int participantNumber, B3I_ScoringSide scoringSide) key = (participant.ParticipantNumber, participant.ScoringSide);
                List<ObservableTableInRound> participatingTables = new();
                // Side None matches the pair in either seat, while NorthSouth or EastWest match
                // only that seat. This mirrors how the keys were built above.
                if (key.scoringSide == B3I_ScoringSide.None)
                {
                    participatingTables.AddRange(TablesInRound
                        .Where(tir => tir.EastWestPairNumber == key.participantNumber || tir.NorthSouthPairNumber == key.participantNumber)
                        .OrderBy(tir => tir.RoundNumber));
                }
                else if (participant.ScoringSide == B3I_ScoringSide.NorthSouth)
                {
                    participatingTables.AddRange(TablesInRound
                        .Where(tir => tir.NorthSouthPairNumber == key.participantNumber)
                        .OrderBy(tir => tir.RoundNumber));
                }
                else if (participant.ScoringSide == B3I_ScoringSide.EastWest)
                {
                    participatingTables.AddRange(TablesInRound
                        .Where(tir => tir.EastWestPairNumber == key.participantNumber)
                        .OrderBy(tir => tir.RoundNumber));
                }
                // Dictionary.Add throws on a repeated (number, side) key, so duplicate
                // participants make the constructor log and rethrow.
                tablesForParticipants.Add(key, participatingTables);
            }

            // Rows are ordered by number, then side. A participant with no entry in
            // tablesForParticipants gets an empty table list instead of null.
            IEnumerable<ObservablePair> pairsAsEnumerable =
                participants
                    .Where(p => p.ParticipantNumber > 0)
                    .OrderBy(p => p.ParticipantNumber)
                    .ThenBy(p => p.ScoringSide)
                    .Select(p => new ObservablePair(
                        p,
                        fullSection.GetMovementsForPair(p.ParticipantNumber, p.ScoringSide),
                        tablesForParticipants.SafeGet((p.ParticipantNumber, p.ScoringSide)) ?? new(),
                        null));

            // OrderBy is stable, so pairs that share a round keep their number/side order. Single
            // throws if a pair here has no rounds or more than one.
            if (fullSection.IsCombiSection)
            {
                pairsAsEnumerable = pairsAsEnumerable.OrderBy(pr => pr.Rounds.Single().RoundNumber); //In combi sections, a pair can play two different rounds. So we need to order by round to display them nicely (potential second is number 2)
            }
            _pairs = new RangeObservableCollection<ObservablePair>(pairsAsEnumerable);

            // Individual events with explicit participations rank players rather than pairs;
            // RankingRows switches on this flag.
            IsIndividualWithExplicitParticipations = fullSection.HasExplicitParticipations && fullSection.GameType == GameTypes.Individual;
            if (IsIndividualWithExplicitParticipations)
            {
                // Only participations of the current moment, from the current movement of real
                // tables, are collected. Rounds without a current movement are skipped.
                List<ParticipationModel> participationsInTournament = [.. fullSection.Tables
                    .Where(t => t.IsGhostTable() is false)
                    .SelectMany(t => t.Rounds)
                    .Select(r => r.GetMovement(B3I_Moment.Current))
                    .Where(m => m is not null)
                    .SelectMany(m => m!.Participations)
                    .Where(p => p.Moment == B3I_Moment.Current)];
                // Gives each ranking identity a number; the same identity reached through
                // different seats shares that number.
                IReadOnlyDictionary<string, int> rankingNumbers = PlayerNumberRules.AssignRankingNumbers(
                    participationsInTournament.Select(p => PlayerNumberRules.GetRankingIdentity(p.PlayerNumberId, p.CompositeName)));

                // One group per identity, with null identities discarded and groups ordered by
                // ranking number. Players is therefore filled in ranking order.
                foreach (IGrouping<string, ParticipationModel> slot in participationsInTournament
                             .GroupBy(p => PlayerNumberRules.GetRankingIdentity(p.PlayerNumberId, p.CompositeName))
                             .Where(g => g.Key is not null)
                             .OrderBy(g => rankingNumbers[g.Key]))
                {
                    int rankingNumber = rankingNumbers[slot.Key];
                    // Maps round to the side this player sat in that round; if a round appears
                    // twice, the later participation wins.
                    Dictionary<int, B3I_ScoringSide> scoringSideOnTable = [];
                    foreach (ParticipationModel movement in slot)
                    {
                        scoringSideOnTable[movement.RoundId] = movement.ScoringSide;
                    }

                    // Seats are matched to table-rounds by (table, round). Example: seats (4, 1)
                    // and (2, 2) pick table 4 round 1 and table 2 round 2, ordered by round.
                    HashSet<(int TableNumberId, int RoundId)> seatKeys = slot.Select(s => (s.TableNumberId, s.RoundId)).ToHashSet();
                    List<ObservableTableInRound> participatingTables = [.. TablesInRound
                        .Where(tir => seatKeys.Contains((tir.TableNumber, tir.RoundNumber)))
                        .OrderBy(tir => tir.RoundNumber)];
                    // The name is the first non-blank composite name among the player's seats, or
                    // an empty string when all are blank.
                    ParticipantModel player = new(fullSection.SectionLetterId, rankingNumber, B3I_ScoringSide.None)
                    {
                        Pairname = slot.Select(s => s.CompositeName).FirstOrDefault(name => !name.IsNullOrWhiteSpace()) ?? ""
                    };

                    // Players have no movement list; per-round seating is passed as
                    // scoringSideOnTable instead.
                    Players.Add(new ObservablePair(player, null, participatingTables, scoringSideOnTable) { ContestantKind = SafeResourceLoader.Instance.GetString("EventTabs_Tab_Players") });
                }
            }

            // Each command pairs an execute method with its Can... predicate. The later string
            // arguments are localized resource texts.
            ProcessResultsCommand = CommandManager.CreateAsyncCommand(ProcessResults, CanProcessResults, new ErrorLogger(ErrorLogger), true, "", SafeResourceLoader.Instance.GetString("ServerContent_Command_RetrieveScores"), null, null);
            DeleteTablesCommand = CommandManager.CreateAsyncCommand(DeleteTablesAsync, CanDeleteTables, new ErrorLogger(ErrorLogger), true, "", SafeResourceLoader.Instance.GetString("ServerContent_Command_DeleteTables"), SafeResourceLoader.Instance.GetString("ServerContent_Confirm_DeleteTables") + Environment.NewLine + SafeResourceLoader.Instance.GetString("Common_ClickAgainToProceed"), null);
            LogOffTablesCommand = CommandManager.CreateAsyncCommand(LogOffTablesAsync, CanLogOffTables, new ErrorLogger(ErrorLogger), false, "", SafeResourceLoader.Instance.GetString("ServerContent_Command_LogOff"), null, null);
            ResetBridgematesCommand = CommandManager.CreateAsyncCommand(ResetBridgematesAsync, CanResetBridgemates, new ErrorLogger(ErrorLogger), true, "", SafeResourceLoader.Instance.GetString("ServerContent_Command_ResetBridgemates"), SafeResourceLoader.Instance.GetString("ServerContent_Confirm_ResetBridgemates"), null);
            ResetSettingsOnBridgematesCommand = CommandManager.CreateAsyncCommand(ResetSettingsOnBridgemates, CanResetSettingsOnBridgemates, new ErrorLogger(ErrorLogger), true, "", SafeResourceLoader.Instance.GetString("ServerContent_Command_ResetSettings"), SafeResourceLoader.Instance.GetString("ServerContent_Confirm_ResetSettings"), null);
            CloseCurrentRoundCommand = CommandManager.CreateAsyncCommand(CloseCurrentRound, CanCloseCurrentRound, new ErrorLogger(ErrorLogger), true, "", SafeResourceLoader.Instance.GetString("ServerContent_Command_CloseRound"), SafeResourceLoader.Instance.GetString("ServerContent_Confirm_CloseRound"), null);
            ResetProcessedBoardsCommand = CommandManager.CreateAsyncCommand(ResetProcessedBoardsAsync, CanResetProcessedBoards, new ErrorLogger(ErrorLogger), true, "", SafeResourceLoader.Instance.GetString("ServerContent_Command_ResetProcessed"), SafeResourceLoader.Instance.GetString("ServerContent_Confirm_ResetProcessed"), null);
        }
        catch (Exception ex)
        {
            // Logged here because the rethrow lets the caller decide what to do with a section
            // that failed to build.
            CompositeErrorLogger.Error(ex);
            throw;
        }
        SupportsResets = supportsResets;
    }

    public B3I_Source Source { get; }
    public SectionModel Model => _section;
    /// <summary>
    /// Setting true raises HasExpanded with the section letter; setting false or the same value
    /// raises nothing beyond the property change.
    /// </summary>
    public bool ShowExpanded
    {
        get => _showExpanded;
        set
        {
            if (_showExpanded == value) { return; }
            _showExpanded = value;
            OnPropertyChanged();

            if (value)
            {
                HasExpanded?.Invoke(this, Letter);
            }
        }
    }

    /// <summary>
    /// Same as the ShowExpanded setter, but with raiseAccordion set to false the section expands
    /// without raising HasExpanded. ShowExpanded is still notified in that case.
    /// </summary>
    public void SetExpanded(bool expanded, bool raiseAccordion = true)
    {
        if (_showExpanded == expanded) { return; }
        _showExpanded = expanded;
        OnPropertyChanged(nameof(ShowExpanded));
        if (expanded && raiseAccordion)
        {
            HasExpanded?.Invoke(this, Letter);
        }
    }
    /// <summary>
    /// The value is pushed into every round before the section's own notification, so bindings see
    /// consistent rounds.
    /// </summary>
    public bool ShowCompact
    {
        get => _showCompact;
        set
        {
            if (value == _showCompact) { return; }
            _showCompact = value;
            foreach (ObservableRound round in Rounds)
            {
                round.ShowCompact = value;
            }
            OnPropertyChanged();
        }
    }
    /// <summary>
    /// CurrentRoundNumber is computed on each read rather than stored, so callers must invoke this
    /// after table or board state changes for bindings to refresh.
    /// </summary>
    public void RaiseCurrentRoundChanged()
    {
        OnPropertyChanged(nameof(CurrentRoundNumber));
    }
    public int CurrentRoundNumber
    {
        get
        {
            //If a round is all finished, then the round number for the table doing that round is not the current round number.
            //If they are on different rounds, the current round is the higher one

            int current = Tables.MaxOrDefault(t => t.CurrentRound?.RoundNumber ?? 1, 0);
            ObservableRound? round;
            // Starting from the highest current round, move forward while that round exists, all
            // its tables are sitting out or finished, and a next round exists. Example: current
            // rounds 2 and 3 start at 3. If round 3 is all finished and round 4 exists, the result
            // is 4; if round 4 is unfinished it stops there. The last round is never passed.
            do
            {
                round = Rounds.SingleOrDefault(r => r.RoundNumber == current);
                if (round is null) { break; }
                if (!round.Tables.All(t => t.IsSitOut || t.IsFinished)) { break; }
                if (!Rounds.Any(r => r.RoundNumber == current + 1)) break;
                current++;
            } while (round is not null);

            return current;
        }
    }

    /// <summary>
    /// Refreshes names on every table-round and on the pair rows from a new participant list.
    /// Players are renamed separately by UpdatePlayerNames.
    /// </summary>
    public void UpdateNames(IEnumerable<ParticipantModel> participants)
    {
        // Materialised once because it is searched for every seat and every pair.
        IReadOnlyList<ParticipantModel> participantsList = participants as IReadOnlyList<ParticipantModel> ?? participants.ToList();
        string NameForSeat(int pairNumber, B3I_ScoringSide seatSide)
        {
            // Seat numbers of 0 or below always get an empty name.
            if (pairNumber <= 0) { return ""; }
            // A participant registered with side None matches either seat. When several match, the
            // first one in the list wins.
            ParticipantModel? participant = participantsList.FirstOrDefault(p => p.ParticipantNumber == pairNumber && (p.ScoringSide == seatSide || p.ScoringSide == B3I_ScoringSide.None));
            return participant?.Pairname ?? "";
        }

        foreach (ObservableTableInRound table in TablesInRound)
        {
            table.UpdateNames(NameForSeat(table.NorthSouthPairNumber, B3I_ScoringSide.NorthSouth), NameForSeat(table.EastWestPairNumber, B3I_ScoringSide.EastWest));
        }

        foreach (ObservablePair pair in Pairs)
        {
            // Pair rows need an exact side match. A row with no matching participant keeps its
            // current name.
            ParticipantModel? participant = participantsList.FirstOrDefault(p => p.ParticipantNumber == pair.PairNumber && p.ScoringSide == pair.PairDirection);
            if (participant is not null)
            {
                pair.UpdateParticipant(participant);
            }
        }
    }

    public bool SupportsDownloadOfData { get; }
    public bool SupportsDeletionOfTables { get; }
    public bool SupportsLoggingOffOfTables { get; }
    public bool SupportsResets { get; }
    public bool SupportsClosingCurrentRound { get; }
    public bool SupportsResetOfProcessedBoards { get; }
    /// <summary>
    /// True when every table-round is finished, and also when there are no table-rounds at all.
    /// </summary>
    public bool IsFinished => TablesInRound.All(tir => tir.IsFinished);
    /// <summary>
    /// Ghost tables are ignored; one real table with KeepBridgematesAlive set is enough.
    /// </summary>
    public bool KeepsBridgematesAlive { get => _section.Tables.Where(table => table.IsGhostTable() is false).Any(table => table.KeepBridgematesAlive); }

    public string SessionGuid { get; }
    public int ScoringGroupId { get; }
    public string Letter => _section.SectionLetterId;
    public string Name => _section.SectionName;
    /// <summary>
    /// Counts every table in the model, ghost tables included, unlike the Tables list, which holds
    /// only real tables that have rounds.
    /// </summary>
    public int NumberOfTables => _section.Tables.Count;
    /// <summary>
    /// Notifies only on an actual change.
    /// </summary>
    public bool IsVisibleInFilter { get => _isVisibleInFilter; set { if (_isVisibleInFilter == value) { return; } _isVisibleInFilter = value; OnPropertyChanged(); } }
    /// <summary>
    /// Reads and writes the model directly, notifying only when the value differs.
    /// </summary>
    public int OnlineRoundDuration
    {
        get => _section.OnlineEventRoundDuration;
        set
        {
            if (value == _section.OnlineEventRoundDuration) { return; }
            _section.OnlineEventRoundDuration = value;
            OnPropertyChanged();
        }
    }
    public string OnlineEventGuid
    {
        get => _section.OnlineEventGuid;
        set
        {
            if (value == _section.OnlineEventGuid) { return; }
            _section.OnlineEventGuid = value;
            OnPropertyChanged();
        }
    }

    /// <summary>
    /// These lists are built once by the constructor. Assigning one through its public setter does
    /// not rebuild the others, and raises no notification.
    /// </summary>
    public List<ObservableTableInRound> TablesInRound { get; set; }
    public List<ObservableRound> Rounds { get; set; }
    public List<ObservableTable> Tables { get; set; }
    /// <summary>
    /// Flattened anew on each enumeration, so it reflects the current boards of every table-round.
    /// </summary>
    public IEnumerable<ObservableBoardInRound> Boards => TablesInRound.SelectMany(tir => tir.Boards);

    /// <summary>
    /// No equality check, so assigning the same table again still notifies and raises
    /// SectionSelected. Assigning null clears the selection without raising the event.
    /// </summary>
    public ObservableTable SelectedTable
    {
        get => _selectedTable;
        set
        {
            _selectedTable = value;
            OnPropertyChanged();
            if (value is null) { return; }
            SectionSelected?.Invoke(this, null!);
        }
    }

    /// <summary>
    /// Notifies on every assignment, even when the value is unchanged.
    /// </summary>
    public bool IsOverviewSelected
    {
        get => _isOverviewSelected;
        set { _isOverviewSelected = value; OnPropertyChanged(); }
    }

    public bool IsParticipantSectionSelected
    {
        get => _isParticipantSectionSelected;
        set { _isParticipantSectionSelected = value; OnPropertyChanged(); }
    }

    /// <summary>
    /// Replacing the collection notifies Pairs only.
    /// </summary>
    public RangeObservableCollection<ObservablePair> Pairs
    {
        get => _pairs;
        set
        {
            _pairs = value;
            OnPropertyChanged();
        }
    }

    /// <summary>
    /// Showing one row per ranked player.
    /// </summary>
    public bool IsIndividualWithExplicitParticipations { get; }

    /// <summary>
    /// Bindings that show rankings read this instead of choosing between Players and Pairs
    /// themselves.
    /// </summary>
    public IEnumerable<ObservablePair> RankingRows => IsIndividualWithExplicitParticipations ? Players : Pairs;

    /// <summary>
    /// Ranking numbers are recomputed from the given participations, and each number is given the
    /// first non-blank composite name found for it. Players whose number matches are renamed.
    /// </summary>
    public void UpdatePlayerNames(IEnumerable<ParticipationModel> participations)
    {
        // Does nothing for sections without per-player rows, or when participations is null.
        if (!IsIndividualWithExplicitParticipations || participations is null) { return; }

        List<ParticipationModel> currentParticipations = participations.Where(p => p.Moment == B3I_Moment.Current).ToList();
        IReadOnlyDictionary<string, int> rankingNumbers = PlayerNumberRules.AssignRankingNumbers(
            currentParticipations.Select(p => PlayerNumberRules.GetRankingIdentity(p.PlayerNumberId, p.CompositeName)));

        Dictionary<int, string> namesByNumber = [];
        foreach (ParticipationModel seat in currentParticipations.Where(s => !s.CompositeName.IsNullOrWhiteSpace()))
        {
            string? key = PlayerNumberRules.GetRankingIdentity(seat.PlayerNumberId, seat.CompositeName);
            if (key is not null)
            {
                int rankingNumber = rankingNumbers[key];
                // The first seat seen for a ranking number sets its name; later seats with other
                // spellings are ignored.
                if (!namesByNumber.ContainsKey(rankingNumber))
                {
                    namesByNumber[rankingNumber] = seat.CompositeName;
                }
            }
        }

        foreach (ObservablePair player in Players)
        {
            // Only players whose name actually changed receive a new ParticipantModel.
            if (namesByNumber.TryGetValue(player.PairNumber, out string? name) && name != player.Pairname)
            {
                player.UpdateParticipant(new ParticipantModel(Letter, player.PairNumber, B3I_ScoringSide.None) { Pairname = name });
            }
        }
    }

    /// <summary>
    /// Notifies only when the value changes.
    /// </summary>
    public int? Top { get => _top; set { if (value == _top) { return; } _top = value; OnPropertyChanged(nameof(Top)); } }

    public AsyncCommand ProcessResultsCommand { get; set; }
    /// <summary>
    /// Every board of the selected tables that is not awaiting a score is queued for storing under
    /// this section's source. The selection is cleared afterwards; exceptions are not caught here.
    /// </summary>
    private async Task ProcessResults()
    {
        await Notifier.Notify(string.Format(SafeResourceLoader.Instance.GetString("ServerContent_Text_Collecting"), Source), "", InfoLevel.None);
        // Lazy, so ProcessableBoards is evaluated when the store enumerates the items.
        IEnumerable<SaveBoardResultEventQueueItem> queueItems = ProcessableBoards.Select(br => new SaveBoardResultEventQueueItem(br.BoardResult, SessionGuid, -1, br.BoardResult.Source));
        await _storeBoardResultInDatabase.HandleBoardEventQueueItemsAsync(queueItems, Source);
        UnselectTables();
    }

    /// <summary>
    /// Needs at least one processable board among the selected tables and a store that currently
    /// accepts writes.
    /// </summary>
    private bool CanProcessResults() => ProcessableBoards.Any() && _storeBoardResultInDatabase.CanStoreToDatabase;
    private IEnumerable<ObservableBoardInRound> ProcessableBoards => SelectedTables.SelectMany(t => t.Boards.Where(board => !board.AwaitingScore));

    public AsyncCommand DeleteTablesCommand { get; set; }
    /// <summary>
    /// On a non-Ok result it only warns and keeps the selection. On success it raises
    /// TablesDeleted. Unlike the other table commands, it leaves the selection and pending
    /// confirmations untouched, and exceptions are logged, not rethrown.
    /// </summary>
    public async Task DeleteTablesAsync()
    {
        try
        {
            List<int> tableNumers = SelectedTables.Select(t => t.TableNumber).ToList();
            ResultCode resultCode = await _tableManager.DeleteTablesAsync(Letter, tableNumers);
            if (resultCode != ResultCode.Ok)
            {
                CompositeErrorLogger.Warn($"Delete of table(s) {string.Join(",", tableNumers)} failed with code {resultCode}.");
                return;
            }

            // Forces an asynchronous hop before TablesDeleted is raised.
            await Task.Delay(1);
            TablesDeleted?.Invoke(this, new TablesDeleteEventArgs(tableNumers));
        }
        catch (Exception ex)
        {
            CompositeErrorLogger.Error(ex);
        }
    }
    private bool CanDeleteTables() => SelectedTables.Any();

    public class TablesDeleteEventArgs(IEnumerable<int> deletedTableNumbers) : EventArgs
    {
        /// <summary>
        /// Copies the numbers into a new list, so later changes to the caller's sequence do not
        /// affect the arguments.
        /// </summary>
        public List<int> DeletedTableNumbers { get; set; } = new List<int>(deletedTableNumbers);
    }

    public AsyncCommand LogOffTablesCommand { get; set; }
    /// <summary>
    /// Only selected tables whose status is Ready are logged off. With none, it returns early, but
    /// the finally block still resets pending confirmations.
    /// </summary>
    public async Task LogOffTablesAsync()
    {
        try
        {
            List<int> tableNumers = SelectedTables.Where(t => t.Status == LEDStatus.Ready).Select(t => t.TableNumber).ToList();
            if (!tableNumers.Any()) { return; }

            ResultCode resultCode = await _tableManager.LogOffTablesAsync(Letter, tableNumers);
            if (resultCode != ResultCode.Ok)
            {
                CompositeErrorLogger.Warn($"Delete of table(s) {string.Join(",", tableNumers)} failed with code {resultCode}.");
                return;
            }

            // Local status is set to Off only after a successful call; on failure the selection is
            // kept.
            MarkAsLoggedOff(tableNumers);
            UnselectTables();
        }
        catch (Exception ex)
        {
            CompositeErrorLogger.Error(ex);
        }
        finally
        {
            CommandManager.ResetPendingConfirmations();
        }
    }

    /// <summary>
    /// Marks each table Off in the view without reloading. For the table-rounds, only the entry in
    /// round 1 is changed.
    /// </summary>
    private void MarkAsLoggedOff(List<int> tableNumers)
    {
        foreach (int tableNumber in tableNumers)
        {
            // FindRound writes a warning to both loggers when round 1 is missing; the table-round
            // update is then skipped.
            ObservableTableInRound? tableInRound = FindRound(1)?.FindTable(tableNumber);
            if (tableInRound is not null)
            {
                tableInRound.Status = LEDStatus.Off;
            }
            ObservableTable? table = FindTable(tableNumber);
            if (table is not null)
            {
                table.Status = LEDStatus.Off;
            }
        }
    }

    private bool CanLogOffTables() => SelectedTables.Any(t => t.Status == LEDStatus.Ready);

    public AsyncCommand ResetBridgematesCommand { get; set; }
    /// <summary>
    /// Same flow as LogOffTablesAsync, but for all selected tables regardless of status. A
    /// successful reset also marks them Off locally.
    /// </summary>
    public async Task ResetBridgematesAsync()
    {
        try
        {
            List<int> tableNumers = SelectedTables.Select(t => t.TableNumber).ToList();
            if (!tableNumers.Any()) { return; }

            ResultCode resultCode = await _tableManager.ResetBridgematesAsync(Letter, tableNumers);
            if (resultCode != ResultCode.Ok)
            {
                CompositeErrorLogger.Warn($"Delete of table(s) {string.Join(",", tableNumers)} failed with code {resultCode}.");
                return;
            }

            MarkAsLoggedOff(tableNumers);

            UnselectTables();
        }
        catch (Exception ex)
        {
            CompositeErrorLogger.Error(ex);
        }
        finally
        {
            CommandManager.ResetPendingConfirmations();
        }
    }

    private bool CanResetBridgemates() => SelectedTables.Any();

    public AsyncCommand ResetSettingsOnBridgematesCommand { get; set; }
    /// <summary>
    /// A non-Ok result is only logged. Because UnselectTables sits in finally, the selection is
    /// cleared on success, failure and exception alike.
    /// </summary>
    private async Task ResetSettingsOnBridgemates()
    {
        try
        {
            List<int> tableNumers = SelectedTables.Select(t => t.TableNumber).ToList();
            if (!tableNumers.Any()) { return; }

            ResultCode resultCode = await _tableManager.ResetSettingsOnBridgematesAsync(Letter, tableNumers);
            if (resultCode != ResultCode.Ok)
            {
                CompositeErrorLogger.Warn($"Delete of table(s) {string.Join(",", tableNumers)} failed with code {resultCode}.");
            }

            return;
        }
        catch (Exception ex)
        {
            CompositeErrorLogger.Error(ex);
        }
        finally
        {
            CommandManager.ResetPendingConfirmations();
            UnselectTables();
        }
    }

    private bool CanResetSettingsOnBridgemates() => SelectedTables.Any();

    public AsyncCommand CloseCurrentRoundCommand { get; set; }
    /// <summary>
    /// For the selected tables, every board in a round up to the current round that still awaits a
    /// score gets a not-played result, which is stored. Example: with current round 3, an unscored
    /// board 4 at table 5, round 2 is queued, but an unscored round 4 board is not.
    /// </summary>
    private async Task CloseCurrentRound()
    {
        try
        {
            // Read once so the board filter uses a single round number throughout.
            int currentRoundNumber = CurrentRoundNumber;
            List<ObservableBoardInRound> boardsToProcess = SelectedTables.SelectMany(table => table.Rounds.Where(tir => tir.RoundNumber <= currentRoundNumber).SelectMany(tir => tir.Boards).Where(board => board.AwaitingScore)).ToList();
            // Only the NorthSouth result of each created set is queued; Single throws unless
            // exactly one such result exists.
            List<BoardResultModel> resultsToProcess = boardsToProcess.Select(board => BoardResultModel.CreateNotPlayedResults(board.SectionLetters, board.TableNumber, board.RoundNumber, board.BoardNumber, board.PairNorthSouth, board.PairEastWest, Source).Single(br => br.ScoringSide == B3I_ScoringSide.NorthSouth)).ToList();
            List<SaveBoardResultEventQueueItem> queueItems = resultsToProcess.Select(result => new SaveBoardResultEventQueueItem(result, SessionGuid, -1, Source)).ToList();
            await _storeBoardResultInDatabase.HandleBoardEventQueueItemsAsync(queueItems, Source);
            return;
        }
        catch (Exception ex)
        {
            CompositeErrorLogger.Error(ex);
        }
        finally
        {
            CommandManager.ResetPendingConfirmations();
            // Closing boards can advance CurrentRoundNumber, so bindings are told to re-read it
            // even after an error.
            RaiseCurrentRoundChanged();
            UnselectTables();
        }
    }

    private bool CanCloseCurrentRound() => SelectedTables.Any();

    public AsyncCommand ResetProcessedBoardsCommand { get; set; }
    private async Task ResetProcessedBoardsAsync()
    {
        try
        {
            List<int> tableNumers = SelectedTables.Select(t => t.TableNumber).ToList();
            // Asks the store to reset the processed status for the selected tables. The selection
            // is cleared in finally whether or not the call succeeds.
            await _storeBoardResultInDatabase.ResetResultProcessedStatus(Letter, tableNumers, Source);
            return;
        }
        catch (Exception ex)
        {
            CompositeErrorLogger.Error(ex);
        }
        finally
        {
            CommandManager.ResetPendingConfirmations();
            UnselectTables();
        }
    }

    /// <summary>
    /// The only Can... predicate that checks a supports flag as well as the selection.
    /// </summary>
    public bool CanResetProcessedBoards() => SupportsResetOfProcessedBoards && SelectedTables.Any();

    /// <summary>
    /// Selects the given tables without clearing existing selections; unknown numbers are skipped.
    /// Change notifications are blocked while IsSelected is set by default, then restored to their
    /// previous value.
    /// </summary>
    public void SelectTables(IEnumerable<int> tableNumbers, bool disableChangeNotification = true)
    {
        foreach (int tableNumber in tableNumbers)
        {
            ObservableTable? table = Tables.FirstOrDefault(t => t.TableNumber == tableNumber);
            if (table is null) { continue; }
            bool saveResetValue = table.BlockChangeNotifications;
            table.BlockChangeNotifications = disableChangeNotification;
            table.IsSelected = true;
            table.BlockChangeNotifications = saveResetValue;
        }
    }

    /// <summary>
    /// Every property change re-evaluates all command predicates before the normal notification is
    /// raised.
    /// </summary>
    protected override void OnPropertyChanged([CallerMemberName] string? propertyName = null, bool skipHasChanges = false)
    {
        CommandManager.RaiseCanExecuteChanged();
        base.OnPropertyChanged(propertyName, skipHasChanges);
    }

    /// <summary>
    /// Round numbers come from grouping, so they are unique and SingleOrDefault returns at most
    /// one. A missing round is logged to both the debug and error loggers, and null is returned.
    /// </summary>
    public ObservableRound? FindRound(int roundNumber)
    {
        ObservableRound? round = Rounds.SingleOrDefault(round => round.RoundNumber == roundNumber);
        if (round is null)
        {
            string description = $"No round {roundNumber} in section '{Letter}' present.";
            DebugLogger.Warn(description);
            ErrorLogger.Warn(description);
        }

        return round;
    }

    /// <summary>
    /// A missing table is logged through CompositeErrorLogger, and null is returned.
    /// </summary>
    public ObservableTable? FindTable(int tableNumber)
    {
        ObservableTable? table = Tables.SingleOrDefault(table => table.TableNumber == tableNumber);
        if (table is null)
        {
            string description = $"No table {tableNumber} in section '{Letter}' present.";
            CompositeErrorLogger.Warn(description);
        }

        return table;
    }

    /// <summary>
    /// Re-evaluated on every use, so it always reflects the current IsSelected flags.
    /// </summary>
    private IEnumerable<ObservableTable> SelectedTables => Tables.Where(t => t.IsSelected);

    private void UnselectTables()
    {
        // The snapshot fixes which tables to clear before any deselection runs.
        foreach (ObservableTable table in SelectedTables.ToList())
        {
            table.IsSelected = false;
        }
    }
}
