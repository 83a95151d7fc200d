/*
 * Turns the info tab's observable sessions, scoring groups, pairs and hand records into immutable
 * snapshot records. There are three entry points. BuildRankings walks sessions, then scoring
 * groups, then sorted ranking rows. BuildPairResults captures one pair's rounds and boards.
 * BuildHandrecordGroup captures a group's deals with hands, high-card points and double-dummy
 * tricks. All derived text comes from the static converter and descriptor instances and from
 * localized strings, and these are the only state the methods share.
 */
using BM3Infrastructure.Enums;
using BellaLin.BCS.UI.Converters;
using BellaLin.BCS.UI.Viewmodels;
using BellaLin.Bridge.Net5.Domain;
using BellaLin.Bridge.Net5.EnumDescriptions;
using BellaLin.Bridge.Net5.Extensions;
using BellaLin.Bridge.Net5.Interfaces;
using BellaLin.Framework.Net5.Extensions;
using BellaLin.Framework.WinUI.Helpers;

namespace BellaLin.BCS.UI.Reporting;

/// <summary>
/// Captures the info tab's state (current rankings and pair sheets) as plain immutable data a
/// renderer can turn into printed, exported or web-served HTML.
///
/// Rows are captured already sorted, with Rank 0 for unranked results (sorted last); a shared rank
/// is carried as the flag, not baked into the number, so each output picks its own bracket style.
/// </summary>
public static class SnapshotBuilder
{
    // Reused for all derived text.
    private static readonly ContractDescriptionConverter ContractConverter = new();
    private static readonly DeclarerConverter DeclarerConverter = new();
    private static readonly SuitDescriptor SuitSymbolDescriptor = SuitDescriptor.Instance;
    private static readonly CompactPlayerDirectionDescriptor SeatDescriptor = CompactPlayerDirectionDescriptor.Instance;
    private static readonly CompactVulnerabilityDescriptor VulnerabilityTextDescriptor = CompactVulnerabilityDescriptor.Instance;

    /// <summary>
    /// A null session list gives an empty session list, and a null event name gives an empty name.
    /// The timestamp is taken in UTC when the snapshot is built, not when any session was played.
    /// </summary>
    public static RankingsSnapshot BuildRankings(string eventName, IEnumerable<ObservableSession> sessions)
    {
        List<RankingsSessionSnapshot> sessionSnapshots = (sessions ?? Enumerable.Empty<ObservableSession>())
            .Select(BuildSession)
            .ToList();

        return new RankingsSnapshot(eventName ?? string.Empty, DateTime.UtcNow, sessionSnapshots);
    }

    private static RankingsSessionSnapshot BuildSession(ObservableSession session)
    {
        // SelectMany flattens the groups because BuildGroup can yield two tables for one mixed
        // group, so a session's table list can be longer than its ScoringGroups.
        List<RankingsGroupSnapshot> groupSnapshots = session.ScoringGroups.SelectMany(BuildGroup).ToList();

        return new RankingsSessionSnapshot(session.Guid, session.Name, session.FormattedDate, groupSnapshots);
    }

    /// <summary>
    /// A mixed group yields separate Players and Pairs tables (a pair is a player row there when its
    /// sections have explicit individual participations); every other group yields one table.
    /// The Players table keeps group.Id, the Pairs table uses -group.Id.
    /// </summary>
    private static IEnumerable<RankingsGroupSnapshot> BuildGroup(ObservableScoringGroup group)
    {
        if (group.IsMixed)
        {
            // Pairs are split by exact match of their SectionLetters against the letters of
            // sections flagged individual with explicit participations. The two Where filters
            // below are complements, so each pair lands in exactly one of the two tables.
            HashSet<string> playerSections = group.Sections
                .Where(s => s.IsIndividualWithExplicitParticipations)
                .Select(s => s.Letter)
                .ToHashSet();

            yield return BuildGroupSnapshot(group, group.Id, group.Name + " — " + SafeResourceLoader.Instance.GetString("EventTabs_Tab_Players"), SafeResourceLoader.Instance.GetString("Report_Column_Player"), group.Pairs.Where(p => playerSections.Contains(p.SectionLetters)));
            yield return BuildGroupSnapshot(group, -group.Id, group.Name + " — " + SafeResourceLoader.Instance.GetString("Rankings_Label_Pairs"), SafeResourceLoader.Instance.GetString("Report_Column_Pair"), group.Pairs.Where(p => !playerSections.Contains(p.SectionLetters)));
            // This ends the iterator here so the single-table path below is not also yielded for a
            // mixed group.
            yield break;
        }

        // For a group that is not mixed, HasIndividualSections alone decides whether the
        // contestant column reads as player or pair.
        yield return BuildGroupSnapshot(group, group.Id, group.Name, group.HasIndividualSections ? SafeResourceLoader.Instance.GetString("Report_Column_Player") : SafeResourceLoader.Instance.GetString("Report_Column_Pair"), group.Pairs);
    }

    private static RankingsGroupSnapshot BuildGroupSnapshot(ObservableScoringGroup group, int id, string name, string contestantLabel, IEnumerable<ObservablePair> pairs)
    {
        // Rank 0 is mapped to int.MaxValue so unranked pairs sort after every ranked one. Ties,
        // including shared ranks, fall back to PairNumberSortOrder. For example, ranks 2, 0, 1
        // come out as 1, 2, 0. The lazy pair filter from BuildGroup is enumerated only here.
        List<RankingRow> pairRows = pairs
            .OrderBy(p => p.Rank == 0 ? int.MaxValue : p.Rank)
            .ThenBy(p => p.PairNumberSortOrder)
            .Select(BuildRankingRow)
            .ToList();

        return new RankingsGroupSnapshot(id, name, ScoringTypeText(group.ScoringType), contestantLabel, pairRows);
    }

    private static RankingRow BuildRankingRow(ObservablePair pair) => new(pair.Rank, pair.HasSharedRank, pair.PairLabel, PairNames(pair), pair.MatchScoreDescription, pair.NumberOfBoards);

    /// <summary>
    /// Null session or group names become empty strings, but a null pair throws. Rounds keep the
    /// order of OpponentRounds, and boards keep their order within each round.
    /// </summary>
    public static PairResultsSnapshot BuildPairResults(ObservablePair pair, string sessionName, string groupName)
    {
        if (pair is null)
        {
            throw new ArgumentNullException(nameof(pair));
        }

        List<PairRoundSnapshot> rounds = pair.OpponentRounds.Select(round => new PairRoundSnapshot(
            round.RoundNumber,
            round.TableNumber,
            round.Header,
            round.TotalMatchScore,
            round.Boards.Select(BuildBoardRow).ToList())).ToList();

        return new PairResultsSnapshot(
            pair.PairLabel,
            PairNames(pair),
            pair.Rank,
            pair.HasSharedRank,
            pair.MatchScoreDescription,
            MatchScoreHeader(pair.ScoringType),
            sessionName ?? string.Empty,
            groupName ?? string.Empty,
            rounds);
    }

    /// <summary>
    /// The board label and point score are trimmed. A board with no contract gives an empty lead
    /// text, and the contract and declarer converters are then handed null.
    /// </summary>
    private static PairBoardRow BuildBoardRow(PairBoardResult board) => new(
        board.Board.BoardLabel.Trim(),
        ContractText(board),
        DeclarerText(board),
        board.Board.Contract?.LeadCardDescription ?? string.Empty,
        board.PointScore.Trim(),
        board.MatchScore);

    /// <summary>
    /// The converter gets no parameter or culture. Any result that is not a string, including null,
    /// becomes an empty string.
    /// </summary>
    private static string ContractText(PairBoardResult board) =>
        ContractConverter.Convert(board.Board.Contract, typeof(string), null, null) as string ?? string.Empty;

    private static string DeclarerText(PairBoardResult board) =>
        DeclarerConverter.Convert(board.Board.Contract?.DeclarerOrDeclaringSide, typeof(string), null, null) as string ?? string.Empty;

    /// <summary>
    /// A non-blank pair name wins and is trimmed. Otherwise the non-blank player names are joined
    /// with " &amp; ". So two names give "A &amp; B", one name stands alone, and both blank gives
    /// an empty string.
    /// </summary>
    private static string PairNames(ObservablePair pair)
    {
        if (!string.IsNullOrWhiteSpace(pair.Pairname))
        {
            return pair.Pairname.Trim();
        }

        IEnumerable<string> names = new[] { pair.NorthOrEastPlayer, pair.SouthOrWestPlayer }
            .Where(n => !string.IsNullOrWhiteSpace(n));
        return string.Join(" & ", names);
    }

    /// <summary>
    /// Every scoring type other than the two tested here falls through to "Imp".
    /// </summary>
    private static string MatchScoreHeader(ScoringTypes scoringType) =>
        scoringType == ScoringTypes.Unscored ? "MP" :
        scoringType == ScoringTypes.MatchPoint ? "%" : "Imp";

    public static HandrecordGroupSnapshot BuildHandrecordGroup(string groupName, IEnumerable<BridgeHandrecord> handrecords)
    {
        // Records without a board number are dropped before sorting, because BuildHandrecordBoard
        // dereferences BoardNumber with the null-forgiving operator. The rest are ordered by board
        // number, ascending.
        List<HandrecordBoardSnapshot> boards = (handrecords ?? Enumerable.Empty<BridgeHandrecord>())
            .Where(hr => hr.BoardNumber is not null)
            .OrderBy(hr => hr.BoardNumber!.Value)
            .Select(BuildHandrecordBoard)
            .ToList();

        return new HandrecordGroupSnapshot(groupName ?? string.Empty, boards);
    }

    private static HandrecordBoardSnapshot BuildHandrecordBoard(BridgeHandrecord handrecord)
    {
        int boardNumber = handrecord.BoardNumber!.Value;
        // The localized board text is a format string that receives the board number as argument
        // {0}. The dealer is derived from the board number through GetDealer rather than read from
        // the record.
        string board = string.Format(SafeResourceLoader.Instance.GetString("Handrecord_Text_Board"), boardNumber);
        string dealer = SeatDescriptor.GetDescription(boardNumber.GetDealer());
        string vulnerability = VulnerabilityTextDescriptor.GetDescription(handrecord.Vulnerability);

        HandSnapshot north = BuildHand(handrecord, PlayerDirection.North);
        HandSnapshot east = BuildHand(handrecord, PlayerDirection.East);
        HandSnapshot south = BuildHand(handrecord, PlayerDirection.South);
        HandSnapshot west = BuildHand(handrecord, PlayerDirection.West);

        // Without calculated optimal tricks, the board carries an empty double-dummy list instead
        // of rows of dashes.
        IReadOnlyList<DoubleDummyRowSnapshot> doubleDummy = handrecord.HasCalculatedOptimalTricks()
            ? BuildDoubleDummyRows(handrecord)
            : Array.Empty<DoubleDummyRowSnapshot>();

        return new HandrecordBoardSnapshot(board, dealer, vulnerability, north, east, south, west, doubleDummy);
    }

    private static HandSnapshot BuildHand(BridgeHandrecord handrecord, PlayerDirection direction)
    {
        // This local function captures handrecord and direction. Each line is the suit symbol, a
        // space, then that seat's cards in that suit in the CardSymbols set.
        string Line(Suit suit) => $"{SuitSymbolDescriptor.GetDescription(suit)} {handrecord.GetSuit(direction, suit).ToSuitString(CardSymbols.Bridgemate3Symbols())}";

        // Honour-card points per direction.
        Dictionary<PlayerDirection, int> honourPoints = handrecord.GetHonourCountPointsDictionary();

        return new HandSnapshot(
            Spades: Line(Suit.Spade),
            Hearts: Line(Suit.Heart),
            Diamonds: Line(Suit.Diamond),
            Clubs: Line(Suit.Club),
            HCPs: honourPoints.SafeGet(direction).ToString());
    }

    /// <summary>
    /// Rows run clubs, diamonds, hearts, spades, then notrump. Each row holds one trick column per
    /// seat, in North, East, South, West order.
    /// </summary>
    private static List<DoubleDummyRowSnapshot> BuildDoubleDummyRows(BridgeHandrecord handrecord)
    {
        (Denomination Denomination, string Label)[] rows =
        {
            (Denomination.CLUBS, SuitSymbolDescriptor.GetDescription(Suit.Club)),
            (Denomination.DIAMONDS, SuitSymbolDescriptor.GetDescription(Suit.Diamond)),
            (Denomination.HEARTS, SuitSymbolDescriptor.GetDescription(Suit.Heart)),
            (Denomination.SPADES, SuitSymbolDescriptor.GetDescription(Suit.Spade)),
            (Denomination.NT, DenominationDescriptor.Instance.GetDescription(Denomination.NT))
        };

        return rows.Select(r => new DoubleDummyRowSnapshot(
            r.Label,
            FormatTricks(handrecord.GetOptimalTricks(PlayerDirection.North, r.Denomination)),
            FormatTricks(handrecord.GetOptimalTricks(PlayerDirection.East, r.Denomination)),
            FormatTricks(handrecord.GetOptimalTricks(PlayerDirection.South, r.Denomination)),
            FormatTricks(handrecord.GetOptimalTricks(PlayerDirection.West, r.Denomination))))
            .ToList();
    }

    /// <summary>
    /// Optimal tricks are shown as the contract level they make, by subtracting the six-trick book.
    /// So 9 tricks show "3" and 13 show "7". Null, or 6 or fewer, shows a dash.
    /// </summary>
    private static string FormatTricks(int? tricks) => tricks is > 6 ? (tricks.Value - 6).ToString() : "–";

    /// <summary>
    /// MatchPoint is matched by value and the rest by a case-insensitive prefix of the enum name,
    /// so one prefix covers every member that starts with it. Unscored gives an empty string, and
    /// any other unmatched type shows its raw enum name.
    /// </summary>
    private static string ScoringTypeText(ScoringTypes scoringType)
    {
        if (scoringType == ScoringTypes.MatchPoint)
        {
            return SafeResourceLoader.Instance.GetString("SummaryPointOption_Matchpoints");
        }

        if (scoringType.ToString().StartsWith("XIMP", StringComparison.OrdinalIgnoreCase))
        {
            return SafeResourceLoader.Instance.GetString("Report_ScoringType_CrossImp");
        }

        if (scoringType.ToString().StartsWith("IMP", StringComparison.OrdinalIgnoreCase))
        {
            return SafeResourceLoader.Instance.GetString("Report_ScoringType_Imp");
        }

        if (scoringType.ToString().StartsWith("Team", StringComparison.OrdinalIgnoreCase))
        {
            return SafeResourceLoader.Instance.GetString("Report_ScoringType_Teams");
        }

        return scoringType == ScoringTypes.Unscored ? string.Empty : scoringType.ToString();
    }
}
