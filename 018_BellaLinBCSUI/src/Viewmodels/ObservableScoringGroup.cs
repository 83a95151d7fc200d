/*
 * Groups one or more sections into a single view model that exposes their pairs, boards and hand
 * records and applies live updates to them. The constructor merges the sections' ranking rows into
 * one sortable pair collection and regroups the sections' boards by board number. Pairs re-sort
 * the collection when their watched property changes, and the watched property and sort key are
 * switched together by the SetOrderPairsBy methods. UpdateBoardResult routes an incoming result
 * through section, board and result lookup, while UpdateRankings pushes ranks and match scores
 * onto matching pairs. Hand records are kept as a raw list plus a lazily built observable list
 * whose reveal state survives replacement.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BM3Infrastructure.Enums;
using BellaLin.Bridge.Net5.Domain;
using BellaLin.Bridgemate3.Infrastructure.Helpers;
using BellaLin.Bridgemate3.Infrastructure.Models;
using BellaLin.Framework.Net5.Interfaces;
using BellaLin.Framework.Net5.Services;
using BellaLin.Framework.WinUI.Commands;
using BellaLin.Framework.WinUI.Viewmodels;

namespace BellaLin.BCS.UI.Viewmodels;

public class ObservableScoringGroup : NotifyingObjectWithLogging
{
  private readonly Func<Task> _refreshAction;
  private readonly SortableObservableCollection<ObservablePair> _pairs;
  private List<BridgeHandrecord> _handrecords;
  private List<ObservableHandrecord> _observableHandrecords;
  private bool _showSections;
  private bool _isSelectedGroup;
  private bool _isRankingVisible;
  private bool _isVisibleInFilter = true;

  public ObservableScoringGroup(
    int id,
    ScoringTypes scoringType,
    IEnumerable<ObservableSection> sections,
    IEnumerable<BridgeHandrecord> handrecords,
    bool supportsPairNames,
    Func<Task> refreshAction,
    ILoggingService debugLogger,
    ILoggingService errorLogger,
    ILoggingService performanceLogger)
    : base(debugLogger, errorLogger, performanceLogger)
  {
    try
    {
      Id = id;
      ScoringType = scoringType;
      Sections = new RangeObservableCollection<ObservableSection>(sections);
      // Name is the range string of all section letters and is passed to every board below, so it
      // must be set before Boards is built.
      Name = SectionLettersRangeConverter.ToRangeString(Sections.Select(s => s.Letter));
      _handrecords = handrecords.ToList();
      // Pairs start sorted by PairNumberSortOrder, the same key SetOrderPairsByNumber uses.
      _pairs = new SortableObservableCollection<ObservablePair>(
        Sections.SelectMany(s => s.RankingRows),
        pair => pair.PairNumberSortOrder);

      foreach (var pair in _pairs)
      {
        // Any watched-property change on one pair re-sorts the whole collection; only pairs
        // present at construction are subscribed.
        pair.NotifyWatchedPropertyChanged += (s, e) =>
        {
          OrderPairs();
        };
      }

      foreach (var section in Sections)
      {
        // Lets one section's expansion collapse the others through Section_HasExpanded.
        section.HasExpanded += Section_HasExpanded;
      }

      var boards = new List<ObservableBoardInRound>(Sections.SelectMany(s => s.Boards));

      // Board rows from every section sharing a number become one entry, ordered by board number,
      // with rows inside ordered by round; e.g. board 3 rows from rounds 2 and 1 become one entry
      // holding the round-1 row first.
      var boardsPerBoardNumber = boards.GroupBy(p => p.BoardNumber)
        .OrderBy(g => g.Key);
      Boards = new List<ObservableBoardInScoringGroup>(
        boardsPerBoardNumber.Select(
          g => ObservableBoardInScoringGroup.Create(
            Name,
            g.Key,
            g.OrderBy(e => e.RoundNumber),
            supportsPairNames)));
      _refreshAction = refreshAction;
      RefreshCommand = CommandManager.CreateAsyncCommand(_refreshAction, () => true, new ErrorLogger(ErrorLogger));
    }
    catch (Exception ex)
    {
      // Logs and rethrows, so a failed construction still reaches the caller.
      CompositeErrorLogger.Error(ex);
      throw;
    }
  }

  /// <summary>
  /// Collapses every section whose letter differs from the sender's, so at most the sender stays
  /// expanded.
  /// </summary>
  private void Section_HasExpanded(object sender, string letter)
  {
    foreach (var otherSection in Sections.Where(s => s.Letter != letter))
    {
      otherSection.ShowExpanded = false;
    }
  }

  public int Id { get; }
  public string Name { get; }
  public ScoringTypes ScoringType { get; }
  public RangeObservableCollection<ObservableSection> Sections { get; }
  public SortableObservableCollection<ObservablePair> Pairs => _pairs;
  public bool HasIndividualSections => Sections.Any(s => (s.IsIndividualWithExplicitParticipations));
  public bool HasPairSections => Sections.Any(s => (!s.IsIndividualWithExplicitParticipations));
  public bool IsMixed => HasIndividualSections && HasPairSections;
  public List<ObservableBoardInScoringGroup> Boards { get; }

  public bool HasHandrecords => Handrecords.Any();

  public List<BridgeHandrecord> Handrecords => _handrecords;

  public List<ObservableHandrecord> ObservableHandrecords
  {
    get
    {
      // Built once on first read from the current list; UpdateHandrecords replaces it rather than
      // clearing it.
      return _observableHandrecords ??=
        Handrecords.Select(h => new ObservableHandrecord(h)).ToList();
    }
  }

  /// <summary>
  /// Null input counts as an empty list. Identical content returns early, keeping the existing
  /// observable objects and their reveal state. Otherwise the board numbers of revealed records are
  /// collected first and reapplied to the new records; e.g. if board 5 was revealed and the new
  /// list has board 5, the new record starts revealed. Records without a board number always start
  /// hidden.
  /// </summary>
  public void UpdateHandrecords(IEnumerable<BridgeHandrecord> handrecords)
  {
    var incoming = handrecords?.ToList() ?? new List<BridgeHandrecord>();
    if (HandrecordsMatch(_handrecords, incoming))
    {
      return;
    }

    // If the observable list was never built, no reveal state carries over.
    var revealedByBoard = (_observableHandrecords ?? new List<ObservableHandrecord>())
      .Where(oh => oh.IsRevealed && oh.Handrecord?.BoardNumber != null)
      .Select(oh => oh.Handrecord.BoardNumber.Value)
      .ToHashSet();

    _handrecords = incoming;
    _observableHandrecords = incoming
      .Select(h => new ObservableHandrecord(h)
        {
          IsRevealed = h.BoardNumber.HasValue && revealedByBoard.Contains(h.BoardNumber.Value),
        })
      .ToList();

    OnPropertyChanged(nameof(HasHandrecords), false);
    OnPropertyChanged(nameof(ObservableHandrecords), false);
  }

  /// <summary>
  /// Matches only when current is non-null, counts are equal, and each incoming record has a board
  /// number found in current with an equal content signature. Current records without a board
  /// number are left out of the lookup, and two current records sharing a board number make
  /// ToDictionary throw.
  /// </summary>
  private static bool HandrecordsMatch(
    List<BridgeHandrecord> current,
    List<BridgeHandrecord> incoming)
  {
    if (current == null || current.Count != incoming.Count)
    {
      return false;
    }

    var byBoard = current
      .Where(hr => hr.BoardNumber.HasValue)
      .ToDictionary(hr => hr.BoardNumber.Value);
    foreach (var hr in incoming)
    {
      if (!hr.BoardNumber.HasValue
        || !byBoard.TryGetValue(hr.BoardNumber.Value, out var existing)
        || !ContentSignature(existing).SequenceEqual(ContentSignature(hr)))
      {
        return false;
      }
    }

    return true;
  }

  /// <summary>
  /// Sixteen suit holdings (four seats by four suits) followed by twenty optimal-trick values (four
  /// seats by five strains), in fixed order; SequenceEqual compares them pairwise with Equals.
  /// </summary>
  private static IEnumerable<object> ContentSignature(BridgeHandrecord hr) => new object[]
  {
    hr.NorthSpades, hr.NorthHearts, hr.NorthDiamonds, hr.NorthClubs,
    hr.EastSpades, hr.EastHearts, hr.EastDiamonds, hr.EastClubs,
    hr.SouthSpades, hr.SouthHearts, hr.SouthDiamonds, hr.SouthClubs,
    hr.WestSpades, hr.WestHearts, hr.WestDiamonds, hr.WestClubs,
    hr.OptimalTricksNorthNoTrump, hr.OptimalTricksNorthSpades, hr.OptimalTricksNorthHearts,
    hr.OptimalTricksNorthDiamonds, hr.OptimalTricksNorthClubs,
    hr.OptimalTricksEastNoTrump, hr.OptimalTricksEastSpades, hr.OptimalTricksEastHearts,
    hr.OptimalTricksEastDiamonds, hr.OptimalTricksEastClubs,
    hr.OptimalTricksSouthNoTrump, hr.OptimalTricksSouthSpades, hr.OptimalTricksSouthHearts,
    hr.OptimalTricksSouthDiamonds, hr.OptimalTricksSouthClubs,
    hr.OptimalTricksWestNoTrump, hr.OptimalTricksWestSpades, hr.OptimalTricksWestHearts,
    hr.OptimalTricksWestDiamonds, hr.OptimalTricksWestClubs,
  };

  public bool ShowSections
  {
    get => _showSections;
    set
    {
      if (_showSections == value)
      {
        return;
      }

      _showSections = value;
      OnPropertyChanged(nameof(ShowSections), false);
    }
  }

  public bool IsFinished => Sections.All(section => section.IsFinished);

  public bool IsVisibleInFilter
  {
    get => _isVisibleInFilter;
    set
    {
      if (_isVisibleInFilter == value)
      {
        return;
      }

      _isVisibleInFilter = value;
      OnPropertyChanged(nameof(IsVisibleInFilter), false);
    }
  }

  public bool IsSelectedGroup
  {
    get => _isSelectedGroup;
    set
    {
      _isSelectedGroup = value;
      OnPropertyChanged(nameof(IsSelectedGroup), false);
    }
  }

  public bool IsRankingVisible
  {
    get => _isRankingVisible;
    set
    {
      if (_isRankingVisible == value)
      {
        return;
      }

      _isRankingVisible = value;
      OnPropertyChanged(nameof(IsRankingVisible), false);
    }
  }

  public AsyncCommand RefreshCommand { get; set; }

  /// <summary>
  /// Uses whichever selector and direction were last set.
  /// </summary>
  public void OrderPairs()
  {
    _pairs.Sort();
  }

  /// <summary>
  /// Watching Rank means any later rank change on a pair re-sorts the list under this key.
  /// </summary>
  public void SetOrderPairsByRank(bool descending)
  {
    _pairs.SortingSelector = (pair) => pair.Rank;
    SetWatchPropertyOnPairs(nameof(ObservablePair.Rank));
    _pairs.Descending = descending;
    _pairs.Sort();
  }

  /// <summary>
  /// Sorts by PairNumberSortOrder while watching PairNumber.
  /// </summary>
  public void SetOrderPairsByNumber(bool descending)
  {
    _pairs.SortingSelector = pair => pair.PairNumberSortOrder;
    SetWatchPropertyOnPairs(nameof(ObservablePair.PairNumber));
    _pairs.Descending = descending;
    _pairs.Sort();
  }

  private void SetWatchPropertyOnPairs(string propertyName)
  {
    foreach (var pair in _pairs)
    {
      pair.WatchedPropertyName = propertyName;
    }
  }

  public void OrderPairsByNumber()
  {
  }

  public void OrderPairsByRankDescending()
  {

  }

  public void OrderPairsByNumberDescending()
  {

  }

  /// <summary>
  /// Looks up the section by its letters, the board by number and the result by section, table and
  /// round; any failed lookup logs a warning and returns without changing anything. SingleOrDefault
  /// throws if more than one item matches. On success the result takes the north-south score and
  /// the section is told its current round changed.
  /// </summary>
  public void UpdateBoardResult(TwinnedBoardResult boardResult)
  {
    DebugLogger.Debug($"{nameof(ObservableScoringGroup)}.{nameof(UpdateBoardResult)}");
    if (boardResult is null)
    {
      CompositeErrorLogger.Warn("Boardresult was null. Aborting.");
      return;
    }

    var section = Sections.SingleOrDefault(s => s.Letter == boardResult.SectionLetters);
    if (section is null)
    {
      CompositeErrorLogger.Warn(
        $"Boardresult '{boardResult.SectionLetters}{boardResult.BoardNumber}' " +
        $"on table {boardResult.TableNumber} in round {boardResult.RoundNumber} has an invalid section for scoringgroup '{Name}'.'");
      return;
    }

    var board = Boards.SingleOrDefault(brd => brd.BoardNumber == boardResult.BoardNumber);
    if (board is null)
    {
      CompositeErrorLogger.Warn(
        $"No boardnumber {boardResult.BoardNumber} is known in scoringgroup '{Name}'");
      return;
    }

    var result = board.Results.SingleOrDefault(r =>
      r.SectionLetters == boardResult.SectionLetters &&
      r.TableNumber == boardResult.TableNumber &&
      r.RoundNumber == boardResult.RoundNumber);
    if (result is null)
    {
      CompositeErrorLogger.Warn(
        $"No result found for table {boardResult.SectionLetters}{boardResult.TableNumber} " +
        $"for board {boardResult.BoardNumber} in round {boardResult.RoundNumber}");
      return;
    }

    result.Update(new BellaLin.BCS.Net.Application.Common.TableDomainData.BoardResultOnTableInRound(boardResult.NorthSouthResult));
    section.RaiseCurrentRoundChanged();
  }

  public void UpdateRankings(ParticipantListModel rankings, int? top)
  {
    DebugLogger.Debug($"{nameof(UpdateRankings)}(rankings: {rankings.Count}, {nameof(top)}: {top})");
    foreach (var section in Sections)
    {
      // Top is applied to sections only for MATCH_POINT_POOLS scoring and only when a value is
      // given.
      if (top.HasValue && ScoringType == ScoringTypes.MATCH_POINT_POOLS)
      {
        section.Top = top;
      }
    }

    var sectionLetters = Sections.Select(s => s.Letter).ToList();

    // Participants from sections outside this group are skipped, as are those with no matching
    // pair.
    foreach (var participant in rankings.Where(r => sectionLetters.Contains(r.SectionLetterId)))
    {
      var pair = FindPair(participant);
      if (pair is null)
      {
        continue;
      }

      pair.SetRank(
        participant.Rank,
        participant.HasSharedRank,
        participant.CalculatedResults.Count,
        participant.MatchScore,
        participant.ScoringType);

      foreach (var calculatedResult in participant.CalculatedResults)
      {
        // Top is passed only for MATCH_POINT_POOLS scoring, otherwise null.
        pair.UpdateMatchScore(calculatedResult, ScoringType == ScoringTypes.MATCH_POINT_POOLS ? top : null);
      }
    }
  }

  /// <summary>
  /// Matches on section letters, participant number and scoring side; null input yields null, and
  /// more than one match throws from SingleOrDefault.
  /// </summary>
  private ObservablePair FindPair(ParticipantModel participant)
  {
    if (participant is null)
    {
      return null;
    }

    var pairWithSamePairNumber = _pairs
      .Where(p =>
        p.SectionLetters == participant.SectionLetterId &&
        p.PairNumber == participant.ParticipantNumber &&
        p.PairDirection == participant.ScoringSide);

    var pair = pairWithSamePairNumber.SingleOrDefault();
    return pair;
  }
}
