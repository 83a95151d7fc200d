/*
 * Wraps a ParticipantModel as a bindable ranking row. It exposes the pair's identity and player
 * names, a starting table and direction taken from the round-1 movement, and rank and score state
 * that raises change notifications. Rank data arrives through SetRank or through the explicit
 * IRankable<int> members, which forward to the same notifying properties. UpdateMatchScore writes
 * per-board scores into the shared Rounds objects, found by round id and then board id.
 * OpponentRounds builds PairRoundResults views over those rounds, using the optional side-by-round
 * map to pick the side the pair sat on.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using BM3Infrastructure.Enums;

using BellaLin.Bridge.Net5.Interfaces;
using BellaLin.Bridgemate3.Infrastructure.EnumDescriptors;
using BellaLin.Bridgemate3.Infrastructure.Helpers;
using BellaLin.Bridgemate3.Infrastructure.Models;
using BellaLin.Bridgemate3.Infrastructure.ScoreCalculation;
using BellaLin.Framework.Net5.Extensions;
using BellaLin.Framework.Ranking;
using BellaLin.Framework.WinUI.Helpers;
using BellaLin.Framework.WinUI.Viewmodels;

namespace BellaLin.BCS.UI.Viewmodels;

public class ObservablePair : NotifyingObject, IRankable<int>
{
    /// <summary>
    /// Replaced by UpdateParticipant. It is never null, because the constructor throws on null and
    /// UpdateParticipant ignores null.
    /// </summary>
    private ParticipantModel _pair;
    public string ContestantKind { get; set; } = SafeResourceLoader.Instance.GetString("Rankings_Label_Pairs");

    private bool   hasSharedRank;
    private int    rank;
    private int    numberOfBoards;
    private MatchScoreLight matchScore;
    private string          _customSort = "";
    private ScoringTypes    scoringType;
    private readonly string _identifier = "";
    /// <summary>
    /// Optional. Rounds missing from it, or all rounds when it is null, let PairRoundResults
    /// compare the table's north-south pair number with this pair's number.
    /// </summary>
    private readonly IReadOnlyDictionary<int, B3I_ScoringSide> _sideByRound;
    /// <summary>
    /// Cache filled on the first read of StartingDirection. Nothing resets it, including
    /// UpdateParticipant.
    /// </summary>
    private B3I_ScoringSide? _startingDirection;
    private bool _showExpanded;
    /// <summary>
    /// A null movements argument becomes an empty list, and the movements are copied into a new
    /// list. The rounds reference is kept as given, so scores written by UpdateMatchScore land in
    /// the same table objects the caller holds.
    /// </summary>
    public ObservablePair(ParticipantModel pair, IEnumerable<MovementModel> movements, List<ObservableTableInRound> rounds, IReadOnlyDictionary<int, B3I_ScoringSide> sideByRound = null )
    {
        movements ??= new List<MovementModel>();
        _pair = pair ?? throw new ArgumentNullException(nameof(pair));
        Movements = new List<MovementModel>(movements);
        // Goes through the notifying setter, which raises a notification only when the model's
        // rank differs from the initial 0.
        Rank = pair.Rank;
        HasSharedRank = pair.HasSharedRank;
        Rounds = rounds;
        _sideByRound = sideByRound;
    }

    public string SectionLetters => _pair.SectionLetterId;

    public int PairNumber => _pair.ParticipantNumber;

    public string PairNumberDisplay => PlayerNumberRules.DisplayRankingNumber(PairNumber);

    public B3I_ScoringSide PairDirection => _pair.ScoringSide;

    public string NorthOrEastPlayer => _pair.NorthOrEastPlayer?.CompositeName() ?? string.Empty;

    public string SouthOrWestPlayer => _pair.SouthOrWestPlayer?.CompositeName() ?? string.Empty;

    public int StartingTable
    {
        get
        {
            // SingleOrDefault throws if more than one movement has RoundId 1. No round-1 movement
            // gives table 0.
            var firstRound = Movements.SingleOrDefault(m => m.RoundId == 1);
            return firstRound == null ? 0 : firstRound.TableNumberId;
        }
    }

    public B3I_ScoringSide StartingDirection
    {
        get
        {
            if (_startingDirection == null)
            {
                _startingDirection = DetermineStartingDirection();
            }
            return _startingDirection.Value;
        }
    }

    /// <summary>
    /// A pair without a fixed direction is matched against the round-1 movement's pair numbers. For
    /// example, pair 7 in a movement with PairNorthSouth 3 and PairEastWest 7 gives EastWest. A
    /// fixed-direction pair returns its ScoringSide. A missing movement, or a pair found on neither
    /// side, yields the enum's 0 value.
    /// </summary>
    private B3I_ScoringSide DetermineStartingDirection()
    {
        var firstRound = Movements.SingleOrDefault(m => m.RoundId == 1);
        if (firstRound == null)
        {
            return 0;
        }
        if (!_pair.HasFixedDirection)
        {
            return firstRound.PairNorthSouth == PairNumber
                ? B3I_ScoringSide.NorthSouth
                : firstRound.PairEastWest == PairNumber
                    ? B3I_ScoringSide.EastWest
                    : 0;
        }
        return _pair.ScoringSide;
    }

    public string StartingDirectionDescription => CompactBcsScoringsideDescriptor.Instance.GetDescription(StartingDirection);

    public int Rank
    {
        get => rank;
        protected set
        {
            if (value == rank)
            {
                return;
            }

            rank = value;
            OnPropertyChanged(nameof(Rank));
        }
    }

    public int PairNumberSortOrder => _pair.NumberSortOrder;

    public bool HasSharedRank
    {
        get => hasSharedRank;
        protected set
        {
            if (value == hasSharedRank)
            {
                return;
            }

            hasSharedRank = value;
            OnPropertyChanged(nameof(HasSharedRank));
        }
    }

    public int NumberOfBoards
    {
        get => numberOfBoards;
        protected set
        {
            if (value == numberOfBoards)
            {
                return;
            }

            numberOfBoards = value;
            OnPropertyChanged(nameof(NumberOfBoards));
        }
    }

    /// <summary>
    /// For BridgeScoringMp the incoming value is divided by 100 before it is stored, so 5250
    /// becomes 52.5. Other scoring types are stored unchanged. NumberOfDecimals is copied, and
    /// MatchScoreDescription is notified as well because its text comes from the stored value.
    /// </summary>
    public MatchScoreLight MatchScore
    {
        get => matchScore;
        set
        {
            var diviser = value.ScoringType == ScoringTypes.BridgeScoringMp ? 100 : 1;
            if (value.MatchScore == matchScore.MatchScore / diviser)
            {
                return;
            }

            matchScore = new()
            {
                MatchScore = value.MatchScore / diviser,
                ScoringType = value.ScoringType,
                NumberOfDecimals = value.NumberOfDecimals
            };
            OnPropertyChanged(nameof(MatchScore));
            OnPropertyChanged(nameof(MatchScoreDescription));
        }
    }

    public string MatchScoreDescription
    {
        get => MatchScore.ToString();
        set
        {
        }
    }

    public ScoringTypes ScoringType
    {
        get => scoringType;

        set
        {
            if (value == scoringType)
            {
                return;
            }

            scoringType = value;
            OnPropertyChanged(nameof(ScoringType));
            OnPropertyChanged(nameof(MatchScoreDescription));
        }
    }

    /// <summary>
    /// A null participant is ignored. Only the name-related properties and Self are re-notified,
    /// and the cached starting direction stays as it was.
    /// </summary>
    public void UpdateParticipant(ParticipantModel participant)
    {
        if (participant == null)
        {
            return;
        }
        _pair = participant;
        OnPropertyChanged(nameof(Pairname));
        OnPropertyChanged(nameof(NorthOrEastPlayer));
        OnPropertyChanged(nameof(SouthOrWestPlayer));
        OnPropertyChanged(nameof(Self));
    }

    public List<MovementModel> Movements { get; }
    public List<ObservableTableInRound> Rounds { get; }

    /// <summary>
    /// Builds a new list on every read, and a null Rounds gives an empty list. When the map has an
    /// entry for a round, that entry decides the side (NorthSouth means true). Otherwise the
    /// two-argument PairRoundResults constructor decides.
    /// </summary>
    public List<PairRoundResults> OpponentRounds => (Rounds ?? new List<ObservableTableInRound>())
        .Select(round =>
            _sideByRound != null && _sideByRound.TryGetValue(round.RoundNumber, out var side)
                ? new PairRoundResults(PairNumber, round, side == B3I_ScoringSide.NorthSouth)
                : new PairRoundResults(PairNumber, round))
        .ToList();

    public bool ShowExpanded
    {
        get => _showExpanded;
        set
        {
            if (value == _showExpanded)
            {
                return;
            }

            _showExpanded = value;
            OnPropertyChanged(nameof(ShowExpanded));
        }
    }

    /// <summary>
    /// The raw score passes through the MatchScore setter, so MP scores are divided by 100 there.
    /// NumberOfDecimals is left at its default here.
    /// </summary>
    public void SetRank(int rank, bool hasSharedRank, int numberOfBoards, decimal matchScore, ScoringTypes scoringType)
    {
        Rank = rank;
        HasSharedRank = hasSharedRank;
        NumberOfBoards = numberOfBoards;
        MatchScore = new()
        {
            MatchScore = matchScore,
            ScoringType = scoringType
        };
        ScoringType = scoringType;
    }

    /// <summary>
    /// Returns silently when the board is not found in Rounds. With a top, the total match score is
    /// divided by it, so a total of 18 with top 24 gives 0.75. Without a top, the calculated
    /// MatchScore is used. The score goes into the north-south or east-west slot of the board, and
    /// any other direction throws.
    /// </summary>
    public void UpdateMatchScore(DomainCalculatableBoardResult calculatedResult, int? top)
    {
        var result = FindResult(calculatedResult.BoardResultModel);
        if (result == null)
        {
            return;
        }
        var direction = calculatedResult.Direction;
        var pairMatchScore = top == null ? calculatedResult.MatchScore : calculatedResult.TotalMatchScore.SafeDivideBy(top.Value);
        if (direction == BellaLin.Bridge.Net5.Interfaces.PairDirection.NorthSouth)
        {
            result.NorthSouthMatchScore = new()
            {
                MatchScore = pairMatchScore, ScoringType = calculatedResult.ScoringType
            };
            return;
        }
        if (direction == BellaLin.Bridge.Net5.Interfaces.PairDirection.EastWest)
        {
            result.EastWestMatchScore = new()
            {
                MatchScore = pairMatchScore, ScoringType = calculatedResult.ScoringType
            };
            return;
        }
        throw new InvalidOperationException($"Invalid scoringside for board {calculatedResult.BoardKey}: {direction}");
    }

    private ObservableBoardInRound FindResult(BoardResultModel result)
    {
        var round = FindRound(result.RoundId);
        return round?.FindBoard(result.BoardId);
    }

    /// <summary>
    /// SingleOrDefault throws if two rounds share a number.
    /// </summary>
    private ObservableTableInRound FindRound(int roundNumber)
    {
        return Rounds.SingleOrDefault(rnd => rnd.RoundNumber == roundNumber);
    }

    public override string ToString() => PairLabel;

    /// <summary>
    /// Built from the section letters and the display number, then "-NS" or "-EW". Any other side
    /// adds no suffix.
    /// </summary>
    public string PairLabel => SectionLetters + PlayerNumberRules.DisplayRankingNumber(PairNumber) +
                               (PairDirection == B3I_ScoringSide.NorthSouth
                                   ? "-NS"
                                   : PairDirection == B3I_ScoringSide.EastWest
                                       ? "-EW"
                                       : "");

    public string Pairname => _pair.Pairname;
    /// <summary>
    /// Lets a binding take the whole object, so raising Self in UpdateParticipant refreshes it.
    /// </summary>
    public ObservablePair Self => this;

    // ---------------------------------------------------------------------------
    // IRankable<int>
    // ---------------------------------------------------------------------------
    bool IRankable<int>.HasSharedRank
    {
        // Explicit interface writes go through the protected setters, so a ranking pass still
        // raises change notifications.
        get => HasSharedRank;
        set => HasSharedRank = value;
    }

    /// <summary>
    /// The subgroup members and RankableProperty are plain stored values with no notification.
    /// </summary>
    bool IRankable<int>.HasSharedRankInSubGroup { get; set; }

    int IRankable<int>.Rank
    {
        get => Rank;
        set => Rank = value;
    }

    int IRankable<int>.SubGroupNumber { get; set; }

    int IRankable<int>.RankInSubGroup { get; set; }

    string IRankable<int>.CustomSort
    {
        get => _customSort;
        set => _customSort = value;
    }

    /// <summary>
    /// _identifier is initialised to an empty string and never assigned, so this is always empty.
    /// </summary>
    string IRankable<int>.Identifier => _identifier;

    int IRankable<int>.RankableProperty { get; set; }
}
